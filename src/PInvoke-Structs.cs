using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace QuickPresent
{
    /* Structs, Enums & Delegates */

    [Flags]
    public enum DwmWindowAttribute : int
    {
        ExtendedFrameBounds,
        Last = 1
    }

    /// <summary>
    /// Values match the Win32 SW_* show commands and must not be renumbered.
    /// </summary>
    public enum WindowShowStyle : uint
    {
        /// <summary>Hides the window and activates another window.</summary>
        /// <remarks>See SW_HIDE</remarks>
        Hide = 0,
        /// <summary>Maximizes the specified window.</summary>
        /// <remarks>See SW_MAXIMIZE</remarks>
        ShowMaximized = 3,
        /// <summary>Activates the window and displays it in its current size and position.</summary>
        /// <remarks>See SW_SHOW</remarks>
        Show = 5,
        /// <summary>Minimizes the specified window and activates the next top-level window in the Z order.</summary>
        /// <remarks>See SW_MINIMIZE</remarks>
        Minimize = 6,
        /// <summary>Displays the window in its most recent size and position. This value is similar to Show, except the window is not activated.</summary>
        /// <remarks>See SW_SHOWNOACTIVATE</remarks>
        ShowNoActivate = 4,
        /// <summary>Activates and displays the window. If the window is minimized or maximized, the system restores it to its original size and position.</summary>
        /// <remarks>See SW_RESTORE</remarks>
        Restore = 9,
    }

    /// <summary>
    /// Values are Win32 bit flags; members combine with bitwise OR.
    /// </summary>
    [Flags]
    public enum SendMessageTimeoutFlags : uint
    {
        SMTO_ABORTIFHUNG = 0x0002
    }
    [Flags]
    public enum SetWindowPosFlags : uint
    {
        SWP_NOSIZE = 0x0001,
        SWP_NOMOVE = 0x0002,
        SWP_NOACTIVATE = 0x0010
    }

    public enum SBOrientation : int
    {
        SB_VERT = 0x1
    }
    public enum ScrollInfoMask : uint
    {
        SIF_RANGE = 0x0001,
        SIF_PAGE = 0x0002,
        SIF_TRACKPOS = 0x0010
    }

    public enum ScrollBarCommands : int
    {
        SB_THUMBPOSITION = 4
    }

    /// <summary>
    /// Field order and types follow the Win32 SCROLLINFO layout; set cbSize to the struct size
    /// before passing it.
    /// </summary>
    [Serializable]
    public struct SCROLLINFO
    {
        public uint cbSize;
        public uint fMask;
        public int nMin;
        public int nMax;
        public uint nPage;
        public int nPos;
        public int nTrackPos;
    }
    [Flags]
    public enum WindowPlacementFlags : uint
    {
        WPF_RESTORETOMAXIMIZED = 0x0002
    }


    public enum SystemMetric : int
    {
        SM_XVIRTUALSCREEN = 76,
        SM_YVIRTUALSCREEN = 77
    }

    /// <summary>
    /// Raw Win32 message ids; APP and USER mark where application-defined message ranges start.
    /// </summary>
    public enum WindowsMessages : uint
    {
        NULL = 0x0000,
        CREATE = 0x0001,
        MOVE = 0x0003,
        SIZE = 0x0005,
        ENABLE = 0x000A,
        SETTEXT = 0x000C,
        GETTEXT = 0x000D,
        GETTEXTLENGTH = 0x000E,
        PAINT = 0x000F,
        CLOSE = 0x0010,
        DRAWITEM = 0x002B,
        QUERYDRAGICON = 0x0037,
        GETOBJECT = 0x003D,
        COPYDATA = 0x004A,
        HELP = 0x0053,
        GETICON = 0x007F,
        NCLBUTTONDOWN = 0x00A1,
        CHAR = 0x0102,
        COMMAND = 0x0111,
        TIMER = 0x0113,
        VSCROLL = 0x0115,
        ENTERIDLE = 0x0121,
        MOUSEMOVE = 0x0200,
        LBUTTONDOWN = 0x0201,
        LBUTTONUP = 0x0202,
        LBUTTONDBLCLK = 0x0203,
        RBUTTONDOWN = 0x0204,
        RBUTTONUP = 0x0205,
        MBUTTONDOWN = 0x0207,
        MBUTTONUP = 0x0208,
        MOUSEWHEEL = 0x020A,
        CUT = 0x0300,
        COPY = 0x0301,
        CLEAR = 0x0303,
        UNDO = 0x0304,
        HOTKEY = 0x0312,
        PRINT = 0x0317,
        APP = 0x8000,
        USER = 0x0400
    }

    /// <summary>
    /// Sent with COPY (0x004A); cbData must cover the bytes of lpData, which is marshalled as an
    /// ANSI string.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct COPYDATASTRUCT
    {
        public IntPtr dwData;
        public int cbData;
        /// <summary>
        /// LPStr marshals lpData as a null-terminated ANSI string, so non-ANSI characters do not
        /// survive.
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)]
        public string lpData;
    }
    
    /// <summary>
    /// Comparing DESKTOPVERTRES with VERTRES gives the display scale factor, e.g. 1440 / 1080 =
    /// 1.333 at 133% scaling.
    /// </summary>
    public enum DeviceCaps : int
    {
        VERTRES = 10,
        DESKTOPVERTRES = 117
    }
    
    public enum WindowsHooks : int
    {
        WH_MOUSE_LL = 14
    }
    
    /// <summary>
    /// Kept alive by the caller while the hook is installed; a collected delegate leaves the native
    /// hook calling freed memory.
    /// </summary>
    public delegate IntPtr MouseHookHandler(int nCode, IntPtr wParam, IntPtr lParam);
    
    public enum HitTestFlags : int
    {
        HT_CAPTION = 2
    }
    
    public enum MouseWheelFlags : int
    {
        /// <summary>
        /// One wheel notch; mouseData carries multiples of 120 in its high word.
        /// </summary>
        WHEEL_DELTA = 120
    }

    public enum CaptureShapes : int
    {
        Rectangle = 0
    }

    /// <summary>
    /// Set cbSize before the native call fills the rest of the struct.
    /// </summary>
    public struct CursorInfo
    {
        public Int32 cbSize;     
        public Int32 flags;        
        public IntPtr hCursor;             
        public Point ptScreenPos;  
    }

    // This struct is used with the MouseHookHandler callback above to process 
    // all mouse movements on the computer. The struct contains useful info about
    // what is going on when a mouse event is triggered
    [StructLayout(LayoutKind.Sequential)]
    public struct MSLLHOOKSTRUCT
    {
        public POINT pt;
        public uint mouseData;
        public uint flags;
        public uint time;
        public IntPtr dwExtraInfo;
    }

    public struct IconInfo
    {
        public bool fIcon;         // Specifies whether this structure defines an icon or a cursor. A value of TRUE specifies 
        public Int32 xHotspot;     // Specifies the x-coordinate of a cursor's hot spot. If this structure defines an icon, the hot 
        public Int32 yHotspot;     // Specifies the y-coordinate of the cursor's hot spot. If this structure defines an icon, the hot 
        public IntPtr hbmMask;     // (HBITMAP) Specifies the icon bitmask bitmap. If this structure defines a black and white icon, 
        public IntPtr hbmColor;    // (HBITMAP) Specifies the icon color bitmap. This member can be optional if this 
    }

    /// <summary> Window Placement</summary>
    /// <see cref="http://msdn.microsoft.com/en-us/library/windows/desktop/ms632612(v=vs.85).aspx"/>
    [StructLayout(LayoutKind.Sequential)]
    public struct WINDOWPLACEMENT
    {
        // the size of the structure in bytes
        public int length;

        // a bitmask that contains flags that control the position of a mimimized window and the method by which the window is restored.
        public int flags;

        // the current show state of the window.
        public WindowShowStyle showCmd;

        // the window's coordinates when the window is in the minimized position.
        public POINT ptMinPosition;

        // the window's coordinates when the window is in the maximized position.
        public POINT ptMaxPosition;

        // the window's coordinates when the window is in the restored position.
        public RECT rcNormalPosition;
    }
    
    public delegate void MouseHookCallback(MSLLHOOKSTRUCT mouseStruct);
    
    /// <summary>
    /// cbSize must be set to the struct size before asking for window info.
    /// </summary>
    public struct WINDOWINFO
    {
        public uint cbSize;
        public RECT rcWindow;
        public RECT rcClient;
        public uint dwStyle;
        public uint dwExStyle;
        public uint dwWindowStatus;
        public uint cxWindowBorders;
        public uint cyWindowBorders;
        public ushort atomWindowType;
        public ushort wCreatorVersion;
    }
}
