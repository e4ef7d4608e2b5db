using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Intuit.Tax.Installers.Setup.Tests
{
    /// <summary>
    /// Stand-in packages and patches, and driving the setup's windows from a test.
    /// </summary>
    static class TestSupport
    {
        static TestSupport()
        {
            Environment.SetEnvironmentVariable("ProgramFiles(x86)", NewFolder());
        }

        public static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "setup-tests", Path.GetRandomFileName())).FullName;
        }

        public static string NewCode()
        {
            return Guid.NewGuid().ToString("B").ToUpperInvariant();
        }

        /// <summary>
        /// A package file; a null product code leaves ProductCode out, which makes the package invalid.
        /// </summary>
        public static string WritePackage(string folder, string fileName, string productCode, string packageCode = null)
        {
            string path = Path.Combine(folder, fileName);
            var lines = new List<string> { "ProductName=Forms " + fileName, "ProductVersion=2020.1.0", "PackageCode=" + (packageCode ?? NewCode()) };
            if (productCode != null)
                lines.Add("ProductCode=" + productCode);
            File.WriteAllLines(path, lines);
            return path;
        }

        public static string WritePatch(string folder, string patchCode, string targetProductCode, string sequence)
        {
            string path = Path.Combine(folder, Path.GetRandomFileName() + ".msp");
            File.WriteAllText(path, string.Format(
                "<MsiPatch xmlns=\"http://www.microsoft.com/msi/patch_applicability.xsd\" PatchGUID=\"{0}\"><TargetProduct><TargetProductCode>{1}</TargetProductCode></TargetProduct>" +
                "<SequenceData><PatchFamily>Forms</PatchFamily><Sequence>{2}</Sequence></SequenceData></MsiPatch>", patchCode, targetProductCode, sequence));
            return path;
        }

        /// <summary>
        /// The setup as Program starts it on the folder, its window shown on the preflight screen.
        /// </summary>
        public static InstallerUIController ShowSetup(string packageFolder)
        {
            var controller = new InstallerUIController(packageFolder);
            Assert.True(controller.prepareSetup());
            controller.ParentWindow.Show();
            return controller;
        }

        /// <summary>
        /// Pumps the thread's messages until the condition holds; false after 20 seconds.
        /// </summary>
        public static bool PumpUntil(Func<bool> condition)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed > TimeSpan.FromSeconds(20))
                    return false;
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return true;
        }

        /// <summary>
        /// Runs the action and closes each dialog of type T that opens meanwhile, as a user would;
        /// gives each one's caption and visible texts.
        /// </summary>
        public static List<string> CloseDialogs<T>(Action action) where T : Form
        {
            var dialogs = new List<string>();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (T dialog in Application.OpenForms.OfType<T>().Where(form => form.Visible).ToList())
                    {
                        dialogs.Add(dialog.Text + VisibleTexts(dialog));
                        dialog.Close();
                    }
                };
                timer.Start();
                action();
            }
            return dialogs;
        }

        private static string VisibleTexts(Control parent)
        {
            return string.Concat(parent.Controls.Cast<Control>().Where(control => control.Visible).Select(control => " | " + control.Text + VisibleTexts(control)));
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }
    }
}
