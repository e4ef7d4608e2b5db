/*
 * Shows an error message that may end in a clickable phrase which opens a URL in the default
 * browser. The constructor makes the text end with a period, chooses the phrase, and sets the
 * LinkLabel's LinkArea over just that phrase. Clicking it checks for a network first and prompts
 * if none is found; a failed browser launch is logged rather than thrown.
 */
namespace Intuit.Tax.Installers.Setup.UI.Subclasses
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Properties;
    using System.Net.NetworkInformation;
    using System.Diagnostics;

    /// <summary>
    /// Displays a window with Error Message information including a liklable added text string along with url link to learn more.
    /// </summary>
    public class ErrorMessageWithLink : Form
    {
        private System.ComponentModel.IContainer components;
        protected BitmapButton m_closeButton;
        private PictureBox pictureBox2;
        private PictureBox pictureBox1;
        private PictureBox m_errorIconPictureBox;
        private LinkLabel m_errorDetails;

        /// <summary>
        /// Gets or sets error text.
        /// </summary>
        /// <value>The error text.</value>
        public string ErrorText { get; set; }        

        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        /// <value>The URL to go to.</value>
        public string ErrorLinkUrl { get; set; }        

        /// <summary>
        /// Gets or sets the appended error link label text.
        /// </summary>
        /// <value>The appended error link label text.</value>
        public string ErrorLinkText { get; set; }        

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorMessageWithLink" /> class.
        /// </summary>
        /// <param name="errorText">The error text.</param>
        /// <param name="errorLinkUrl">Link Url</param>
        /// <param name="errorLinkText">The appended error link label text.</param>
        public ErrorMessageWithLink( string errorText, string errorLinkUrl = null, string errorLinkText = null )
        {
            // This must run first: it creates m_errorDetails, which the rest of the constructor
            // writes to, and its title is replaced on the next line.
            InitializeComponent();
           
            this.Text = "TurboTax 2020";
            this.StartPosition = FormStartPosition.CenterScreen;            
            this.ErrorText = errorText;
            // errorText must not be null, since EndsWith is called on it directly; "Install
            // failed" becomes "Install failed.".
            if ( !errorText.EndsWith( "." ) )
            {
                this.ErrorText += ".";
            }

            this.ErrorLinkUrl = errorLinkUrl;
            // ?? binds tighter than ?:, so a blank or null URL gives no link, and otherwise a null
            // link text falls back to "Learn More". An empty link text stays empty, and the check
            // below then shows no link.
            this.ErrorLinkText = string.IsNullOrWhiteSpace( this.ErrorLinkUrl ) ? null : errorLinkText ?? "Learn More";

            // Configure the Linklabel
            this.m_errorDetails.Text = this.ErrorText;
            if (string.IsNullOrEmpty(this.ErrorLinkText) == false)
            {
                this.m_errorDetails.Text = this.ErrorText + " " + this.ErrorLinkText;
                // Example: "Install failed." plus a space and "Learn More" is 26 characters and
                // the link is 10, so LinkArea starts at 16 and spans the appended phrase.
                int textLength = this.m_errorDetails.Text.Length;
                int linkLength = this.ErrorLinkText.Length;
                this.m_errorDetails.LinkArea = new LinkArea(textLength - linkLength, linkLength);
                this.m_errorDetails.LinkClicked += this.m_errorDetails_LinkClicked;
            }
            else
            {
                // An empty LinkArea shows the whole message as plain text. This branch runs
                // whenever there is no link text.
                this.m_errorDetails.LinkArea = new LinkArea();
            } 
        }

        /// <summary>
        /// Handles the LinkClicked event of the m_errorDetails control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="LinkLabelLinkClickedEventArgs" /> instance containing the event data.</param>
        private void m_errorDetails_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e )
        {
            if (CheckInternetConnection())
            {
                try
                {
                    // Starting a URL hands it to the shell's default browser; any exception is
                    // caught and logged, and the dialog stays open.
                    Process.Start(this.ErrorLinkUrl);
                }
                catch(Exception ex)
                {
                    ApplicationUtils.WriteLiteLog(string.Format("Failed to open url using default browser with error {0}", ex));
                }
            }
            else
            {
                ApplicationUtils.WriteLiteLog("CheckInternetConnection function faield");
            }
        }

        /// <summary>
        /// Handles the Click event of the m_closeButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void m_closeButton_Click( object sender, EventArgs e )
        {
            // The button's own DialogResult is also OK; this sets it explicitly before closing.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Checks if there is an internet connection and prompts the user to connect to internet if there is no internet connection.
        /// </summary>
        /// <returns>True if there was an internet connection. False otherwise.</returns>
        private bool CheckInternetConnection()
        {
            // GetIsNetworkAvailable only reports whether some network interface is up, not whether
            // the URL is reachable. The prompt returns false only on Cancel; OK returns true
            // without checking again.
            if (NetworkInterface.GetIsNetworkAvailable() == false)
            {
                DialogResult r = MessageBox.Show(this, "Please connect to Internet, then click OK.",
                    "Internet Connection Required",
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Hand);

                if (r == DialogResult.Cancel)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places a top banner and a bottom strip image, a tip icon beside the message label, and a
        /// Close button anchored bottom-right; the label's text and link area are left for the
        /// constructor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErrorMessageWithLink));
            this.pictureBox2 = new PictureBox();
            this.pictureBox1 = new PictureBox();
            this.m_errorIconPictureBox = new PictureBox();
            this.m_errorDetails = new LinkLabel();
            this.m_closeButton = new BitmapButton();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_errorIconPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackgroundImage = Resources.ErrorTaskbar;
            this.pictureBox2.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBox2.Location = new Point(-8, 194);
            this.pictureBox2.Margin = new Padding(4);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(737, 65);
            this.pictureBox2.TabIndex = 47;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImage = Resources.ErrorBanner;
            this.pictureBox1.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBox1.Location = new Point(0, -2);
            this.pictureBox1.Margin = new Padding(4);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(715, 55);
            this.pictureBox1.TabIndex = 46;
            this.pictureBox1.TabStop = false;
            // 
            // m_errorIconPictureBox
            // 
            this.m_errorIconPictureBox.BackColor = Color.White;
            this.m_errorIconPictureBox.BackgroundImage = Resources.TipIcon;
            this.m_errorIconPictureBox.BackgroundImageLayout = ImageLayout.Stretch;
            this.m_errorIconPictureBox.Location = new Point(13, 61);
            this.m_errorIconPictureBox.Margin = new Padding(4);
            this.m_errorIconPictureBox.Name = "m_errorIconPictureBox";
            this.m_errorIconPictureBox.Size = new Size(48, 44);
            this.m_errorIconPictureBox.TabIndex = 45;
            this.m_errorIconPictureBox.TabStop = false;
            // 
            // m_errorDetails
            // 
            this.m_errorDetails.AutoEllipsis = true;
            this.m_errorDetails.BackColor = Color.Transparent;
            this.m_errorDetails.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.m_errorDetails.ForeColor = Color.Black;
            this.m_errorDetails.Location = new Point(69, 61);
            this.m_errorDetails.Margin = new Padding(4, 0, 4, 0);
            this.m_errorDetails.Name = "m_errorDetails";
            this.m_errorDetails.Size = new Size(478, 100);
            this.m_errorDetails.TabIndex = 49;
            this.m_errorDetails.UseCompatibleTextRendering = true;
            // 
            // m_closeButton
            // 
            this.m_closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_closeButton.AutoSize = true;
            this.m_closeButton.BackColor = Color.LightSkyBlue;
            this.m_closeButton.BorderColor = Color.SteelBlue;
            this.m_closeButton.BtnState = BtnState.Normal;
            this.m_closeButton.ButtonValue = 0;
            this.m_closeButton.Cursor = Cursors.Hand;
            this.m_closeButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_closeButton.DrawTextTitle = true;
            this.m_closeButton.FocusRectangleEnabled = true;
            this.m_closeButton.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.m_closeButton.ForeColor = Color.Black;
            this.m_closeButton.Image = null;
            this.m_closeButton.ImageBorderColor = Color.SteelBlue;
            this.m_closeButton.ImageBorderEnabled = false;
            this.m_closeButton.ImageDropShadow = false;
            this.m_closeButton.ImageFocused = null;
            this.m_closeButton.ImageInactive = null;
            this.m_closeButton.ImageMouseOver = null;
            this.m_closeButton.ImageNormal = null;
            this.m_closeButton.ImagePressed = null;
            this.m_closeButton.InnerBorderColor = Color.SteelBlue;
            this.m_closeButton.InnerBorderColor_Focus = Color.SteelBlue;
            this.m_closeButton.InnerBorderColor_MouseOver = Color.SteelBlue;
            this.m_closeButton.Location = new Point(448, 206);
            this.m_closeButton.Margin = new Padding(4);
            this.m_closeButton.Name = "m_closeButton";
            this.m_closeButton.OffsetPressedContent = false;
            this.m_closeButton.Size = new Size(99, 32);
            this.m_closeButton.StretchImage = false;
            this.m_closeButton.TabIndex = 48;
            this.m_closeButton.Tag = "Close";
            this.m_closeButton.Text = "&Close";
            this.m_closeButton.TextDropShadow = false;
            this.m_closeButton.UseVisualStyleBackColor = false;
            this.m_closeButton.Click += new EventHandler(this.m_closeButton_Click);
            // 
            // ErrorMessageWithLink
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(560, 251);
            this.Controls.Add(this.m_errorDetails);
            this.Controls.Add(this.m_closeButton);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.m_errorIconPictureBox);
            this.Icon = Resources.ApplicationIcon;
            this.Name = "ErrorMessageWithLink";
            this.Text = "Error Message";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_errorIconPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
