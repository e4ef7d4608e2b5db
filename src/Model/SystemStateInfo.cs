/*
 * Captures process identity plus a snapshot of disk and memory figures at construction time. Disk
 * figures come from the first ready drive in the system's drive list, and memory figures come from
 * a WMI query of Win32_OperatingSystem. Every value is stored as a string.
 */
using System.IO;
using System.Management;

namespace Intuit.Tax.Installers.Setup.Model
{
    public class SystemStateInfo
    {
        public string systemStateProcessID { get; set; }

        public string systemStateProcessName { get; set; }

        public string systemStateThreadID { get; set; }

        public string systemStateDiskSpace { get; set; }

        public string systemStateFreeSpace { get; set; }

        public string systemStateTotalMemory { get; set; }

        public string systemStateAvailableMemory { get; set; }

        public const string totalMemory = "TotalVisibleMemorySize";

        public const string freeMemory = "FreePhysicalMemory";

        public const string queryForOSinfo = "SELECT * FROM Win32_OperatingSystem";

        public SystemStateInfo(string sysStateProcessID, string sysStateProcessName, string sysStateThreadID)
        {
            systemStateProcessID = sysStateProcessID;
            systemStateProcessName = sysStateProcessName;
            systemStateThreadID = sysStateThreadID;
            // Each disk call scans the drive list on its own, so the two figures describe the same
            // drive only if readiness does not change between calls. "0" means no drive was ready.
            systemStateFreeSpace = this.GetTotalFreeSpace().ToString();
            systemStateDiskSpace = this.GetTotalSpace().ToString();

            ObjectQuery wql = new ObjectQuery(queryForOSinfo);
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(wql);
            ManagementObjectCollection results = searcher.Get();

            // Each row overwrites the fields, so the last row wins; if the query returns no rows,
            // both memory fields stay null.
            foreach (ManagementObject result in results)
            {
                // WMI gives these two values in kilobytes, while the disk values above are in
                // bytes.
                systemStateTotalMemory = result[totalMemory].ToString();
                systemStateAvailableMemory = result[freeMemory].ToString();
            }
        }

        /// <summary>
        /// Returns the free bytes of the first ready drive in GetDrives order. If A: is not ready
        /// and C: is, C:'s figure is used; if no drive is ready, it returns 0.
        /// </summary>
        public long GetTotalFreeSpace()
        {
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                if (drive.IsReady)
                {
                    return drive.TotalFreeSpace;
                }
            }
            return 0;
        }

        /// <summary>
        /// Uses the same first-ready-drive scan as GetTotalFreeSpace, but returns that drive's
        /// total size in bytes.
        /// </summary>
        public long GetTotalSpace()
        {
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                if (drive.IsReady)
                {
                    return drive.TotalSize;
                }
            }
            return 0;
        }

    }
}
