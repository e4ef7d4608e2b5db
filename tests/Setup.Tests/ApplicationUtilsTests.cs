/*
 * Checks how ApplicationUtils rates a candidate install folder, both by the drive it is on and by
 * whether its name fits the product version.
 */
using System;
using System.IO;
using Xunit;

namespace Intuit.Tax.Installers.Setup.Tests
{
    public class ApplicationUtilsTests
    {
        [Fact]
        public void DriveStatusOfPaths()
        {
            // Empty, relative and NUL-containing paths are all NotValid, while an absolute folder
            // that does not exist yet is still Ready.
            Assert.Equal(InstallationDriveStatus.NotValid, ApplicationUtils.GetInstallationDriveStatus(""));
            Assert.Equal(InstallationDriveStatus.NotValid, ApplicationUtils.GetInstallationDriveStatus("Apps/Forms"));
            Assert.Equal(InstallationDriveStatus.NotValid, ApplicationUtils.GetInstallationDriveStatus(Path.GetTempPath() + "a\0b"));
            Assert.Equal(InstallationDriveStatus.Ready, ApplicationUtils.GetInstallationDriveStatus(Path.Combine(Path.GetTempPath(), "not-made-yet")));
        }

        [Fact]
        public void PathOnSmallVolumeIsJudgedByThatVolume()
        {
            // The free-space verdict must come from the volume the path is on, so this test needs
            // the variable to name a small mounted volume.
            string smallVolume = Environment.GetEnvironmentVariable("SETUP_TEST_SMALL_VOLUME");
            Assert.True(smallVolume != null, "run the tests with tests/run.sh, which mounts a small volume");
            Assert.Equal(InstallationDriveStatus.NotEnoughFreeSpace, ApplicationUtils.GetInstallationDriveStatus(Path.Combine(smallVolume, "Apps")));
        }

        [Fact]
        public void FolderNamedForAnotherYearCannotTakeTheInstall()
        {
            // A year other than the version's, here 2019 against 2020.1.0, is refused even when it
            // is in a parent folder.
            Assert.True(ApplicationUtils.isInstallPathValid("/opt/Apps", "2020.1.0"));
            Assert.True(ApplicationUtils.isInstallPathValid(@"D:\Turbo Tax 2020", "2020.1.0"));
            Assert.False(ApplicationUtils.isInstallPathValid(@"D:\TurboTax 2019\Forms", "2020.1.0"));
        }
    }
}
