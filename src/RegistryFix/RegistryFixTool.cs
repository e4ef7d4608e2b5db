using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;

namespace Intuit.Tax.Installers.Setup.RegistryFix
{
	/// <summary>
	/// A class to fix the permissions on registry keys.
	/// </summary>
	class RegistryFixTool
	{
		public const string _turboTaxCurrentYearSubKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\TurboTax 2020";
		public const string _turboTaxBizCurrentYearSubKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\TurboTax Business 2020";
		public const string _uninstallKeyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

		private const string resource = "Intuit.Tax.Installers.Setup.Resources.subinacl.txt";

		/// <summary>
		/// Resets the owner, grants the current user full control and re-enables inheritance on a
		/// subkey of HKEY_LOCAL_MACHINE. Nothing happens when the key already opens for writing or
		/// when the process lacks the Administrator role. Every failure is logged and swallowed, so
		/// callers never see an exception.
		/// </summary>
		public static void FixRegistry(string registryKey)
		{
			try
			{
				if (!RegistryFixNeeded(registryKey))
				{
					return;
				}

				ApplicationUtils.WriteLiteLog(DateTime.Now.ToString());
				ApplicationUtils.WriteLiteLog("RegistryFix: Attemtping to fix registry permissions");
				if (IsInAdminRole())
				{
					String subinaclToolPath = ExtractSubinaclTool();
					if (string.IsNullOrEmpty(subinaclToolPath))
					{
						return;
					}

					// Change owner of the Uninstall registry folder to Administrators using subinacl tool
					try
					{
						// The owner is set before the grant because the owner of a key can always
						// rewrite its permissions, even when the existing entries deny access.
						string ownerName = GetOwnerName(OwnerType.ADMINISTRATORS); // Administrators group.
						String args = String.Format(@" /subkeyreg ""HKEY_LOCAL_MACHINE\{0}"" /setowner={1}",
											StripQuotes(registryKey),
											StripQuotes(ownerName));
						RunFixTool(subinaclToolPath, args);

						// Grant the current user full control of the registry key.
						GrantFullControlToRegistryKey(registryKey);
					}
					catch (Exception ex)
					{
						// Inheritance is still enabled below even when setting the owner or
						// granting control failed here.
						ApplicationUtils.WriteLiteLog("Registry Fix Tool exception occured in setting owner to Administrators: \n Message: " + ex.Message + "\n Stack Trace: " + ex.StackTrace);
					}

					// Enable inheritance on the registry key
					EnableInheritance(registryKey);
					Directory.Delete(Path.GetDirectoryName(subinaclToolPath), true);
				}
				else
				{
					ApplicationUtils.WriteLiteLog("The user does not have administrative privileges to run the registry fix tool");
				}
			}
			catch (Exception ex)
			{
				ApplicationUtils.WriteLiteLog("RegistryFix Exception: " + ex.Message + "\n Stack Trace: " + ex.StackTrace);
			}
		}

		/// <summary>
		/// Grants the current user full control on the specified registry key.
		/// </summary>
		/// <param name="registryKey"></param>
		private static void GrantFullControlToRegistryKey(string registryKey)
		{
			try
			{
				StringBuilder sb =  new StringBuilder(DateTime.Now.ToString());
		        sb.Append("RegistryFix: Attemtping to grant full control to the current user for ").Append(registryKey);
				ApplicationUtils.WriteLiteLog(sb.ToString());
				if (IsInAdminRole())
				{
					// Each call extracts a fresh copy of the tool into its own random temp folder.
					String subinaclToolPath = ExtractSubinaclTool();
					if (string.IsNullOrEmpty(subinaclToolPath))
					{
						return;
					}

					// Grant full control on the registry key to the current user using subinacl tool
					try
					{
						string ownerName = GetOwnerName(OwnerType.CURRENT_USER); // The current user
						// "=F" requests full control for the named account.
						String args = String.Format(@" /subkeyreg ""HKEY_LOCAL_MACHINE\{0}"" /grant=""{1}""=F",
											StripQuotes(registryKey),
											StripQuotes(ownerName));
						RunFixTool(subinaclToolPath, args);
					}
					catch (Exception ex)
					{
						ApplicationUtils.WriteLiteLog("Registry Fix Tool exception occured in setting owner to Administrators: \n Message: " + ex.Message + "\n Stack Trace: " + ex.StackTrace);
					}
					Directory.Delete(Path.GetDirectoryName(subinaclToolPath), true);
				}
			}
			catch (Exception ex)
			{
				ApplicationUtils.WriteLiteLog("RegistryFix Exception: " + ex.Message + "\n Stack Trace: " + ex.StackTrace);
			}
		}

		/// <summary>
		/// Removes double quotes so a value cannot break out of its quoted command line argument.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		private static string StripQuotes(string value)
		{
			return value == null ? null : value.Replace("\"", string.Empty);
		}

