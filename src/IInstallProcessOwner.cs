using System;
using Intuit.Ctg.Esd.Core.Specific.Installation;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// A screen that the owner's install or uninstall process reports to.
    /// </summary>
    public interface IInstallProcessOwner
    {
        void startInstallProcess();

        void startUninstallProcess();

        bool checkIfAllMSIsInstalled();

        void cancelInstallProcess();

        void installProgressChanged(object sender, MsiProgressChangedEventArgs e);

        void installFilesInUseDetected(object sender, FilesInUseDetectedEventArgs e);

        void installProcessFinished(object sender, EventArgs e);
    }
}
