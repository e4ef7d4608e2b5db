/*
 * Shows a fixed-size, centred notice that an earlier installed copy must be removed by hand before
 * installing again. The notice has an OK button and a help link. The constructor builds every
 * control in InitializeComponent. The close button is nested inside the footer picture box, which
 * sits inside the white panel that fills the window. Clicking the link runs LearnMore_Click. It
 * opens a help page in the default browser only when the connection check returns true. Otherwise,
 * or when starting the browser fails, it only writes a log line.
 */
namespace Intuit.Tax.Installers.Setup.UI.Subclasses
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Intuit.Tax.Installers.Setup;
    using Intuit.Tax.Installers.Setup.Properties;
    
    public class Install_ShieldProductDetect : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private PictureBox banner;
        private BitmapButton closeButton;
        private PictureBox footer;
        private Panel installPanel;
        private Label infoMessage;
        private Label infoMessageContent;
        private LinkLabel learnMore;

        public Install_ShieldProductDetect()
        {
            InitializeComponent();
        }

        // Click event for the Close Button, to close the Window
        private void closeButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void LearnMore_Click(object sender, EventArgs e)
        {
            string link = "https://help.example/redirect/manually-uninstall-software-windows";
            // A new PrivacyControlView is created for this check on every click. When the check
            // returns false, nothing is opened and the user sees nothing; only the log records it.
            if (new PrivacyControlView().CheckInternetConnection())
            {
                try
                {
                    // Process.Start with a URL passes it to the shell, which opens it in the
                    // default browser. Any exception is caught and logged, so a failure never
                    // reaches the user.
                    System.Diagnostics.Process.Start(link);
                }
                catch (Exception ex)
                {
                    ApplicationUtils.WriteLiteLog(String.Format(
                        "Failed to open url using default browser with error {0}",
                        ex));
                }
            }
            else
            {
                ApplicationUtils.WriteLiteLog("No Internet Connection detected");
            }
        }
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        #region Windows Form Designer generated code
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            banner = new PictureBox();
            footer = new PictureBox();
            installPanel = new Panel();
            infoMessage = new Label();
            infoMessageContent = new Label();
            learnMore = new LinkLabel();
            closeButton = new BitmapButton();

            installPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // InstallShieldProductDetectDialog
            //             
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = false;
            installPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            installPanel.BackColor = Color.White;
            installPanel.Location = new System.Drawing.Point(0, 0);
            installPanel.Margin = new System.Windows.Forms.Padding(0);
            installPanel.Name = "install_Panel";
            installPanel.Size = new System.Drawing.Size(600, 350);
            installPanel.TabStop = false;
            // 
            // banner
            // 
            banner.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            banner.BackgroundImage = Properties.Resources.ErrorBanner;
            banner.BackgroundImageLayout = ImageLayout.Stretch;
            banner.Location = new System.Drawing.Point(-4, 0);
            banner.Margin = new System.Windows.Forms.Padding(0);
            banner.Name = "Banner_Pict";
            banner.Size = new System.Drawing.Size(620, 50);
            banner.TabIndex = 1;
            banner.TabStop = false;
            
            // 
            // infoMessage
            //             
            infoMessage.TextAlign = ContentAlignment.TopCenter;
            infoMessage.Location = new Point(10, 60);
            infoMessage.Name = "display_Message";
            infoMessage.Font = FontManager.Instance.GetUIFont("Arial", 10f, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
            infoMessage.Size = new Size(580, 20);
            infoMessage.Text = " You already have TurboTax installed. Uninstall it to get the latest version.";

            // 
            // infoMessageContent
            //             
            infoMessageContent.Location = new Point(10, 90);
            infoMessageContent.Name = "content_Message";
            infoMessageContent.Font = FontManager.Instance.GetUIFont("Arial", 10f, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
            infoMessageContent.Size = new Size(580, 70);
            infoMessageContent.Text = "Looks like there's another version of TurboTax on your system. Uninstall it manually first, then launch installation of the newest version. For more details, visit our Learning Center Page.";

            // 
            // learnMore
            // 
            learnMore.Location = new Point(10, 180);
            learnMore.Text = "Learning Center Page";
            learnMore.Font = FontManager.Instance.GetUIFont("Arial", 10f, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
            learnMore.Click += new EventHandler(LearnMore_Click);
            learnMore.Size = new Size(180, 20);
            learnMore.TabIndex = 2;
            learnMore.TabStop = false;
            // 
            // footer
            //             
            footer.BackgroundImage = Properties.Resources.ErrorTaskbar;
            footer.BackgroundImageLayout = ImageLayout.Stretch;
            footer.Location = new System.Drawing.Point(0, 300);
            footer.Margin = new System.Windows.Forms.Padding(0);
            footer.Name = "footer";
            footer.Size = new System.Drawing.Size(600, 50);
            footer.TabIndex = 3;
            footer.TabStop = false;
            // 
            // closeButton
            // 
            closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            closeButton.AutoSize = true;
            closeButton.BackColor = System.Drawing.Color.LightSkyBlue;
            closeButton.BorderColor = System.Drawing.Color.SteelBlue;
            closeButton.BtnState = BtnState.Normal;
            closeButton.ButtonValue = 0;
            closeButton.Cursor = Cursors.Hand;
            closeButton.DialogResult = DialogResult.OK;
            closeButton.DrawTextTitle = true;
            closeButton.FocusRectangleEnabled = true;
            closeButton.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(0)));
            closeButton.ForeColor = System.Drawing.Color.Black;
            closeButton.Image = null;
            closeButton.ImageBorderColor = System.Drawing.Color.SteelBlue;
            closeButton.ImageBorderEnabled = false;
            closeButton.ImageDropShadow = false;
            closeButton.ImageFocused = null;
            closeButton.ImageInactive = null;
            closeButton.ImageMouseOver = null;
            closeButton.ImageNormal = null;
            closeButton.ImagePressed = null;
            closeButton.InnerBorderColor = System.Drawing.Color.SteelBlue;
            closeButton.InnerBorderColor_Focus = System.Drawing.Color.SteelBlue;
            closeButton.InnerBorderColor_MouseOver = System.Drawing.Color.SteelBlue;
            closeButton.Location = new System.Drawing.Point(510, 10);
            closeButton.Name = "close_Button";
            closeButton.OffsetPressedContent = false;
            closeButton.Size = new System.Drawing.Size(74, 26);
            closeButton.StretchImage = false;
            closeButton.TabIndex = 0;
            closeButton.Tag = "Close";
            closeButton.Text = "&OK";
            closeButton.TextDropShadow = false;
            closeButton.UseVisualStyleBackColor = false;
            closeButton.Click += new EventHandler(closeButton_Click);
            // 
            // install_Shield_Detect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(600, 350);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Controls.Add(installPanel);
            installPanel.Controls.Add(banner);
            installPanel.Controls.Add(infoMessage);
            installPanel.Controls.Add(infoMessageContent);
            installPanel.Controls.Add(learnMore);
            installPanel.Controls.Add(footer);
            footer.Controls.Add(closeButton);
            this.Icon = Resources.ApplicationIcon;
            this.Name = "install_Shield_Detect";
            this.Text = "TurboTax 2020 Installer";
            installPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
