/*
 * Exercises MsiHelper against the Windows Installer on this machine: install, reinstall and
 * uninstall, cancel and pause, package properties, patch ordering and removal, logging and the
 * installer service. Each test gets its own folder, a fresh product code and a new helper. Every
 * product is installed with a null window handle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using Intuit.Ctg.Esd.Core.Specific.Installation;
using Xunit;

namespace Intuit.Tax.Installers.Setup.Tests
{
    public class MsiHelperTests
    {
        private readonly string m_folder = TestSupport.NewFolder();
        private readonly string m_productCode = TestSupport.NewCode();
        private readonly MsiHelper m_msiHelper = new MsiHelper();

        /// <summary>
        /// Each call rewrites forms.msi with a new package code but the same product code, so
        /// repeated installs all target one product.
        /// </summary>
        private MsiProductInfo NewProduct(params string[] commandLine)
        {
            return new MsiProductInfo(TestSupport.WritePackage(m_folder, "forms.msi", m_productCode), "Forms forms.msi", m_productCode, commandLine.ToList(), true);
        }

        [Fact]
        public void InstallReinstallAndUninstallByPackageAndByProductCode()
        {
            string installDir = Path.Combine(m_folder, "Install Location");
            // The folder name has a space, so the property value is quoted on the command line.
            MsiProductInfo product = NewProduct("INSTALLDIR=\"" + installDir + "\"");
            bool userCanceled;

            m_msiHelper.InstallProduct(product, IntPtr.Zero, out userCanceled);
            Assert.False(userCanceled);
            Assert.True(MsiHelper.IsProductInstalled(m_productCode));
            // The location and display name are read back from the installer, which shows that
            // INSTALLDIR and the package's product name took effect.
            Assert.Equal(installDir, MsiHelper.GetProductInstallLocation(m_productCode));
            Assert.Equal("Forms forms.msi", MsiHelper.GetProductDisplayName(m_productCode));

            // Both kinds of reinstall run on an installed product and must leave it installed.
            m_msiHelper.ReInstallProductWithRecaching(product, IntPtr.Zero, out userCanceled);
            m_msiHelper.ReInstallUsingProductCode(product, IntPtr.Zero, out userCanceled);
            Assert.True(MsiHelper.IsProductInstalled(m_productCode));

            m_msiHelper.UnInstallProduct(m_productCode, IntPtr.Zero, out userCanceled);
            Assert.False(MsiHelper.IsProductInstalled(m_productCode));
            // Once the product is uninstalled the installer no longer knows it, so the location
            // query throws ERROR_UNKNOWN_PRODUCT instead of returning empty.
            var unknown = Assert.Throws<MsiException>(() => MsiHelper.GetProductInstallLocation(m_productCode));
            Assert.Equal(MsiInterop.ERROR_UNKNOWN_PRODUCT, unknown.ErrorCode);

            m_msiHelper.InstallProduct(product, IntPtr.Zero, out userCanceled);
            // Uninstall also works from the product info, not only from the product code.
            m_msiHelper.UnInstallProduct(product, IntPtr.Zero, out userCanceled);
            Assert.False(MsiHelper.IsProductInstalled(m_productCode));
        }

        [Fact]
        public void CancelDuringInstallLeavesProductUninstalled()
        {
            var progress = new List<int>();
            // The handler cancels from inside the progress event at the first nonzero percentage;
            // the highest value seen is 20, so nothing above 20 is reported after the cancel.
            m_msiHelper.ProgressChanged += (sender, e) =>
            {
                progress.Add(e.ProgressPercentage);
                if (e.ProgressPercentage > 0)
                    m_msiHelper.CancelAsync();
            };
            bool userCanceled;
            m_msiHelper.InstallProduct(NewProduct(), IntPtr.Zero, out userCanceled);

            Assert.True(userCanceled);
            Assert.Equal(20, progress.Max());
            Assert.False(MsiHelper.IsProductInstalled(m_productCode));

            // The helper stays cancelled: a later install does not run, and says so.
            m_msiHelper.InstallProduct(NewProduct(), IntPtr.Zero, out userCanceled);
            Assert.True(userCanceled);
            Assert.False(MsiHelper.IsProductInstalled(m_productCode));
        }

        [Fact]
        public void PausedInstallWaitsForResume()
        {
            MsiProductInfo product = NewProduct();
            // Pausing before the install starts makes the install thread wait: after one second it
            // is still running and nothing is installed.
            m_msiHelper.PauseAsync();
            var install = new Thread(() =>
            {
                bool userCanceled;
                m_msiHelper.InstallProduct(product, IntPtr.Zero, out userCanceled);
            });
            install.Start();

            Assert.False(install.Join(1000));
            Assert.False(MsiHelper.IsProductInstalled(m_productCode));
            // After resume, the install gets ten seconds to finish.
            m_msiHelper.ResumeAsync();
            Assert.True(install.Join(10000));
            Assert.True(MsiHelper.IsProductInstalled(m_productCode));
        }

        [Fact]
        public void InvalidPackageFailsWithTheInstallersError()
        {
            // The package lacks ProductCode, so the installer rejects it as invalid; the product
            // code passed here is empty.
            var product = new MsiProductInfo(TestSupport.WritePackage(m_folder, "invalid.msi", null), "Forms", "", new List<string>(), true);
            bool userCanceled;
            var failure = Assert.Throws<MsiException>(() => m_msiHelper.InstallProduct(product, IntPtr.Zero, out userCanceled));
            Assert.Equal(MsiInterop.ERROR_INSTALL_PACKAGE_INVALID, failure.ErrorCode);

            // Once the file is deleted, the failure becomes a different installer error code.
            File.Delete(product.MsiPackagePath);
            var missing = Assert.Throws<MsiException>(() => m_msiHelper.InstallProduct(product, IntPtr.Zero, out userCanceled));
            Assert.Equal(2318u, missing.ErrorCode);
        }

        [Fact]
        public void PackagePropertiesAndPackageCode()
        {
            string packageCode = TestSupport.NewCode();
            string packagePath = TestSupport.WritePackage(m_folder, "forms.msi", m_productCode, packageCode);

            // An open handle reads package properties, and a property the package lacks comes back
            // empty rather than as an error; closing the same handle twice throws.
            IntPtr handle = m_msiHelper.OpenMsiPackage(packagePath);
            Assert.Equal(m_productCode, m_msiHelper.GetProductPropertyFromHandle(handle, "ProductCode"));
            Assert.Equal("", m_msiHelper.GetProductPropertyFromHandle(handle, "ARPCOMMENTS"));
            m_msiHelper.CloseMsiPackage(handle);
            Assert.Throws<MsiException>(() => m_msiHelper.CloseMsiPackage(handle));

            // The package code is read by path alone, with no handle in the test.
            Assert.Equal(packageCode, m_msiHelper.GetMsiPackageCode(packagePath));
            Assert.Throws<MsiException>(() => m_msiHelper.OpenMsiPackage(Path.Combine(m_folder, "missing.msi")));
        }

        [Fact]
        public void PatchSequenceIsTheInstallersOrderAndFailsOnUnreadablePatch()
        {
            bool userCanceled;
            m_msiHelper.InstallProduct(NewProduct(), IntPtr.Zero, out userCanceled);
            // The patches are made out of order, with one for another product; sequencing must
            // drop that one and order the rest by version, so 1.0.10 comes after 1.0.2 and not
            // between 1.0.1 and 1.0.2 as a text sort would place it.
            var second = new MsiPatchMetaInfo(m_msiHelper.ExtractPatchXmlData(TestSupport.WritePatch(m_folder, TestSupport.NewCode(), m_productCode, "1.0.2")), "second.msp");
            var first = new MsiPatchMetaInfo(m_msiHelper.ExtractPatchXmlData(TestSupport.WritePatch(m_folder, TestSupport.NewCode(), m_productCode, "1.0.1")), "first.msp");
            var third = new MsiPatchMetaInfo(m_msiHelper.ExtractPatchXmlData(TestSupport.WritePatch(m_folder, TestSupport.NewCode(), m_productCode, "1.0.10")), "third.msp");
            var otherProducts = new MsiPatchMetaInfo(m_msiHelper.ExtractPatchXmlData(TestSupport.WritePatch(m_folder, TestSupport.NewCode(), TestSupport.NewCode(), "1.0.0")), "other.msp");

            List<MsiPatchMetaInfo> sequence = m_msiHelper.DeterminePatchSequence(new List<MsiPatchMetaInfo> { third, second, otherProducts, first });

            Assert.Equal(new[] { "first.msp", "second.msp", "third.msp" }, sequence.Select(patch => patch.Filename));

            // This XML has no namespace, patch code or sequence data, and it makes the whole
            // sequencing fail with ERROR_PATCH_PACKAGE_INVALID, even next to a good patch.
            var unreadable = new MsiPatchMetaInfo("<MsiPatch><TargetProduct><TargetProductCode>" + m_productCode + "</TargetProductCode></TargetProduct></MsiPatch>", "unreadable.msp");
            var failure = Assert.Throws<DeterminePatchSequenceException>(() => m_msiHelper.DeterminePatchSequence(new List<MsiPatchMetaInfo> { first, unreadable }));
            Assert.Equal(MsiInterop.ERROR_PATCH_PACKAGE_INVALID, failure.ErrorCode);
        }

        [Fact]
        public void AppliedPatchIsListedSkippedInSequenceAndUninstalled()
        {
            string patchCode = TestSupport.NewCode();
            string patchPath = TestSupport.WritePatch(m_folder, patchCode, m_productCode, "1.0.1");
            string secondCode = TestSupport.NewCode();
            string secondPath = TestSupport.WritePatch(m_folder, secondCode, m_productCode, "1.0.2");
            var patch = new MsiPatchMetaInfo(m_msiHelper.ExtractPatchXmlData(patchPath), "forms.msp");
            bool userCanceled;
            m_msiHelper.InstallProduct(NewProduct(), IntPtr.Zero, out userCanceled);
            Assert.False(m_msiHelper.IsPatchInstalled(patch));

            // Installing again with PATCH listing both paths, joined by a semicolon, applies both,
            // and GetProductPatches then lists them in that order.
            m_msiHelper.InstallProduct(NewProduct("PATCH=\"" + patchPath + ";" + secondPath + "\""), IntPtr.Zero, out userCanceled);
            Assert.True(m_msiHelper.IsPatchInstalled(patch));
            Assert.Equal(new[] { patchCode, secondCode }, m_msiHelper.GetProductPatches(m_productCode));
            // A patch that is already applied is left out of the sequence, so nothing remains to
            // apply.
            Assert.Empty(m_msiHelper.DeterminePatchSequence(new List<MsiPatchMetaInfo> { patch }));

            // Removing one patch leaves the other one applied.
            m_msiHelper.UninstallPatch(patch, IntPtr.Zero);
            Assert.False(m_msiHelper.IsPatchInstalled(patch));
            Assert.Equal(new[] { secondCode }, m_msiHelper.GetProductPatches(m_productCode));
            // A missing patch file throws the portable MissingFileException rather than an
            // installer error.
            Assert.Throws<Intuit.Ctg.Esd.Core.Portable.Exceptions.MissingFileException>(() => m_msiHelper.ExtractPatchXmlData(patchPath + ".missing"));
        }

        [Fact]
        public void LoggingWritesEveryMessageOrOnlyErrors()
        {
            string verboseLog = Path.Combine(m_folder, "verbose.log");
            string errorLog = Path.Combine(m_folder, "errors.log");
            bool userCanceled;
            try
            {
                // EnableMsiLogging is static and so applies to the whole process; the finally
                // resets it with a null path so the setting does not carry into later tests.
                MsiHelper.EnableMsiLogging(verboseLog, true);
                m_msiHelper.InstallProduct(NewProduct(), IntPtr.Zero, out userCanceled);
                MsiHelper.EnableMsiLogging(errorLog, false);
                var invalid = new MsiProductInfo(TestSupport.WritePackage(m_folder, "invalid.msi", null), "Forms", "", new List<string>(), true);
                // The verbose log must record the InstallFiles action, while the errors-only log
                // must hold Error 1620 and none of the action messages.
                Assert.Throws<MsiException>(() => new MsiHelper().InstallProduct(invalid, IntPtr.Zero, out userCanceled));
            }
            finally
            {
                MsiHelper.EnableMsiLogging(null, false);
            }

            Assert.Contains("InstallFiles", File.ReadAllText(verboseLog));
            Assert.Contains("Error 1620", File.ReadAllText(errorLog));
            Assert.DoesNotContain("InstallFiles", File.ReadAllText(errorLog));
        }

        [Fact]
        public void ToggledInstallerServiceRunsAgain()
        {
            // Whatever the toggle does along the way, the msiserver service must end up running.
            MsiHelper.ToggleMsiServerStatus();
            using (var controller = new ServiceController("msiserver"))
                Assert.Equal(ServiceControllerStatus.Running, controller.Status);
        }
    }
}
