using System;
using System.IO;
using System.Security;
using System.Text.RegularExpressions;

namespace Intuit.Tax.Installers.Setup
{
    public enum InstallationDriveStatus
    {
        NotValid,
        NotReady,
        NotEnoughFreeSpace,
        Ready,
    }

    /// <summary>
    /// Checks of install locations and the setup's own log.
    /// </summary>
    public static class ApplicationUtils
    {
        /// <summary>
        /// 1GB, the free space an install needs.
        /// </summary>
        private const long RequiredFreeSpace = 1024L * 1024 * 1024;

        private static readonly string s_liteLogPath = Path.Combine(Path.GetTempPath(), "SetupLite.log");
        private static readonly object s_liteLogLock = new object();

        /// <summary>
        /// Set when a package asks for a restart to finish; never cleared.
        /// </summary>
        public static bool RebootRequired { get; set; }

        /// <summary>
        /// NotValid for an empty, relative or malformed path; NotReady when no drive holds it or its
        /// drive is not ready; NotEnoughFreeSpace when its drive has less than 1GB free; else Ready.
        /// </summary>
        public static InstallationDriveStatus GetInstallationDriveStatus(string path)
        {
            string fullPath;
            try
            {
                if (string.IsNullOrEmpty(path) || !Path.IsPathRooted(path))
                    return InstallationDriveStatus.NotValid;
                fullPath = Path.GetFullPath(path);
            }
            catch (Exception ex) when (ex is ArgumentException || ex is NotSupportedException || ex is PathTooLongException || ex is SecurityException)
            {
                return InstallationDriveStatus.NotValid;
            }

            DriveInfo drive = getDriveForPath(fullPath);
            if (drive == null || !drive.IsReady)
                return InstallationDriveStatus.NotReady;

            return drive.AvailableFreeSpace < RequiredFreeSpace ? InstallationDriveStatus.NotEnoughFreeSpace : InstallationDriveStatus.Ready;
        }

        /// <summary>
        /// The mounted drive whose root is the longest prefix of the full path (on Windows, its
        /// drive letter); null when there is none.
        /// </summary>
        public static DriveInfo getDriveForPath(string fullPath)
        {
            DriveInfo pathDrive = null;
            int rootLength = 0;
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                string root = drive.RootDirectory.FullName.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                if (root.Length > rootLength && (fullPath + Path.DirectorySeparatorChar).StartsWith(root, StringComparison.OrdinalIgnoreCase))
                {
                    pathDrive = drive;
                    rootLength = root.Length;
                }
            }
            return pathDrive;
        }

        /// <summary>
        /// The 32-bit Program Files folder.
        /// </summary>
        public static string getProgramFilesPath()
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
            return string.IsNullOrEmpty(path) ? Environment.GetEnvironmentVariable("ProgramFiles(x86)") : path;
        }

        /// <summary>
        /// Whether a file can be created in the folder, or in its nearest existing parent when it
        /// does not exist yet.
        /// </summary>
        public static bool isGivenPathHasWritePermission(string path)
        {
            try
            {
                var folder = new DirectoryInfo(path);
                while (folder != null && !folder.Exists)
                    folder = folder.Parent;
                if (folder == null)
                    return false;

                string probePath = Path.Combine(folder.FullName, Path.GetRandomFileName());
                File.Create(probePath).Dispose();
                File.Delete(probePath);
                return true;
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException || ex is IOException || ex is ArgumentException || ex is NotSupportedException || ex is SecurityException)
            {
                return false;
            }
        }

        /// <summary>
        /// Whether the folder can take this install: it cannot when it is named for another year of
        /// the product. With version 2020.x, "D:\Apps" and "D:\TurboTax 2020" can,
        /// "D:\TurboTax 2019\Forms" cannot.
        /// </summary>
        public static bool isInstallPathValid(string path, string productVersion)
        {
            string productYear = productVersion.Split('.')[0];
            foreach (Match productFolder in Regex.Matches(path, @"Turbo ?Tax[^\\/\d]*(\d{4})", RegexOptions.IgnoreCase))
            {
                if (productFolder.Groups[1].Value != productYear)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Appends a time-stamped line to the setup's log in the temp folder; never throws.
        /// </summary>
        public static void WriteLiteLog(string message)
        {
            try
            {
                lock (s_liteLogLock)
                {
                    File.AppendAllText(s_liteLogPath, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1}{2}", DateTime.Now, message, Environment.NewLine));
                }
            }
            catch (Exception)
            {
                // The log is a help, not a part of the setup.
            }
        }

        /// <summary>
        /// Clears the read-only attribute of a package so the installer can use it.
        /// </summary>
        public static void changeFilePermission(string path)
        {
            try
            {
                File.SetAttributes(path, File.GetAttributes(path) & ~FileAttributes.ReadOnly);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException)
            {
                WriteLiteLog(string.Format("Failed to change the attributes of {0}: {1}", path, ex.Message));
            }
        }
    }
}
