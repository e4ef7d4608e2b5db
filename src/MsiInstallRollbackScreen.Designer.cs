namespace Intuit.Tax.Installers.Setup
{
    partial class MsiInstallRollbackScreen
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label m_rollbackStatusLabel;
        private HBProgressBar m_installRollbackProgressBar;

        private void InitializeComponent()
        {
            this.m_rollbackStatusLabel = new System.Windows.Forms.Label();
            this.m_installRollbackProgressBar = new HBProgressBar();
            this.m_buttonAreaBackground.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_rollbackStatusLabel
            // 
            this.m_rollbackStatusLabel.AutoSize = true;
            this.m_rollbackStatusLabel.BackColor = System.Drawing.Color.White;
            this.m_rollbackStatusLabel.Font = FontManager.Instance.GetUIFont("Arial", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_rollbackStatusLabel.ForeColor = System.Drawing.Color.FromArgb(0, 57, 166);
            this.m_rollbackStatusLabel.Location = new System.Drawing.Point(82, 38);
            this.m_rollbackStatusLabel.MaximumSize = new System.Drawing.Size(400, 0);
            this.m_rollbackStatusLabel.Name = "m_rollbackStatusLabel";
            this.m_rollbackStatusLabel.Size = new System.Drawing.Size(138, 25);
            this.m_rollbackStatusLabel.TabIndex = 4;
            this.m_rollbackStatusLabel.Text = "Uninstalling...";
            // 
            // m_installRollbackProgressBar
            // 
            this.m_installRollbackProgressBar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.m_installRollbackProgressBar.BackColor = System.Drawing.Color.White;
            this.m_installRollbackProgressBar.BackgroundColor = System.Drawing.Color.Gainsboro;
            this.m_installRollbackProgressBar.Location = new System.Drawing.Point(138, 78);
            this.m_installRollbackProgressBar.MaxValue = 100;
            this.m_installRollbackProgressBar.Name = "m_installRollbackProgressBar";
            this.m_installRollbackProgressBar.ShowProgressText = false;
            this.m_installRollbackProgressBar.Size = new System.Drawing.Size(400, 20);
            this.m_installRollbackProgressBar.StartColor = System.Drawing.Color.FromArgb(0, 211, 40);
            this.m_installRollbackProgressBar.TabIndex = 34;
            this.m_installRollbackProgressBar.Tag = "RollbackProgress";
            // 
            // MsiInstallRollbackScreen
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_installRollbackProgressBar);
            this.Controls.Add(this.m_rollbackStatusLabel);
            this.Name = "MsiInstallRollbackScreen";
            this.Tag = "MsiInstallRollbackScreen";
            this.Load += new System.EventHandler(this.uninstallScreenLoaded);
            this.Controls.SetChildIndex(this.m_screenContentPanel, 0);
            this.Controls.SetChildIndex(this.m_buttonAreaBackground, 0);
            this.Controls.SetChildIndex(this.m_rollbackStatusLabel, 0);
            this.Controls.SetChildIndex(this.m_installRollbackProgressBar, 0);
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.m_buttonAreaBackground.ResumeLayout(false);
            this.m_buttonAreaBackground.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
