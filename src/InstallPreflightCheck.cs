/*
 * Shows the planned install location, update and telemetry settings, and lets the user change the
 * folder or start the install. The constructor and onParentChanged fill the location label from
 * the INSTALLDIR install variable, and onParentChanged also tries to create that folder. The
 * Change button runs a folder browser whose choice passes through validateAndSetPath before
 * INSTALLDIR and the label are replaced. The Install button checks the drive of the current
 * INSTALLDIR again and advances with nextButton_Click only when it is ready. The checkbox writes
 * "1" or "0" into the AutoSendCrashReport registry variable.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Intuit.Tax.Installers.Setup
{
    public partial class InstallPreflightCheck : InstallerScreen
    {
        private readonly Color m_linkHoverColor;
        private readonly Color m_linkForeColor;

        public InstallPreflightCheck(IInstallerScreenOwner owner, string name, string prev, string next) :
            base(owner, name, prev, next)
        {
            InitializeComponent();

            // The designer's fixed 450-pixel maximum is replaced by one scaled to the panel: a
            // 660x400 panel, for example, allows a label of at most 220x50.
            var maximumLabelWidth = m_screenContentPanel.Size.Width / 3;
            var maximumLabelHeight = m_screenContentPanel.Size.Height / 8;
            m_installLocationLabel.MaximumSize = new Size(maximumLabelWidth, maximumLabelHeight);

            m_linkHoverColor = Color.SkyBlue;
            m_linkForeColor = Color.Black;

            // Hides the base Next button, so the Install button is the only way forward, and makes
            // it the default control.
            showControlWithTag(m_buttonAreaBackground, "Next", false);
            m_installButton.Click += installButton_Click;
            m_defaultControl = m_installButton;

            // If INSTALLDIR holds something other than a string, the label is set to null.
            m_installLocationLabel.Text = Owner.getInstallVariableForKey<MsiInstallVariable>("INSTALLDIR").Value as string;
        }

        /// <summary>
        /// Only install if requirements have been satisfied.</summary>
        private void installButton_Click(object sender, EventArgs e)
        {
            // The variable is read again on each click because validateAndSetPath may have
            // replaced it since the screen was built.
            var installDirVariable = Owner.getInstallVariableForKey<MsiInstallVariable>("INSTALLDIR");
            var installPath = installDirVariable.Value as string;
           
            var installationDriveStatus = ApplicationUtils.GetInstallationDriveStatus(installPath);

            // Each failure status shows an error and leaves the user on this screen; any status
            // not listed does nothing.
            switch ( installationDriveStatus )
            {
                case InstallationDriveStatus.NotValid :
                    {
                        Owner.displayErrorMessage("Please select a valid installation folder",  "Invalid Installation Path");
                        break;
                    }

                case InstallationDriveStatus.NotReady :
                    {
                        Owner.displayErrorMessage("The selected drive is not accessible, please check the drive path and try again.", "Invalid Installation Path");
                        break;
                    }

                case InstallationDriveStatus.NotEnoughFreeSpace :
                    {
                        Owner.displayErrorMessage("Not enough free disk space. 1GB of disk space needed.", "Invalid Installation Path");
                        break;
                    }

                case InstallationDriveStatus.Ready :
                    {
                        // Only a ready drive moves the wizard forward, through the base class's
                        // Next handling.
                        nextButton_Click(sender, e);
                        break;
                    }

                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Validate newly selected directory.</summary>
        private void validateAndSetPath(string path)
        {
            // The drive holding the MSI cache is checked first; if it lacks space, the chosen
            // folder is not examined at all.
            if (IsSpaceAvailableOnDisk() == false)
                return;

            var productVersionVariable = Owner.getInstallVariableForKey<MsiInstallVariable>("PRODUCTVERSION");
            string programW6432Path = Environment.ExpandEnvironmentVariables("%ProgramW6432%");
            string programFilesX86Path = ApplicationUtils.getProgramFilesPath();

            string checkPath = "";

            // checkPath is the prefix up to the first backslash at or after index 14: for
            // "C:\Program Files\Foo" that backslash is at index 16, giving "C:\Program Files".
            // Shorter paths, or paths with no such backslash, leave checkPath empty.
            if (path.Length >= 14 && path.IndexOf('\\', 14) > 0)
                checkPath = path.Substring(0, path.IndexOf('\\', 14));

            // When the choice is not already the x86 Program Files folder but equals the expanded
            // %ProgramW6432% folder, or its checkPath does, the whole path becomes the x86 folder
            // and any subfolder is dropped.
            if (programFilesX86Path.CompareTo(path) != 0)
            {
                if (programW6432Path.CompareTo(checkPath) == 0 || programW6432Path.CompareTo(path) == 0)
                {
                    path = programFilesX86Path;
                }
            }

            // The 80-character limit applies to the path after that redirection but before the
            // product folder name is appended.
            if (path == null || !pathLengthIsOK(path) || productVersionVariable == null)
                return;

            var status = ApplicationUtils.GetInstallationDriveStatus(path);

            switch ( status )
            {
                case InstallationDriveStatus.NotValid :
                    {
                        Owner.displayErrorMessage("Please select a valid installation folder",  "Invalid Installation Path");
                        break;
                    }

                case InstallationDriveStatus.NotReady :
                    {
                        Owner.displayErrorMessage("The selected drive is not accessible, please check the drive path and try again.",  "Invalid Installation Path");
                        break;
                    }

                case InstallationDriveStatus.NotEnoughFreeSpace :
                    {
                        Owner.displayErrorMessage("Not enough free disk space. 1GB of disk space needed.", "Invalid Installation Path");
                        break;
                    }

                case InstallationDriveStatus.Ready :
                    {
                        // A ready drive still needs write access and a path that
                        // isInstallPathValid accepts for this product version before anything is
                        // stored.
                        if (!ApplicationUtils.isGivenPathHasWritePermission(path))
                        {
                            Owner.displayErrorMessage("Please make sure that you have 'write' access to " + path + " .",  "Invalid Installation Path");
                        }
                        else if (ApplicationUtils.isInstallPathValid(path, productVersionVariable.Value.ToString()))
                        {
                            try
                            {
                                // The two case-insensitive patterns cover the product name written
                                // with and without a space; if either appears anywhere in the
                                // path, the folder is used as chosen.
                                var regExProductName        = new System.Text.RegularExpressions.Regex("TurboTax",  System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace);
                                var regExProductFolderName  = new System.Text.RegularExpressions.Regex("Turbo Tax", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                                if ( regExProductName.IsMatch(path) || regExProductFolderName.IsMatch(path) )
                                {
                                    Trace.WriteLine("Path contains product name, so no need to append");
                                }
                                else
                                {
                                    // Otherwise the TTAPPHOME value is appended as a subfolder; a
                                    // null value leaves the path unchanged.
                                    var installVarHomeDir = Owner.getInstallVariableForKey<MsiInstallVariable>("TTAPPHOME").Value as string;
                                    if (installVarHomeDir != null)
                                        path = System.IO.Path.Combine(path, installVarHomeDir);
                                }
                            }
                            catch (Exception ex)
                            {
                                // An exception while matching or appending is only traced, and the
                                // path as it stood at that point is still saved below.
                                Trace.WriteLine("Destination folder select error: " + ex.Message);
                            }

                            // GetFullPath normalizes the path before it becomes the new INSTALLDIR
                            // that the Install button later checks.
                            path = System.IO.Path.GetFullPath(path);
                            Owner.setInstallVariableForKey("INSTALLDIR", new MsiInstallVariable("INSTALLDIR", path));
                            // Doubling '&' keeps the label from treating the next character as a
                            // mnemonic and hiding the ampersand.
                            m_installLocationLabel.Text = path.Replace("&", "&&");
                        }
                        else
                        {
                            Owner.displayErrorMessage("Please select a valid installation folder",  "Invalid Installation Path");
                        }
                        break;
                    }

                default:
                {
                    break;
                }
            }
        }

        private void screenLinkClicked(object sender, EventArgs e)
        {
            // The using block disposes the dialog on each path out, including the early return.
            using (var folderChooser = new FolderBrowserDialog())
            {
                var result = folderChooser.ShowDialog();
                // Cancelling the dialog leaves INSTALLDIR and the label unchanged.
                if ( result != DialogResult.OK )
                    return;

                var folderPath = folderChooser.SelectedPath;
                // An empty or whitespace-only selection is ignored without any message.
                if (string.IsNullOrWhiteSpace(folderPath) == false)
                    validateAndSetPath(folderPath);
            }
        }

        /// <summary>
        /// Sets the installation location to the location variable.</summary>
        private void onParentChanged(object sender, EventArgs e)
        {
            Trace.WriteLine( $"{ScreenName} loaded" );

            var installVariable = Owner.getInstallVariableForKey<MsiInstallVariable>("INSTALLDIR").Value as string;
            // Creating the folder here makes it exist before the drive checks run.
            var installDirInfo = new System.IO.DirectoryInfo(installVariable);

            try
            {
                //We need to ensure that directory gets created.
                if (installDirInfo.Exists == false)
                    installDirInfo.Create();
            }
            catch ( Exception ex )
            {
                // The listed file-system and argument failures are logged and swallowed so the
                // screen still shows the location; any other exception type is rethrown.
                switch (ex)
                {
                    case System.IO.DirectoryNotFoundException _:
                    case NotSupportedException _:
                    case System.IO.PathTooLongException _:
                    case System.IO.IOException _:
                    case ArgumentNullException _:
                    case UnauthorizedAccessException _:
                        ApplicationUtils.WriteLiteLog($"InstallerUIController: Failed to create diretcory at {installVariable} with exception {ex.Message}");
                        break;
                    default:
                        throw;
                }
            }

            //Install location label text is set.If the directory name contains '&' then its replaced with double '&' to avoid the UI taking the next character in the path as a alphabet to be underlined.
            installVariable = installVariable.Replace("&", "&&");

            m_installLocationLabel.Text = installVariable;
        }

        /// <summary>
        /// Toggles the status of anonymous statistics reporting.
        /// </summary>
        private void m_sendAnonymousReportsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The new state is read from the sender, so this handler expects a CheckBox as sender.
            var checkBox = sender as CheckBox;
            var isChecked = checkBox.Checked;
            var value = isChecked ? "1" : "0";

            // The variable is rebuilt with the same root, subkey, name and kind, and only the
            // value changes; if no such variable exists, the checkbox has no effect.
            var regVar = Owner.getInstallVariableForKey<RegistryVariable>("AutoSendCrashReport");
            if (regVar != null)
                Owner.setInstallVariableForKey("AutoSendCrashReport", new RegistryVariable(regVar.Root, regVar.SubKey, regVar.Name, regVar.Kind, value));
        }

        /// <summary>
        /// Checks that the path does not exceed 80 characters.
        /// </summary>
        private bool pathLengthIsOK(string path)
        {
            // The limit is inclusive: an 80-character path passes, and an 81-character one shows
            // the error and returns false.
            if (path.Length <= 80)
                return true;

            Owner.displayErrorMessage("The TurboTax location cannot exceed 80 characters. Specify a location with fewer characters.",  "Invalid Installation Path");
            return false;
        }

        private bool IsSpaceAvailableOnDisk()
        {
            try
            {
                // If TTSRCMSICACHE is not set, the check passes.
                var variableMsiCache = Owner.getInstallVariableForKey<MsiInstallVariable>("TTSRCMSICACHE");
                if ( variableMsiCache != null)
                {
                    var msiCachePath = variableMsiCache.Value as string;
                    
                    // Only NotEnoughFreeSpace blocks here; other drive statuses for the cache path
                    // let the flow go on.
                    if ( ApplicationUtils.GetInstallationDriveStatus(msiCachePath) == InstallationDriveStatus.NotEnoughFreeSpace)
                    {
                        var message = $"Oops. We can’t install turbotax because there isn't enough space in { System.IO.Path.GetPathRoot(msiCachePath) }. Please free up 1GB of disk space and then try again";
                        Owner.displayErrorMessage(message, "Low Disk Space");
                        return false;
                    }
                }
            }
            catch ( Exception ex )
            {
                // Any exception is logged and the method still returns true, so a failed check
                // never blocks the user.
                ApplicationUtils.WriteLiteLog("IsSpaceAvailableOnDisk : " + ex);
            }

            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
