/*
 * Checks the crash reporter in two ways: the model built from a thrown exception, and the full
 * path from Program.reportCrash through the shown CrashReporterWindow to the last line of the
 * setup's log. ReportCrash handles the window from a UI timer, filling in the fields and pressing
 * Send.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Intuit.Spc.Map.Features.Reporter;
using Intuit.Tax.Installers.Setup.Model;
using Intuit.Tax.Installers.Setup.UI.Subclasses;
using Xunit;

namespace Intuit.Tax.Installers.Setup.Tests
{
    public class CrashReporterModelTests
    {
        [Fact]
        public void ModelOfThrownExceptionCarriesItsErrorAndTheMachinesFigures()
        {
            // The exception is really thrown and caught so that it has a stack trace, which
            // errorSubTitle must begin with as "at ".
            Exception thrown = null;
            try
            {
                throw new InvalidOperationException("Install failed");
            }
            catch (Exception ex)
            {
                thrown = ex;
            }

            var model = new CrashReporterModel(new ProblemReport(thrown), thrown, null);

            Assert.Equal("Install failed", model.errorInformation.errorTitle);
            Assert.Equal(thrown.HResult.ToString(), model.errorInformation.errorCrashID);
            Assert.StartsWith("at ", model.errorInformation.errorSubTitle);
            Assert.Equal(Process.GetCurrentProcess().Id.ToString(), model.systemStateInformation.systemStateProcessID);
            Assert.True(long.Parse(model.systemStateInformation.systemStateTotalMemory) > 0);
            // Each memory and disk figure is parsed as a long, so it must be a plain integer
            // string, and the available part must lie between 1 and its total.
            Assert.InRange(long.Parse(model.systemStateInformation.systemStateAvailableMemory), 1, long.Parse(model.systemStateInformation.systemStateTotalMemory));
            Assert.InRange(long.Parse(model.systemStateInformation.systemStateFreeSpace), 1, long.Parse(model.systemStateInformation.systemStateDiskSpace));
        }

        [Fact]
        public void SentReportCarriesWhatTheUserTypedAndNothingForUntouchedFields()
        {
            Assert.EndsWith("Email: user@mail.example.com Description: Clicked Install twice", ReportCrash("user@mail.example.com", "Clicked Install twice"));
            // Fields the user never touches are reported as empty rather than null, so the line
            // ends with bare Email and Description labels.
            Assert.EndsWith("} Email:  Description: ", ReportCrash(null, null));
        }

        /// <summary>
        /// Program's crash handler on an exception; types into the fields that are given, sends,
        /// and gives the last line of the setup's log.
        /// </summary>
        private static string ReportCrash(string email, string description)
        {
            // The log is deleted first so that its last line after the run comes from this report
            // alone.
            string log = Path.Combine(Path.GetTempPath(), "SetupLite.log");
            File.Delete(log);
            // The window is handled while reportCrash runs, so the typing and clicking come from a
            // timer whose ticks fire during that call.
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    var window = Application.OpenForms.OfType<CrashReporterWindow>().FirstOrDefault(form => form.Visible);
                    if (window == null)
                        return;
                    // The timer stops at the first visible window, so the fields are filled and
                    // Send is pressed only once.
                    timer.Stop();
                    if (email != null)
                        window.email.Text = email;
                    if (description != null)
                        window.description.Text = description;
                    // Send is found by its text among the email box's sibling controls, and Single
                    // throws unless exactly one such button exists.
                    window.email.Parent.Controls.OfType<Button>().Single(button => button.Text == "Send").PerformClick();
                };
                timer.Start();
                Program.reportCrash(new InvalidOperationException("Install failed"));
            }
            return File.ReadAllLines(log).Last();
        }
    }
}
