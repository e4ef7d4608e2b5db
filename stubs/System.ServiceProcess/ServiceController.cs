// Stand-in for System.ServiceProcess.ServiceController and the Windows service manager behind it; Mono's
// own copy throws NotImplementedException. The only service is the Windows Installer service, "msiserver",
// which runs from the start; any other name fails as an unknown service does on Windows.
using System.Collections.Generic;
using System.ComponentModel;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StopPending = 3,
        Running = 4,
    }

    public class ServiceController : IDisposable
    {
        private const int ERROR_SERVICE_ALREADY_RUNNING = 1056;
        private const int ERROR_SERVICE_DOES_NOT_EXIST = 1060;
        private const int ERROR_SERVICE_NOT_ACTIVE = 1062;

        private static readonly Dictionary<string, ServiceControllerStatus> s_services = new Dictionary<string, ServiceControllerStatus>(StringComparer.OrdinalIgnoreCase)
        {
            { "msiserver", ServiceControllerStatus.Running },
        };

        private readonly string m_name;
        private ServiceControllerStatus? m_status;

        public ServiceController(string name)
        {
            m_name = name;
        }

        /// <summary>
        /// The status read at the first call after construction or Refresh.
        /// </summary>
        public ServiceControllerStatus Status
        {
            get
            {
                if (m_status == null)
                    m_status = Query();
                return m_status.Value;
            }
        }

        public bool CanStop
        {
            // The real CanStop tells whether the service accepts a stop request, which can be
            // false while it runs; here any running service can stop.
            get { return Status == ServiceControllerStatus.Running; }
        }

        public void Refresh()
        {
            m_status = null;
        }

        public void Stop()
        {
            // The real Stop only sends the request, and the service may stay StopPending for a
            // while; here it is Stopped at once.
            Change(ServiceControllerStatus.Running, ServiceControllerStatus.Stopped, ERROR_SERVICE_NOT_ACTIVE, "stop");
        }

        public void Start()
        {
            Change(ServiceControllerStatus.Stopped, ServiceControllerStatus.Running, ERROR_SERVICE_ALREADY_RUNNING, "start");
        }

        public void Dispose()
        {
        }

        private ServiceControllerStatus Query()
        {
            lock (s_services)
            {
                ServiceControllerStatus status;
                if (!s_services.TryGetValue(m_name, out status))
                    throw new InvalidOperationException(string.Format("Service {0} was not found on computer '.'.", m_name), new Win32Exception(ERROR_SERVICE_DOES_NOT_EXIST));
                return status;
            }
        }

        private void Change(ServiceControllerStatus from, ServiceControllerStatus to, int refusal, string verb)
        {
            lock (s_services)
            {
                if (Query() != from)
                    throw new InvalidOperationException(string.Format("Cannot {0} {1} service on computer '.'.", verb, m_name), new Win32Exception(refusal));
                s_services[m_name] = to;
                m_status = null;
            }
        }
    }
}
