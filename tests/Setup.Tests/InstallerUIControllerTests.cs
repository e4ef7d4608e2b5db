/*
 * Runs the whole setup through InstallerUIController on a fresh package folder for each test. The
 * tests cover a full install of two packages, rollback when one package is invalid, cancel before
 * and during an install, and the checks in prepareSetup that stop the setup from running. Tests
 * press buttons and then pump messages until the window is disposed, because the install keeps
 * going while the test waits.
 */
using System;
using Intuit.Tax.Installers.Setup.RegistryFix;
using Intuit.Tax.Installers.Setup.UI.Subclasses;
using Microsoft.Win32;
using System.Windows.Forms;
using Xunit;

namespace Intuit.Tax.Installers.Setup.Tests
{
    /// <summary>
    /// The setup as Program joins it: the controller on a folder of stand-in packages.
    /// </summary>
    public class InstallerUIControllerTests
    {
        private readonly string m_packageFolder = TestSupport.NewFolder();

        [Fact]
        public void InstallsEveryPackageAndWritesTheCheckboxValue()
        {
            string federal = TestSupport.NewCode();
            string state = TestSupport.NewCode();
            TestSupport.WritePackage(m_packageFolder, "federal.msi", federal);
            TestSupport.WritePackage(m_packageFolder, "state.msi", state);
            InstallerUIController controller = TestSupport.ShowSetup(m_packageFolder);
            // The first screen holds both the install button and the checkbox that the test
            // changes.
            Control preflight = controller.ParentWindow.CurrentScreen;

            TestSupport.Find<CheckBox>(preflight, "m_helpusimproveCheckBox").Checked = false;
            TestSupport.Find<Button>(preflight, "m_installButton").PerformClick();

            Assert.True(TestSupport.PumpUntil(() => controller.ParentWindow.IsDisposed));
            Assert.True(MsiHelper.IsProductInstalled(federal));
            Assert.True(MsiHelper.IsProductInstalled(state));
            // The unchecked box must be stored as the string "0" under the product's key in the
            // machine hive.
            Assert.Equal("0", Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\TurboTax 2020", "AutoSendCrashReport", null));
        }

        [Fact]
        public void FailingPackageRollsBackTheInstalledOnes()
        {
            string federal = TestSupport.NewCode();
            TestSupport.WritePackage(m_packageFolder, "federal.msi", federal);
            // A null product code writes an invalid package, so its install fails and the federal
            // product must be rolled back.
            TestSupport.WritePackage(m_packageFolder, "state.msi", null);
            InstallerUIController controller = TestSupport.ShowSetup(m_packageFolder);
            Control rollback = null;

            // The error dialog appears during the click or the pumping, so both run inside
            // CloseDialogs to get it closed and its text kept.
            var dialogs = TestSupport.CloseDialogs<ErrorMessageWithLink>(() =>
            {
                TestSupport.Find<Button>(controller.ParentWindow.CurrentScreen, "m_installButton").PerformClick();
                // The assignment inside the condition keeps the screen that matched, so its
                // buttons can be checked next.
                Assert.True(TestSupport.PumpUntil(() => (rollback = controller.ParentWindow.CurrentScreen) is MsiInstallRollbackScreen));
                // While the rollback runs, none of the next, back or cancel buttons may be
                // visible.
                Assert.False(TestSupport.Find<Control>(rollback, "m_nextButton").Visible || TestSupport.Find<Control>(rollback, "m_backButton").Visible || TestSupport.Find<Control>(rollback, "m_cancelButton").Visible);
                Assert.True(TestSupport.PumpUntil(() => controller.ParentWindow.IsDisposed));
            });

            Assert.Contains("Error 1620", Assert.Single(dialogs));
            Assert.False(MsiHelper.IsProductInstalled(federal));
        }

        [Fact]
        public void CancelEndsTheSetupOrRollsBackTheRunningInstall()
        {
            string federal = TestSupport.NewCode();
            TestSupport.WritePackage(m_packageFolder, "federal.msi", federal);

            InstallerUIController idle = TestSupport.ShowSetup(m_packageFolder);
            // Cancel pressed before any install simply ends the setup.
            TestSupport.Find<Button>(idle.ParentWindow.CurrentScreen, "m_cancelButton").PerformClick();
            Assert.True(TestSupport.PumpUntil(() => idle.ParentWindow.IsDisposed));

            InstallerUIController installing = TestSupport.ShowSetup(m_packageFolder);
            Control preflight = installing.ParentWindow.CurrentScreen;
            TestSupport.Find<Button>(preflight, "m_installButton").PerformClick();
            // Cancel pressed right after Install comes during the running install and must roll it
            // back, not just close the window.
            TestSupport.Find<Button>(preflight, "m_cancelButton").PerformClick();

            Assert.True(TestSupport.PumpUntil(() => installing.ParentWindow.IsDisposed));
            // CurrentScreen is still read after disposal, which shows that the rollback screen was
            // the last one shown.
            Assert.IsType<MsiInstallRollbackScreen>(installing.ParentWindow.CurrentScreen);
            Assert.False(MsiHelper.IsProductInstalled(federal));
        }

        [Fact]
        public void FolderWithoutPackagesIsAnInvalidDownloadedSetup()
        {
            // prepareSetup is called directly instead of through ShowSetup, because ShowSetup
            // asserts true and this case must return false.
            var controller = new InstallerUIController(m_packageFolder);
            bool canRun = true;

            var dialogs = TestSupport.CloseDialogs<InvalidSetupDetectedDialog>(() => canRun = controller.prepareSetup());

            Assert.False(canRun);
            string dialog = Assert.Single(dialogs);
            Assert.Contains("downloaded copy", dialog);
            // With no packages in the folder, the message must describe a downloaded copy and must
            // not mention a CD.
            Assert.DoesNotContain("TurboTax CD", dialog);
        }

        [Fact]
        public void CurrentYearUninstallEntryMeansAlreadyInstalled()
        {
            TestSupport.WritePackage(m_packageFolder, "federal.msi", TestSupport.NewCode());
            // Only the key's existence matters: it is created empty and closed, and the finally
            // deletes it so later tests see no installed product.
            Registry.LocalMachine.CreateSubKey(RegistryFixTool._turboTaxCurrentYearSubKey).Close();
            try
            {
                var controller = new InstallerUIController(m_packageFolder);
                bool canRun = true;

                var dialogs = TestSupport.CloseDialogs<Install_ShieldProductDetect>(() => canRun = controller.prepareSetup());

                Assert.False(canRun);
                Assert.Contains("You already have TurboTax installed", Assert.Single(dialogs));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(RegistryFixTool._turboTaxCurrentYearSubKey);
            }
        }
    }
}
