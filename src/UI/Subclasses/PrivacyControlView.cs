/*
 * Shows a fixed-size window of privacy text with a link that opens a privacy page in the default
 * browser and a button that closes the form. The link opens the page only when
 * CheckInternetConnection returns true, and a failed launch is only logged.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using Intuit.Tax.Installers.Setup.Properties;
using System.ComponentModel;

namespace Intuit.Tax.Installers.Setup.UI.Subclasses
{
	public class PrivacyControlView : Form
	{
		private IContainer components;
		private Label privacyHeader;
		private PictureBox logoIcon;
		private Panel panel;
		private TextBox privacyDetail;
		private Label personalInfo;
		private Label personalInfoDetail;
		private Label infoUse;
		private Label infoDetails;
		private Label privacyText;
		private LinkLabel privacyLink;
		private Button cancel;


		public PrivacyControlView()
		{
			InitializeComponent();
		}

		void PrivacyLink_Click(object sender, EventArgs e)
		{
			string url = "http://privacy.vendor.example/privacy";
			if (CheckInternetConnection())
			{
				try
				{
					Process.Start(url);
				}
				catch (Exception ex)
				{
					ApplicationUtils.WriteLiteLog(string.Format("Failed to open url using default browser with error {0}", ex));
					return;
				}
			}
			else
			{
				ApplicationUtils.WriteLiteLog("No Internet Connection detected");
			}
		}

		/// <summary>
		/// Returns false only when no network is found and the user picks Cancel; picking OK
		/// returns true without checking again.
		/// </summary>
		public bool CheckInternetConnection()
		{
			// Check for Internet connectivity
			if (!NetworkInterface.GetIsNetworkAvailable())
			{
				DialogResult result = MessageBox.Show(this, "Please connect to Internet, then click OK.", "Internet Connection Required", MessageBoxButtons.OKCancel, MessageBoxIcon.Hand);
				if (result == DialogResult.Cancel)
				{
					return false;
				}
			}

			return true;
		}

		private void Cancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The labels and link are children of the multiline text box, so their locations are
		/// relative to it, not to the form.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Text = "TurboTax - Error";
			this.Icon = Resources.ApplicationIcon;
			this.StartPosition = FormStartPosition.CenterScreen;

			this.SuspendLayout();

			//Initialize all components in the view
			this.privacyHeader = new System.Windows.Forms.Label();
			this.logoIcon = new System.Windows.Forms.PictureBox();
			this.panel = new System.Windows.Forms.Panel();
			this.privacyDetail = new System.Windows.Forms.TextBox();
			this.personalInfo = new System.Windows.Forms.Label();
			this.personalInfoDetail = new System.Windows.Forms.Label();
			this.infoUse = new System.Windows.Forms.Label();
			this.infoDetails = new System.Windows.Forms.Label();
			this.privacyLink = new System.Windows.Forms.LinkLabel();
			this.privacyText = new System.Windows.Forms.Label();
			this.cancel = new System.Windows.Forms.Button();
			this.panel.SuspendLayout();


			//////////////////////// HIERARCHY //////////////////////

			this.Controls.Add(this.privacyHeader);
			this.Controls.Add(this.logoIcon);
			this.Controls.Add(this.panel);
			this.panel.Controls.Add(this.privacyDetail);
			this.panel.Controls.Add(this.cancel);

			this.privacyDetail.Controls.Add(this.personalInfo);
			this.privacyDetail.Controls.Add(this.personalInfoDetail);
			this.privacyDetail.Controls.Add(this.infoUse);
			this.privacyDetail.Controls.Add(this.infoDetails);
			this.privacyDetail.Controls.Add(this.privacyLink);
			this.privacyDetail.Controls.Add(this.privacyText);


			//////////////////////// PRIVACY HEADER //////////////////////
			#region Privacy Header
			this.privacyHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
					| System.Windows.Forms.AnchorStyles.Right)));
			this.privacyHeader.AutoEllipsis = true;
			this.privacyHeader.AutoSize = true;
			this.privacyHeader.BackColor = System.Drawing.Color.Transparent;
			this.privacyHeader.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,
							((byte)(0)));
			this.privacyHeader.Location = new System.Drawing.Point(15, 10);
			this.privacyHeader.MaximumSize = new System.Drawing.Size(530, 0);
			this.privacyHeader.Name = "error_Message_Header";
			this.privacyHeader.Size = new System.Drawing.Size(524, 36);
			this.privacyHeader.Text = "Intuit respects your privacy. The information below outlines our policies and lets you know how we handle your personal information.";

			//////////////////////// LOGO ICON //////////////////////
			this.logoIcon.Image = Resources.ApplicationIcon.ToBitmap();
			this.logoIcon.Location = new System.Drawing.Point(540, 10);
			this.logoIcon.Name = "logo_Icon";
			this.logoIcon.Size = new System.Drawing.Size(50, 40);
			this.logoIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.logoIcon.TabIndex = 2;
			this.logoIcon.TabStop = false;

			#endregion


			////////////////////////////  FORM //////////////////////
			#region Form
			this.BackColor = System.Drawing.Color.White;
			this.MaximizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;

			#endregion

			//////////////////////// PANEL //////////////////////
			#region Panel

			this.panel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
							| System.Windows.Forms.AnchorStyles.Right)));
			this.panel.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
			this.panel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.panel.Location = new System.Drawing.Point(0, 60);
			this.panel.Margin = new System.Windows.Forms.Padding(0);
			this.panel.Name = "_panel";
			this.panel.Size = new System.Drawing.Size(590, 290);
			this.panel.TabStop = false;

			#endregion

			//////////////////////////TEXT WRAPPER /////////////////////
			#region privacyDetail
			this.privacyDetail.Location = new System.Drawing.Point(10, 10);
			this.privacyDetail.Size = new System.Drawing.Size(570, 220);
			this.privacyDetail.Multiline = true;
			this.privacyDetail.TabStop = false;

			#endregion



			//////////////////// PERSONAL INFO LABEL /////////////////////
			#region personalInfo

			this.personalInfo.Location = new System.Drawing.Point(5, 5);
			this.personalInfo.Size = new System.Drawing.Size(350, 20);
			this.personalInfo.Text = "Does Intuit collect any personal information?";
			this.personalInfo.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,
							((byte)(0)));
			this.personalInfo.Name = "personal_info";
			this.personalInfo.TabStop = false;

			this.personalInfoDetail.Location = new System.Drawing.Point(13, 30);
			this.personalInfoDetail.Size = new System.Drawing.Size(550, 70);
			this.personalInfoDetail.Text = "We do not intentionally collect your files, name, address, email address, or any other form of personally identifiable information. However, the error report could contain customer-specific information such as data from open files. Even so, we never use this to determine your identity.";
			this.personalInfoDetail.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
							((byte)(0)));
			this.personalInfoDetail.Name = "info_detail";
			#endregion

			///////////////////// INFO USE ///////////////////
			#region infoUse

			this.infoUse.Location = new System.Drawing.Point(5, 105);
			this.infoUse.Size = new System.Drawing.Size(350, 20);
			this.infoUse.Text = "How does Intuit use this information?";
			this.infoUse.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,
							((byte)(0)));
			this.infoUse.Name = "info_Header";


			//////////////////// INFO DETAILS ///////////////////
			this.infoDetails.Location = new System.Drawing.Point(13, 130);
			this.infoDetails.Size = new System.Drawing.Size(550, 50);
			this.infoDetails.Text = "The data you send is only used to understand and fix the problem. It is sent securely to a database with very limited access. It is never used for marketing purposes.";
			this.infoDetails.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
							((byte)(0)));
			this.infoDetails.Name = "info_use";
			#endregion ////////////////////

			//////////////////////// PRIVACY TEXT LABEL //////////////////////
			#region Privacy Text

			this.privacyText.Location = new System.Drawing.Point(13, 187);
			this.privacyText.Size = new System.Drawing.Size(215, 20);
			this.privacyText.Text = "For more detail, please see our ";
			this.privacyText.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
							((byte)(0)));
			this.privacyText.Name = "privacy_txt";

			#endregion 

			//////////////////////// PRIVACY STATEMENT LINK LABEL //////////////////////
			#region Privacy Statement Link
			this.privacyLink.Location = new System.Drawing.Point(218, 188);
			this.privacyLink.Size = new System.Drawing.Size(200, 20);
			this.privacyLink.Text = "Privacy Statement.";
			this.privacyLink.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
							((byte)(0)));
			this.privacyLink.TabIndex = 0;
			this.privacyLink.Click += new EventHandler(PrivacyLink_Click);
			
			#endregion

			//////////////////////// CANCEL BUTTON //////////////////////
			#region Cancel Button

			this.cancel.Location = new System.Drawing.Point(500, 240);
			this.cancel.Size = new System.Drawing.Size(80, 25);
			this.cancel.Text = "Close";
			this.cancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.cancel.Font = new Font("", 11f, FontStyle.Regular);
			this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cancel.TabIndex = 1;
			this.cancel.Click += new System.EventHandler(this.Cancel_Click);
			
			this.cancel.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cancel.BackColor = Color.LightGray;
			#endregion


			//////////////////////// CONFIGURE FORM //////////////////////
			#region Form Configuration

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(590, 340);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.panel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

			this.BackColor = System.Drawing.Color.White;
			#endregion
		}
	}
}
