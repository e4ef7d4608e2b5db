// Stand-in for Windows Installer (msi.dll), which Mono does not have, in place of the maker's interop
// declarations. A package (.msi) is a text file of Name=Value lines holding its properties (ProductCode,
// ProductName, ProductVersion, PackageCode, ...); a patch (.msp) is a file holding its patch XML.
// Installed products and their applied patches are kept in this process only. Results and error codes
// follow Windows Installer's; while a package runs, its actions are reported to the external UI handler
// in a few steps, which may hold them (pause) or answer cancel.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Intuit.Ctg.Esd.Core.Specific.Installation
{
    public static class MsiInterop
    {
        public const uint ERROR_SUCCESS = 0;
        public const uint ERROR_INVALID_HANDLE = 6;
        public const uint ERROR_MORE_DATA = 234;
        public const uint ERROR_NO_MORE_ITEMS = 259;
        public const uint ERROR_INSTALL_USEREXIT = 1602;
        public const uint ERROR_INSTALL_FAILURE = 1603;
        public const uint ERROR_UNKNOWN_PRODUCT = 1605;
        public const uint ERROR_UNKNOWN_PROPERTY = 1608;
        public const uint ERROR_INSTALL_PACKAGE_OPEN_FAILED = 1619;
        public const uint ERROR_INSTALL_PACKAGE_INVALID = 1620;
        public const uint ERROR_PATCH_PACKAGE_OPEN_FAILED = 1635;
        public const uint ERROR_PATCH_PACKAGE_INVALID = 1636;
        public const uint ERROR_SUCCESS_REBOOT_INITIATED = 1641;
        public const uint ERROR_PATCH_TARGET_NOT_FOUND = 1642;
        public const uint ERROR_UNKNOWN_PATCH = 1647;
        public const uint ERROR_SUCCESS_REBOOT_REQUIRED = 3010;
        public const uint DW_RESERVED = 0;

        public const int IDOK = 1;
        public const int IDCANCEL = 2;

        public const uint INSTALLMESSAGE_ERROR = 0x01000000;
        public const uint INSTALLMESSAGE_FILESINUSE = 0x05000000;
        public const uint INSTALLMESSAGE_ACTIONSTART = 0x08000000;
        public const uint INSTALLMESSAGE_PROGRESS = 0x0A000000;

        /// <summary>
        /// The time each action of a package takes.
        /// </summary>
        private const int ActionMilliseconds = 100;

        private static readonly string[] s_actions = { "CostFinalize. Computing space requirements", "InstallFiles. Copying new files", "WriteRegistryValues. Writing system registry values", "RegisterProduct. Registering product" };

        [Flags]
        public enum MsiInstallLogMode : uint
        {
            FatalExit = 1 << 0,
            Error = 1 << 1,
            FilesInUse = 1 << 5,
            ActionStart = 1 << 8,
            Progress = 1 << 10,
            Verbose = 1 << 12,
        }

        [Flags]
        public enum MsiInstallLogAttributes : uint
        {
            Append = 1,
        }

        public enum MsiInstallLevel
        {
            INSTALLLEVEL_DEFAULT = 0,
            INSTALLLEVEL_MAXIMUM = 0xFFFF,
        }

        public enum MsiInstallState
        {
            INSTALLSTATE_ABSENT = 2,
            INSTALLSTATE_LOCAL = 3,
        }

        public enum MsiInstallContext
        {
            Machine = 4,
        }

        [Flags]
        public enum MsiInstallPatchStateFilter
        {
            APPLIED = 1,
            SUPERSEDED = 2,
            OBSOLETED = 4,
        }

        public enum MsiInstallType
        {
            SingleInstance = 2,
        }

        public enum PROPID
        {
            PID_REVNUMBER = 9,
        }

        public delegate int INSTALLUI_HANDLER(IntPtr context, uint messageType, string message);

        private class InstalledProduct
        {
            public Dictionary<string, string> Properties;
            public string InstallLocation;
            public readonly List<MsiPatchMetaInfo> Patches = new List<MsiPatchMetaInfo>();
        }

        private static readonly object s_lock = new object();
        private static readonly Dictionary<string, InstalledProduct> s_products = new Dictionary<string, InstalledProduct>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<IntPtr, Dictionary<string, string>> s_handles = new Dictionary<IntPtr, Dictionary<string, string>>();
        private static int s_lastHandle;
        private static INSTALLUI_HANDLER s_uiHandler;
        private static uint s_uiFilter;
        private static string s_logFile;
        private static MsiInstallLogMode s_logMode;
        private static MsiInstallLogAttributes s_logAttributes;

        public static INSTALLUI_HANDLER MsiSetExternalUI(INSTALLUI_HANDLER handler, uint messageFilter, IntPtr context)
        {
            lock (s_lock)
            {
                INSTALLUI_HANDLER previous = s_uiHandler;
                s_uiHandler = handler;
                s_uiFilter = messageFilter;
                return previous;
            }
        }

        /// <summary>
        /// Later runs write their messages to the file; a null file stops logging.
        /// </summary>
        public static uint MsiEnableLog(MsiInstallLogMode logMode, string logFile, MsiInstallLogAttributes logAttributes)
        {
            lock (s_lock)
            {
                s_logFile = logFile;
                s_logMode = logMode;
                s_logAttributes = logAttributes;
            }
            return ERROR_SUCCESS;
        }

        /// <summary>
        /// Installs the package, or with REMOVE=ALL removes it, with REINSTALL reinstalls it and with
        /// PATCH= applies the listed patch files. INSTALLDIR becomes the product's InstallLocation.
        /// </summary>
        public static uint MsiInstallProduct(string packagePath, string commandLine)
        {
            // Of the command line, only REMOVE, REINSTALL, PATCH and INSTALLDIR take effect here.
            // REMOVE with a feature list other than ALL is ignored, whereas Windows Installer
            // removes those features.
            StartLog(packagePath, commandLine);
            Dictionary<string, string> properties = ReadPackage(packagePath);
            if (properties == null)
                return EndRun(Fail(ERROR_INSTALL_PACKAGE_OPEN_FAILED));

            string productCode;
            if (!properties.TryGetValue("ProductCode", out productCode) || productCode.Length == 0)
                return EndRun(Fail(ERROR_INSTALL_PACKAGE_INVALID));

            Dictionary<string, string> options = ParseCommandLine(commandLine);
            string value;
            if (options.TryGetValue("REMOVE", out value) && value.Equals("ALL", StringComparison.OrdinalIgnoreCase))
                return EndRun(Remove(productCode));
            if (options.ContainsKey("REINSTALL") && FindProduct(productCode) == null)
                return EndRun(Fail(ERROR_UNKNOWN_PRODUCT));

            var patches = new List<MsiPatchMetaInfo>();
            if (options.TryGetValue("PATCH", out value))
            {
                foreach (string patchPath in value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    MsiPatchMetaInfo patch;
                    uint status = ReadPatch(patchPath, out patch);
                    if (status == ERROR_SUCCESS && !patch.TargetProductCodes.Contains(productCode, StringComparer.OrdinalIgnoreCase))
                        status = ERROR_PATCH_TARGET_NOT_FOUND;
                    if (status != ERROR_SUCCESS)
                        return EndRun(Fail(status));
                    patches.Add(patch);
                }
            }

            if (!RunActions())
                return EndRun(ERROR_INSTALL_USEREXIT);

            lock (s_lock)
            {
                InstalledProduct product = FindProduct(productCode) ?? new InstalledProduct();
                product.Properties = properties;
                if (options.TryGetValue("INSTALLDIR", out value))
                    product.InstallLocation = value;
                foreach (MsiPatchMetaInfo patch in patches)
                {
                    product.Patches.RemoveAll(applied => applied.PatchCode == patch.PatchCode);
                    product.Patches.Add(patch);
                }
                s_products[productCode] = product;
            }
            return EndRun(ERROR_SUCCESS);
        }

        public static uint MsiConfigureProduct(string productCode, MsiInstallLevel installLevel, MsiInstallState installState)
        {
            // installLevel is ignored here, whereas Windows Installer uses it to choose which
            // features to install.
            return MsiConfigureProductEx(productCode, installLevel, installState, string.Empty);
        }

        /// <summary>
        /// Removes an installed product (INSTALLSTATE_ABSENT or REMOVE=ALL), else runs it again.
        /// </summary>
        public static uint MsiConfigureProductEx(string productCode, MsiInstallLevel installLevel, MsiInstallState installState, string commandLine)
        {
            StartLog(productCode, commandLine);
            InstalledProduct product = FindProduct(productCode);
            if (product == null)
                return EndRun(Fail(ERROR_UNKNOWN_PRODUCT));

            string value;
            Dictionary<string, string> options = ParseCommandLine(commandLine);
            if (installState == MsiInstallState.INSTALLSTATE_ABSENT || (options.TryGetValue("REMOVE", out value) && value.Equals("ALL", StringComparison.OrdinalIgnoreCase)))
                return EndRun(Remove(productCode));
            if (!RunActions())
                return EndRun(ERROR_INSTALL_USEREXIT);
            lock (s_lock)
            {
                if (options.TryGetValue("INSTALLDIR", out value))
                    product.InstallLocation = value;
            }
            return EndRun(ERROR_SUCCESS);
        }

        /// <summary>
        /// Removes the patches, given by their patch codes separated by semicolons, from the product.
        /// </summary>
        public static uint MsiRemovePatches(string patchList, string productCode, MsiInstallType installType, string propertyList)
        {
            // Only patch codes are matched here and installType is ignored. Windows Installer also
            // takes the full path of a patch package in patchList.
            StartLog(productCode, propertyList);
            InstalledProduct product = FindProduct(productCode);
            if (product == null)
                return EndRun(Fail(ERROR_UNKNOWN_PRODUCT));

            string[] patchCodes = patchList.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            if (patchCodes.Any(code => !product.Patches.Any(patch => patch.PatchCode.Equals(code, StringComparison.OrdinalIgnoreCase))))
                return EndRun(Fail(ERROR_UNKNOWN_PATCH));
            if (!RunActions())
                return EndRun(ERROR_INSTALL_USEREXIT);
            lock (s_lock)
            {
                product.Patches.RemoveAll(patch => patchCodes.Contains(patch.PatchCode, StringComparer.OrdinalIgnoreCase));
            }
            return EndRun(ERROR_SUCCESS);
        }

        /// <summary>
        /// "State" is 5 for an installed product; "InstallLocation" and "InstalledProductName" are
        /// its INSTALLDIR and ProductName.
        /// </summary>
        public static uint MsiGetProductInfoEx(string productCode, string userSid, MsiInstallContext context, string property, StringBuilder value, ref uint valueLength)
        {
            InstalledProduct product = FindProduct(productCode);
            if (product == null)
                return ERROR_UNKNOWN_PRODUCT;

            string text;
            // Only these three properties are known, and userSid and context are ignored. Windows
            // Installer also answers others, such as VersionString, which give
            // ERROR_UNKNOWN_PROPERTY here.
            switch (property)
            {
                case "State":
                    text = "5";
                    break;
                case "InstallLocation":
                    text = product.InstallLocation ?? string.Empty;
                    break;
                case "InstalledProductName":
                    product.Properties.TryGetValue("ProductName", out text);
                    break;
                default:
                    return ERROR_UNKNOWN_PROPERTY;
            }
            int length = (int)valueLength;
            uint status = CopyOut(text ?? string.Empty, value, ref length);
            valueLength = (uint)length;
            return status;
        }

        /// <summary>
        /// The patch's state ("1", applied) when it is applied to the product.
        /// </summary>
        public static uint MsiGetPatchInfoEx(string patchCode, string productCode, string userSid, MsiInstallContext context, string property, StringBuilder value, ref int valueLength)
        {
            InstalledProduct product = FindProduct(productCode);
            if (product == null)
                return ERROR_UNKNOWN_PRODUCT;
            lock (s_lock)
            {
                if (!product.Patches.Any(patch => patch.PatchCode.Equals(patchCode, StringComparison.OrdinalIgnoreCase)))
                    return ERROR_UNKNOWN_PATCH;
            }
            // Only State is known here, whereas Windows Installer also answers properties such as
            // LocalPackage and DisplayName.
            if (property != "State")
                return ERROR_UNKNOWN_PROPERTY;
            return CopyOut("1", value, ref valueLength);
        }

        /// <summary>
        /// The patches applied to the product, one a call by index. All applied patches count as
        /// APPLIED.
        /// </summary>
        public static uint MsiEnumPatchesEx(string productCode, string userSid, MsiInstallContext context, MsiInstallPatchStateFilter filter, uint index, StringBuilder patchCode, StringBuilder targetProductCode, out object targetProductContext, StringBuilder targetUserSid, ref uint targetUserSidLength)
        {
            targetProductContext = MsiInstallContext.Machine;
            // A null product code ends the enumeration at once here, whereas Windows Installer
            // then enumerates the patches of all products.
            InstalledProduct product = FindProduct(productCode);
            lock (s_lock)
            {
                if (product == null || (filter & MsiInstallPatchStateFilter.APPLIED) == 0 || index >= product.Patches.Count)
                    return ERROR_NO_MORE_ITEMS;
                patchCode.Clear().Append(product.Patches[(int)index].PatchCode);
            }
            targetProductCode.Clear().Append(productCode);
            int length = (int)targetUserSidLength;
            uint status = CopyOut(string.Empty, targetUserSid, ref length);
            targetUserSidLength = (uint)length;
            return status;
        }

        /// <summary>
        /// The XML of a patch file.
        /// </summary>
        public static uint MsiExtractPatchXMLData(string patchPath, uint reserved, StringBuilder xmlData, ref int xmlDataLength)
        {
            MsiPatchMetaInfo patch;
            uint status = ReadPatch(patchPath, out patch);
            return status == ERROR_SUCCESS ? CopyOut(patch.Xml, xmlData, ref xmlDataLength) : status;
        }

        /// <summary>
        /// Reads the count entries at patchInfo and writes back each one's status and order: the
        /// patches that target the product are ordered by their Sequence, then as given; the others
        /// get ERROR_PATCH_TARGET_NOT_FOUND and order -1. An unreadable patch fails the call.
        /// </summary>
        public static uint MsiDeterminePatchSequence(string productCode, string userSid, MsiInstallContext context, int count, IntPtr patchInfo)
        {
            if (FindProduct(productCode) == null)
                return ERROR_UNKNOWN_PRODUCT;

            int size = Marshal.SizeOf(typeof(MsiPatchSequenceInfo));
            int orderOffset = Marshal.OffsetOf(typeof(MsiPatchSequenceInfo), "dwOrder").ToInt32();
            int statusOffset = Marshal.OffsetOf(typeof(MsiPatchSequenceInfo), "uStatus").ToInt32();
            uint result = ERROR_SUCCESS;
            var applicable = new List<KeyValuePair<int, MsiPatchMetaInfo>>();
            for (int i = 0; i < count; i++)
            {
                IntPtr entry = IntPtr.Add(patchInfo, i * size);
                var info = (MsiPatchSequenceInfo)Marshal.PtrToStructure(entry, typeof(MsiPatchSequenceInfo));
                MsiPatchMetaInfo patch;
                uint status = info.ePatchDataType == MSIPATCHDATATYPE.XmlBlob ? ParsePatch(info.szPatchData, null, out patch) : ReadPatch(info.szPatchData, out patch);
                if (status != ERROR_SUCCESS)
                    result = status;
                else if (patch.TargetProductCodes.Contains(productCode, StringComparer.OrdinalIgnoreCase))
                    applicable.Add(new KeyValuePair<int, MsiPatchMetaInfo>(i, patch));
                else
                    status = ERROR_PATCH_TARGET_NOT_FOUND;
                Marshal.WriteInt32(entry, orderOffset, -1);
                Marshal.WriteInt32(entry, statusOffset, (int)status);
            }
            if (result != ERROR_SUCCESS)
                return result;

            int order = 0;
            // The order rests only on each patch's Sequence element, whereas Windows Installer
            // sequences by patch family and supersedence.
            foreach (KeyValuePair<int, MsiPatchMetaInfo> patch in applicable.OrderBy(pair => pair.Value.Sequence == null).ThenBy(pair => pair.Value.Sequence).ThenBy(pair => pair.Key))
                Marshal.WriteInt32(IntPtr.Add(patchInfo, patch.Key * size), orderOffset, order++);
            return ERROR_SUCCESS;
        }

        public static uint MsiOpenPackage(string packagePath, out IntPtr handle)
        {
            return OpenHandle(packagePath, out handle);
        }

        public static uint MsiGetSummaryInformation(IntPtr database, string packagePath, uint updateCount, ref IntPtr summaryInfo)
        {
            // The database handle and updateCount are ignored here, so a null path fails. Windows
            // Installer then reads the summary of the open database.
            return OpenHandle(packagePath, out summaryInfo);
        }

        /// <summary>
        /// A package property; one the package does not define reads as empty.
        /// </summary>
        public static uint MsiGetProductProperty(IntPtr handle, string property, StringBuilder value, ref int valueLength)
        {
            lock (s_lock)
            {
                Dictionary<string, string> properties;
                if (!s_handles.TryGetValue(handle, out properties))
                    return ERROR_INVALID_HANDLE;
                string text;
                properties.TryGetValue(property, out text);
                return CopyOut(text ?? string.Empty, value, ref valueLength);
            }
        }

        public static uint MsiSetProperty(IntPtr handle, string property, string value)
        {
            lock (s_lock)
            {
                Dictionary<string, string> properties;
                if (!s_handles.TryGetValue(handle, out properties))
                    return ERROR_INVALID_HANDLE;
                properties[property] = value;
                return ERROR_SUCCESS;
            }
        }

        /// <summary>
        /// The revision number of a package's summary is its package code.
        /// </summary>
        public static uint MsiSummaryInfoGetProperty(IntPtr summaryInfo, PROPID property, ref int dataType, ref int intValue, ref System.Runtime.InteropServices.ComTypes.FILETIME fileTime, StringBuilder value, ref int valueLength)
        {
            // Every property id gives the package code as a string, and intValue and fileTime are
            // left as they were. Windows Installer gives each property its own value and type.
            const int VT_LPSTR = 30;
            dataType = VT_LPSTR;
            return MsiGetProductProperty(summaryInfo, "PackageCode", value, ref valueLength);
        }

        public static uint MsiCloseHandle(IntPtr handle)
        {
            lock (s_lock)
            {
                return s_handles.Remove(handle) ? ERROR_SUCCESS : ERROR_INVALID_HANDLE;
            }
        }

        private static uint OpenHandle(string packagePath, out IntPtr handle)
        {
            handle = IntPtr.Zero;
            Dictionary<string, string> properties = ReadPackage(packagePath);
            if (properties == null)
                return ERROR_INSTALL_PACKAGE_OPEN_FAILED;
            lock (s_lock)
            {
                handle = new IntPtr(++s_lastHandle);
                s_handles.Add(handle, properties);
            }
            return ERROR_SUCCESS;
        }

        private static Dictionary<string, string> ReadPackage(string packagePath)
        {
            if (!File.Exists(packagePath))
                return null;
            var properties = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(packagePath))
            {
                int separator = line.IndexOf('=');
                if (separator > 0)
                    properties[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
            }
            return properties;
        }

        private static uint ReadPatch(string patchPath, out MsiPatchMetaInfo patch)
        {
            patch = null;
            if (!File.Exists(patchPath))
                return ERROR_PATCH_PACKAGE_OPEN_FAILED;
            return ParsePatch(File.ReadAllText(patchPath), Path.GetFileName(patchPath), out patch);
        }

        private static uint ParsePatch(string xml, string fileName, out MsiPatchMetaInfo patch)
        {
            try
            {
                patch = new MsiPatchMetaInfo(xml, fileName);
                return patch.PatchCode.Length > 0 ? ERROR_SUCCESS : ERROR_PATCH_PACKAGE_INVALID;
            }
            catch (System.Xml.XmlException)
            {
                patch = null;
                return ERROR_PATCH_PACKAGE_INVALID;
            }
        }

        /// <summary>
        /// NAME=value pairs of a command line; a value may be quoted.
        /// </summary>
        private static Dictionary<string, string> ParseCommandLine(string commandLine)
        {
            var options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (Match match in Regex.Matches(commandLine ?? string.Empty, "([A-Za-z_][A-Za-z0-9_.]*)=(\"[^\"]*\"|\\S*)"))
                options[match.Groups[1].Value] = match.Groups[2].Value.Trim('"');
            return options;
        }

        private static InstalledProduct FindProduct(string productCode)
        {
            lock (s_lock)
            {
                InstalledProduct product;
                return productCode != null && s_products.TryGetValue(productCode, out product) ? product : null;
            }
        }

        private static uint Remove(string productCode)
        {
            if (FindProduct(productCode) == null)
                return Fail(ERROR_UNKNOWN_PRODUCT);
            if (!RunActions())
                return ERROR_INSTALL_USEREXIT;
            lock (s_lock)
            {
                s_products.Remove(productCode);
            }
            return ERROR_SUCCESS;
        }

        /// <summary>
        /// Reports each action and its progress tick to the UI handler. False when the handler
        /// answered cancel; nothing has been changed then.
        /// </summary>
        private static bool RunActions()
        {
            // One tick more than there are actions: the caller's final update completes the bar.
            if (Send(INSTALLMESSAGE_PROGRESS, string.Format("1: 0 2: {0}", s_actions.Length + 1)) == IDCANCEL)
                return false;
            foreach (string action in s_actions)
            {
                if (Send(INSTALLMESSAGE_ACTIONSTART, string.Format("Action {0:HH:mm:ss}: {1}", DateTime.Now, action)) == IDCANCEL)
                    return false;
                Thread.Sleep(ActionMilliseconds);
                if (Send(INSTALLMESSAGE_PROGRESS, "1: 2 2: 1") == IDCANCEL)
                    return false;
            }
            return true;
        }

        private static uint Fail(uint errorCode)
        {
            Send(INSTALLMESSAGE_ERROR, string.Format("Error {0}. {1}", errorCode, MsiException.ExtractErrorDescription(errorCode)));
            return errorCode;
        }

        private static int Send(uint messageType, string message)
        {
            INSTALLUI_HANDLER handler;
            lock (s_lock)
            {
                uint logBit = 1u << (int)(messageType >> 24);
                if ((s_logMode & MsiInstallLogMode.Verbose) != 0 || ((uint)s_logMode & logBit) != 0)
                    WriteLog(message);
                handler = (s_uiFilter & logBit) != 0 ? s_uiHandler : null;
            }
            // The context given to MsiSetExternalUI is kept nowhere, so the handler always gets
            // IntPtr.Zero. Windows Installer passes that context back with each message.
            return handler == null ? IDOK : handler(IntPtr.Zero, messageType, message);
        }

        private static void StartLog(string target, string commandLine)
        {
            lock (s_lock)
            {
                if (s_logFile != null && (s_logAttributes & MsiInstallLogAttributes.Append) == 0)
                    File.Delete(s_logFile);
                WriteLog(string.Format("=== Logging started: {0} === {1} {2}", DateTime.Now, target, commandLine));
            }
        }

        private static uint EndRun(uint status)
        {
            lock (s_lock)
            {
                WriteLog(string.Format("=== Logging stopped: {0} === return value {1}", DateTime.Now, status));
            }
            return status;
        }

        private static void WriteLog(string line)
        {
            if (s_logFile != null)
                File.AppendAllText(s_logFile, line + Environment.NewLine);
        }

        /// <summary>
        /// Windows Installer's buffer rule: length holds the buffer's size in characters with its
        /// terminator; a value that does not fit gives ERROR_MORE_DATA, and length then holds the
        /// value's length without it. A null buffer only asks for the length.
        /// </summary>
        private static uint CopyOut(string text, StringBuilder buffer, ref int length)
        {
            if (buffer == null)
            {
                length = text.Length;
                return ERROR_SUCCESS;
            }
            if (length <= text.Length)
            {
                length = text.Length;
                return ERROR_MORE_DATA;
            }
            buffer.Clear().Append(text);
            length = text.Length;
            return ERROR_SUCCESS;
        }
    }
}
