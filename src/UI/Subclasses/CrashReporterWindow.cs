/*
 * Shows a dialog that asks for an optional email address and an optional description after an
 * error, with gray placeholder text in both boxes. Clicking one box clears its own placeholder and
 * puts the other box's placeholder back if that box is empty. Send checks any typed address and
 * blanks leftover placeholders before closing with DialogResult.OK, so the caller reads either
 * user text or an empty string from the public boxes.
 */
namespace Intuit.Tax.Installers.Setup.UI.Subclasses
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Intuit.Tax.Installers.Setup.Properties;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Our CrashReporter window.  Includes:
    ///     - Exception report
    ///     - Report button
    /// </summary>
    public class CrashReporterWindow : Form
    {
        private System.ComponentModel.IContainer components;
        private Label errorMessageHeader;
        private PictureBox logoIcon;
        private Panel panel;
        /// <summary>
        /// Public so the caller can read the address after the dialog returns OK.
        /// </summary>
        public TextBox email;
        private Label errorMessageOne;
        private Label errorMessageTwo;
        public TextBox description;
        private LinkLabel privacyWindow;
        private Label separator;
        private Button cancel;
        private Button send;

        /// <summary>
        /// Displays a window with Error Message information including a button to send the remarks and 
        /// exception error
        /// </summary>
        public CrashReporterWindow()
        {
            this.InitializeComponent();
        }

        private void cancel_Clicked(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The send button's DialogResult is None, so the form stays open unless this handler sets
        /// OK; an invalid address leaves the dialog up after the warning.
        /// </summary>
        private void send_Clicked(object sender, EventArgs e)
        {
            bool isEmailValid = true;
            // Validation is skipped for an empty box or the untouched placeholder, since the
            // address is optional.
            if (this.email.Text.Length > 0 && this.email.Text != "(Optional) Your email address")
            {
                isEmailValid = this.IsValidEmail(this.email.Text);
            }

            if (isEmailValid)
            {
                if (this.email.Text == "(Optional) Your email address" || this.email.Text == "")
                {
                    this.email.Text = String.Empty;
                }
                if (this.description.Text == "(Optional) Describe what you were doing that time.")
                {
                    this.description.Text = String.Empty;
                }
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private bool IsValidEmail(string email)
        {
            Regex rg = new Regex(@"^[\w-]+(\.[\w-]+)*@([a-z0-9-]+(\.[a-z0-9-]+)*?\.[a-z]{2,6}|(\d{1,3}\.){3}\d{1,3})(:\d{4})?$", RegexOptions.IgnoreCase);
            if (!rg.IsMatch(email)) {
                MessageBox.Show("Please enter a valid e-mail address", "Invalid Email Address");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Placeholders swap only on mouse clicks; both boxes have TabStop off.
        /// </summary>
        private void Email_MouseClick(object sender, MouseEventArgs e)
        {
            if (this.email.Text == "(Optional) Your email address")
            {
               this.email.Text = "";
               this.email.ForeColor = Color.Black;
            }

            if (this.description.Text == "")
            {
                this.description.Text = "(Optional) Describe what you were doing that time.";
                this.description.ForeColor = Color.LightSlateGray;
            }
        }

        private void Description_MouseClick(object sender, MouseEventArgs e)
        {
            if (this.description.Text == "(Optional) Describe what you were doing that time.")
            {
                this.description.Text = "";
                this.description.ForeColor = Color.Black;
            }

            if (this.email.Text == "")
            {
                this.email.Text = "(Optional) Your email address";
                this.email.ForeColor = Color.LightSlateGray;
            }
        }

        /// <summary>
        /// The privacy dialog is modal and is disposed as soon as it closes.
        /// </summary>
        private void PrivacyWindow_Click(object sender, EventArgs e)
        {
            using (PrivacyControlView privacy = new PrivacyControlView())
                privacy.ShowDialog();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.errorMessageHeader = new Label();
            this.logoIcon = new PictureBox();
            this.panel = new Panel();
            this.email = new TextBox();
            this.errorMessageTwo = new Label();
            this.errorMessageOne = new Label();
            this.description = new TextBox();
            this.privacyWindow = new LinkLabel();
            this.cancel = new Button();
            this.send = new Button();
            this.separator = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.logoIcon)).BeginInit();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = false;
            // 
            // errorMessageHeader
            // 
            this.errorMessageHeader.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.errorMessageHeader.AutoEllipsis = true;
            this.errorMessageHeader.AutoSize = true;
            this.errorMessageHeader.BackColor = Color.Transparent;
            this.errorMessageHeader.Font = new Font("Arial", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.errorMessageHeader.Location = new Point(15, 10);
            this.errorMessageHeader.MaximumSize = new Size(535, 0);
            this.errorMessageHeader.Name = "errorMessageHeader";
            this.errorMessageHeader.Size = new Size(524, 36);
            this.errorMessageHeader.TabIndex = 1;
            this.errorMessageHeader.Text = "Please help the TurboTax team eliminate this error by telling us what you were doing when this error occured.";
            // 
            // logoIcon
            // 
            this.logoIcon.BackColor = Color.White;
            this.logoIcon.Image = Resources.ApplicationIcon.ToBitmap();
            this.logoIcon.Location = new Point(540, 10);
            this.logoIcon.Name = "logoIcon";
            this.logoIcon.Size = new Size(50, 40);
            this.logoIcon.SizeMode = PictureBoxSizeMode.CenterImage;
            this.logoIcon.TabIndex = 2;
            this.logoIcon.TabStop = false;
            // 
            // panel
            // 
            this.panel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.panel.BackColor = Color.FromArgb(240, 240, 240);
            this.panel.BackgroundImageLayout = ImageLayout.Stretch;
            this.panel.Location = new Point(0, 60);
            this.panel.Margin = new Padding(0);
            this.panel.Name = "m_errorMessageBoxTaskBar";
            this.panel.Size = new Size(600, 310);
            this.panel.TabStop = false;
            // 
            // errorMessageOne
            // 
            this.errorMessageOne.Location = new Point(10, 8);
            this.errorMessageOne.Size = new Size(600, 40);
            this.errorMessageOne.Name = "message_1";
            this.errorMessageOne.Text = "If you were in the middle of something, the information you were working on might be lost. We apologize for the inconvenience.";
            this.errorMessageOne.Font = new Font("Arial", 11F, FontStyle.Regular, GraphicsUnit.Point);
            this.errorMessageOne.BackColor = Color.Transparent;
            this.errorMessageOne.TabIndex = 3;
            // 
            // email
            // 
            this.email.Location = new Point(10, 60);
            this.email.Size = new Size(250, 40);
            this.email.Name = "email";
            this.email.Text = "(Optional) Your email address";
            this.email.ForeColor = Color.LightSlateGray;
            this.email.Font = new Font("Arial", 11F, FontStyle.Regular);
            this.email.TabIndex = 4;
            this.email.MouseClick += new MouseEventHandler(this.Email_MouseClick);
            this.email.TabStop = false;
            // 
            // errorMessageTwo
            // 
            this.errorMessageTwo.Location = new Point(280, 60);
            this.errorMessageTwo.Size = new Size(300, 50);
            this.errorMessageTwo.Name = "errorMessage2";
            this.errorMessageTwo.Font = new Font("Arial", 11F, FontStyle.Regular);
            this.errorMessageTwo.Text = "We will only email you if we need more details about this error.";
            this.errorMessageTwo.TabIndex = 5;
            // 
            // description
            // 
            this.description.Location = new Point(10, 110);
            this.description.Size = new Size(580, 80);
            this.description.MinimumSize = new Size(580, 80);
            this.description.Multiline = true;
            this.description.Text = "(Optional) Describe what you were doing that time.";
            this.description.ForeColor = Color.LightSlateGray;
            this.description.Font = new Font("Arial", 11F, FontStyle.Regular);
            this.description.TabIndex = 6;
            this.description.MouseClick += new MouseEventHandler(this.Description_MouseClick);
            this.description.TabStop = false;
            // 
            // privacyWindow
            // 
            this.privacyWindow.Location = new Point(10, 200);
            this.privacyWindow.Text = "How is my privacy protected?";
            this.privacyWindow.Name = "privacy";
            this.privacyWindow.Size = new Size(250, 30);
            this.privacyWindow.Font = new Font("Arial", 11F, FontStyle.Regular);
            this.privacyWindow.TabIndex = 7;
            this.privacyWindow.Click += new EventHandler(this.PrivacyWindow_Click);
            // 
            // separator
            // 
            this.separator.Location = new Point(0, 233);
            this.separator.Height = 2;
            this.separator.Width = 600;
            this.separator.BorderStyle = BorderStyle.Fixed3D;
            // 
            // cancel
            // 
            this.cancel.Location = new Point(510, 250);
            this.cancel.Size = new Size(80, 25);
            this.cancel.Text = "Cancel";
            this.cancel.FlatStyle = FlatStyle.Popup;
            this.cancel.Font = new Font("", 11F, FontStyle.Regular);
            this.cancel.DialogResult = DialogResult.Cancel;
            this.cancel.Cursor = Cursors.Hand;
            this.cancel.Click += new EventHandler(this.cancel_Clicked);
            this.cancel.TabIndex = 9;
            this.cancel.BackColor = Color.LightGray;
            // 
            // send
            // 
            this.send.Location = new Point(420, 250);
            this.send.Size = new Size(80, 25);
            this.send.Text = "Send";
            this.send.Font = new Font("", 11F, FontStyle.Regular);
            this.send.FlatStyle = FlatStyle.Popup;
            this.send.ForeColor = Color.Black;
            this.send.Cursor = Cursors.Hand;
            this.send.DialogResult = DialogResult.None;
            this.send.Click += new EventHandler(this.send_Clicked);
            this.send.TabIndex = 8;
            this.send.BackColor = Color.LightGray;
            // 
            // CrashReporterWindow
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(600, 350);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Controls.Add(this.errorMessageHeader);
            this.Controls.Add(this.logoIcon);
            this.Controls.Add(this.panel);
            this.panel.Controls.Add(this.errorMessageOne);
            this.panel.Controls.Add(this.email);
            this.panel.Controls.Add(this.errorMessageTwo);
            this.panel.Controls.Add(this.description);
            this.panel.Controls.Add(this.privacyWindow);
            this.panel.Controls.Add(this.separator);
            this.panel.Controls.Add(this.cancel);
            this.panel.Controls.Add(this.send);
            this.Icon = Resources.ApplicationIcon;
            this.Name = "CrashReporterWindow";
            this.Text = "TurboTax - Error";
            ((System.ComponentModel.ISupportInitialize)(this.logoIcon)).EndInit();
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
            this.BackColor = Color.White;
        }
    }
}
