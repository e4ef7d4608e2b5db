// Stand-in for the exceptions of the maker's installation library, which cannot be had here.
using System;
using System.Collections.Generic;

namespace Intuit.Ctg.Esd.Core.Specific.Installation
{
    /// <summary>
    /// A Windows Installer failure with its error code.
    /// </summary>
    public class MsiException : Exception
    {
        private static readonly Dictionary<uint, string> s_descriptions = new Dictionary<uint, string>
        {
            { MsiInterop.ERROR_SUCCESS, "The action completed successfully." },
            { MsiInterop.ERROR_INVALID_HANDLE, "The handle is invalid." },
            { MsiInterop.ERROR_MORE_DATA, "More data is available." },
            { MsiInterop.ERROR_NO_MORE_ITEMS, "No more data is available." },
            { MsiInterop.ERROR_INSTALL_USEREXIT, "User cancelled installation." },
            { MsiInterop.ERROR_INSTALL_FAILURE, "Fatal error during installation." },
            { MsiInterop.ERROR_UNKNOWN_PRODUCT, "This action is only valid for products that are currently installed." },
            { MsiInterop.ERROR_UNKNOWN_PROPERTY, "Unknown property." },
            { MsiInterop.ERROR_INSTALL_PACKAGE_OPEN_FAILED, "This installation package could not be opened." },
            { MsiInterop.ERROR_INSTALL_PACKAGE_INVALID, "This installation package could not be opened. Verify that it is a valid Windows Installer package." },
            { MsiInterop.ERROR_PATCH_PACKAGE_OPEN_FAILED, "This update package could not be opened." },
            { MsiInterop.ERROR_PATCH_PACKAGE_INVALID, "This update package could not be opened. Verify that it is a valid Windows Installer update package." },
            { MsiInterop.ERROR_SUCCESS_REBOOT_INITIATED, "The requested operation is successful. A restart has been initiated." },
            { MsiInterop.ERROR_PATCH_TARGET_NOT_FOUND, "The program to be upgraded may be missing, or the upgrade may update a different version of the program." },
            { MsiInterop.ERROR_UNKNOWN_PATCH, "The update package is not registered for this product." },
            { 1719, "The Windows Installer Service could not be accessed." },
            { 2318, "The file does not exist." },
            { MsiInterop.ERROR_SUCCESS_REBOOT_REQUIRED, "The requested operation is successful. Changes will not be effective until the system is rebooted." },
        };

        /// <param name="errorCode">The Windows Installer error code.</param>
        /// <param name="message">What failed.</param>
        /// <param name="appendErrorDescription">True to add the code and its description to the message.</param>
        public MsiException(uint errorCode, string message, bool appendErrorDescription)
            : base(appendErrorDescription ? string.Format("{0} Error {1}: {2}", message, errorCode, ExtractErrorDescription(errorCode)) : message)
        {
            ErrorCode = errorCode;
        }

        public uint ErrorCode { get; private set; }

        /// <summary>
        /// The text of a Windows Installer error code; a plain line naming the code for codes not in the table.
        /// </summary>
        public static string ExtractErrorDescription(uint errorCode)
        {
            string description;
            return s_descriptions.TryGetValue(errorCode, out description) ? description : string.Format("Windows Installer error {0}.", errorCode);
        }
    }

    /// <summary>
    /// MsiDeterminePatchSequence failed for a product.
    /// </summary>
    public class DeterminePatchSequenceException : MsiException
    {
        public DeterminePatchSequenceException(uint errorCode, string message, bool appendErrorDescription)
            : base(errorCode, message, appendErrorDescription)
        {
        }
    }
}

namespace Intuit.Ctg.Esd.Core.Portable.Exceptions
{
    /// <summary>
    /// A file that an operation needs is not there.
    /// </summary>
    public class MissingFileException : Exception
    {
        public MissingFileException(string path)
            : base(string.Format("The file {0} is missing.", path))
        {
        }
    }
}
