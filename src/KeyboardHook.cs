using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace QuickPresent
{
    /// <summary>
    /// Registers hotkeys against one window handle. Ids run from 1 to Count in registration order,
    /// which Refresh and Dispose rely on when unregistering.
    /// </summary>
    public class KeyboardHook
    {
        private readonly List<HotKey> p_HotKeys;

        /// <summary>
        /// The window handle used for hooking
        /// </summary>
        public IntPtr Handle { get; }

        /// <summary>
        /// An event triggered when a HotKey combination is pressed
        /// </summary>
        public event HotKeyEventHandler HotKeyPressed;

        /// <summary>
        /// Adds a new HotKey to this instance and increments the Hotkey ID
        /// </summary>
        /// <param name="hotKey">The hotkey key and modifier key combination to be defined for this instance</param>
        /// <returns>Returns true if the registration succeeded, false otherwise</returns>
        public bool Register(HotKey hotKey)
        {
            var result = false;
            //  register hotkey and increment Id
            if (Program.RegisterHotKey(Handle, p_HotKeys.Count + 1, (uint)hotKey.Modifier, (uint)hotKey.Key))
            {
                p_HotKeys.Add(hotKey);
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Calls the HotKeyPressed event
        /// </summary>
        /// <param name="e">A HotKeyEventArgs object that contains the event data</param>
        protected virtual void OnHotKeyPressed(HotKeyEventArgs e)
        {
            if (HotKeyPressed != null) HotKeyPressed(this, e);
        }

        /// <summary>
        /// Creates an instance of a keyboard hook class
        /// </summary>
        /// <param name="handle">The window handle that this keyboard hook will operate with</param>
        public KeyboardHook(IntPtr handle)
        {
            Handle = handle;
            p_HotKeys = new List<HotKey>();
            // With the list still empty, this unregisters nothing and only clears it.
            Refresh();
        }

        /// <summary>
        /// Unregisters all previously registered hotkeys for this instance
        /// </summary>
        public virtual void Dispose()
        {
            //  Unregister all hotkeys registered inside this instance
            for (int i = p_HotKeys.Count; i > 0; i--) Program.UnregisterHotKey(Handle, i);
            //  Clear hotkey list
            p_HotKeys.Clear();
        }

        /// <summary>
        /// Unregisters any previously registered HotKeys and clears the collection
        /// </summary>
        public void Refresh()
        {
            //  Unregister all hotkeys registered inside this instance
            if (p_HotKeys.Count > 0)
            {
                // Walks ids from Count down to 1, matching the ids Register handed out.
                for (int i = p_HotKeys.Count; i > 0; i--) Program.UnregisterHotKey(Handle, i);
            }
            //  Clear hotkey list
            p_HotKeys.Clear();
        }

        /// <summary>
        /// Evaluates a windows message to determine if a HotKey was pressed
        /// </summary>
        /// <param name="m">A windows message to evaluate</param>
        public void WndProc(ref Message m)
        {
            if (m.Msg == (int)WindowsMessages.HOTKEY)
            {
                // WM_HOTKEY packs the key code in the high word and the modifier flags in the low
                // word. For example, lParam 0x00740002 gives key 0x74 (F5) with Ctrl.
                var key = (Keys)(((int)m.LParam >> 16) & 0xFFFF);                    // get keycode
                ModifierKeys modKey = (ModifierKeys)((uint)(long)m.LParam & 0xFFFF);              // get modifier keys

                    KeysConverter kc = new KeysConverter();
                    // Matching uses the stored shortcut strings read on every message, not the
                    // registered HotKey list.
                    string PresentationModeOnOFFKey = ShortcutToolTips.PresentationModeOnOFFShortcut;
                    if ( ShortcutToolTips.PresentationModeOnOFFShortcut.Contains("+ ") )
                        PresentationModeOnOFFKey = Program.RightOf( ShortcutToolTips.PresentationModeOnOFFShortcut, "+ " );
                    // Text before the first '+' is the modifier. Without "+ " the modifier is
                    // "None", which equals ModifierKeys.None.ToString().
                    string PresentationModeOnOFFModifier = ShortcutToolTips.PresentationModeOnOFFShortcut.Contains("+ ") ? ShortcutToolTips.PresentationModeOnOFFShortcut.Split('+')[0].Trim() : "None";
                    // Compared as text against the enum's formatting, so several modifiers must be
                    // stored as "Alt, Ctrl".
                    if ( key.Equals ((Keys)kc.ConvertFrom ( PresentationModeOnOFFKey ) ) && modKey.ToString() == PresentationModeOnOFFModifier )
                    {
                        OnHotKeyPressed(new HotKeyEventArgs(HotKeyEventArgs.OPERATION_TODO.PRESENTATION_MODE_ON_OFF));
                    }

                    // Checked independently of the presentation shortcut, so two identical
                    // shortcuts raise both operations.
                    string MuteMicKey = ShortcutToolTips.MuteMicShortcut;
                    if (ShortcutToolTips.MuteMicShortcut.Contains("+ "))
                        MuteMicKey = Program.RightOf(ShortcutToolTips.MuteMicShortcut, "+ ");
                    string MuteMicModifier = ShortcutToolTips.MuteMicShortcut.Contains("+ ") ? ShortcutToolTips.MuteMicShortcut.Split('+')[0].Trim() : "None";
                    if (key.Equals((Keys)kc.ConvertFrom(MuteMicKey)) && modKey.ToString() == MuteMicModifier)
                    {
                        OnHotKeyPressed(new HotKeyEventArgs(HotKeyEventArgs.OPERATION_TODO.MUTE_MIC));
                    }
            }
        }
    }

    /// <summary>
    /// The enumeration of possible modifiers.
    /// </summary>
    [Flags]
    public enum ModifierKeys : uint
    {
        /// <summary>No key pressed.</summary> 
        None = 0,

        /// <summary>The ALT key.</summary> 
        Alt = 1,

        /// <summary>The CTRL key.</summary> 
        Ctrl = 2,

        /// <summary>The Windows logo key.</summary> 
        Win = 8
    }

    /// <summary>
    /// Handler for the event that is fired when the hot key has been pressed.
    /// </summary>
    public delegate void HotKeyEventHandler(object sender, HotKeyEventArgs e);

    /// <summary>
    /// Lets a single-argument call be passed around untyped, e.g. for marshalling work onto the UI
    /// thread.
    /// </summary>
    public delegate void ObjectDelegate(object obj);
}
