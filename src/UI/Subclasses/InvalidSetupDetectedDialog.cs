/*
 * Shows an error dialog for a setup with missing files. It holds two alternative sets of help
 * text: one for installing from a disc and one for a downloaded installer. Both sets are visible
 * after InitializeComponent and sit in overlapping positions. ShowCDErrorControls and
 * ShowDownloadControls switch each set on or off as a group. Clicking either link passes the
 * link's own text as the URL to OpenLink. OpenLink first consults CheckInternetConnection, then
 * starts the default browser, and logs a failed start.
 */
namespace Intuit.Tax.Installers.Setup.UI.Subclasses
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Intuit.Tax.Installers.Setup;
    using Intuit.Tax.Installers.Setup.Properties;


    public class InvalidSetupDetectedDialog : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox m_errorIconPictureBox;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        protected BitmapButton m_closeButton;
        private System.Windows.Forms.LinkLabel m_CDHelpLinkLabel;
        private Label m_CDHelpLabel;
        private Label m_CDErrorDetailLabel;
        private Label m_DlLabel2;
        private Label m_DlLabel4;
        private LinkLabel m_DlLinkLabel;
        private Label m_DlLabel3;
        private Label m_DlErrorDetailLabel;

        public InvalidSetupDetectedDialog()
        {
            InitializeComponent();
        }

        private void m_closeButton_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form already ends ShowDialog with OK. Close also
            // covers a form shown modelessly.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// The disc error label occupies the same spot, (48, 52) at 439 by 35, as the download
        /// error label. Turning both sets on draws them over each other.
        /// </summary>
        public void ShowCDErrorControls(bool visibility)
        {
            m_CDErrorDetailLabel.Visible = visibility;
            m_CDHelpLabel.Visible = visibility;
            m_CDHelpLinkLabel.Visible = visibility;
        }

        public void ShowDownloadControls(bool visibility)
        {
            m_DlErrorDetailLabel.Visible = visibility;
            m_DlLabel2.Visible = visibility;
            m_DlLabel3.Visible = visibility;
            m_DlLabel4.Visible = visibility;
            m_DlLinkLabel.Visible = visibility;
        }

        private void OpenLink(string url)
        {
            if (CheckInternetConnection())
            {
                try
                {
                    System.Diagnostics.Process.Start(url);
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
                ApplicationUtils.WriteLiteLog("CheckInternetConnection function failed");
            }
        }

        /// <summary>
        /// Returns true at once when any network interface is available. Otherwise it asks the user
        /// to connect. OK returns true without checking again, and only Cancel returns false.
        /// </summary>
        private bool CheckInternetConnection()
        {
            if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
            {
                System.Windows.Forms.DialogResult netResult = MessageBox.Show(this,
                    "Please connect to Internet, then click OK.", "Internet Connection Required",
                    System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Hand);
                if (netResult == System.Windows.Forms.DialogResult.Cancel)
                {
                    return false;
                }
            }
            return true;
        }

        private void m_DlLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The URL is the link's visible text, so editing the displayed text changes the page
            // that opens.
            OpenLink((sender as LinkLabel).Text);
        }

        /// <summary>
        /// This handler is wired to Click rather than LinkClicked, so a click anywhere on the label
        /// opens the page.
        /// </summary>
        private void m_CDHelpLinkLabel_Click(object sender, EventArgs e)
        {
            OpenLink((sender as LinkLabel).Text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InvalidSetupDetectedDialog));
            m_errorIconPictureBox = new System.Windows.Forms.PictureBox();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            pictureBox2 = new System.Windows.Forms.PictureBox();
            m_CDHelpLinkLabel = new System.Windows.Forms.LinkLabel();
            m_CDHelpLabel = new Label();
            m_CDErrorDetailLabel = new Label();
            m_DlLabel2 = new Label();
            m_DlLabel4 = new Label();
            m_DlLinkLabel = new LinkLabel();
            m_DlLabel3 = new Label();
            m_DlErrorDetailLabel = new Label();
            m_closeButton = new BitmapButton();

            ((System.ComponentModel.ISupportInitialize)(this.m_errorIconPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();

            this.SuspendLayout();
            // 
            // m_errorIconPictureBox
            // 
            this.m_errorIconPictureBox.BackColor = Color.White;
            this.m_errorIconPictureBox.BackgroundImage = Resources.TipIcon;
            this.m_errorIconPictureBox.BackgroundImageLayout = ImageLayout.Stretch;
            this.m_errorIconPictureBox.Location = new System.Drawing.Point(3, 51);
            this.m_errorIconPictureBox.Name = "m_errorIconPictureBox";
            this.m_errorIconPictureBox.Size = new System.Drawing.Size(36, 36);
            this.m_errorIconPictureBox.TabIndex = 14;
            this.m_errorIconPictureBox.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImage = Properties.Resources.ErrorBanner;
            this.pictureBox1.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBox1.Location = new System.Drawing.Point(-7, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(528, 45);
            this.pictureBox1.TabIndex = 16;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackgroundImage = Properties.Resources.ErrorTaskbar;
            this.pictureBox2.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBox2.Location = new System.Drawing.Point(-5, 229);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(526, 61);
            this.pictureBox2.TabIndex = 17;
            this.pictureBox2.TabStop = false;
            // 
            // m_CDHelpLinkLabel
            // 
            this.m_CDHelpLinkLabel.Location = new System.Drawing.Point(48, 136);
            this.m_CDHelpLinkLabel.Name = "m_CDHelpLinkLabel";
            this.m_CDHelpLinkLabel.Size = new System.Drawing.Size(439, 31);
            this.m_CDHelpLinkLabel.TabIndex = 43;
            this.m_CDHelpLinkLabel.TabStop = true;
            this.m_CDHelpLinkLabel.Text = "http://help.example/support/iq/Replacement-CD/Replacing-Your-CD/GEN12960.html";
            this.m_CDHelpLinkLabel.Click += new System.EventHandler(m_CDHelpLinkLabel_Click);
            // 
            // m_CDHelpLabel
            // 
            m_CDHelpLabel.Location = new System.Drawing.Point(48, 118);
            m_CDHelpLabel.Name = "m_CDHelpLabel";
            m_CDHelpLabel.Size = new System.Drawing.Size(387, 18);
            m_CDHelpLabel.TabIndex = 42;
            m_CDHelpLabel.Text = "For Lost/Damaged CDs, please follow the link:";
            // 
            // m_CDErrorDetailLabel
            // 
            m_CDErrorDetailLabel.AutoEllipsis = true;
            m_CDErrorDetailLabel.BackColor = System.Drawing.Color.Transparent;
            m_CDErrorDetailLabel.Font = FontManager.Instance.GetUIFont("Arial", 9F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(0)));
            m_CDErrorDetailLabel.ForeColor = System.Drawing.Color.FromArgb(66, 67, 67);
            m_CDErrorDetailLabel.Location = new System.Drawing.Point(48, 52);
            m_CDErrorDetailLabel.Name = "m_CDErrorDetailLabel";
            m_CDErrorDetailLabel.Size = new System.Drawing.Size(439, 35);
            m_CDErrorDetailLabel.TabIndex = 41;
            m_CDErrorDetailLabel.Text = "Some files are missing from the TurboTax Setup. Please reinstall using your TurboTax CD.";
            // 
            // m_DlLabel2
            // 
            m_DlLabel2.BackColor = System.Drawing.Color.Transparent;
            m_DlLabel2.Font = FontManager.Instance.GetUIFont("Arial", 9F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(0)));
            m_DlLabel2.ForeColor = System.Drawing.Color.FromArgb(66, 67, 67);
            m_DlLabel2.Location = new System.Drawing.Point(48, 108);
            m_DlLabel2.Name = "m_DlLabel2";
            m_DlLabel2.Size = new System.Drawing.Size(132, 23);
            m_DlLabel2.TabIndex = 48;
            m_DlLabel2.Text = "Need to redownload?";
            // 
            // m_DlLabel4
            // 
            m_DlLabel4.Location = new System.Drawing.Point(48, 181);
            m_DlLabel4.Name = "m_DlLabel4";
            m_DlLabel4.Size = new System.Drawing.Size(439, 29);
            m_DlLabel4.TabIndex = 47;
            m_DlLabel4.Text = "If you bought TurboTax elsewhere (e.g., Amazon, Staples, etc.), please contact your retailer for a redownload.";
            // 
            // m_DlLinkLabel
            // 
            m_DlLinkLabel.Location = new System.Drawing.Point(48, 150);
            m_DlLinkLabel.Name = "m_DlLinkLabel";
            m_DlLinkLabel.Size = new System.Drawing.Size(439, 31);
            m_DlLinkLabel.TabIndex = 46;
            m_DlLinkLabel.TabStop = true;
            m_DlLinkLabel.Text = "http://help.example/support/iq/Download-Prior-Year/Download-Your-Software-Purchase/GEN12451.html";
            m_DlLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(m_DlLinkLabel_LinkClicked);
            // 
            // m_DlLabel3
            // 
            m_DlLabel3.Location = new System.Drawing.Point(48, 131);
            m_DlLabel3.Name = "m_DlLabel3";
            m_DlLabel3.Size = new System.Drawing.Size(439, 19);
            m_DlLabel3.TabIndex = 45;
            m_DlLabel3.Text = "If you had purchased TurboTax from store.example, please follow the link:";
            // 
            // m_DlErrorDetailLabel
            // 
            m_DlErrorDetailLabel.AutoEllipsis = true;
            m_DlErrorDetailLabel.BackColor = System.Drawing.Color.Transparent;
            m_DlErrorDetailLabel.Font = FontManager.Instance.GetUIFont("Arial", 9F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(0)));
            m_DlErrorDetailLabel.ForeColor = System.Drawing.Color.FromArgb(66, 67, 67);
            m_DlErrorDetailLabel.Location = new System.Drawing.Point(48, 52);
            m_DlErrorDetailLabel.Name = "m_DlErrorDetailLabel";
            m_DlErrorDetailLabel.Size = new System.Drawing.Size(439, 35);
            m_DlErrorDetailLabel.TabIndex = 44;
            m_DlErrorDetailLabel.Text = "Some files are missing from the TurboTax setup. Please reinstall using your downloaded copy of the TurboTax installer.";
            // 
            // m_closeButton
            // 
            m_closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_closeButton.AutoSize = true;
            this.m_closeButton.BackColor = System.Drawing.Color.LightSkyBlue;
            this.m_closeButton.BorderColor = System.Drawing.Color.SteelBlue;
            this.m_closeButton.BtnState = BtnState.Normal;
            this.m_closeButton.ButtonValue = 0;
            this.m_closeButton.Cursor = Cursors.Hand;
            this.m_closeButton.DialogResult = DialogResult.OK;
            this.m_closeButton.DrawTextTitle = true;
            this.m_closeButton.FocusRectangleEnabled = true;
            this.m_closeButton.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(0)));
            this.m_closeButton.ForeColor = System.Drawing.Color.Black;
            this.m_closeButton.Image = null;
            this.m_closeButton.ImageBorderColor = System.Drawing.Color.SteelBlue;
            this.m_closeButton.ImageBorderEnabled = false;
            this.m_closeButton.ImageDropShadow = false;
            this.m_closeButton.ImageFocused = null;
            this.m_closeButton.ImageInactive = null;
            this.m_closeButton.ImageMouseOver = null;
            this.m_closeButton.ImageNormal = null;
            this.m_closeButton.ImagePressed = null;
            this.m_closeButton.InnerBorderColor = System.Drawing.Color.SteelBlue;
            this.m_closeButton.InnerBorderColor_Focus = System.Drawing.Color.SteelBlue;
            this.m_closeButton.InnerBorderColor_MouseOver = System.Drawing.Color.SteelBlue;
            this.m_closeButton.Location = new System.Drawing.Point(424, 249);
            this.m_closeButton.Name = "m_closeButton";
            this.m_closeButton.OffsetPressedContent = false;
            this.m_closeButton.Size = new System.Drawing.Size(74, 26);
            this.m_closeButton.StretchImage = false;
            this.m_closeButton.TabIndex = 23;
            this.m_closeButton.Tag = "Close";
            this.m_closeButton.Text = "&Close";
            this.m_closeButton.TextDropShadow = false;
            this.m_closeButton.UseVisualStyleBackColor = false;
            this.m_closeButton.Click += new System.EventHandler(this.m_closeButton_Click);
            // 
            // InvalidSetupDetectedDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(510, 287);
            this.Controls.Add(m_DlLabel2);
            this.Controls.Add(m_DlLabel4);
            this.Controls.Add(m_DlLinkLabel);
            this.Controls.Add(m_DlLabel3);
            this.Controls.Add(m_DlErrorDetailLabel);
            this.Controls.Add(m_CDHelpLinkLabel);
            this.Controls.Add(m_CDHelpLabel);
            this.Controls.Add(m_CDErrorDetailLabel);
            this.Controls.Add(m_closeButton);
            this.Controls.Add(pictureBox2);
            this.Controls.Add(pictureBox1);
            this.Controls.Add(m_errorIconPictureBox);
            this.Icon = Resources.ApplicationIcon;
            this.Name = "InvalidSetupDetectedDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Invalid TurboTax Setup Detected";
            ((System.ComponentModel.ISupportInitialize)(this.m_errorIconPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
