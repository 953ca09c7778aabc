using System;
using System.Windows.Forms;
using QuickPresent.Models;

namespace QuickPresent.Forms
{
    /// <summary>
    /// The settings window: the two shortcuts and start at logon. Its handle holds the hotkeys.
    /// </summary>
    public class QuickPresentSettings : Form
    {
        private const string TaskName = "QuickPresent";
        private KeyboardHook keyboardHook;
        private readonly AppTaskScheduler appTaskScheduler = new AppTaskScheduler();

        private Label presentationModeLabel;
        private TextBox presentationModeTextBox;
        private Label muteMicLabel;
        private TextBox muteMicTextBox;
        private CheckBox startAtLogonCheckBox;
        private Button saveButton;
        private Label messageLabel;

        public QuickPresentSettings()
        {
            InitializeComponent();
            startAtLogonCheckBox.Checked = appTaskScheduler.CheckIfTaskExists(TaskName);
            startAtLogonCheckBox.CheckedChanged += new System.EventHandler(this.StartAtLogonCheckBox_CheckedChanged);
        }

        /// <summary>
        /// Shows the current shortcuts and registers them as this window's hotkeys.
        /// </summary>
        public void SetShortcuts()
        {
            presentationModeTextBox.Text = ShortcutToolTips.PresentationModeOnOFFShortcut;
            muteMicTextBox.Text = ShortcutToolTips.MuteMicShortcut;
            if (keyboardHook == null)
            {
                keyboardHook = new KeyboardHook(Handle);
                keyboardHook.HotKeyPressed += KeyboardHook_HotKeyPressed;
            }
            keyboardHook.Refresh();
            keyboardHook.Register(ParseShortcut(ShortcutToolTips.PresentationModeOnOFFShortcut));
            keyboardHook.Register(ParseShortcut(ShortcutToolTips.MuteMicShortcut));
        }

        /// <summary>
        /// Turns "&lt;modifier&gt; + &lt;key&gt;" or a bare key into a HotKey; null when it doesn't parse.
        /// </summary>
        private static HotKey ParseShortcut(string shortcut)
        {
            QuickPresent.ModifierKeys modifier = QuickPresent.ModifierKeys.None;
            string key = shortcut;
            if (shortcut.Contains("+ "))
            {
                string modifierName = shortcut.Substring(0, shortcut.IndexOf("+ ")).Trim();
                if (!Enum.IsDefined(typeof(QuickPresent.ModifierKeys), modifierName)) return null;
                modifier = (QuickPresent.ModifierKeys)Enum.Parse(typeof(QuickPresent.ModifierKeys), modifierName);
                key = Program.RightOf(shortcut, "+ ");
            }
            if (key == "None" || !Enum.IsDefined(typeof(Keys), key)) return null;
            return new HotKey(modifier, (Keys)Enum.Parse(typeof(Keys), key));
        }

        private void KeyboardHook_HotKeyPressed(object sender, HotKeyEventArgs e)
        {
            if (e.nOperation == HotKeyEventArgs.OPERATION_TODO.PRESENTATION_MODE_ON_OFF)
                ControlPanel.Instance.PresentationModeOnOFF();
            else
                ControlPanel.Instance.MuteMic();
        }

        protected override void WndProc(ref Message m)
        {
            if (keyboardHook != null) keyboardHook.WndProc(ref m);
            base.WndProc(ref m);
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            if (ParseShortcut(presentationModeTextBox.Text) == null || ParseShortcut(muteMicTextBox.Text) == null)
            {
                messageLabel.Text = "A shortcut is \"<modifier> + <key>\" (Alt, Ctrl or Win) or a key, e.g. \"Ctrl + F9\".";
                return;
            }
            messageLabel.Text = "";
            ShortcutToolTips.PresentationModeOnOFFShortcut = presentationModeTextBox.Text;
            ShortcutToolTips.MuteMicShortcut = muteMicTextBox.Text;
            ShortcutToolTips.Instance.Save();
            SetShortcuts();
        }

        private void StartAtLogonCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (startAtLogonCheckBox.Checked)
                appTaskScheduler.CreateTask(TaskName, "");
            else
                appTaskScheduler.DeleteTask(TaskName);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }

        private void InitializeComponent()
        {
            this.presentationModeLabel = new System.Windows.Forms.Label();
            this.presentationModeTextBox = new System.Windows.Forms.TextBox();
            this.muteMicLabel = new System.Windows.Forms.Label();
            this.muteMicTextBox = new System.Windows.Forms.TextBox();
            this.startAtLogonCheckBox = new System.Windows.Forms.CheckBox();
            this.saveButton = new System.Windows.Forms.Button();
            this.messageLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // presentationModeLabel
            // 
            this.presentationModeLabel.Location = new System.Drawing.Point(12, 15);
            this.presentationModeLabel.Name = "presentationModeLabel";
            this.presentationModeLabel.Size = new System.Drawing.Size(150, 20);
            this.presentationModeLabel.Text = "Presentation mode on/off";
            // 
            // presentationModeTextBox
            // 
            this.presentationModeTextBox.Location = new System.Drawing.Point(170, 12);
            this.presentationModeTextBox.Name = "presentationModeTextBox";
            this.presentationModeTextBox.Size = new System.Drawing.Size(150, 20);
            // 
            // muteMicLabel
            // 
            this.muteMicLabel.Location = new System.Drawing.Point(12, 45);
            this.muteMicLabel.Name = "muteMicLabel";
            this.muteMicLabel.Size = new System.Drawing.Size(150, 20);
            this.muteMicLabel.Text = "Mute microphone";
            // 
            // muteMicTextBox
            // 
            this.muteMicTextBox.Location = new System.Drawing.Point(170, 42);
            this.muteMicTextBox.Name = "muteMicTextBox";
            this.muteMicTextBox.Size = new System.Drawing.Size(150, 20);
            // 
            // startAtLogonCheckBox
            // 
            this.startAtLogonCheckBox.Location = new System.Drawing.Point(12, 72);
            this.startAtLogonCheckBox.Name = "startAtLogonCheckBox";
            this.startAtLogonCheckBox.Size = new System.Drawing.Size(150, 24);
            this.startAtLogonCheckBox.Text = "Start at logon";
            // 
            // saveButton
            // 
            this.saveButton.Location = new System.Drawing.Point(245, 72);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(75, 24);
            this.saveButton.Text = "Save";
            this.saveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // messageLabel
            // 
            this.messageLabel.ForeColor = System.Drawing.Color.Firebrick;
            this.messageLabel.Location = new System.Drawing.Point(12, 102);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(308, 30);
            // 
            // QuickPresentSettings
            // 
            this.AcceptButton = this.saveButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(332, 140);
            this.Controls.Add(this.presentationModeLabel);
            this.Controls.Add(this.presentationModeTextBox);
            this.Controls.Add(this.muteMicLabel);
            this.Controls.Add(this.muteMicTextBox);
            this.Controls.Add(this.startAtLogonCheckBox);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.messageLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QuickPresentSettings";
            this.Text = "QuickPresent Settings";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
