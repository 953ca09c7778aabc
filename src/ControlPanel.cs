/*
 * Runs a hidden, zero-size, fully transparent host window that owns the tray icon and its menu,
 * registers PrintScreen as a global hotkey, and wraps the shell and system calls used in
 * presentation mode: showing or hiding desktop icons, minimizing all windows, muting speakers and
 * microphone, setting the wallpaper and reading or writing the notification toast setting.
 * Registration state is the string value "bReg" under a per-user registry key. isRegisteredVersion
 * reads it and gates the tray menu, settings form, mic mute, left-click and presentation toggle.
 * SetIsRegisteredVersion writes it and then builds the menu and settings, while
 * CheckStillRegisteredVersion asks a web endpoint and writes "0" when access is refused.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using QuickPresent.Forms;

namespace QuickPresent
{
    /// <summary>
    /// Also serves as the owner of the presentation form, which CreateQP must build before the
    /// left-click handler or PresentationModeOnOFF run, since both dereference quickPresentForm
    /// without a null check.
    /// </summary>
    public class ControlPanel : Form
    {
        private bool p_ShowMenu = true;
        /// <summary>
        /// Set to true by the constructor when PrintScreen cannot be registered; registration
        /// failure is not otherwise reported.
        /// </summary>
        private bool p_InvalidHotKey = false;

        enum KeyModifier
        {
            None = 0,
            Alt = 1,
            Control = 2,
            Shift = 4,
            WinKey = 8
        }


        public string sWallpaperPath;
        /// <summary>
        /// WM_APPCOMMAND carries its command in the high word of lParam, so the two APPCOMMAND
        /// values are the command codes already shifted left by 16 bits (for example 8 &lt;&lt; 16
        /// = 0x80000).
        /// </summary>
        private const int APPCOMMAND_MICROPHONE_VOLUME_MUTE = 0x180000;
        private const int APPCOMMAND_VOLUME_MUTE = 0x80000;
        private const int WM_APPCOMMAND = 0x319;
        private const int WM_COMMAND = 0x0111;
        /// <summary>
        /// MIN_ALL and MIN_ALL_UNDO are sent as the WM_COMMAND wParam to the taskbar window by
        /// MinimizeAll.
        /// </summary>
        private const int MIN_ALL = 419;
        private const int MIN_ALL_UNDO = 416;
        public QuickPresentMain quickPresentForm;
        private const uint SPI_GETDESKWALLPAPER = 0x0073;
        private const int MAX_PATH = 260;


        /// <summary>
        /// Mirrors the Win32 GetWindow command codes; only GW_CHILD is used here, to step from the
        /// Progman window down to its children.
        /// </summary>
        enum GetWindow_Cmd : uint
        {
            GW_HWNDFIRST = 0,
            GW_HWNDLAST = 1,
            GW_HWNDNEXT = 2,
            GW_HWNDPREV = 3,
            GW_OWNER = 4,
            GW_CHILD = 5,
            GW_ENABLEDPOPUP = 6
        }
        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr GetWindow(IntPtr hWnd, GetWindow_Cmd uCmd);
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(out int Description, int ReservedValue);
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern int SystemParametersInfo(uint action, uint uParam, string vParam, uint winIni);
        [DllImport("user32.dll")]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, int fsModifiers, int vk);

        /// <summary>
        /// SetWallpaper ORs the two flags so the new wallpaper is both saved to the user profile
        /// and broadcast to running windows.
        /// </summary>
        private static readonly UInt32 SPI_SETDESKWALLPAPER = 20;
        private static readonly UInt32 SPIF_UPDATEINIFILE = 0x01;
        private static readonly UInt32 SPIF_SENDWININICHANGE = 0x02;

        /// <summary>
        /// Assigned in the constructor, so it holds the most recently constructed panel and is null
        /// before any is created.
        /// </summary>
        public static ControlPanel Instance { get; private set; }

        public bool IsConnectedToInternet()
        {
            int desc;
            // Only the boolean result is used; the connection-type flags written to desc are
            // discarded.
            return InternetGetConnectedState(out desc, 0);
        }

        /// <summary>
        /// Returns the MAC address of the current windows machine as a string.
        /// </summary>
        /// <returns>MacAddress as string</returns>
        public string ReturnHardWareID()
        {
            string strHardWareID = null;

            // The WQL query keeps adapters that have a connection id and a MAC, skips
            // Microsoft-made ones and excludes PnP IDs starting with ROOT\ (the C# literal "\\\\"
            // becomes "\\" in WQL, an escaped single backslash).
            using (var mc = new ManagementObjectSearcher("select name, macaddress from Win32_NetworkAdapter where netconnectionid != NULL and macaddress != NULL and Manufacturer != 'Microsoft' AND NOT PNPDeviceID LIKE 'ROOT\\\\%'"))
            {
                ManagementObjectCollection moc = mc.Get();
                foreach (ManagementObject mo in moc)
                {
                    // Only the first adapter WMI enumerates is used, so with several matches the
                    // result depends on enumeration order; with no match the method returns null.
                    strHardWareID = mo["MacAddress"].ToString();
                    break;
                }
            }

            return strHardWareID;
        }

        /// <summary>
        /// Must run before NotifyIcon_MouseClick or PresentationModeOnOFF. The form is placed
        /// manually because the tray click handler sets its Location to the screen corner.
        /// </summary>
        public void CreateQP()
        {
            quickPresentForm = new QuickPresentMain();
            quickPresentForm.StartPosition = FormStartPosition.Manual;
            quickPresentForm.MaximizeBox = false;
            quickPresentForm.MinimizeBox = false;
            quickPresentForm.ShowInTaskbar = false;
        }

        public bool GetUserNotificationState()
        {
            // A missing key or a missing ToastEnabled value both yield false, so "unknown" and
            // "disabled" look the same to callers.
            RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\PushNotifications");
            if (rk == null)
            {
                return false;
            }

            // DWORD value



            object dwValue = rk.GetValue("ToastEnabled");
            if (dwValue != null)
            {
                // Convert.ToInt32 unboxes the DWORD, and only exactly 1 counts as enabled; any
                // other number returns false.
                int value = Convert.ToInt32(dwValue);
                if (value == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else return false;
        }

        public void RestartWindowsService()
        {
            ServiceController[] scServices;
            scServices = ServiceController.GetServices();

            string serviceName = "";

            foreach (ServiceController scTemp in scServices)
            {



                // Per-user service instances carry a suffix after "WpnUserService_", so the first
                // service with that prefix is taken as the user's instance.
                if (scTemp.ServiceName.StartsWith("WpnUserService_"))
                {
                    serviceName = scTemp.ServiceName;
                    break;
                }
                }
                // When no matching service exists the method returns without stopping or starting
                // anything.
                if (serviceName == "") return;


                ServiceController myService = new ServiceController(serviceName);

                // count the rest of the timeout
                int millisec1 = Environment.TickCount;
                TimeSpan timeout = TimeSpan.FromMilliseconds(1000);

                myService.Stop();
                myService.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                int millisec2 = Environment.TickCount;

                // count the rest timeout
                timeout = TimeSpan.FromMilliseconds(1000 - (millisec2 - millisec1));

                myService.Start();
                myService.WaitForStatus(ServiceControllerStatus.Running, timeout);
            

            
        }

        /// <summary>
        /// The key is opened writable but never created, so false means it was absent. Passing an
        /// int makes SetValue write a DWORD, which is the type GetUserNotificationState reads back.
        /// </summary>
        public bool SetUserNotificationState(int bEnable)
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\PushNotifications", true);

            if (rk == null)
            {
                return false;
            }

            rk.SetValue("ToastEnabled", bEnable);
            return true;
        }

        /// <summary>
        /// Returns the control panel's tray menu allowing for expansion into main menu
        /// </summary>
        public ContextMenuStrip Menu
        {
            // Null until SetTrayMenu builds it on a registered installation.
            get { return m_menu; }
        }

        /// <summary>
        /// Determines whether the tray menu is shown
        /// </summary>
        public bool ShowMenu
        {
            get { return p_ShowMenu; }
            internal set { p_ShowMenu = value; }
        }

        /// <summary>
        /// Returns true if the default PrintScreen HotKey registration fails
        /// </summary>
        public bool InvalidHotKey
        {
            get { return p_InvalidHotKey; }
            internal set { p_InvalidHotKey = value; }
        }
        public Image TooltipImage { get; set; }

        /// <summary>
        /// Hiding the icon before disposing removes the tray entry; after this call notifyIcon must
        /// not be touched again, and Exit_Click calls it just before exiting.
        /// </summary>
        public void RemoveTrayIcon()
        {
            notifyIcon.Icon = null;
            notifyIcon.Visible = false;
            notifyIcon.Dispose();
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Hides the tray icon so closing the form does not leave a stale entry in the
            // notification area.
            notifyIcon.Visible = false;
            base.OnFormClosing(e);
        }

        ContextMenuStrip m_menu;
        public NotifyIcon notifyIcon;
        public OpenFileDialog openFileDialog;

        #region data

        private IContainer components = null;
        /// <summary>
        /// Created once registration is confirmed, and recreated by Settings_Click after the user
        /// closes (disposes) it.
        /// </summary>
        public QuickPresentSettings ObjQuickPresentSettings;

        #endregion

        public ControlPanel()
        {
            InitializeComponent();
            ControlPanel.Instance = this;
            // Zero size and zero opacity keep the panel invisible even though it is a real
            // top-level window that can own a handle and receive hotkey messages.
            Width = 0;
            Height = 0;
            Opacity = 0;


            Text = "Control Panel";
            this.StartPosition = FormStartPosition.Manual;
            Rectangle workingArea = Screen.GetWorkingArea(this);
            // Places the window at the bottom-right corner of the working area of the screen it is
            // on.
            this.Location = new Point(workingArea.Right - Size.Width,
                                      workingArea.Bottom - Size.Height);
            Hide();
            //  Windows id for print screen
            int id = 0;
            //  DEFINE HOTKEY1, PrintScreen
            const int NOMOD = 0x0000;
            // Uses hotkey id 0 with no modifiers. Keys.Snapshot.GetHashCode() returns the enum's
            // underlying integer, which is the virtual-key code, and reading Handle forces the
            // window handle to be created first.
            if (!RegisterHotKey(this.Handle, id, NOMOD, Keys.Snapshot.GetHashCode()))
            {
                p_InvalidHotKey = true;
            }
            Resize += delegate (object sender, EventArgs args)
            {
                Control control = (Control)sender;
                Console.WriteLine("Control Panel was resized to: W {0} - H {1}", control.Width, control.Height);
            };
            // Unregistered installations start with no tray menu and no settings form;
            // SetIsRegisteredVersion creates both later.
            if (isRegisteredVersion() == true)
            {
                SetTrayMenu();
                ObjQuickPresentSettings = new QuickPresentSettings();
                ObjQuickPresentSettings.SetShortcuts();
            }
        }

        /// <summary>
        /// Builds the menu at most once, and only when registered, so repeated calls from the
        /// constructor, SetIsRegisteredVersion and every tray click are harmless.
        /// </summary>
        internal void SetTrayMenu()
        {
            if (isRegisteredVersion() != true)
            {
            }
            else if (m_menu == null)
            {
                m_menu = new ContextMenuStrip();
                // ArrowRenderer draws white text on black items; the opacity settings need
                // AllowTransparency to take effect.
                m_menu.Renderer = new ArrowRenderer();
                m_menu.AllowTransparency = true;
                m_menu.Opacity = 0.9;

                m_menu.Items.Add("Settings", null, Settings_Click);
                m_menu.Items.Add("Exit", null, Exit_Click);

                notifyIcon.ContextMenuStrip = m_menu;

                

                // Applies the same translucency to the drop-down of any item that has sub-items,
                // since drop-downs are separate windows that do not inherit the menu's opacity.
                foreach (var item in m_menu.Items.OfType<ToolStripMenuItem>().Where(x => x.HasDropDownItems))
                {
                    var dropDown = item.DropDown as ToolStripDropDownMenu;
                    dropDown.AllowTransparency = true;
                    dropDown.Opacity = 0.8;

                }
            }
        }

        public void ResetTrayMenu()
        {
        }

      
        /// <summary>
        /// Reads the stored email and license key, adds the machine name and the first adapter MAC,
        /// and sends them as a GET query. The JSON reply decides the result: accessGranted true
        /// returns true, false clears bReg to "0" and returns false, and a missing field returns
        /// false without touching the registry.
        /// </summary>
        public bool CheckStillRegisteredVersion()
        {


            RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\QuickPresent");
            if (rk == null)
            {
                return false;
            }

            // Shows the wait cursor across the network round trip and turns it off once the body
            // is read.
            Application.UseWaitCursor = true;

            object sEmail = rk.GetValue("email");
            object sLicenseKey = rk.GetValue("licensekey");

            // The read-only key is closed before the request; a writable handle is opened
            // separately at rk1 only when the flag must be cleared.
            rk.Close();


            string sDeviceName = Environment.MachineName.ToString();
            string sDeviceID = ReturnHardWareID();

            string sURL = "https://script.google.com/macros/s/SCRIPT_DEPLOYMENT_ID/exec?licensekey=" + sLicenseKey + "&deviceid=" + sDeviceID + "&email=" + sEmail + "&devicename=" + sDeviceName;

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(sURL);
            request.PreAuthenticate = true;
            request.MaximumAutomaticRedirections = 4;
            request.MaximumResponseHeadersLength = 4;
            request.Credentials = CredentialCache.DefaultCredentials;
            request.KeepAlive = false;
            request.ProtocolVersion = HttpVersion.Version10;
            request.Method = "GET";


            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            Encoding encoding = Encoding.GetEncoding("utf-8");

            string sResult = new StreamReader(response.GetResponseStream(), encoding).ReadToEnd();


            Application.UseWaitCursor = false;


            JObject jsonObject = JObject.Parse(sResult);

            JToken jsonObjectError = jsonObject["accessGranted"];

            if (jsonObjectError != null)
            {

                bool bJsonObjectError = Convert.ToBoolean(jsonObjectError.Value<bool>());

                if (bJsonObjectError == true)
                {
                    return true;
                }
                else
                {
                    RegistryKey rk1 = Registry.CurrentUser.OpenSubKey("Software\\QuickPresent", true);
                    if (rk1 != null)
                    {
                        // Writing "0" makes every later isRegisteredVersion call return false,
                        // which disables the gated features until SetIsRegisteredVersion runs
                        // again.
                        rk1.SetValue("bReg", "0");
                    }
                    return false;

                    

                }
            }
            else return false;
        }

        /// <summary>
        /// Registered means the key exists and bReg converts to exactly the string "1"; "0", a
        /// missing value or a missing key all give false.
        /// </summary>
        public bool isRegisteredVersion()
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\QuickPresent");
            if (rk == null)
            {
                return false;
            }

            object dwValue = rk.GetValue("bReg");
            if (dwValue != null)
            {
                string value = Convert.ToString(dwValue);
                if (value == "1")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else return false;
        }

        public void SetIsRegisteredVersion(string email, string licensekey)
        {
            // The first open only tests whether the key exists; a missing key is created, and an
            // existing one is reopened writable, before the same three values are written.
            RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\QuickPresent");
            if (rk == null)
            {
                RegistryKey rk1 = Registry.CurrentUser.CreateSubKey("Software\\QuickPresent");
                if (rk1 != null)
                {
                    rk1.SetValue("bReg", "1");
                    rk1.SetValue("email", email);
                    rk1.SetValue("licensekey", licensekey);
                }
                else
                {
                }

            }
            else
            {
                RegistryKey rk1 = Registry.CurrentUser.OpenSubKey("Software\\QuickPresent", true);
                if (rk1 != null)
                {
                    rk1.SetValue("bReg", "1");
                    rk1.SetValue("email", email);
                    rk1.SetValue("licensekey", licensekey);
                }
            }

            // Builds the tray menu, then replaces ObjQuickPresentSettings with a new settings form
            // and applies its shortcuts, so registering while the app runs takes effect without a
            // restart.
            SetTrayMenu();
            ObjQuickPresentSettings = new QuickPresentSettings();
            ObjQuickPresentSettings.SetShortcuts();
        }

        private void Settings_Click(object sender, EventArgs e)
        {
            // Reuses the open settings form and creates a new one only when none exists or the
            // previous one was closed and disposed.
            if (ObjQuickPresentSettings == null || ObjQuickPresentSettings.IsDisposed) ObjQuickPresentSettings = new QuickPresentSettings();
            ObjQuickPresentSettings.Show();
        }
        private void NotifyIcon_BalloonTipClicked(object sender, EventArgs e)
        {
        }
        protected  void Exit_Click(object sender, EventArgs e)
        {
            // Saves the tooltip shortcuts first, then removes the tray icon, then ends the message
            // loop.
            ShortcutToolTips.Instance.Save();
            RemoveTrayIcon();
            Application.Exit();

        }

        private void NotifyIcon_Click(object sender, EventArgs e)
        {
            // Retries building the menu on each tray click, so a panel registered after startup
            // gets its menu.
            SetTrayMenu();
        }

        private void NotifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
            // Only the left button opens the presentation form; right clicks are left to the
            // context menu.
            if (e.Button.Equals(MouseButtons.Left))
            {
                if (isRegisteredVersion() != true)
                {
                    return;
                }
                Rectangle workingArea = Screen.GetWorkingArea(this);
                Size MyMinimumSize = quickPresentForm.MinimumSize;
                // Anchors the form by its MinimumSize at the working-area corner: with right 1920,
                // bottom 1040 and a minimum of 300 x 200, it lands at (1620, 840).
                quickPresentForm.Location = new Point(workingArea.Right - MyMinimumSize.Width,
                                          workingArea.Bottom - MyMinimumSize.Height);
                if (!quickPresentForm.Visible)
                quickPresentForm.ShowDialog();
            }


        }

        public bool IsDesktopIconsVisible()
        {
            const uint WS_VISIBLE = 0x10000000;
            IntPtr hWnd;

            // Walks from the Progman window to its first child and then to that child's first
            // child, and reads that window's style.
            hWnd = GetWindow(GetWindow(FindWindow("Progman", "Program Manager"), GetWindow_Cmd.GW_CHILD), GetWindow_Cmd.GW_CHILD);
            WINDOWINFO info;
            info = new WINDOWINFO();
            // cbSize must hold the structure size before GetWindowInfo fills it in.
            info.cbSize = (uint)Marshal.SizeOf(info);
            Win32.GetWindowInfo(hWnd, ref info);
            // Visible means the WS_VISIBLE bit is set in the style flags.
            return ((info.dwStyle & WS_VISIBLE) ==
                     WS_VISIBLE);
        }

        public void ToggleDesktopIcons(bool bHideIcons)
        {
            bool bIconsAreVisible = IsDesktopIconsVisible();

            //---Toggle the Desktop Icons---

            if (bHideIcons == true)
            {
                // When hiding, the toggle is sent only while the icons are visible, so repeated
                // hide calls do not flip them back on.
                if (bIconsAreVisible == true)
                {
                    IntPtr WPARAM = new IntPtr(0x7402); //this parameter toggles Desktop Icons 

                    IntPtr HWND = GetWindow(FindWindow("Progman", "Program Manager"), GetWindow_Cmd.GW_CHILD);

                    SendMessage(HWND, WM_COMMAND, WPARAM, IntPtr.Zero);
                    Thread.Sleep(10);
                }
            }
            else
            {
                // The show branch sends the toggle without checking the current state, so calling
                // it while icons are already visible hides them.
                IntPtr WPARAM = new IntPtr(0x7402); //this parameter toggles Desktop Icons 

                IntPtr HWND = GetWindow(FindWindow("Progman", "Program Manager"), GetWindow_Cmd.GW_CHILD);

                SendMessage(HWND, WM_COMMAND, WPARAM, IntPtr.Zero);
                Thread.Sleep(10);
            }
        }
        

        public void MinimizeAll(bool enable)
        {
            // Both directions target the taskbar window; MIN_ALL minimizes all windows and
            // MIN_ALL_UNDO restores them.
            var hWnd = FindWindow("Shell_TrayWnd", null);
            if (enable)
                SendMessage(hWnd, WM_COMMAND, (IntPtr)MIN_ALL, IntPtr.Zero);
            else
                SendMessage(hWnd, WM_COMMAND, (IntPtr)MIN_ALL_UNDO, IntPtr.Zero);
        }

        public void TurnOffSpeakers()
        {
            var hWnd = FindWindow("Shell_TrayWnd", null);
            // The volume-mute app command toggles, so a second call unmutes; the taskbar handle is
            // passed both as the target and as the wParam source window.
            SendMessage(hWnd, WM_APPCOMMAND, hWnd, (IntPtr)APPCOMMAND_VOLUME_MUTE);
        }


        public void MuteMic()
        {
            // Mic muting is gated on registration, unlike speaker muting, which is not.
            if (isRegisteredVersion() != true)
            {
                return;
            }
            else
            {
                var hWnd = FindWindow("Shell_TrayWnd", null);
                SendMessage(hWnd, WM_APPCOMMAND, hWnd, (IntPtr)APPCOMMAND_MICROPHONE_VOLUME_MUTE);
            }


        }

        public void SetWallpaper(string path)
        {
            SystemParametersInfo(SPI_SETDESKWALLPAPER, 0, path, SPIF_UPDATEINIFILE | SPIF_SENDWININICHANGE);
        }

        /// <summary>
        /// Returns "" when the desktop key is missing; otherwise the stored WallPaper value as
        /// text.
        /// </summary>
        public string GetCurrentDesktopWallpaper()
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey("Control Panel\\Desktop");
            if (rk == null)
            {
                return "";
            }

            object wallpaper = rk.GetValue("WallPaper");
            return wallpaper.ToString();
        }

        public void PresentationModeOnOFF()
        {
            // Unregistered installations ignore the presentation toggle; otherwise it needs
            // quickPresentForm from CreateQP.
            if (isRegisteredVersion() != true)
            {
                return;
            }

            quickPresentForm.HandleQPState();


        }

       

       
        #region ArrowRenderer

        /// <summary>
        /// Forces white text and arrows and a black background on every menu item; hover and border
        /// colours come from LeftMenuColorTable.
        /// </summary>
        public class ArrowRenderer : ToolStripProfessionalRenderer
        {
            public ArrowRenderer()
                : base(new LeftMenuColorTable())
            {
            }

            protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
            {
                var item = e.Item as ToolStripMenuItem;
                if (item != null)
                    e.TextColor = Color.White;
                
                base.OnRenderItemText(e);
            }

            protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
            {
                var item = e.Item as ToolStripMenuItem;
                if (item != null)
                    e.ArrowColor = Color.White;

                base.OnRenderArrow(e);
            }

            protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
            {
                var item = e.Item as ToolStripMenuItem;
                // Setting BackColor inside the render pass makes the base renderer paint the item
                // black.
                if (item != null)
                    e.Item.BackColor = Color.Black;

                base.OnRenderMenuItemBackground(e);
            }
        }
        #endregion

        #region ColorTable

        /// <summary>
        /// Everything is black except the hovered item, which gets the grey highlight from
        /// MenuItemSelected.
        /// </summary>
        public class LeftMenuColorTable : ProfessionalColorTable
        {
            public override Color MenuItemSelected { get { return ColorTranslator.FromHtml("#494f52"); } }
            public override Color MenuBorder { get { return Color.Black; } }
            public override Color MenuItemBorder { get { return Color.Black; } }
            public override Color ToolStripDropDownBackground { get { return Color.Black; } }
            public override Color ImageMarginGradientBegin { get { return Color.Black; } }
            public override Color ImageMarginGradientMiddle { get { return Color.Black; } }
            public override Color ImageMarginGradientEnd { get { return Color.Black; } }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // components holds notifyIcon, so disposing the container also disposes the tray icon.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlPanel));
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.SuspendLayout();
            // 
            // notifyIcon
            // 
            this.notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon.Icon")));
            this.notifyIcon.Text = "QuickPresent";
            this.notifyIcon.Visible = true;
            this.notifyIcon.BalloonTipClicked += new System.EventHandler(this.NotifyIcon_BalloonTipClicked);
            this.notifyIcon.Click += new System.EventHandler(this.NotifyIcon_Click);
            this.notifyIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.NotifyIcon_MouseClick);
            // 
            // ControlPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Ivory;
            this.ClientSize = new System.Drawing.Size(143, 38);
            this.ForeColor = System.Drawing.Color.Transparent;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.HelpButton = true;
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(150, 150);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ControlPanel";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = " ";
            this.TransparencyKey = System.Drawing.Color.White;
            this.ResumeLayout(false);

        }
        private const int CP_NOCLOSE_BUTTON = 0x200;
    }
}
