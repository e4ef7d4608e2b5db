using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Intuit.Ctg.Esd.Core.Specific.Installation;
using Intuit.Tax.Installers.Setup.RegistryFix;
using Intuit.Tax.Installers.Setup.UI.Subclasses;
using Microsoft.Win32;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// Runs the setup: reads the packages, holds the install variables, shows the screens in the
    /// setup window, and installs the packages, or rolls them back, on a background thread.
    /// </summary>
    public class InstallerUIController : IInstallerScreenOwner
    {
        public const string PreflightScreenName = "InstallPreflightCheck";
        public const string RollbackScreenName = "MsiInstallRollbackScreen";
        private const string InstallStepName = "Install";
        private const string FinishStepName = "Finish";

        /// <summary>
        /// The end of the rollback screen's progress bar, in percent.
        /// </summary>
        private const int RollbackProgressMaximum = 100;

        private readonly string m_packageFolder;
        private readonly Dictionary<string, InstallVariable> m_installVariables = new Dictionary<string, InstallVariable>();
        private readonly List<MsiProductInfo> m_products = new List<MsiProductInfo>();
        private readonly List<MsiProductInfo> m_installedProducts = new List<MsiProductInfo>();
        private readonly InstallerMainWindow m_window = new InstallerMainWindow();

        /// <summary>
        /// The helper of the install that runs; null when none runs.
        /// </summary>
        private MsiHelper m_msiHelper;
        private int m_rollbackProgress;

        /// <param name="packageFolder">The folder that holds the packages (*.msi).</param>
        public InstallerUIController(string packageFolder)
        {
            m_packageFolder = Path.GetFullPath(packageFolder);
        }

        public InstallerMainWindow ParentWindow
        {
            get { return m_window; }
        }

        /// <summary>
        /// Shows why the setup cannot run, or reads the packages, sets the install variables and puts
        /// the preflight screen in the window. True when the window may be run.
        /// </summary>
        public bool prepareSetup()
        {
            using (RegistryKey uninstallKey = Registry.LocalMachine.OpenSubKey(RegistryFixTool._turboTaxCurrentYearSubKey) ?? Registry.LocalMachine.OpenSubKey(RegistryFixTool._turboTaxBizCurrentYearSubKey))
            {
                if (uninstallKey != null)
                {
                    using (var dialog = new Install_ShieldProductDetect())
                        dialog.ShowDialog();
                    return false;
                }
            }

            string productVersion = readPackages();
            if (productVersion == null)
            {
                DriveInfo drive = ApplicationUtils.getDriveForPath(m_packageFolder);
                bool fromCD = drive != null && drive.DriveType == DriveType.CDRom;
                using (var dialog = new InvalidSetupDetectedDialog())
                {
                    dialog.ShowCDErrorControls(fromCD);
                    dialog.ShowDownloadControls(!fromCD);
                    dialog.ShowDialog();
                }
                return false;
            }

            var product = (AssemblyProductAttribute)Attribute.GetCustomAttribute(typeof(InstallerUIController).Assembly, typeof(AssemblyProductAttribute));
            string productHome = product.Product;
            setInstallVariableForKey("INSTALLDIR", new MsiInstallVariable("INSTALLDIR", Path.Combine(ApplicationUtils.getProgramFilesPath(), productHome)));
            setInstallVariableForKey("TTAPPHOME", new MsiInstallVariable("TTAPPHOME", productHome));
            setInstallVariableForKey("PRODUCTVERSION", new MsiInstallVariable("PRODUCTVERSION", productVersion));
            setInstallVariableForKey("TTSRCMSICACHE", new MsiInstallVariable("TTSRCMSICACHE", m_packageFolder));
            setInstallVariableForKey("AutoSendCrashReport", new RegistryVariable(Registry.LocalMachine, @"SOFTWARE\" + productHome, "AutoSendCrashReport", RegistryValueKind.String, "1"));

            showScreenWithName(PreflightScreenName);
            return true;
        }

        /// <summary>
        /// Reads each package in the folder. The packages' ProductVersion; null when there is no
        /// package or one cannot be read or has gone.
        /// </summary>
        private string readPackages()
        {
            var msiHelper = new MsiHelper();
            string productVersion = null;
            try
            {
                foreach (string packagePath in Directory.GetFiles(m_packageFolder, "*.msi").OrderBy(path => path, StringComparer.OrdinalIgnoreCase))
                {
                    IntPtr handle = msiHelper.OpenMsiPackage(packagePath);
                    try
                    {
                        productVersion = productVersion ?? msiHelper.GetProductPropertyFromHandle(handle, "ProductVersion");
                        m_products.Add(new MsiProductInfo(packagePath, msiHelper.GetProductPropertyFromHandle(handle, "ProductName"), msiHelper.GetProductPropertyFromHandle(handle, "ProductCode"), new List<string>(), true));
                    }
                    finally
                    {
                        msiHelper.CloseMsiPackage(handle);
                    }
                }
                // MsiPackagePath throws when a package has gone.
                foreach (MsiProductInfo product in m_products)
                    ApplicationUtils.WriteLiteLog(string.Format("InstallerUIController: package {0} for {1}", product.MsiPackagePath, product.MsiProductName));
            }
            catch (Exception ex) when (ex is MsiException || ex is IOException)
            {
                ApplicationUtils.WriteLiteLog("InstallerUIController: invalid setup: " + ex.Message);
                return null;
            }
            return productVersion;
        }

        public T getInstallVariableForKey<T>(string key) where T : InstallVariable
        {
            InstallVariable variable;
            return m_installVariables.TryGetValue(key, out variable) ? variable as T : null;
        }

        public void setInstallVariableForKey(string key, InstallVariable value)
        {
            m_installVariables[key] = value;
        }

        public void displayErrorMessage(string message, string title)
        {
            using (var dialog = new ErrorMessageWithLink(message))
            {
                dialog.Text = title;
                dialog.ShowDialog(m_window);
            }
        }

        public void showScreenWithName(string screenName)
        {
            switch (screenName)
            {
                case PreflightScreenName:
                    m_window.showScreen(new InstallPreflightCheck(this, PreflightScreenName, null, InstallStepName));
                    break;
                case RollbackScreenName:
                    m_window.showScreen(new MsiInstallRollbackScreen(this, RollbackScreenName, null, FinishStepName));
                    break;
                case InstallStepName:
                    startInstallProcess();
                    break;
                default:
                    finishSetup();
                    break;
            }
        }

        public void cancelSetup()
        {
            if (m_msiHelper != null)
                m_msiHelper.CancelAsync();
            else
                finishSetup();
        }

        public bool checkIfAllMSIsInstalled()
        {
            return m_products.All(product => MsiHelper.IsProductInstalled(product.MsiProductCode));
        }

        public void installProcessFinished(object sender, EventArgs e)
        {
            ApplicationUtils.WriteLiteLog("InstallerUIController: rollback finished");
            m_installedProducts.Clear();
        }

        /// <summary>
        /// Uninstalls, last first, the packages this run installed, on a background thread; the
        /// rollback screen's bar reaches its end when the last is done.
        /// </summary>
        public void startUninstallProcess()
        {
            var products = new List<MsiProductInfo>(m_installedProducts);
            products.Reverse();
            IntPtr windowHandle = m_window.Handle;
            m_rollbackProgress = 0;
            new Thread(() => uninstallProducts(products, windowHandle)) { IsBackground = true, Name = "Rollback" }.Start();
        }

        private void startInstallProcess()
        {
            if (m_msiHelper != null)
                return;

            var msiHelper = m_msiHelper = new MsiHelper();
            msiHelper.ProgressChanged += (sender, e) => reportToScreen(screen => screen.installProgressChanged(sender, e));
            msiHelper.FilesInUseDetected += (sender, e) => reportToScreen(screen => screen.installFilesInUseDetected(sender, e));
            List<string> commandLine = m_installVariables.Values.OfType<MsiInstallVariable>().Select(variable => string.Format("{0}=\"{1}\"", variable.Name, variable.Value)).ToList();
            IntPtr windowHandle = m_window.Handle;
            m_window.toggleFormCloseButton(false);
            new Thread(() => installProducts(msiHelper, commandLine, windowHandle)) { IsBackground = true, Name = "Install" }.Start();
        }

        private void installProducts(MsiHelper msiHelper, List<string> commandLine, IntPtr windowHandle)
        {
            try
            {
                RegistryFixTool.FixRegistry(RegistryFixTool._uninstallKeyPath);
                MsiHelper.EnableMsiLogging(Path.Combine(Path.GetTempPath(), "SetupMsi.log"), true);
                foreach (MsiProductInfo package in m_products)
                {
                    var product = new MsiProductInfo(package.MsiPackagePath, package.MsiProductName, package.MsiProductCode, commandLine, true);
                    bool userCanceled;
                    msiHelper.InstallProduct(product, windowHandle, out userCanceled);
                    // A cancel leaves the package uninstalled, whether the installer or the helper saw it.
                    if (!MsiHelper.IsProductInstalled(product.MsiProductCode))
                        break;
                    m_installedProducts.Add(product);
                }
                m_window.BeginInvoke((MethodInvoker)installFinished);
            }
            catch (MsiException ex)
            {
                ApplicationUtils.WriteLiteLog("InstallerUIController: install failed: " + ex.Message);
                m_window.BeginInvoke((MethodInvoker)(() =>
                {
                    m_msiHelper = null;
                    displayErrorMessage(ex.Message, "Installation Failed");
                    showScreenWithName(RollbackScreenName);
                }));
            }
        }

        /// <summary>
        /// Writes the registry variables and ends the setup when every package is installed, else
        /// rolls back.
        /// </summary>
        private void installFinished()
        {
            m_msiHelper = null;
            if (!checkIfAllMSIsInstalled())
            {
                showScreenWithName(RollbackScreenName);
                return;
            }
            foreach (RegistryVariable variable in m_installVariables.Values.OfType<RegistryVariable>())
            {
                using (RegistryKey key = variable.Root.CreateSubKey(variable.SubKey))
                    key.SetValue(variable.Name, variable.Value, variable.Kind);
            }
            finishSetup();
        }

        private void uninstallProducts(List<MsiProductInfo> products, IntPtr windowHandle)
        {
            // A helper of its own: the install's helper stays cancelled once the user has cancelled.
            var msiHelper = new MsiHelper();
            int index = 0;
            msiHelper.ProgressChanged += (sender, e) => reportRollbackProgress(e.Description, (index * 100 + e.ProgressPercentage) * RollbackProgressMaximum / (products.Count * 100));
            for (; index < products.Count; index++)
            {
                try
                {
                    bool userCanceled;
                    msiHelper.UnInstallProduct(products[index], windowHandle, out userCanceled);
                }
                catch (MsiException ex)
                {
                    ApplicationUtils.WriteLiteLog("InstallerUIController: rollback of " + products[index].MsiProductName + " failed: " + ex.Message);
                }
            }
            reportRollbackProgress("Rollback finished", RollbackProgressMaximum);
        }

        /// <summary>
        /// Passes rollback progress on until it has reached the end of the bar once.
        /// </summary>
        private void reportRollbackProgress(string description, int progress)
        {
            if (m_rollbackProgress >= RollbackProgressMaximum)
                return;
            m_rollbackProgress = progress;
            MsiProgressChangedEventArgs e = MsiProgressChangedEventArgs.GetStaticProgressChangedEventArgs(description, InstallProgressChangedEventArgs.ProgressDirection.Backward, progress, null, false);
            reportToScreen(screen => screen.installProgressChanged(this, e));
        }

        /// <summary>
        /// Runs the report on the window's thread when the screen shown then is an IInstallProcessOwner.
        /// </summary>
        private void reportToScreen(Action<IInstallProcessOwner> report)
        {
            m_window.BeginInvoke((MethodInvoker)(() =>
            {
                var screen = m_window.CurrentScreen as IInstallProcessOwner;
                if (screen != null)
                    report(screen);
            }));
        }

        private void finishSetup()
        {
            m_window.toggleFormCloseButton(true);
            m_window.Close();
        }
    }
}
