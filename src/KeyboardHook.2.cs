using System;

namespace QuickPresent
{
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
