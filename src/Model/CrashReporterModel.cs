/*
 * Assembles one crash report from a ProblemReport and an exception. The constructor builds each
 * section object from the report's product, system and application data, then builds the error
 * section from the exception and stamps the time. The constructor leaves customField null, so
 * callers that need it set it themselves.
 */
using Intuit.Spc.Map.Features.Reporter;
using System;

namespace Intuit.Tax.Installers.Setup.Model
{
    public class CrashReporterModel
    {
        public ApplicationInfo applicationInformation { get; set; }

        public ConfigurationInfo configurationInformation { get; set; }

        public ErrorInfo errorInformation { get; set; }

        public BuildInfo buildInformation { get; set; }

        public SystemStateInfo systemStateInformation { get; set; }

        public CustomFields customField { get; set; }

        public string timeStamp { get; set; }

        public string systemMachineID { get; set; }

        public string fileDumpLink { get; set; }

        /// <summary>
        /// Both report and exception must be non-null, since their members are read directly.
        /// </summary>
        public CrashReporterModel(ProblemReport report, Exception exception, string fileDumpLink)
        {
            applicationInformation = new ApplicationInfo(report.ProductInfo.ProductName, report.ProductInfo.ProductDirectory, report.ProductInfo.SubproductName, report.ProductInfo.SubproductName);
            // Besides splitting the OS string, ConfigurationInfo reads process environment
            // variables to fill architecture and processor.
            configurationInformation = new ConfigurationInfo(report.SystemInfo.OperatingSystem);
            buildInformation = new BuildInfo(report.ProductInfo.ProductRelease);
            // Building SystemStateInfo also reads drive sizes and runs a WMI query, so this line
            // does live system work.
            systemStateInformation = new SystemStateInfo(report.ApplicationInfo.ProcessId, report.ApplicationInfo.ProcessName, report.ApplicationInfo.ThreadId);
            // The subtitle is the first stack-trace line, trimmed and stripped of carriage
            // returns: "   at A.B()\r\n   at C.D()" gives "at A.B()". A null stack trace becomes
            // "NULL" in both fields.
            errorInformation = new ErrorInfo(report.ErrorCode.ToString(), exception.Message, exception.StackTrace != null ? exception.StackTrace.Split('\n')[0].Trim().Replace("\r", "") : "NULL", exception.StackTrace != null ? exception.StackTrace : "NULL");
            TimeSpan t = DateTime.UtcNow - new DateTime(1970, 1, 1);
            // Seconds since the Unix epoch; the int cast drops the fraction, so 90.7 seconds is
            // stored as "90".
            this.timeStamp = ((int)t.TotalSeconds).ToString();
            this.fileDumpLink = fileDumpLink;
        }
    }
}
