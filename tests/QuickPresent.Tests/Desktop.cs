using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

// One desktop, one registry and one stand-in per test host: the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuickPresent.Tests
{
    /// <summary>
    /// Starts the program as Program.Main does, in the test host's own HOME, and reads what the
    /// win32 stand-in prints.
    /// </summary>
    static class Desktop
    {
        public static ControlPanel Start(bool registered)
        {
            RegistryKey rk = Registry.CurrentUser.CreateSubKey("Software\\QuickPresent");
            if (registered) rk.SetValue("bReg", "1");
            else rk.DeleteValue("bReg", false);
            rk.Close();
            ControlPanel controlPanel = new ControlPanel();
            controlPanel.CreateQP();
            return controlPanel;
        }

        /// <summary>
        /// Hands a window a WM_HOTKEY message for the key and modifier of the given shortcut.
        /// </summary>
        public static void PressHotKey(Form window, string shortcut)
        {
            Keys key = (Keys)new KeysConverter().ConvertFrom(shortcut.Contains("+ ") ? Program.RightOf(shortcut, "+ ") : shortcut);
            ModifierKeys modifier = shortcut.Contains("+ ") ? (ModifierKeys)Enum.Parse(typeof(ModifierKeys), shortcut.Split('+')[0].Trim()) : ModifierKeys.None;
            Message m = Message.Create(window.Handle, (int)WindowsMessages.HOTKEY, IntPtr.Zero, (IntPtr)((int)key << 16 | (int)modifier));
            typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(window, new object[] { m });
        }

        [DllImport("libc")]
        private static extern int dup(int fd);
        [DllImport("libc")]
        private static extern int dup2(int fd, int fd2);
        [DllImport("libc")]
        private static extern int open(string path, int flags, int mode);
        [DllImport("libc")]
        private static extern int close(int fd);

        /// <summary>
        /// Runs action and returns what was written to stderr meanwhile.
        /// </summary>
        public static string Stderr(Action action)
        {
            string file = Path.GetTempFileName();
            int saved = dup(2);
            int fd = open(file, 1 /* O_WRONLY */, 0);
            dup2(fd, 2);
            close(fd);
            try { action(); }
            finally { dup2(saved, 2); close(saved); }
            return File.ReadAllText(file);
        }
    }
}
