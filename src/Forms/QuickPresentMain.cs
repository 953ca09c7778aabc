using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace QuickPresent.Forms
{
    /// <summary>
    /// The panel shown from the tray icon: presentation mode on/off and microphone mute.
    /// </summary>
    public class QuickPresentMain : Form
    {
        private bool bPresentationModeOn = false;
        private bool bIconsWereVisible;
        private bool bNotificationsWereOn;

        private IContainer components = null;
        private Button presentationModeButton;
        private Button muteMicButton;
        private ToolTip toolTip;

        public QuickPresentMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Switches presentation mode on (icons hidden, windows minimised, speakers muted,
        /// notifications off, plain wallpaper) or back off, undoing each.
        /// </summary>
        public void HandleQPState()
        {
            ControlPanel controlPanel = ControlPanel.Instance;
            if (!bPresentationModeOn)
            {
                bIconsWereVisible = controlPanel.IsDesktopIconsVisible();
                controlPanel.ToggleDesktopIcons(true);
                controlPanel.MinimizeAll(true);
                controlPanel.TurnOffSpeakers();
                bNotificationsWereOn = controlPanel.GetUserNotificationState();
                if (controlPanel.SetUserNotificationState(0)) controlPanel.RestartWindowsService();
                controlPanel.sWallpaperPath = controlPanel.GetCurrentDesktopWallpaper();
                controlPanel.SetWallpaper("");
            }
            else
            {
                if (bIconsWereVisible) controlPanel.ToggleDesktopIcons(false);
                controlPanel.MinimizeAll(false);
                controlPanel.TurnOffSpeakers();
                if (controlPanel.SetUserNotificationState(bNotificationsWereOn ? 1 : 0)) controlPanel.RestartWindowsService();
                controlPanel.SetWallpaper(controlPanel.sWallpaperPath);
            }
            bPresentationModeOn = !bPresentationModeOn;
            presentationModeButton.Text = bPresentationModeOn ? "Presentation mode: ON" : "Presentation mode: OFF";
        }

        private void PresentationModeButton_Click(object sender, EventArgs e)
        {
            HandleQPState();
        }

        private void MuteMicButton_Click(object sender, EventArgs e)
        {
            ControlPanel.Instance.MuteMic();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            toolTip.SetToolTip(presentationModeButton, ShortcutToolTips.PresentationModeOnOFFShortcut);
            toolTip.SetToolTip(muteMicButton, ShortcutToolTips.MuteMicShortcut);
            base.OnVisibleChanged(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.presentationModeButton = new System.Windows.Forms.Button();
            this.muteMicButton = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip.ShowAlways = true;
            this.SuspendLayout();
            // 
            // presentationModeButton
            // 
            this.presentationModeButton.Location = new System.Drawing.Point(12, 12);
            this.presentationModeButton.Name = "presentationModeButton";
            this.presentationModeButton.Size = new System.Drawing.Size(200, 30);
            this.presentationModeButton.Text = "Presentation mode: OFF";
            this.presentationModeButton.Click += new System.EventHandler(this.PresentationModeButton_Click);
            // 
            // muteMicButton
            // 
            this.muteMicButton.Location = new System.Drawing.Point(12, 48);
            this.muteMicButton.Name = "muteMicButton";
            this.muteMicButton.Size = new System.Drawing.Size(200, 30);
            this.muteMicButton.Text = "Mute microphone";
            this.muteMicButton.Click += new System.EventHandler(this.MuteMicButton_Click);
            // 
            // QuickPresentMain
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(224, 90);
            this.Controls.Add(this.presentationModeButton);
            this.Controls.Add(this.muteMicButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MinimumSize = this.Size;
            this.Name = "QuickPresentMain";
            this.Text = "QuickPresent";
            this.TopMost = true;
            this.ResumeLayout(false);

        }
    }
}
