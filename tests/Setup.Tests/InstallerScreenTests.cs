/*
 * Drives the preflight screen of a setup shown on a folder holding one package, forms.msi, with a
 * fresh product code. xUnit builds a new instance for each test, so the constructor writes the
 * package and shows the setup, and Dispose closes its window. Tests either press buttons or call
 * the private folder check, and any error dialog is closed and its text kept.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Intuit.Tax.Installers.Setup.UI.Subclasses;
using Xunit;

namespace Intuit.Tax.Installers.Setup.Tests
{
    /// <summary>
    /// The preflight screen as the setup shows it, on a folder of one stand-in package.
    /// </summary>
    public class InstallerScreenTests : IDisposable
    {
        private readonly string m_packageFolder = TestSupport.NewFolder();
        private readonly string m_productCode = TestSupport.NewCode();
        private readonly InstallerUIController m_controller;
        private readonly InstallPreflightCheck m_preflight;

        public InstallerScreenTests()
        {
            TestSupport.WritePackage(m_packageFolder, "forms.msi", m_productCode);
            m_controller = TestSupport.ShowSetup(m_packageFolder);
            // The cast holds only if the setup opens on the preflight screen; any other first
            // screen fails every test here.
            m_preflight = (InstallPreflightCheck)m_controller.ParentWindow.CurrentScreen;
        }

        public void Dispose()
        {
            m_controller.ParentWindow.Dispose();
        }

        private string InstallDir
        {
            // INSTALLDIR is read fresh on each access, so reading it before and after a check
            // shows whether the check changed it.
            get { return (string)m_controller.getInstallVariableForKey<MsiInstallVariable>("INSTALLDIR").Value; }
        }

        /// <summary>
        /// The Change button's check of a folder the user chose.
        /// </summary>
        private string[] ChooseFolder(string path)
        {
            // validateAndSetPath is private, so it is reached by reflection under that exact name;
            // after a rename GetMethod returns null and Invoke throws.
            MethodInfo validateAndSetPath = typeof(InstallPreflightCheck).GetMethod("validateAndSetPath", BindingFlags.NonPublic | BindingFlags.Instance);
            // Returns the texts of the error dialogs the check raised; an accepted folder gives an
            // empty array.
            return TestSupport.CloseDialogs<ErrorMessageWithLink>(() => validateAndSetPath.Invoke(m_preflight, new object[] { path })).ToArray();
        }

        [Fact]
        public void InstallButtonReplacesNextOnPreflightScreen()
        {
            Assert.False(TestSupport.Find<Control>(m_preflight, "m_nextButton").Visible);
            Assert.True(TestSupport.Find<Control>(m_preflight, "m_cancelButton").Visible);
            Assert.True(TestSupport.Find<Control>(m_preflight, "m_installButton").Visible);
        }

        [Fact]
        public void InstallOnReadyFolderInstalls()
        {
            TestSupport.Find<Button>(m_preflight, "m_installButton").PerformClick();

            // A finished install closes the setup window, so waiting for its disposal marks the
            // end of the install.
            Assert.True(TestSupport.PumpUntil(() => m_controller.ParentWindow.IsDisposed));
            Assert.True(MsiHelper.IsProductInstalled(m_productCode));
        }

        [Fact]
        public void InstallOnInvalidFolderShowsErrorAndStays()
        {
            // The relative folder is written straight into INSTALLDIR, skipping the Change check,
            // so the Install button's own check must catch it.
            m_controller.setInstallVariableForKey("INSTALLDIR", new MsiInstallVariable("INSTALLDIR", "Apps/Forms"));

            var dialogs = TestSupport.CloseDialogs<ErrorMessageWithLink>(() => TestSupport.Find<Button>(m_preflight, "m_installButton").PerformClick());

            Assert.Contains("Please select a valid installation folder.", Assert.Single(dialogs));
            Assert.Same(m_preflight, m_controller.ParentWindow.CurrentScreen);
            Assert.False(MsiHelper.IsProductInstalled(m_productCode));
        }

        [Fact]
        public void ChosenFolderOver80CharactersIsRefused()
        {
            string installDir = InstallDir;
            // The name is padded so the whole path is exactly 81 characters, one past the limit;
            // with a 20-character temp path, for example, the name is 61 'a's.
            string path = Path.Combine(Path.GetTempPath(), new string('a', 81 - Path.GetTempPath().Length));
            Assert.Equal(81, path.Length);

            Assert.Contains("cannot exceed 80 characters", Assert.Single(ChooseFolder(path)));
            Assert.Equal(installDir, InstallDir);
        }

        [Fact]
        public void ChosenFolderWithoutProductNameGetsProductFolder()
        {
            string path = Path.Combine(TestSupport.NewFolder(), "Apps");

            Assert.Empty(ChooseFolder(path));
            // A chosen folder without the product folder name gets that name appended, and the
            // location label shows the result.
            Assert.Equal(Path.Combine(path, "TurboTax 2020"), InstallDir);
            Assert.Equal(InstallDir, TestSupport.Find<Label>(m_preflight, "m_installLocationLabel").Text);
        }

        [Fact]
        public void ChosenReadOnlyFolderIsRefused()
        {
            string installDir = InstallDir;
            string readOnlyFolder = Environment.GetEnvironmentVariable("SETUP_TEST_READONLY_FOLDER");
            Assert.True(readOnlyFolder != null, "run the tests with tests/run.sh, which makes a read-only folder");

            // The refusal names the read-only folder and leaves INSTALLDIR unchanged.
            Assert.Contains("Please make sure that you have 'write' access to " + readOnlyFolder, Assert.Single(ChooseFolder(readOnlyFolder)));
            Assert.Equal(installDir, InstallDir);
        }
    }
}
