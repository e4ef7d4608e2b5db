using System;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using Intuit.Spc.Map.Features.Reporter;
using Intuit.Tax.Installers.Setup.Model;
using Intuit.Tax.Installers.Setup.UI.Subclasses;

namespace Intuit.Tax.Installers.Setup
{
    static class Program
    {
        /// <summary>
        /// Runs the setup on the packages in the folder given as the first argument, else in the
        /// folder of Setup.exe.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += (sender, e) => reportCrash(e.Exception);
            AppDomain.CurrentDomain.UnhandledException += (sender, e) => reportCrash((Exception)e.ExceptionObject);

            var controller = new InstallerUIController(args.Length > 0 ? args[0] : Application.StartupPath);
            if (controller.prepareSetup())
                Application.Run(controller.ParentWindow);
        }

        /// <summary>
        /// Shows the crash reporter; when the user sends, the report goes to the setup's log as JSON,
        /// with the address and the description that the user typed.
        /// </summary>
        internal static void reportCrash(Exception exception)
        {
            using (var window = new CrashReporterWindow())
            {
                if (window.ShowDialog() != DialogResult.OK)
                    return;
                var model = new CrashReporterModel(new ProblemReport(exception), exception, null);
                ApplicationUtils.WriteLiteLog(string.Format("Crash report: {0} Email: {1} Description: {2}", new JavaScriptSerializer().Serialize(model), window.email.Text, window.description.Text));
            }
        }
    }
}
