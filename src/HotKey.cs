using System;
using System.Windows.Forms;

namespace QuickPresent
{
    public class HotKeyEventArgs : EventArgs
    {
        /// <summary>
        /// Selects which action KeyboardHook.WndProc raises for a matched shortcut.
        /// </summary>
        public enum OPERATION_TODO { PRESENTATION_MODE_ON_OFF = 0 ,MUTE_MIC = 1 };
        public OPERATION_TODO nOperation;
        public HotKey p_HotKey;

        public HotKeyEventArgs(OPERATION_TODO Operation)
        {
            nOperation = Operation;
        }
    }

    /// <summary>
    /// Equality and hashing both go through ToString, so instances with the same modifier and key
    /// are equal and hash alike.
    /// </summary>
    public class HotKey
    {
        /// <summary>
        /// Modifier keys associated with this HotKey
        /// </summary>
        public ModifierKeys Modifier { get; private set; }
        /// <summary>
        /// The main key of this HotKey
        /// </summary>
        public System.Windows.Forms.Keys Key { get; private set; }

        /// <summary>
        /// Creates an instance of a HotKey using the specified modifier and key
        /// </summary>
        /// <param name="modifier">The keyboard modifier associated with the item</param>
        /// <param name="key">The keyboard key associated with the item</param>
        public HotKey(ModifierKeys modifier, Keys key)
        {
            Modifier = modifier;
            Key = key;
        }

        /// <summary>
        /// Sets the modifier and key to "None"
        /// </summary>
        public virtual void Dispose()
        {
            // After this, ToString gives "None", so every disposed instance equals the others and
            // a new HotKey(None, None).
            Key = Keys.None;
            Modifier = ModifierKeys.None;
        }

        /// <summary>
        /// Returns a value indicated whether this instance is equal to the specified object.
        /// </summary>
        /// <param name="obj">A HotKey object to test for equality with the current object.</param>
        /// <returns>Returns true if obj is equal to the current object; otherwise, returns false.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            var hotKeyItem = obj as HotKey;
            if (hotKeyItem == null) return false;
            return ToString().Equals(hotKeyItem.ToString());
        }

        /// <summary>
        /// Returns a hash code value for the object.
        /// Required due to the need to override Equals() and the == and != operators
        /// </summary>
        /// <returns>The hash code associated with the text value of this instance.</returns>
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        /// <summary>
        /// Returns a string representation of the entire shortcut string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // For example, Ctrl with F5 gives "Ctrl+F5", no modifier gives "F5", and Alt plus Ctrl
            // gives "Alt, Ctrl+F5".
            if (Modifier.Equals(ModifierKeys.None)) return Key.ToString();
            else return string.Format("{0}+{1}", Modifier, Key);
        }
    }
}
