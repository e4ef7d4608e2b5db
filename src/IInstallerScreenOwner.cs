using System;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// What a screen asks of the program that shows it: the install variables, messages, navigation
    /// between screens by name, and the install and uninstall processes.
    /// </summary>
    public interface IInstallerScreenOwner
    {
        /// <summary>
        /// The setup window that shows the screens.
        /// </summary>
        InstallerMainWindow ParentWindow { get; }

        /// <summary>
        /// The variable under the key as T; null when there is none or it is of another type.
        /// </summary>
        T getInstallVariableForKey<T>(string key) where T : InstallVariable;

        void setInstallVariableForKey(string key, InstallVariable value);

        void displayErrorMessage(string message, string title);

        /// <summary>
        /// Moves the setup on to the screen or step of that name.
        /// </summary>
        void showScreenWithName(string screenName);

        /// <summary>
        /// Cancels a running install, else ends the setup.
        /// </summary>
        void cancelSetup();

        bool checkIfAllMSIsInstalled();

        void installProcessFinished(object sender, EventArgs e);

        void startUninstallProcess();
    }
}
