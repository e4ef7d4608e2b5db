namespace Intuit.Tax.Installers.Setup
{
    partial class InstallerScreen
    {
        protected System.Windows.Forms.Panel m_screenContentPanel;
        protected System.Windows.Forms.Panel m_buttonAreaBackground;
        protected BitmapButton m_backButton;
        protected BitmapButton m_cancelButton;
        protected System.Windows.Forms.Control m_defaultControl;

        private void InitializeComponent()
        {
            this.m_screenContentPanel = new System.Windows.Forms.Panel();
            this.m_buttonAreaBackground = new System.Windows.Forms.Panel();
            this.m_backButton = new BitmapButton();
            this.m_cancelButton = new BitmapButton();
            var nextButton = new BitmapButton();
            this.m_buttonAreaBackground.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_screenContentPanel
            // 
            this.m_screenContentPanel.BackColor = System.Drawing.Color.White;
            this.m_screenContentPanel.Location = new System.Drawing.Point(0, 0);
            this.m_screenContentPanel.Margin = new System.Windows.Forms.Padding(0);
            this.m_screenContentPanel.Name = "m_screenContentPanel";
            this.m_screenContentPanel.Size = new System.Drawing.Size(690, 400);
            this.m_screenContentPanel.TabIndex = 0;
            // 
            // m_buttonAreaBackground
            // 
            this.m_buttonAreaBackground.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.m_buttonAreaBackground.Controls.Add(this.m_backButton);
            this.m_buttonAreaBackground.Controls.Add(this.m_cancelButton);
            this.m_buttonAreaBackground.Controls.Add(nextButton);
            this.m_buttonAreaBackground.Location = new System.Drawing.Point(0, 400);
            this.m_buttonAreaBackground.Margin = new System.Windows.Forms.Padding(0);
            this.m_buttonAreaBackground.Name = "m_buttonAreaBackground";
            this.m_buttonAreaBackground.Size = new System.Drawing.Size(690, 60);
            this.m_buttonAreaBackground.TabIndex = 1;
            // 
            // m_backButton
            // 
            this.m_backButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.m_backButton.BackColor = System.Drawing.Color.LightGray;
            this.m_backButton.BorderColor = System.Drawing.Color.DarkGray;
            this.m_backButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_backButton.FocusRectangleEnabled = true;
            this.m_backButton.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_backButton.ForeColor = System.Drawing.Color.Black;
            this.m_backButton.Location = new System.Drawing.Point(427, 18);
            this.m_backButton.Name = "m_backButton";
            this.m_backButton.Size = new System.Drawing.Size(74, 29);
            this.m_backButton.TabIndex = 2;
            this.m_backButton.Tag = "Back";
            this.m_backButton.Text = "&Back";
            this.m_backButton.UseVisualStyleBackColor = false;
            this.m_backButton.Click += new System.EventHandler(this.backButton_Click);
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.m_cancelButton.BackColor = System.Drawing.Color.LightGray;
            this.m_cancelButton.BorderColor = System.Drawing.Color.DarkGray;
            this.m_cancelButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_cancelButton.FocusRectangleEnabled = true;
            this.m_cancelButton.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_cancelButton.ForeColor = System.Drawing.Color.Black;
            this.m_cancelButton.Location = new System.Drawing.Point(507, 18);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new System.Drawing.Size(74, 29);
            this.m_cancelButton.TabIndex = 3;
            this.m_cancelButton.Tag = "Cancel";
            this.m_cancelButton.Text = "Cancel";
            this.m_cancelButton.UseVisualStyleBackColor = false;
            this.m_cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // m_nextButton
            // 
            nextButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            nextButton.BackColor = System.Drawing.Color.LightSkyBlue;
            nextButton.BorderColor = System.Drawing.Color.SteelBlue;
            nextButton.Cursor = System.Windows.Forms.Cursors.Hand;
            nextButton.FocusRectangleEnabled = true;
            nextButton.Font = FontManager.Instance.GetUIFont("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            nextButton.ForeColor = System.Drawing.Color.Black;
            nextButton.InnerBorderColor = System.Drawing.Color.SteelBlue;
            nextButton.InnerBorderColor_Focus = System.Drawing.Color.SteelBlue;
            nextButton.InnerBorderColor_MouseOver = System.Drawing.Color.SteelBlue;
            nextButton.Location = new System.Drawing.Point(587, 18);
            nextButton.Name = "m_nextButton";
            nextButton.Size = new System.Drawing.Size(74, 29);
            nextButton.TabIndex = 1;
            nextButton.Tag = "Next";
            nextButton.Text = "&Next";
            nextButton.UseVisualStyleBackColor = false;
            nextButton.Click += new System.EventHandler(this.nextButton_Click);
            this.m_defaultControl = nextButton;
            // 
            // InstallerScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.m_buttonAreaBackground);
            this.Controls.Add(this.m_screenContentPanel);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "InstallerScreen";
            this.Size = new System.Drawing.Size(690, 460);
            this.m_buttonAreaBackground.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
