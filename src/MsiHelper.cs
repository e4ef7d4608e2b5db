#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Intuit.Ctg.Esd.Core.Portable.Exceptions;
using Intuit.Ctg.Esd.Core.Specific.Installation;

#endregion

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// Runs Windows Installer operations one at a time per instance. Cancel and pause state and the
    /// current message processor are shared by every call on the instance.
    /// </summary>
    public class MsiHelper
    {
        public enum InstallProperty
        {
            LocalPackage = 0,
            Transforms = 1,
            InstallDate = 2,
            Uninstallable = 3,
            State = 4,
            DisplayName = 5,
            MoreInfoURL = 6,
        }

        public static void EnableMsiLogging(string file, bool verbose)
        {
            //Make sure the log file exists and we have access to write to it.
            if (file != null)
            {
                FileStream stream = null;
                FileInfo fileInfo = new FileInfo(file);

                if (fileInfo.Exists)
                {
                    try
                    {
                        // Opening for write only tests access. The stream is closed in finally.
                        stream = fileInfo.OpenWrite();
                    }
                    catch (Exception e)
                    {
                        if (e is UnauthorizedAccessException || e is IOException)
                        {
                            ApplicationUtils.WriteLiteLog(string.Format("MSI Log file access exception {0}", e));
                            //Attempt to change the log file name so we can get around not having permission to write to it.
                            string fileExt = Path.GetExtension(file);
                            // When access fails, logging moves to a randomly named file in the
                            // same folder instead of failing the setup.
                            file = Path.Combine(fileInfo.Directory.FullName, (Path.GetFileNameWithoutExtension(file) + Path.GetRandomFileName() + fileExt));
                        }
                        else
                            throw;
                    }
                    finally
                    {
                        if (stream != null)
                            stream.Close();
                        // Past 10,000,000 bytes the log is deleted so that append mode starts a
                        // fresh file.
                        if (fileInfo.Length > 10000000) // 10MB
                            fileInfo.Delete(); // regenerate
                    }
                }
            }
            if (verbose)
            {
                // Verbose logs everything. Otherwise only fatal exits and errors are logged, and
                // both modes append.
                MsiInterop.MsiEnableLog(MsiInterop.MsiInstallLogMode.Verbose, file, MsiInterop.MsiInstallLogAttributes.Append);
            }
            else
            {
                MsiInterop.MsiEnableLog(MsiInterop.MsiInstallLogMode.FatalExit | MsiInterop.MsiInstallLogMode.Error,
                                        file, MsiInterop.MsiInstallLogAttributes.Append);
            }
        }

        /// <summary>
        /// If WindowsInstaller is not installed, no exception should be thrown
        /// </summary>
        public static void ToggleMsiServerStatus()
        {
            // A missing service or a failed stop or start is only logged. Exception types other
            // than these three still propagate.
            try
            {
                using (ServiceController controller = new ServiceController("msiserver"))
                {
                    controller.Refresh();
                    if (controller.Status != ServiceControllerStatus.Stopped && controller.CanStop)
                    {
                        Trace.WriteLine("Stop Windows Installer service");
                        // Stop only requests the stop and does not wait for the Stopped state.
                        // Start may then fail, and that failure is caught and logged below.
                        controller.Stop();
                        Thread.Sleep(100);
                        Trace.WriteLine("Start Windows Installer service");
                        controller.Start();
                    }
                }
            }
            catch (ArgumentException ex)
            {
                ApplicationUtils.WriteLiteLog(string.Format("Toggle Windows Installer service error {0}", ex));
            }
            catch (System.ComponentModel.Win32Exception exception)
            {
                ApplicationUtils.WriteLiteLog(string.Format("Toggle Windows Installer service error {0}", exception));
            }
            catch (InvalidOperationException operationException)
            {
                ApplicationUtils.WriteLiteLog(string.Format("Toggle Windows Installer service error {0}", operationException));
            }
        }

        /// <summary>
        /// IMPORTANT: Call this method from another thread since it will cause the main window to be unresponsive.
        /// </summary>
        private void WaitForWindowsInstallerService(out bool userCanceled)
        {
            userCanceled = false;
            try
            {
                DateTime start = DateTime.Now;
                using(ServiceController controller = new ServiceController("msiserver"))
                {
                    int totalMilliseconds = 0;
                    do
                    {
                        controller.Refresh();
                        // Keep waiting only while the service is neither stopped nor stopping and
                        // still refuses stop requests. In every other state it is treated as
                        // available right away.
                        if (controller.Status != ServiceControllerStatus.Stopped && controller.Status != ServiceControllerStatus.StopPending &&
                            !controller.CanStop)
                        {

                            // The trace message is logged at most once every 5 seconds, while the
                            // progress event fires on every poll.
                            if ((DateTime.Now - start).TotalSeconds >= 5)
                            {
                                Trace.WriteLine("Waiting for the Windows Installer service");
                                start = DateTime.Now;
                            }
                            FireWaitingForInstallerProgress(true);
                            // The half-second wait doubles as the cancel check, so CancelAsync
                            // ends the wait within about 500 ms.
                            if (mCancelInstall.WaitOne(500, true))
                            {
                                Trace.WriteLine("Canceling waiting for the Windows Installer service");
                                userCanceled = true;
                                break;
                            }
                            totalMilliseconds += 500;
                        }
                        else
                        {
                            ApplicationUtils.WriteLiteLog("The Windows Installer service is available");
                            break;
                        }
                    } while (totalMilliseconds <= WAITFORWINDOWSSERVICE_TIMEOUT);
                    //Unexpected case where we timed out before the service recovered. We will let MSI handle this.
                    if (totalMilliseconds > WAITFORWINDOWSSERVICE_TIMEOUT)
                    {
                        Trace.WriteLine("Aborting waiting for the Windows Installer service");
                        userCanceled = false;
                        // A timeout surfaces as an MsiException with userCanceled left false, so
                        // callers can tell it apart from a cancel.
                        throw new MsiException(1719u, "Installer Service can't be accessed", false);
                    }
                }
            }
            catch (Exception ex)
            {
                ApplicationUtils.WriteLiteLog(string.Format("An error occurred while waiting for the Windows Installer service. {0}", ex));
                if (!(ex is MsiException))
                {
                    // Any other failure, for example from ServiceController, is rethrown as an
                    // MsiException, so callers only ever see MsiException from this method.
                    throw new MsiException(MsiInterop.ERROR_INSTALL_FAILURE, "Installer Service can't be accessed", false);
                }
                throw;
            }
            finally
            {
                // This always clears the waiting state in the UI, including after a cancel, a
                // timeout or an exception.
                FireWaitingForInstallerProgress(false);
            }
        }

        /// <summary>
        /// Fire ProgressChanged to update the Main Window cause it will indicate that we're waiting for the installer service.
        /// </summary>
        /// <param name="waitingForInstallerService">If true, the ProgressChanged event was fired because we're waiting for the installer service</param>
        private void FireWaitingForInstallerProgress(bool waitingForInstallerService)
        {
            // Copy the delegate first so an unsubscribe between the null check and the call cannot
            // leave a null handler.
            EventHandler<MsiProgressChangedEventArgs> handler = ProgressChanged;
            if (handler != null)
            {
                MsiProgressChangedEventArgs eventArgs = MsiProgressChangedEventArgs.GetStaticProgressChangedEventArgs(
                    "Waiting for the Windows Installer service...", InstallProgressChangedEventArgs.ProgressDirection.Forward, 0, null, waitingForInstallerService);
                handler(this, eventArgs);
            }
        }

        /// <summary>
        /// Blocks until the service is free and the package has run. Success, reboot outcomes and a
        /// user exit return normally, and other statuses throw.
        /// </summary>
        private void InstallMSIPackage(bool install, string msipath, string cmdLine, IntPtr ownerWindowHandle, out bool userCanceled)
        {
            userCanceled = false;
            //Wait for windows installer service to become available
            WaitForWindowsInstallerService(out userCanceled);
            // A cancel during the service wait returns before any message processor is created.
            if (userCanceled)
                return;

            //Let's clean up the last message processor if it exists.
            if (mMessageProcessor != null)
                mMessageProcessor.Dispose();

            //Create a new message processor for the new package.
            MsiMessageProcessor msiMessageProcessor = mMessageProcessor = new MsiMessageProcessor(ownerWindowHandle);
            try
            {
                // A cancel seen here returns without running the package, as a user cancel.
                if (mCancelInstall.WaitOne(0, true))
                {
                    userCanceled = true;
                    return;
                }

                // Pass on a pause that was requested before this processor existed.
                if (mPauseInstall.WaitOne(0, true))
                    mMessageProcessor.PauseAsync();

                mMessageProcessor.ProgressChanged += MessageProcessor_ProgressChanged;
                mMessageProcessor.FilesInUseDetected += MessageProcessor_FilesInUseDetected;

                ApplicationUtils.changeFilePermission(msipath);
                //DUMP OUT THE EXECUTING PARAMETERS
                Trace.WriteLine(string.Format("MsiExec for {0} with command line {1}", msipath, cmdLine));
                ApplicationUtils.WriteLiteLog(string.Format("MsiExec for {0} with command line {1}", msipath, cmdLine));

                //passing the cmd line in the constructor of new MsiMessageProcesor caused an exception.Hence using the static method to install the package.
                uint status = MsiInterop.MsiInstallProduct(msipath, cmdLine);
                // Only the plain success and reboot-required outcomes publish a final progress
                // update. Reboot-initiated only logs, and a user exit becomes userCanceled instead
                // of an exception.
                if (status == MsiInterop.ERROR_SUCCESS)
                {
                    mMessageProcessor.PublishFinalUpdate();
                    ApplicationUtils.WriteLiteLog(string.Format("MSI Successfully installed {0}", msipath));     
                }
                else if (status == MsiInterop.ERROR_SUCCESS_REBOOT_INITIATED)
                {
                    ApplicationUtils.WriteLiteLog(string.Format("MSI Successfully installed and reboot initiated {0}", msipath));
                }
                else if (status == MsiInterop.ERROR_SUCCESS_REBOOT_REQUIRED)
                {
                    // This is a process-wide flag. It is set here and never cleared by this class.
                    ApplicationUtils.RebootRequired = true;
                    mMessageProcessor.PublishFinalUpdate();
                }
                else if (status == MsiInterop.ERROR_INSTALL_USEREXIT)
                {
                    userCanceled = true;
                    ApplicationUtils.WriteLiteLog("User canceled installation process manually");
                }
                else
                {
                    string exceptionMessage;
                    if (install)
                        exceptionMessage = "Failed to install a package.";
                    else
                        exceptionMessage = "Failed to uninstall a package.";
                    // Detach before throwing, since the throw skips the detach below.
                    mMessageProcessor.ProgressChanged -= MessageProcessor_ProgressChanged;
                    mMessageProcessor.FilesInUseDetected -= MessageProcessor_FilesInUseDetected;
                    MsiException msiException = new MsiException(status, exceptionMessage, true);
                    //If we have an inner exception, bubble that up instead so that it does not get lost.
                    if (mMessageProcessor.LastInstallerException != null)
                    {
                        ApplicationUtils.WriteLiteLog(string.Format("While installing MSI Package exception occured: {0}", mMessageProcessor.LastInstallerException));
                        throw mMessageProcessor.LastInstallerException;
                    }
                    else
                    {
                        ApplicationUtils.WriteLiteLog(string.Format("While installing MSI Package exception occured: {0}", msiException));
                        throw msiException;
                    }
                }

                mMessageProcessor.ProgressChanged -= MessageProcessor_ProgressChanged;
                mMessageProcessor.FilesInUseDetected -= MessageProcessor_FilesInUseDetected;
            }
            finally
            {
                if (msiMessageProcessor != null)
                    msiMessageProcessor.Dispose();
            }
        }

        /// <summary>
        /// This function calls for install a specified MSI through MSI API. See full msdn document at below.
        /// <a href="http://msdn.microsoft.com/en-us/library/aa367536.aspx">MsiInstallProduct</a>
        /// </summary>
        /// <param name="product"></param>
        /// <param name="ownerWindowHandle">This handle will expose the ownership of the installer to Windows</param>
        /// <param name="userCanceled"></param>
        public void InstallProduct(MsiProductInfo product, IntPtr ownerWindowHandle, out bool userCanceled)
        {
            if (product.MsiShowInAddRemove)//if show in add remove is true, no need to add remove system componenets.
            {
                InstallMSIPackage(true, product.MsiPackagePath, product.MsiCommandLineParams, ownerWindowHandle, out userCanceled);
            }
            else
            {
                // ARPSYSTEMCOMPONENT=1 keeps the product out of Programs and Features.
                InstallMSIPackage(true, product.MsiPackagePath, "ARPSYSTEMCOMPONENT=1 " + product.MsiCommandLineParams, ownerWindowHandle, out userCanceled);
            }

        }

        /// <summary>
        /// This function calls for uinstall a specified MSI through MSI API. See full msdn document at below.
        /// <a href="http://msdn.microsoft.com/en-us/library/aa371197.aspx">MsiConfigureProduct</a>
        /// </summary>
        /// <param name="product">The product whose MsiPackagePath is uninstalled</param>
        /// <param name="ownerWindowHandle">This handle will expose the ownership of the uninstaller to Windows</param>
        /// <param name="userCanceled"></param>
        public void UnInstallProduct(MsiProductInfo product, IntPtr ownerWindowHandle, out bool userCanceled)
        {
            // REMOVE=ALL run against the package path removes every feature.
            InstallMSIPackage(false, product.MsiPackagePath, "REMOVE=ALL " + product.MsiCommandLineParams, ownerWindowHandle, out userCanceled);
        }

        /// <summary>
        /// This function calls for uinstall a specified MSI product using Product Code through MSI API. See full msdn document at below.
        /// <a href="http://msdn.microsoft.com/en-us/library/aa371197.aspx">MsiConfigureProduct</a>
        /// </summary>
        /// <param name="szProductCode">The Product GuID of the installed step, that will be uninstalled</param>
        /// <param name="ownerWindowHandle">This handle will expose the ownership of the uninstaller to Windows</param>
        /// <param name="userCanceled"></param>
        public void UnInstallProduct(string szProductCode, IntPtr ownerWindowHandle, out bool userCanceled)
        {
            ApplicationUtils.WriteLiteLog(string.Format("Uninstall method executing for Uninstalling the product {0}", szProductCode));
            userCanceled = false;

            //Wait for windows installer service to become available
            WaitForWindowsInstallerService(out userCanceled);
            if (userCanceled)
                return;

            //Create a new message processor for the new package.
            MsiMessageProcessor msiMessageProcessor = mMessageProcessor = new MsiMessageProcessor(ownerWindowHandle);
            try
            {
                if (mCancelInstall.WaitOne(0, true))
                {
                    userCanceled = true;
                    return;
                }

                if (mPauseInstall.WaitOne(0, true))
                    mMessageProcessor.PauseAsync();

                mMessageProcessor.ProgressChanged += MessageProcessor_ProgressChanged;
                mMessageProcessor.FilesInUseDetected += MessageProcessor_FilesInUseDetected;

                // Sets the product to absent at the default install level, which removes it.
                uint status = MsiInterop.MsiConfigureProduct(szProductCode, MsiInterop.MsiInstallLevel.INSTALLLEVEL_DEFAULT, MsiInterop.MsiInstallState.INSTALLSTATE_ABSENT);

                if (status == MsiInterop.ERROR_SUCCESS)
                {
                    mMessageProcessor.PublishFinalUpdate();
                }
                else if (status == MsiInterop.ERROR_SUCCESS_REBOOT_INITIATED)
                {
                    //Installer will do a reboot.
                }
                else if (status == MsiInterop.ERROR_SUCCESS_REBOOT_REQUIRED)
                {
                    ApplicationUtils.RebootRequired = true;
                    mMessageProcessor.PublishFinalUpdate();
                }
                else if (status == MsiInterop.ERROR_INSTALL_USEREXIT)
                {
                    userCanceled = true;
                }
                else
                {
                    string exceptionMessage = "Failed to uninstall a package.";
                    MsiException msiException = new MsiException(status, exceptionMessage, true);
                    //If we have an inner exception, bubble that up instead so that it does not get lost.
                    if (mMessageProcessor.LastInstallerException != null)
                        throw mMessageProcessor.LastInstallerException;
                    else
                    {
                        // Detach before throwing, since the throw skips the detach below.
                        mMessageProcessor.ProgressChanged -= MessageProcessor_ProgressChanged;
                        mMessageProcessor.FilesInUseDetected -= MessageProcessor_FilesInUseDetected;
                        throw msiException;
                    }
                }

                mMessageProcessor.ProgressChanged -= MessageProcessor_ProgressChanged;
                mMessageProcessor.FilesInUseDetected -= MessageProcessor_FilesInUseDetected;
            }
            finally
            {
                if (msiMessageProcessor != null)
                    msiMessageProcessor.Dispose();
            }
        }

        public void ReInstallProductWithRecaching(MsiProductInfo product, IntPtr ownerWindowHandle, out bool userCanceled)
        {
            // REINSTALL=ALL with REINSTALLMODE=vamu reinstalls every feature, recaches the local
            // package from the source and rewrites files and machine and user registry data.
            // REBOOT=ReallySuppress keeps the installer from restarting the machine.
            string recachingParams = product.MsiCommandLineParams + "  REINSTALL=ALL REINSTALLMODE=vamu REBOOT=ReallySuppress";
            if (product.MsiShowInAddRemove)
            {
                InstallMSIPackage(true, product.MsiPackagePath, recachingParams, ownerWindowHandle, out userCanceled);
            }
            else
            {
                InstallMSIPackage(true, product.MsiPackagePath, "ARPSYSTEMCOMPONENT=1 " + recachingParams, ownerWindowHandle, out userCanceled);
            }

        }

        public void ReInstallUsingProductCode(MsiProductInfo product, IntPtr ownerWindowHandle, out bool userCanceled)
        {
            string recachingParams = product.MsiCommandLineParams + "  REINSTALL=ALL REINSTALLMODE=vamu REBOOT=ReallySuppress";
            if (!product.MsiShowInAddRemove)
                recachingParams = "ARPSYSTEMCOMPONENT=1 " + recachingParams;
            userCanceled = false;
            //Wait for windows installer service to become available
            WaitForWindowsInstallerService(out userCanceled);
            if (userCanceled)
                return;

            //Let's clean up the last message processor if it exists.
            if (mMessageProcessor != null)
                mMessageProcessor.Dispose();

            //Create a new message processor for the new package.
            MsiMessageProcessor msiMessageProcessor = mMessageProcessor = new MsiMessageProcessor(ownerWindowHandle);
            try
            {
                if (mCancelInstall.WaitOne(0, true))
                {
                    userCanceled = true;
                    return;
                }

                if (mPauseInstall.WaitOne(0, true))
                    mMessageProcessor.PauseAsync();

                mMessageProcessor.ProgressChanged += MessageProcessor_ProgressChanged;
                mMessageProcessor.FilesInUseDetected += MessageProcessor_FilesInUseDetected;

                // Works from the installed product code rather than the package path, at the
                // maximum install level and installed locally.
                uint status = MsiInterop.MsiConfigureProductEx(product.MsiProductCode, MsiInterop.MsiInstallLevel.INSTALLLEVEL_MAXIMUM, MsiInterop.MsiInstallState.INSTALLSTATE_LOCAL,recachingParams);
                if (status == MsiInterop.ERROR_SUCCESS)
                {
                    mMessageProcessor.PublishFinalUpdate();
                }
                else if (status == MsiInterop.ERROR_SUCCESS_REBOOT_INITIATED)
                {
                    //Installer will do a reboot.
                }
                else if (status == MsiInterop.ERROR_SUCCESS_REBOOT_REQUIRED)
                {
                    ApplicationUtils.RebootRequired = true;
                    mMessageProcessor.PublishFinalUpdate();
                }
                else if (status == MsiInterop.ERROR_INSTALL_USEREXIT)
                {
                    userCanceled = true;
                }
                else
                {
                    string exceptionMessage = "Failed to install a package.";
                    mMessageProcessor.ProgressChanged -= MessageProcessor_ProgressChanged;
                    mMessageProcessor.FilesInUseDetected -= MessageProcessor_FilesInUseDetected;
                    MsiException msiException = new MsiException(status, exceptionMessage, true);
                    //If we have an inner exception, bubble that up instead so that it does not get lost.
                    if (mMessageProcessor.LastInstallerException != null)
                        throw mMessageProcessor.LastInstallerException;
                    else
                        throw msiException;
                }

                mMessageProcessor.ProgressChanged -= MessageProcessor_ProgressChanged;
                mMessageProcessor.FilesInUseDetected -= MessageProcessor_FilesInUseDetected;
            }
            finally
            {
                if (msiMessageProcessor != null)
                    msiMessageProcessor.Dispose();
            }
        }
        /// <summary>
        /// This function calls for Cancel the install/uinstall operation., mPauseInstall
        /// </summary>
        public void CancelAsync()
        {
            // Set the event before forwarding, so an operation that starts after this call still
            // sees the cancel.
            mCancelInstall.Set();
            if (mMessageProcessor != null)
                mMessageProcessor.CancelAsync();
        }

        /// <summary>
        /// This function calls for pause the install/uinstall operation, mPauseInstall.
        /// </summary>
        public void PauseAsync()
        {
            // The event persists until ResumeAsync, so a processor created later starts paused.
            mPauseInstall.Set();
            if (mMessageProcessor != null)
                mMessageProcessor.PauseAsync();
        }

        /// <summary>
        /// This function calls for resume the paused the install/uinstall operation.
        /// </summary>
        public void ResumeAsync()
        {
            // Clearing the event stops later processors from starting paused.
            mPauseInstall.Reset();
            if (mMessageProcessor != null)
                mMessageProcessor.ResumeAsync();
        }

        /// <summary>
        /// This is ProgressChanged event handler, while installation, progress details are noted through once in certain time and updated in UI.
        /// Again you can see these events being used through all the installer/uinstaller methods.
        /// </summary>
        private void MessageProcessor_ProgressChanged(object sender, MsiProgressChangedEventArgs e)
        {
            if (ProgressChanged != null)
                ProgressChanged(this, e);
        }

        /// <summary>
        /// This is FilesInUseDetected event handler, while installation its more likely that a file may be locked by application or system,
        /// hence the notification is forwarded to the subscribers of FilesInUseDetected.
        /// </summary>
        private void MessageProcessor_FilesInUseDetected(object sender, FilesInUseDetectedEventArgs e)
        {
            if (FilesInUseDetected != null)
                FilesInUseDetected(this, e);
        }

        /// <summary>
        /// This function calls for Uninstall a specified patch formt the existing product through MSI API. See full msdn document at below.
        /// <a href="http://msdn.microsoft.com/en-us/library/aa370821.aspx">MsiRemovePatches</a>
        /// </summary>
        public void UninstallPatch(MsiPatchMetaInfo patch, IntPtr ownerWindowHandle)
        {
            MsiInterop.MsiInstallType installType = MsiInterop.MsiInstallType.SingleInstance;
            string removeProperties = " REBOOT=ReallySuppress ";

            // This processor is not stored in mMessageProcessor, so CancelAsync, PauseAsync and
            // ResumeAsync do not reach it. The pending cancel and pause events are not checked
            // here either.
            using (MsiMessageProcessor msiMessageProcessor = new MsiMessageProcessor(ownerWindowHandle))
            {
                msiMessageProcessor.ProgressChanged += MessageProcessor_ProgressChanged;
                msiMessageProcessor.FilesInUseDetected += MessageProcessor_FilesInUseDetected;

                uint status = MsiInterop.MsiRemovePatches(patch.PatchCode, patch.ProductCode, installType, removeProperties);

                if (status == MsiInterop.ERROR_SUCCESS)
                {
                    return;
                }

                if (status == MsiInterop.ERROR_SUCCESS_REBOOT_INITIATED)
                {
                    //Installer will do a reboot.
                    return;
                }

                if (status == MsiInterop.ERROR_SUCCESS_REBOOT_REQUIRED)
                {
                    ApplicationUtils.RebootRequired = true;
                    return;
                }

                if (status == MsiInterop.ERROR_INSTALL_USEREXIT)
                {
                    // A user exit returns quietly, and the caller gets no cancel signal.
                    return;
                }

                throw new MsiException(status, "Failed to uninstall " + patch.Filename, true);
            }
        }

        /// <summary>
        /// This function calls for check if a specified patch formt the existing product is installed or not through MSI API. See full msdn document at below.
        /// <a href="http://msdn.microsoft.com/en-us/library/aa369311.aspx">MsiGetPatchInfoEx</a>
        /// </summary>
        /// <returns>Returns true is a specified patch formt the existing product is installed succefully</returns>
        public bool IsPatchInstalled(MsiPatchMetaInfo patch)
        {
            string userSID = null;
            MsiInterop.MsiInstallContext context = MsiInterop.MsiInstallContext.Machine;
            string property = "State";
            int value = -1;

            // The null buffer makes this a presence query for the patch in the machine context.
            // Any success counts as installed, whatever the patch state is.
            uint result = MsiInterop.MsiGetPatchInfoEx(patch.PatchCode, patch.ProductCode, userSID, context, property, null,
                ref value);

            if (result == MsiInterop.ERROR_SUCCESS)
                return true;
            if (result == MsiInterop.ERROR_UNKNOWN_PRODUCT)
                return false;//It means the specified patch is not installed!
            if (result == MsiInterop.ERROR_UNKNOWN_PATCH)
                return false;
            // Only "unknown product" and "unknown patch" mean not installed. Every other error
            // throws.
            throw new MsiException(result, "Failed to get patch status.", true);
        }

        /// <summary>
        /// This function calls for extracting the xml data of a specified patch through MSI API. See full msdn document at below.
        /// <a href="http://msdn.microsoft.com/en-us/library/aa370559.aspx">MsiExtractPatchXMLData</a>
        /// </summary>
        /// <returns>Returns the xml data of the patch</returns>
        public string ExtractPatchXmlData(string patchPath)
        {
            ValidatePatchPath(patchPath);

            int bufferSize = 0;
            // The first call passes a null buffer only to learn the size. Anything but success
            // here is treated as failure.
            uint status = MsiInterop.MsiExtractPatchXMLData(patchPath, MsiInterop.DW_RESERVED, null, ref bufferSize);
            if (status != MsiInterop.ERROR_SUCCESS)
                throw new MsiException(status, "Failed to get buffer size for " + patchPath + ".", true);

            // The reported size leaves out the terminating null. For example, 1200 characters need
            // a buffer of 1201.
            bufferSize += 1; // +1 for null character at the end
            StringBuilder xmlBuffer = new StringBuilder(bufferSize);
            status = MsiInterop.MsiExtractPatchXMLData(patchPath, MsiInterop.DW_RESERVED, xmlBuffer, ref bufferSize);
            if (status != MsiInterop.ERROR_SUCCESS)
                throw new MsiException(status, "Failed to pull xml from " + patchPath + ".", true);

            string xml = xmlBuffer.ToString();
            string fileName = Path.GetFileName(patchPath);
            // The result is the Xml exposed by MsiPatchMetaInfo, not the raw buffer.
            MsiPatchMetaInfo obj = new MsiPatchMetaInfo(xml, fileName);
            return obj.Xml;
        }

        /// <summary>
        /// This function calls for Get a list of patches need To be installed.
        /// For products that have more than one patch, it is important to install and remove the patches in the proper sequence. 
        /// This function provides a list of patches in the properly determined sequence.
        /// <a href="http://msdn.microsoft.com/en-us/library/aa370580.aspx">MsiDeterminePatchSequence</a>
        /// </summary>
        public List<MsiPatchMetaInfo> DeterminePatchSequence(List<MsiPatchMetaInfo> xmlPatches)
        {
            //Group by product code
            Dictionary<string, Dictionary<string, MsiPatchMetaInfo>> patchesByProduct = new Dictionary<string, Dictionary<string, MsiPatchMetaInfo>>();
            // Patches are grouped by product code because the sequencing call works on one product
            // at a time.
            foreach (MsiPatchMetaInfo patch in xmlPatches)
            {
                if (!patchesByProduct.ContainsKey(patch.ProductCode))
                    patchesByProduct[patch.ProductCode] = new Dictionary<string, MsiPatchMetaInfo>();

                Dictionary<string, MsiPatchMetaInfo> dictionary = patchesByProduct[patch.ProductCode];

                // Patches are de-duplicated by their XML within each product, and the first
                // occurrence wins.
                if (!dictionary.ContainsKey(patch.Xml))
                    dictionary.Add(patch.Xml, patch);
            }

            //Determine patch sequence for each product and create a list of patches that really need to be installed
            List<MsiPatchMetaInfo> uninstalledPatches = new List<MsiPatchMetaInfo>();
            foreach (string productCode in patchesByProduct.Keys)
            {
                // Patches for products that are not installed on the machine are dropped from the
                // result without an error.
                if (!IsProductInstalled(productCode)) continue;

                List<MsiPatchMetaInfo> uninstalledPatchesForProduct = DeterminePatchesForProduct(productCode,
                                                                                                 patchesByProduct[
                                                                                                     productCode]);
                //Merge uninstalledPatchesForProduct into uninstalledPatches
                uninstalledPatches.AddRange(uninstalledPatchesForProduct);
            }

            return uninstalledPatches;
        }

        public static string GetProductInstallLocation(string productCode)
        {
            // An empty or short value succeeds on this first call and skips the retry.
            StringBuilder location = new StringBuilder(0);
            uint length = (uint)location.Capacity;
            uint status = MsiInterop.MsiGetProductInfoEx(productCode, null, MsiInterop.MsiInstallContext.Machine,
                                                         "InstallLocation", location, ref length);
            if (status == MsiInterop.ERROR_MORE_DATA)
            {
                // ERROR_MORE_DATA reports the length without the terminator. A 20-character path
                // gives 20, so the capacity grows to 21 before the second call.
                length += 1;
                location.EnsureCapacity((int)length);
                status = MsiInterop.MsiGetProductInfoEx(productCode, null, MsiInterop.MsiInstallContext.Machine, "InstallLocation", location, ref length);
            }
            if (status != MsiInterop.ERROR_SUCCESS)
                throw new MsiException(status,
                                       "Failed to retrieve Install Location for Product Code: '" + productCode + "'.", true);

            return location.ToString();
        }

        public static string GetProductDisplayName(string productCode)
        {
            StringBuilder location = new StringBuilder(0);
            uint length = (uint)location.Capacity;
            uint status = MsiInterop.MsiGetProductInfoEx(productCode, null, MsiInterop.MsiInstallContext.Machine,
                                                         "InstalledProductName", location, ref length);
            if (status == MsiInterop.ERROR_MORE_DATA)
            {
                // Same sizing rule as for InstallLocation: the reported length plus one for the
                // terminator.
                length += 1;
                location.EnsureCapacity((int)length);
                status = MsiInterop.MsiGetProductInfoEx(productCode, null, MsiInterop.MsiInstallContext.Machine, "InstalledProductName", location, ref length);
            }
            if (status != MsiInterop.ERROR_SUCCESS)
                throw new MsiException(status,
                                       "Failed to retrieve Display Name for Product Code: '" + productCode + "'.", true);

            return location.ToString();
        }

        public static bool IsProductInstalled(string productCode)
        {
            // new StringBuilder(0) still gets the default capacity of 16, so length starts at 16
            // and a state string shorter than that comes back on the first call.
            StringBuilder state = new StringBuilder(0);
            uint length = (uint)state.Capacity;
            uint status = MsiInterop.MsiGetProductInfoEx(productCode, null, MsiInterop.MsiInstallContext.Machine, "State", state, ref length);
            if (status == MsiInterop.ERROR_UNKNOWN_PRODUCT)
                return false;
            if (status != MsiInterop.ERROR_SUCCESS)
                return false;
            // Only the exact state string "5" counts as installed. Any other state, an unknown
            // product or any other error all read as not installed, so this method never throws.
            if (state.ToString() == "5")
                return true;
            return false;
        }

        /// <summary>
        /// Returns the patches for one product in installer order, minus those already installed. A
        /// failed sequencing call throws DeterminePatchSequenceException.
        /// </summary>
        private List<MsiPatchMetaInfo> DeterminePatchesForProduct(string productCode, Dictionary<string, MsiPatchMetaInfo> xmlPatches)
        {
            IntPtr pPatchInfo = IntPtr.Zero;
            try
            {
                CopyToPtr(ref pPatchInfo, xmlPatches);
                uint status = MsiInterop.MsiDeterminePatchSequence(productCode, null, MsiInterop.MsiInstallContext.Machine, xmlPatches.Values.Count, pPatchInfo);

                if (status == MsiInterop.ERROR_SUCCESS)
                {
                    // The sorted list is keyed by dwOrder, so the values come back in the
                    // installer's order. For example, orders 2, 0, 1 come out as 0, 1, 2.
                    SortedList<int, MsiPatchSequenceInfo> sortedList = CopyFromPtr(ref pPatchInfo, xmlPatches.Count);
                    List<MsiPatchMetaInfo> appliedPatches = new List<MsiPatchMetaInfo>();
                    foreach (MsiPatchSequenceInfo data in sortedList.Values)
                    {
                        // szPatchData comes back as the same XML string that was sent in, and that
                        // string is the key of xmlPatches. This lookup depends on both matching
                        // exactly.
                        MsiPatchMetaInfo obj = xmlPatches[data.szPatchData];
                        if (!IsPatchInstalled(obj))
                            appliedPatches.Add(obj);
                    }
                    return appliedPatches;
                }
                else
                {
                    List<MsiPatchSequenceInfo> data = CopyAllFromPtr(ref pPatchInfo, xmlPatches.Count);
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("Failed to determine patch sequence. Microsoft Installer error: " + status + ", " +
                                  MsiException.ExtractErrorDescription(status));
                    foreach (MsiPatchSequenceInfo info in data)
                    {
                        MsiPatchMetaInfo obj = xmlPatches[info.szPatchData];

                        if (info.uStatus != MsiInterop.ERROR_SUCCESS)
                            sb.AppendLine(obj.Filename + " is invalid. " + string.Format("szPatchData='{0}', uStatus={1} ({2}), dwOrder={3}", info.szPatchData, info.uStatus, MsiException.ExtractErrorDescription(info.uStatus), info.dwOrder));
                        else
                            sb.AppendLine(obj.Filename + " is valid.");
                    }
                    throw new DeterminePatchSequenceException(status,
                                                              sb.ToString(),
                                                              false);
                }
            }
            finally
            {
                // The block comes from AllocCoTaskMem in CopyToPtr, so it must be released with
                // FreeCoTaskMem. This runs on success and on the throwing path alike.
                if (pPatchInfo != IntPtr.Zero)
                {
                    // The strings that StructureToPtr copied into each entry are released first.
                    for (int i = 0; i < xmlPatches.Count; i++)
                        Marshal.DestroyStructure((IntPtr)((long)pPatchInfo + i * Marshal.SizeOf(typeof(MsiPatchSequenceInfo))), typeof(MsiPatchSequenceInfo));
                    Marshal.FreeCoTaskMem(pPatchInfo);
                }
            }
        }

        /// <summary>
        /// Allocates unmanaged memory that the caller must free with FreeCoTaskMem.
        /// </summary>
        private void CopyToPtr(ref IntPtr pPatchInfo, Dictionary<string, MsiPatchMetaInfo> xmlPatches)
        {
            MsiPatchSequenceInfo[] data = new MsiPatchSequenceInfo[xmlPatches.Values.Count];
            //Convert xmlPatches.Values into an array named 'data' 
            int i = 0;
            foreach (MsiPatchMetaInfo patch in xmlPatches.Values)
            {
                // -1 marks "not yet sequenced". uStatus starts as success so that the outcome for
                // each entry is whatever the installer writes back.
                data[i].dwOrder = -1;
                data[i].uStatus = MsiInterop.ERROR_SUCCESS;
                data[i].ePatchDataType = MSIPATCHDATATYPE.XmlBlob;
                data[i].szPatchData = patch.Xml;
                i += 1;
            }
            //Allocate memory of patches.Count * MsiPatchSequenceInfoSize
            int size = Marshal.SizeOf(typeof(MsiPatchSequenceInfo));
            pPatchInfo = Marshal.AllocCoTaskMem(data.Length * size);
            IntPtr current = pPatchInfo;
            for (int j = 0; j < data.Length; j++)
            {
                Marshal.StructureToPtr(data[j], current, false);
                // The entries sit back to back in one block. With 3 patches the block is 3 * size
                // bytes, and entry 2 starts at offset 2 * size.
                current = (IntPtr)((long)current + size);
            }
        }

        private SortedList<int, MsiPatchSequenceInfo> CopyFromPtr(ref IntPtr pPatchInfo, int count)
        {
            int size = Marshal.SizeOf(typeof(MsiPatchSequenceInfo));
            SortedList<int, MsiPatchSequenceInfo> sortedList = new SortedList<int, MsiPatchSequenceInfo>();
            for (int i = 0; i < count; i++)
            {
                IntPtr current = (IntPtr)((long)pPatchInfo + (i * size));
                MsiPatchSequenceInfo data = (MsiPatchSequenceInfo)Marshal.PtrToStructure(current, typeof(MsiPatchSequenceInfo));
                // Only entries that the sequencing call marked successful and gave a non-negative
                // order are kept. Entries still at the initial -1 are left out. SortedList.Add
                // throws if two entries share the same dwOrder.
                if (data.uStatus == MsiInterop.ERROR_SUCCESS && data.dwOrder >= 0)
                    sortedList.Add(data.dwOrder, data);
            }
            return sortedList;
        }

        /// <summary>
        /// Reads every entry regardless of status, for the failure path.
        /// </summary>
        private List<MsiPatchSequenceInfo> CopyAllFromPtr(ref IntPtr pPatchInfo, int count)
        {
            int size = Marshal.SizeOf(typeof(MsiPatchSequenceInfo));
            List<MsiPatchSequenceInfo> data = new List<MsiPatchSequenceInfo>();
            for (int i = 0; i < count; i++)
            {
                IntPtr current = (IntPtr)((long)pPatchInfo + (i * size));
                MsiPatchSequenceInfo info = (MsiPatchSequenceInfo)Marshal.PtrToStructure(current, typeof(MsiPatchSequenceInfo));
                data.Add(info);
            }
            return data;
        }

        private static void ValidatePatchPath(string patchPath)
        {
            if (!File.Exists(patchPath))
                throw new MissingFileException(patchPath);
        }

        /// <summary>
        /// Returns an empty list when the product has no patches in these states.
        /// </summary>
        public List<string> GetProductPatches(string productCode)
        {
            List<string> patchCodes = new List<string>();
            object userSID = null;
            uint index = 0;
            while (true)
            {
                // Set on every pass, because the call writes back the length of the SID it
                // returned, which is 0 in the machine context.
                uint patchCodeBufferLength = 300;
                // 40 characters hold a braced GUID string (38) plus its terminator.
                StringBuilder patchCode = new StringBuilder(40);
                StringBuilder targetProductCode = new StringBuilder(40);
                StringBuilder patchCodeBuffer = new StringBuilder((int)patchCodeBufferLength);

                // Applied, superseded and obsoleted patches are all listed. The result holds patch
                // codes only.
                uint status = MsiInterop.MsiEnumPatchesEx(productCode, null, MsiInterop.MsiInstallContext.Machine,
                    MsiInterop.MsiInstallPatchStateFilter.APPLIED | MsiInterop.MsiInstallPatchStateFilter.SUPERSEDED | MsiInterop.MsiInstallPatchStateFilter.OBSOLETED,
                    index, patchCode, targetProductCode, out userSID, patchCodeBuffer, ref patchCodeBufferLength);

                if (status == MsiInterop.ERROR_SUCCESS)
                {
                    patchCodes.Add(patchCode.ToString());
                }
                else if (status == MsiInterop.ERROR_NO_MORE_ITEMS)
                {
                    break;
                }
                else
                {
                    throw new MsiException(status, "Failed to get patches. ProductCode: '" + productCode + "'", true);
                }

                // Indices must run 0, 1, 2 and so on without gaps. The loop ends only on
                // ERROR_NO_MORE_ITEMS, and any other status throws.
                index++;
            }

            return patchCodes;
        }

        public string GetMsiPackageCode(string szPackagePath)
        {
            string szPackageCode = null;
            IntPtr hHandle = IntPtr.Zero, hSummaryInfo = IntPtr.Zero;

            // A zero database handle makes the call open the summary information straight from the
            // file path.
            uint uiStatus = MsiInterop.MsiGetSummaryInformation(hHandle, szPackagePath, 0, ref hSummaryInfo);
            if (uiStatus == MsiInterop.ERROR_SUCCESS)
            {
                Int32 propertyDataSize = 1024;
                StringBuilder sbBuffer = new StringBuilder(propertyDataSize);
                System.Runtime.InteropServices.ComTypes.FILETIME pftFiletime = new System.Runtime.InteropServices.ComTypes.FILETIME();

                Int32 dataType = 0;
                Int32 pnValue = 0;

                // In a Windows Installer package the revision-number summary property holds the
                // package code.
                uiStatus = MsiInterop.MsiSummaryInfoGetProperty(hSummaryInfo, MsiInterop.PROPID.PID_REVNUMBER, ref dataType, ref pnValue, ref pftFiletime, sbBuffer, ref propertyDataSize);
                if (uiStatus == MsiInterop.ERROR_SUCCESS)
                {
                        szPackageCode = sbBuffer.ToString();
                }
            }
            else
            {
                throw new MsiException(uiStatus, "Failed to get msi package summary: " + szPackagePath, true);
            }

            MsiInterop.MsiCloseHandle(hSummaryInfo);

            // Returns null when the summary opens but the property cannot be read. Only a failure
            // to open the summary throws.
            return szPackageCode;
        }

        /// <summary>
        /// The caller owns the returned handle and must pass it to CloseMsiPackage.
        /// </summary>
        public IntPtr OpenMsiPackage(string szPackagePath)
        {
            IntPtr hHandle = IntPtr.Zero;
            uint uiStatus = MsiInterop.MsiOpenPackage(szPackagePath, out hHandle);

            if (uiStatus == MsiInterop.ERROR_SUCCESS)
            {
                return hHandle;
            }
            else
            {
                throw new MsiException(uiStatus, "Failed to open product package: " + szPackagePath, true);
            }
        }

        public void CloseMsiPackage(IntPtr handle)
        {
            uint uiStatus = MsiInterop.MsiCloseHandle(handle);

            if (uiStatus != MsiInterop.ERROR_SUCCESS)
            {
                throw new MsiException(uiStatus, "Failed to close package handle: " + handle.ToString(), true);
            }
        }

        public string GetProductPropertyFromHandle(IntPtr handle, string propertyName)
        {
            // A value of 1024 characters or more does not fit in this buffer, and the non-success
            // status surfaces as an MsiException.
            StringBuilder sbValueBuf = new StringBuilder(1024);
            int iBufSize = 1024;

            uint uiStatus = MsiInterop.MsiGetProductProperty(handle, propertyName, sbValueBuf, ref iBufSize);

            if (uiStatus == MsiInterop.ERROR_SUCCESS)
            {
                return sbValueBuf.ToString();
            }
            else
            {
                throw new MsiException(uiStatus, "Failed to get product property: " + propertyName, true);
            }
        }

        public void SetProductProperty(IntPtr handle, string propertyName, string propertyValue)
        {
            uint uiStatus = MsiInterop.MsiSetProperty(handle, propertyName, propertyValue);
            if (uiStatus != MsiInterop.ERROR_SUCCESS)
            {
                throw new MsiException(uiStatus, "Failed to set product property: " + propertyName, true);
            }
        }

        /// <summary>
        /// Static and stateless, so it can be called before any instance exists.
        /// </summary>
        public static bool CheckMSIExecute_MutexAvailable()
        {
            // True only when the named mutex can be opened, which requires it to exist.
            int res = Win32.OpenMutexA(Win32.MUTEX_ALL_ACCESS, 0, "_MSIExecute");
            if (res == 0)
            {
                Trace.WriteLine("_MSIExecute is not available");
                return false;
            }
            // Close at once so this check never keeps the mutex alive.
            Win32.CloseHandle(res);
            Trace.WriteLine("_MSIExecute is available");
            return true;
        }

        #region private members
        public event EventHandler<MsiProgressChangedEventArgs> ProgressChanged;
        public event EventHandler<FilesInUseDetectedEventArgs> FilesInUseDetected;

        /// <summary>
        /// A manual-reset event that nothing in this class ever resets. After one CancelAsync,
        /// every later operation on this instance returns before running the installer, as a user
        /// cancel.
        /// </summary>
        private ManualResetEvent mCancelInstall = new ManualResetEvent(false);
        /// <summary>
        /// Kept as an event rather than only forwarded, so that a pause requested between packages
        /// is applied to the next message processor when it is created.
        /// </summary>
        private ManualResetEvent mPauseInstall = new ManualResetEvent(false);
        private MsiMessageProcessor mMessageProcessor;
        /// <summary>
        /// 300000 ms at 500 ms per poll means the loop gives up after 601 polls, roughly 300.5
        /// seconds, because the check uses &lt;=.
        /// </summary>
        private readonly int WAITFORWINDOWSSERVICE_TIMEOUT = 5 * 60 * 1000; // 5 minutes
        #endregion
    }
}
