/*
 * Shows progress while the installed MSIs are rolled back or uninstalled, and then moves on
 * without user input. The constructor hides the Next, Back and Cancel buttons, and loading the
 * screen disables the form's close button and asks the owner to start the uninstall. Progress
 * arrives through installProgressChanged from the IInstallProcessOwner interface. When the value
 * reaches the bar's maximum, the screen reports completion to the owner, advances with
 * nextButton_Click and turns the close button back on. The other interface methods only trace,
 * except checkIfAllMSIsInstalled, which defers to the owner.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Intuit.Ctg.Esd.Core.Specific.Installation;

namespace Intuit.Tax.Installers.Setup
{
    public partial class MsiInstallRollbackScreen : InstallerScreen, IInstallProcessOwner
    {
        public MsiInstallRollbackScreen(IInstallerScreenOwner owner, string name, string prev, string next) :
            base(owner, name, prev, next)
        {
            InitializeComponent();
            
            // Hide everything
            showControlWithTag(m_buttonAreaBackground, "Next", false);
            showControlWithTag(m_buttonAreaBackground, "Back", false);
            showControlWithTag(m_buttonAreaBackground, "Cancel", false);
        }

        public void startInstallProcess()
        {
            Trace.WriteLine("Rollback Screen: Nothing to do");
        }
        public void startUninstallProcess()
        {
            Trace.WriteLine("Rollback Screen: Nothing to do");
        }
        /// <summary>
        /// The answer comes entirely from the screen owner.
        /// </summary>
        public bool checkIfAllMSIsInstalled()
        {
            return Owner.checkIfAllMSIsInstalled();
        }

        public void cancelInstallProcess()
        {
            Trace.WriteLine("Rollback Screen: Nothing to do");
        }

        public void installProgressChanged(object obj, MsiProgressChangedEventArgs arg)
        {
            Trace.WriteLine($"Rollback Screen: Decrementing Progress Bar {arg.ProgressPercentage}");
            Trace.WriteLine($"Rollback Screen: Current Status {arg.Description}");

            // The finish check below compares against MaxValue, which the designer sets to 100, so a
            // reported 100 percent ends this screen.
            m_installRollbackProgressBar.Value = arg.ProgressPercentage;
            m_installRollbackProgressBar.Refresh();
            // The status text stays the same whatever the reported description is; the description
            // is only traced.
            m_rollbackStatusLabel.Text = @"Uninstalling...";

            // If rollback/uninstall is complete, Transition to the next screen after rollback is done!
            if ( m_installRollbackProgressBar.Value >= m_installRollbackProgressBar.MaxValue )
            {
                // Completion is reported to the owner before the screen changes, and this runs on
                // each progress report at or above the maximum.
                installProcessFinished(obj, arg);
                transitionToNextScreen(this, EventArgs.Empty);
            }
            
        }

        public void installFilesInUseDetected(object sender, FilesInUseDetectedEventArgs e)
        {
            Trace.WriteLine("Rollback Screen: Can't install, file is in use by other processes");
        }
        public void installProcessFinished(object obj, EventArgs args)
        {
            Trace.WriteLine("Rollback Screen: Rollback is done");
            Owner.installProcessFinished(obj, args);
        }

        private void transitionToNextScreen(object sender, EventArgs e)
        {
            Trace.WriteLine("Timer event: Transition to the next screen");
            Trace.WriteLine("Source of the event " + sender);
            // The close button is turned back on only after Next has been processed.
            nextButton_Click(this, e);
            Owner.ParentWindow.toggleFormCloseButton(true);
        }

        /// <summary>
        /// Starts the uninstall process when the screen loads.
        /// </summary>
        private void uninstallScreenLoaded(object sender, EventArgs e)
        {
            // The close button is disabled before the uninstall starts, so the window can't be
            // closed while it runs.
            Owner.ParentWindow.toggleFormCloseButton(false);
            Owner.startUninstallProcess();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
