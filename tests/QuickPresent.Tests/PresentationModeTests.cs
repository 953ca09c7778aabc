using Microsoft.Win32;
using Xunit;

namespace QuickPresent.Tests
{
    public class PresentationModeTests
    {
        [Fact]
        public void OnHidesTheDesktopAndOffRestoresIt()
        {
            // No PushNotifications key: the notification service (Windows only) is not touched.
            Registry.CurrentUser.DeleteSubKeyTree("Software\\Microsoft\\Windows\\CurrentVersion\\PushNotifications", false);
            Registry.CurrentUser.CreateSubKey("Control Panel\\Desktop").SetValue("WallPaper", "/home/user/beach.jpg");
            ControlPanel controlPanel = Desktop.Start(true);
            Assert.True(controlPanel.IsDesktopIconsVisible());

            string printed = Desktop.Stderr(controlPanel.PresentationModeOnOFF);
            Assert.False(controlPanel.IsDesktopIconsVisible());
            Assert.Equal("/home/user/beach.jpg", controlPanel.sWallpaperPath);
            Assert.Contains("all windows minimised", printed);
            Assert.Contains("wallpaper set to \"\"", printed);

            printed = Desktop.Stderr(controlPanel.PresentationModeOnOFF);
            Assert.True(controlPanel.IsDesktopIconsVisible());
            Assert.Contains("minimised windows restored", printed);
            Assert.Contains("wallpaper set to \"/home/user/beach.jpg\"", printed);
        }

        [Fact]
        public void IconsHiddenBeforeStayHiddenAfter()
        {
            ControlPanel controlPanel = Desktop.Start(true);
            controlPanel.ToggleDesktopIcons(true);
            controlPanel.PresentationModeOnOFF();
            controlPanel.PresentationModeOnOFF();
            Assert.False(controlPanel.IsDesktopIconsVisible());
            controlPanel.ToggleDesktopIcons(false);
        }

        [Fact]
        public void UnregisteredCopyChangesNothing()
        {
            ControlPanel controlPanel = Desktop.Start(false);
            Assert.Equal("", Desktop.Stderr(controlPanel.PresentationModeOnOFF));
            Assert.Null(controlPanel.sWallpaperPath);
        }
    }
}
