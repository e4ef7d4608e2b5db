namespace Intuit.Tax.Installers.Setup
{
    partial class InstallPreflightCheck
    {
        private System.ComponentModel.IContainer components = null;

        private TransparentLabel m_installLocationLabel;
        private BitmapButton m_installButton;
        private BitmapButton m_changeLocationButton;
        private System.Windows.Forms.CheckBox m_helpusimproveCheckBox;
        private System.Windows.Forms.Label improveLabel2;
        private System.Windows.Forms.Label improveLabel1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label updateLabel3;
        private System.Windows.Forms.Label updateLabel2;
        private System.Windows.Forms.Label updateLabel1;
        private System.Windows.Forms.Label installLabel1;

        private void InitializeComponent()
        {
            this.m_installLocationLabel = new TransparentLabel();
            this.m_installButton = new BitmapButton();
            this.m_changeLocationButton = new BitmapButton();
            this.m_helpusimproveCheckBox = new System.Windows.Forms.CheckBox();
            this.installLabel1 = new System.Windows.Forms.Label();
            this.updateLabel1 = new System.Windows.Forms.Label();
            this.updateLabel2 = new System.Windows.Forms.Label();
            this.updateLabel3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.improveLabel1 = new System.Windows.Forms.Label();
            this.improveLabel2 = new System.Windows.Forms.Label();
            var preflightTextDetail = new TransparentLabel();
            this.m_buttonAreaBackground.SuspendLayout();
            this.m_screenContentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_buttonAreaBackground
            // 
            this.m_buttonAreaBackground.Controls.Add(this.m_installButton);
            this.m_buttonAreaBackground.Controls.SetChildIndex(this.m_installButton, 0);
            this.m_buttonAreaBackground.Controls.SetChildIndex(this.m_defaultControl, 0);
            this.m_buttonAreaBackground.Controls.SetChildIndex(this.m_backButton, 0);
            this.m_buttonAreaBackground.Controls.SetChildIndex(this.m_cancelButton, 0);
            // 
            // m_screenContentPanel
            // 
            this.m_screenContentPanel.Controls.Add(this.improveLabel2);
            this.m_screenContentPanel.Controls.Add(this.improveLabel1);
            this.m_screenContentPanel.Controls.Add(this.label3);
            this.m_screenContentPanel.Controls.Add(this.label2);
            this.m_screenContentPanel.Controls.Add(this.label1);
            this.m_screenContentPanel.Controls.Add(this.updateLabel3);
            this.m_screenContentPanel.Controls.Add(this.updateLabel2);
            this.m_screenContentPanel.Controls.Add(this.updateLabel1);
            this.m_screenContentPanel.Controls.Add(this.installLabel1);
            this.m_screenContentPanel.Controls.Add(this.m_helpusimproveCheckBox);
            this.m_screenContentPanel.Controls.Add(this.m_changeLocationButton);
            this.m_screenContentPanel.Controls.Add(this.m_installLocationLabel);
            this.m_screenContentPanel.Controls.Add(preflightTextDetail);
            // 
            // m_preflightTextDetail
            // 
            preflightTextDetail.AutoSize = true;
            preflightTextDetail.BackColor = System.Drawing.Color.Transparent;
            preflightTextDetail.Font = FontManager.Instance.GetUIFont("Arial", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            preflightTextDetail.ForeColor = System.Drawing.Color.FromArgb(0, 57, 166);
            preflightTextDetail.Location = new System.Drawing.Point(19, 39);
            preflightTextDetail.Name = "m_preflightTextDetail";
            preflightTextDetail.Size = new System.Drawing.Size(382, 25);
            preflightTextDetail.TabIndex = 34;
            preflightTextDetail.Text = "Here's how we're planning on installing:";
            preflightTextDetail.TransparentBackColor = System.Drawing.Color.Transparent;
            // 
            // m_installLocationLabel
            // 
            this.m_installLocationLabel.AutoEllipsis = true;
            this.m_installLocationLabel.AutoSize = true;
            this.m_installLocationLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_installLocationLabel.Font = FontManager.Instance.GetUIFont("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_installLocationLabel.ForeColor = System.Drawing.Color.FromArgb(21, 103, 213);
            this.m_installLocationLabel.Location = new System.Drawing.Point(173, 117);
            this.m_installLocationLabel.MaximumSize = new System.Drawing.Size(450, 0);
            this.m_installLocationLabel.MinimumSize = new System.Drawing.Size(364, 0);
            this.m_installLocationLabel.Name = "m_installLocationLabel";
            this.m_installLocationLabel.Size = new System.Drawing.Size(364, 15);
            this.m_installLocationLabel.TabIndex = 49;
            this.m_installLocationLabel.Text = "C:\\Program Files";
            this.m_installLocationLabel.TransparentBackColor = System.Drawing.Color.Transparent;
            // 
            // m_installButton
            // 
            this.m_installButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.m_installButton.AutoSize = true;
            this.m_installButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_installButton.BackColor = System.Drawing.Color.LightSkyBlue;
            this.m_installButton.BorderColor = System.Drawing.Color.SteelBlue;
            this.m_installButton.BtnState = BtnState.Normal;
            this.m_installButton.ButtonValue = 0;
            this.m_installButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_installButton.DrawTextTitle = true;
            this.m_installButton.FocusRectangleEnabled = true;
            this.m_installButton.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_installButton.ForeColor = System.Drawing.Color.Black;
            this.m_installButton.Image = null;
            this.m_installButton.ImageBorderColor = System.Drawing.Color.SteelBlue;
            this.m_installButton.ImageBorderEnabled = false;
            this.m_installButton.ImageDropShadow = false;
            this.m_installButton.ImageFocused = null;
            this.m_installButton.ImageInactive = null;
            this.m_installButton.ImageMouseOver = null;
            this.m_installButton.ImageNormal = null;
            this.m_installButton.ImagePressed = null;
            this.m_installButton.InnerBorderColor = System.Drawing.Color.SteelBlue;
            this.m_installButton.InnerBorderColor_Focus = System.Drawing.Color.SteelBlue;
            this.m_installButton.InnerBorderColor_MouseOver = System.Drawing.Color.SteelBlue;
            this.m_installButton.Location = new System.Drawing.Point(587, 18);
            this.m_installButton.MinimumSize = new System.Drawing.Size(74, 29);
            this.m_installButton.Name = "m_installButton";
            this.m_installButton.OffsetPressedContent = false;
            this.m_installButton.Size = new System.Drawing.Size(74, 29);
            this.m_installButton.StretchImage = false;
            this.m_installButton.TabIndex = 0;
            this.m_installButton.Tag = "Install";
            this.m_installButton.Text = "&Install";
            this.m_installButton.TextDropShadow = false;
            this.m_installButton.UseVisualStyleBackColor = false;
            // 
            // m_changeLocationButton
            // 
            this.m_changeLocationButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.m_changeLocationButton.AutoSize = true;
            this.m_changeLocationButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_changeLocationButton.BackColor = System.Drawing.Color.LightGray;
            this.m_changeLocationButton.BorderColor = System.Drawing.Color.DarkGray;
            this.m_changeLocationButton.BtnState = BtnState.Normal;
            this.m_changeLocationButton.ButtonValue = 0;
            this.m_changeLocationButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_changeLocationButton.DrawTextTitle = true;
            this.m_changeLocationButton.FocusRectangleEnabled = true;
            this.m_changeLocationButton.Font = FontManager.Instance.GetUIFont("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_changeLocationButton.ForeColor = System.Drawing.Color.Black;
            this.m_changeLocationButton.Image = null;
            this.m_changeLocationButton.ImageBorderColor = System.Drawing.Color.DarkGray;
            this.m_changeLocationButton.ImageBorderEnabled = false;
            this.m_changeLocationButton.ImageDropShadow = false;
            this.m_changeLocationButton.ImageFocused = null;
            this.m_changeLocationButton.ImageInactive = null;
            this.m_changeLocationButton.ImageMouseOver = null;
            this.m_changeLocationButton.ImageNormal = null;
            this.m_changeLocationButton.ImagePressed = null;
            this.m_changeLocationButton.InnerBorderColor = System.Drawing.Color.DarkGray;
            this.m_changeLocationButton.InnerBorderColor_Focus = System.Drawing.Color.DarkGray;
            this.m_changeLocationButton.InnerBorderColor_MouseOver = System.Drawing.Color.DarkGray;
            this.m_changeLocationButton.Location = new System.Drawing.Point(543, 110);
            this.m_changeLocationButton.MinimumSize = new System.Drawing.Size(84, 29);
            this.m_changeLocationButton.Name = "m_changeLocationButton";
            this.m_changeLocationButton.OffsetPressedContent = false;
            this.m_changeLocationButton.Size = new System.Drawing.Size(84, 29);
            this.m_changeLocationButton.StretchImage = false;
            this.m_changeLocationButton.TabIndex = 50;
            this.m_changeLocationButton.Tag = "DestinationFolder";
            this.m_changeLocationButton.Text = "&Change";
            this.m_changeLocationButton.TextDropShadow = false;
            this.m_changeLocationButton.UseVisualStyleBackColor = false;
            this.m_changeLocationButton.Click += new System.EventHandler(this.screenLinkClicked);
            // 
            // m_helpusimproveCheckBox
            // 
            this.m_helpusimproveCheckBox.AutoSize = true;
            this.m_helpusimproveCheckBox.Checked = true;
            this.m_helpusimproveCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_helpusimproveCheckBox.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_helpusimproveCheckBox.Location = new System.Drawing.Point(176, 297);
            this.m_helpusimproveCheckBox.Name = "m_helpusimproveCheckBox";
            this.m_helpusimproveCheckBox.Size = new System.Drawing.Size(134, 20);
            this.m_helpusimproveCheckBox.TabIndex = 55;
            this.m_helpusimproveCheckBox.Text = "Sure, count me in.";
            this.m_helpusimproveCheckBox.UseVisualStyleBackColor = true;
            this.m_helpusimproveCheckBox.CheckedChanged += new System.EventHandler(this.m_sendAnonymousReportsCheckBox_CheckedChanged);
            // 
            // installLabel1
            // 
            this.installLabel1.AutoSize = true;
            this.installLabel1.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.installLabel1.Location = new System.Drawing.Point(21, 116);
            this.installLabel1.Name = "installLabel1";
            this.installLabel1.Size = new System.Drawing.Size(105, 16);
            this.installLabel1.TabIndex = 56;
            this.installLabel1.Text = "Install location:";
            // 
            // updateLabel1
            // 
            this.updateLabel1.AutoSize = true;
            this.updateLabel1.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.updateLabel1.Location = new System.Drawing.Point(21, 199);
            this.updateLabel1.Name = "updateLabel1";
            this.updateLabel1.Size = new System.Drawing.Size(147, 16);
            this.updateLabel1.TabIndex = 57;
            this.updateLabel1.Text = "Update automatically:";
            // 
            // updateLabel2
            // 
            this.updateLabel2.AutoSize = true;
            this.updateLabel2.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.updateLabel2.ForeColor = System.Drawing.Color.FromArgb(21, 103, 213);
            this.updateLabel2.Location = new System.Drawing.Point(173, 199);
            this.updateLabel2.Name = "updateLabel2";
            this.updateLabel2.Size = new System.Drawing.Size(60, 16);
            this.updateLabel2.TabIndex = 58;
            this.updateLabel2.Text = "Enabled";
            // 
            // updateLabel3
            // 
            this.updateLabel3.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.updateLabel3.Location = new System.Drawing.Point(233, 199);
            this.updateLabel3.Name = "updateLabel3";
            this.updateLabel3.Size = new System.Drawing.Size(430, 43);
            this.updateLabel3.TabIndex = 59;
            this.updateLabel3.Text = "You can change this after installation by going to Online > Updater Preferences.";
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.LightGray;
            this.label1.Location = new System.Drawing.Point(21, 166);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(634, 2);
            this.label1.TabIndex = 60;
            this.label1.Text = "label1";
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.LightGray;
            this.label2.Location = new System.Drawing.Point(21, 83);
            this.label2.Margin = new System.Windows.Forms.Padding(0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(634, 2);
            this.label2.TabIndex = 61;
            this.label2.Text = "label2";
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.LightGray;
            this.label3.Location = new System.Drawing.Point(21, 249);
            this.label3.Margin = new System.Windows.Forms.Padding(0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(634, 2);
            this.label3.TabIndex = 62;
            this.label3.Text = "label3";
            // 
            // improveLabel1
            // 
            this.improveLabel1.AutoSize = true;
            this.improveLabel1.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.improveLabel1.Location = new System.Drawing.Point(21, 278);
            this.improveLabel1.Name = "improveLabel1";
            this.improveLabel1.Size = new System.Drawing.Size(116, 16);
            this.improveLabel1.TabIndex = 63;
            this.improveLabel1.Text = "Help Us Improve:";
            // 
            // improveLabel2
            // 
            this.improveLabel2.AutoSize = true;
            this.improveLabel2.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.improveLabel2.Location = new System.Drawing.Point(173, 276);
            this.improveLabel2.Name = "improveLabel2";
            this.improveLabel2.Size = new System.Drawing.Size(444, 16);
            this.improveLabel2.TabIndex = 64;
            this.improveLabel2.Text = "Want to send us anonymous performance reports? (automatically prepared)";
            // 
            // InstallPreflightCheck
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "InstallPreflightCheck";
            this.ParentChanged += new System.EventHandler(this.onParentChanged);
            this.m_buttonAreaBackground.ResumeLayout(false);
            this.m_buttonAreaBackground.PerformLayout();
            this.m_screenContentPanel.ResumeLayout(false);
            this.m_screenContentPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