		/// <summary>
		/// Enables inheritance on the specified registry key. Requires admin privileges.
		/// </summary>
		/// <param name="registryKey"></param>
		private static void EnableInheritance(string registryKey)
		{
			try
			{
				// ReadPermissions reads the access list and ChangePermissions rewrites it. A missing
				// key comes back as null, and the resulting exception is logged by the catch
				// below.
				using (RegistryKey key = Registry.LocalMachine.OpenSubKey(registryKey, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.ReadPermissions | RegistryRights.ChangePermissions))
				{
					RegistrySecurity registrySecurity = key.GetAccessControl(AccessControlSections.Access);
					// Passing false for isProtected turns inheritance back on, and the second
					// argument only matters when protecting. Only the Access section is read and
					// written, so the owner set earlier is left unchanged.
					registrySecurity.SetAccessRuleProtection(false, false);
					key.SetAccessControl(registrySecurity);
					ApplicationUtils.WriteLiteLog("Successfully enabled inheritance on the registry key: " + registryKey);
				}
			}
			catch (Exception ex)
			{
				ApplicationUtils.WriteLiteLog("Registry Fix Tool exception occured in enabling inheritance: \n Message: " + ex.Message + "\n Stack Trace: " + ex.StackTrace);
			}
		}

		/// <summary>
		/// Runs the specified process.
		/// </summary>
		/// <param name="path">Full path to the process executable.</param>
		/// <param name="arguments">Command line arguments for the process.</param>
		private static void RunFixTool(string path, string arguments)
		{
			Process pProcess = new Process();
			System.Diagnostics.ProcessStartInfo pInfo = new System.Diagnostics.ProcessStartInfo();
			pInfo.UseShellExecute = false;
			pInfo.RedirectStandardOutput = true;
			pInfo.FileName = path;
			pInfo.Arguments = arguments;
			pInfo.WindowStyle = ProcessWindowStyle.Hidden;
			pProcess.StartInfo = pInfo;
			pProcess.Start(); //Start the process
			StreamReader strm = pProcess.StandardOutput;
			// Only the first line of output is logged. NUL characters are removed so the log line
			// stays plain text.
			string strVal = strm.ReadLine();
			strVal = strVal.Replace("\0", "");
			ApplicationUtils.WriteLiteLog("Registry Fix tool console output: " + strVal);
			// This waits at most 5 seconds. If the tool is still running, Close only releases the
			// handle and the tool keeps running.
			pProcess.WaitForExit(5000);
			pProcess.Close();
		}

		/// <summary>
		/// Extracts the subinacl.exe embedded resource to the temp folder.
		/// </summary>
		/// <returns>The full path to the subinacl executable. Null if the file was not found.</returns>
		private static String ExtractSubinaclTool()
		{
			// A random folder name gives each extraction its own directory, so an earlier copy is
			// never overwritten.
			string tempAppSetupPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			var filePath = Path.Combine(tempAppSetupPath, "subinacl.exe");
			try
			{
				Directory.CreateDirectory(tempAppSetupPath);
				ExtractResource(resource, filePath);
			}
			catch(Exception e)
			{
				ApplicationUtils.WriteLiteLog("Error extracting subinacl.exe. \n" + e.Message + "\n" + e.StackTrace);
			}

			// The file is checked after the catch, so any extraction failure, including a missing
			// resource, ends in a null return.
			if (!File.Exists(filePath))
			{
				ApplicationUtils.WriteLiteLog("Subinacl tool does not exist in the temp folder. Can't fix registry permissions. Something could be wrong with the Temp folder permissions.");
				return null;
			}

			return filePath;
		}

		/// <summary>
		/// Extracts the specified embedded resource to the specified absolute path.
		/// </summary>
		/// <param name="resource">The name of the embedded resource including the relative full namespace.</param>
		/// <param name="path">The absolute path to which the resource should be extracted.</param>
		private static void ExtractResource(string resource, string path)
		{
			// An unknown resource name gives a null stream, and the exception that follows is
			// logged by the caller.
			using (var input = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource))
			{
				byte[] resourceInBytes = new byte[input.Length];
				input.Read(resourceInBytes, 0, resourceInBytes.Length);
				File.WriteAllBytes(path, resourceInBytes);
			}
		}

		/// <summary>
		/// Returns true if we do not have write access to the specified registry key.
		/// </summary>
		/// <param name="registryKey"></param>
		/// <returns></returns>
		private static bool RegistryFixNeeded(string registryKey)
		{
			// Opening for write throws when access is denied, and that is what signals a fix. A
			// missing key returns null without throwing, so it reports that no fix is needed.
			RegistryKey key;

			try
			{
				key = Registry.LocalMachine.OpenSubKey(registryKey, RegistryKeyPermissionCheck.ReadWriteSubTree);
				if (key != null)
					key.Close();
			}
			catch
			{
				return true;
			}
			return false;
		}

		private static string GetOwnerName(OwnerType owner)
		{
			if (owner == OwnerType.ADMINISTRATORS)
			{
				return "Administrators";
			}
			else
			{
				return WindowsIdentity.GetCurrent().Name; // current user
			}
		}

		/// <summary>
		/// If UAC is enabled (and is by default), a sample check for if the Admin is really an Admin.
		/// </summary>
		/// <returns></returns>
		private static bool IsInAdminRole()
		{
			// Under UAC a non-elevated administrator runs with a filtered token, so this is true
			// only when the process is elevated.
			WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
			return principal.IsInRole(WindowsBuiltInRole.Administrator);
		}

		private enum OwnerType
		{
			CURRENT_USER,
			ADMINISTRATORS
		}
	}
}
