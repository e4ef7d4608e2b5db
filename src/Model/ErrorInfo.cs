/*
 * Carries the error section of a crash report. The constructor stores the four given strings and
 * sets errorType to "Crash" for every instance.
 */
namespace Intuit.Tax.Installers.Setup.Model
{
    public class ErrorInfo
    {
        public string errorCrashID { get; set; }

        public string errorTitle { get; set; }

        public string errorSubTitle { get; set; }

        public string errorStackTrace { get; set; }

        public string errorType { get; set; }

        public ErrorInfo(string crashId, string errorTitle, string errorSubTitle, string stackTrace)
        {
            // CrashReporterModel passes the report's error code as this crash ID and the first
            // stack-trace line as the subtitle.
            this.errorCrashID = crashId;
            this.errorTitle = errorTitle;
            this.errorSubTitle = errorSubTitle;
            this.errorStackTrace = stackTrace;
            this.errorType = "Crash";
        }
    }
}
