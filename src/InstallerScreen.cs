using System;
using System.Windows.Forms;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// A page of the setup window: the content area above, and the Back, Next and Cancel buttons
    /// below. The owner moves between screens by their names.
    /// </summary>
    public partial class InstallerScreen : UserControl
    {
        private readonly IInstallerScreenOwner m_owner;
        private readonly string m_screenName;
        private readonly string m_prevScreenName;
        private readonly string m_nextScreenName;

        /// <param name="owner">The program that shows the screen.</param>
        /// <param name="name">The screen's own name.</param>
        /// <param name="prev">What Back moves to; null disables Back.</param>
        /// <param name="next">What Next moves to.</param>
        public InstallerScreen(IInstallerScreenOwner owner, string name, string prev, string next)
        {
            InitializeComponent();

            m_owner = owner;
            m_screenName = name;
            m_prevScreenName = prev;
            m_nextScreenName = next;
            m_backButton.Enabled = prev != null;
        }

        public IInstallerScreenOwner Owner
        {
            get { return m_owner; }
        }

        public string ScreenName
        {
            get { return m_screenName; }
        }

        /// <summary>
        /// Shows or hides the children of parent whose Tag is tag.
        /// </summary>
        protected void showControlWithTag(Control parent, string tag, bool visible)
        {
            foreach (Control control in parent.Controls)
            {
                if (tag.Equals(control.Tag))
                    control.Visible = visible;
            }
        }

        protected void nextButton_Click(object sender, EventArgs e)
        {
            Owner.showScreenWithName(m_nextScreenName);
        }

        private void backButton_Click(object sender, EventArgs e)
        {
            Owner.showScreenWithName(m_prevScreenName);
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            Owner.cancelSetup();
        }

        /// <summary>
        /// Gives the focus to m_defaultControl when the screen is shown.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ActiveControl = m_defaultControl;
        }
    }
}
