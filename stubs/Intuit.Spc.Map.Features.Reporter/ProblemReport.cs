// Stand-in for the maker's crash reporter library, which cannot be had here: a report of an exception,
// filled from the running program, the machine and the exception itself.
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;

namespace Intuit.Spc.Map.Features.Reporter
{
    public class ProblemReport
    {
        public ProblemReport(Exception exception)
        {
            Assembly program = Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly();
            Process process = Process.GetCurrentProcess();
            ProductInfo = new ProductInfo(program);
            SystemInfo = new SystemInfo { OperatingSystem = Environment.OSVersion.ToString() };
            ApplicationInfo = new ApplicationInfo
            {
                ProcessId = process.Id.ToString(),
                ProcessName = process.ProcessName,
                ThreadId = Thread.CurrentThread.ManagedThreadId.ToString(),
            };
            ErrorCode = exception.HResult;
        }

        public ProductInfo ProductInfo { get; private set; }

        public SystemInfo SystemInfo { get; private set; }

        public ApplicationInfo ApplicationInfo { get; private set; }

        /// <summary>
        /// The exception's HRESULT.
        /// </summary>
        public int ErrorCode { get; private set; }
    }

    public class ProductInfo
    {
        internal ProductInfo(Assembly program)
        {
            var product = (AssemblyProductAttribute)Attribute.GetCustomAttribute(program, typeof(AssemblyProductAttribute));
            var title = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(program, typeof(AssemblyTitleAttribute));
            ProductName = product != null ? product.Product : program.GetName().Name;
            SubproductName = title != null ? title.Title : program.GetName().Name;
            ProductDirectory = Path.GetDirectoryName(program.Location);
            ProductRelease = program.GetName().Version.ToString();
        }

        public string ProductName { get; private set; }

        public string ProductDirectory { get; private set; }

        public string SubproductName { get; private set; }

        public string ProductRelease { get; private set; }
    }

    public class SystemInfo
    {
        public string OperatingSystem { get; internal set; }
    }

    public class ApplicationInfo
    {
        public string ProcessId { get; internal set; }

        public string ProcessName { get; internal set; }

        public string ThreadId { get; internal set; }
    }
}
