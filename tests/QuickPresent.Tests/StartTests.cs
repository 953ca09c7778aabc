/*
 * Exercises startup through Desktop.Start, whose flag yields either a registered ControlPanel with
 * a tray menu or an unregistered one with no menu or settings. Other tests register later,
 * left-click the tray icon, choose Exit, and compare the connectivity probe with the machine's
 * network interfaces.
 */
using System.Drawing;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace QuickPresent.Tests
{
    public class StartTests
    {
        [Fact]
        public void RegisteredCopyHasTheTrayMenuAndUnregisteredHasNone()
        {
            ControlPanel registered = Desktop.Start(true);
            Assert.Equal(new[] { "Settings", "Exit" }, registered.Menu.Items.Cast<ToolStripItem>().Select(item => item.Text));
            Assert.Same(registered.Menu, registered.notifyIcon.ContextMenuStrip);

            ControlPanel unregistered = Desktop.Start(false);
            Assert.Null(unregistered.Menu);
            Assert.Null(unregistered.ObjQuickPresentSettings);
        }

        [Fact]
        public void SetIsRegisteredVersionRegistersAndBuildsTheMenu()
        {
            ControlPanel controlPanel = Desktop.Start(false);
            controlPanel.SetIsRegisteredVersion("user@example.com", "LICENSE-KEY");
            Assert.True(controlPanel.isRegisteredVersion());
            Assert.Equal(2, controlPanel.Menu.Items.Count);
        }

        [Fact]
        public void LeftClickShowsThePanelAtTheBottomRight()
        {
            ControlPanel controlPanel = Desktop.Start(true);
            Form panel = controlPanel.quickPresentForm;
            Point shownAt = Point.Empty;
            // The Shown handler records where the panel appeared, then closes it so the test does
            // not leave a window open.
            panel.Shown += delegate { shownAt = panel.Location; panel.Close(); };
            // The handler is private, so reflection calls it with a synthetic single left-button
            // click.
            typeof(ControlPanel).GetMethod("NotifyIcon_MouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(controlPanel, new object[] { controlPanel.notifyIcon, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
            Rectangle workingArea = Screen.GetWorkingArea(controlPanel);
            // The expected corner is the working area's bottom-right minus the minimum size, so an
            // area with right edge 1920 and bottom 1040 and a 300 by 200 minimum gives 1620, 840.
            Assert.Equal(new Point(workingArea.Right - panel.MinimumSize.Width, workingArea.Bottom - panel.MinimumSize.Height), shownAt);
        }

        [Fact]
        public void ExitSavesTheShortcutsAndRemovesTheTrayIcon()
        {
            ControlPanel controlPanel = Desktop.Start(true);
            ShortcutToolTips.MuteMicShortcut = "Alt + F11";
            controlPanel.Menu.Items[1].PerformClick();
            Assert.False(controlPanel.notifyIcon.Visible);
            // Clearing the static value and then constructing ShortcutToolTips shows that Exit
            // saved the shortcut and that it was loaded back, not merely kept in memory.
            ShortcutToolTips.MuteMicShortcut = null;
            new ShortcutToolTips();
            Assert.Equal("Alt + F11", ShortcutToolTips.MuteMicShortcut);
        }

        [Fact]
        public void InternetStateFollowsTheNetworkInterfaces()
        {
            bool up = NetworkInterface.GetAllNetworkInterfaces()
                .Any(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.OperationalStatus == OperationalStatus.Up);
            Assert.Equal(up, Desktop.Start(false).IsConnectedToInternet());
        }
    }
}
