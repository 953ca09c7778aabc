using System;
using Microsoft.Win32;

namespace QuickPresent
{
    /// <summary>
    /// The two shortcuts, each "&lt;modifier&gt; + &lt;key&gt;" or a bare key, kept in HKCU\Software\QuickPresent.
    /// </summary>
    public class ShortcutToolTips
    {
        public static string PresentationModeOnOFFShortcut;
        public static string MuteMicShortcut;

        public static ShortcutToolTips Instance { get; private set; } = new ShortcutToolTips();

        /// <summary>
        /// Reads the shortcuts back from the registry, or their defaults where absent.
        /// </summary>
        public ShortcutToolTips()
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\QuickPresent");
            PresentationModeOnOFFShortcut = Convert.ToString(rk?.GetValue("PresentationModeOnOFFShortcut") ?? "Ctrl + F9");
            MuteMicShortcut = Convert.ToString(rk?.GetValue("MuteMicShortcut") ?? "Ctrl + F10");
            rk?.Close();
        }

        public void Save()
        {
            RegistryKey rk = Registry.CurrentUser.CreateSubKey("Software\\QuickPresent");
            rk.SetValue("PresentationModeOnOFFShortcut", PresentationModeOnOFFShortcut);
            rk.SetValue("MuteMicShortcut", MuteMicShortcut);
            rk.Close();
        }
    }
}
