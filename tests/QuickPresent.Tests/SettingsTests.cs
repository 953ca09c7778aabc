using System;
using System.Windows.Forms;
using QuickPresent.Forms;
using QuickPresent.Models;
using Xunit;

namespace QuickPresent.Tests
{
    public class SettingsTests
    {
        private static void Save(QuickPresentSettings settings, string presentationMode, string muteMic)
        {
            settings.Controls["presentationModeTextBox"].Text = presentationMode;
            settings.Controls["muteMicTextBox"].Text = muteMic;
            ((Button)settings.Controls["saveButton"]).PerformClick();
        }

        [Fact]
        public void HotKeysToggleThePresentationModeAndMuteTheMicrophone()
        {
            ControlPanel controlPanel = Desktop.Start(true);
            QuickPresentSettings settings = controlPanel.ObjQuickPresentSettings;

            Desktop.PressHotKey(settings, ShortcutToolTips.PresentationModeOnOFFShortcut);
            Assert.False(controlPanel.IsDesktopIconsVisible());
            string printed = Desktop.Stderr(() => Desktop.PressHotKey(settings, ShortcutToolTips.MuteMicShortcut));
            Assert.StartsWith("win32 stand-in: microphone", printed);
            Desktop.PressHotKey(settings, ShortcutToolTips.PresentationModeOnOFFShortcut);
            Assert.True(controlPanel.IsDesktopIconsVisible());
        }

        [Fact]
        public void SavedShortcutsAreRegisteredInPlaceOfTheOldAndStored()
        {
            ControlPanel controlPanel = Desktop.Start(true);
            controlPanel.Menu.Items[0].PerformClick();
            QuickPresentSettings settings = controlPanel.ObjQuickPresentSettings;
            Assert.True(settings.Visible);
            Save(settings, "Alt + F5", "Alt + F6");
            Save(settings, "Win + F7", "F8");

            // Another window may now take the old key, and not the new one.
            Assert.True(Program.RegisterHotKey((IntPtr)1, 1, (uint)ModifierKeys.Alt, (uint)Keys.F5));
            Program.UnregisterHotKey((IntPtr)1, 1);
            Assert.False(Program.RegisterHotKey((IntPtr)1, 1, (uint)ModifierKeys.Win, (uint)Keys.F7));
            Desktop.PressHotKey(settings, "Alt + F5");
            Assert.True(controlPanel.IsDesktopIconsVisible());
            Desktop.PressHotKey(settings, "Win + F7");
            Assert.False(controlPanel.IsDesktopIconsVisible());
            controlPanel.PresentationModeOnOFF();

            ShortcutToolTips.PresentationModeOnOFFShortcut = ShortcutToolTips.MuteMicShortcut = null;
            new ShortcutToolTips();
            Assert.Equal("Win + F7", ShortcutToolTips.PresentationModeOnOFFShortcut);
            Assert.Equal("F8", ShortcutToolTips.MuteMicShortcut);
        }

        [Fact]
        public void ShortcutsThatDoNotParseAreRefused()
        {
            ControlPanel controlPanel = Desktop.Start(true);
            QuickPresentSettings settings = controlPanel.ObjQuickPresentSettings;
            settings.Show();
            string before = ShortcutToolTips.PresentationModeOnOFFShortcut;
            foreach (string shortcut in new[] { "", "Shift + F9" })
            {
                Assert.Equal("", Desktop.Stderr(() => Save(settings, shortcut, "F10")));
                Assert.Equal(before, ShortcutToolTips.PresentationModeOnOFFShortcut);
                Assert.NotEqual("", settings.Controls["messageLabel"].Text);
            }
        }

        [Fact]
        public void StartAtLogonCreatesAndDeletesTheTask()
        {
            ControlPanel controlPanel = Desktop.Start(true);
            CheckBox startAtLogon = (CheckBox)controlPanel.ObjQuickPresentSettings.Controls["startAtLogonCheckBox"];
            AppTaskScheduler scheduler = new AppTaskScheduler();

            startAtLogon.Checked = true;
            Assert.True(scheduler.CheckIfTaskExists("QuickPresent"));
            Assert.True(((CheckBox)new QuickPresentSettings().Controls["startAtLogonCheckBox"]).Checked);
            startAtLogon.Checked = false;
            Assert.False(scheduler.CheckIfTaskExists("QuickPresent"));
        }
    }
}
