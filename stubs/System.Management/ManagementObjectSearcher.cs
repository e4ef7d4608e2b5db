// Stand-in for the parts of System.Management (WMI) that the setup calls; Mono's own copy throws
// NotImplementedException on Get. It answers the Win32_OperatingSystem query from /proc/meminfo.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ObjectQuery
    {
        public ObjectQuery(string queryString)
        {
            QueryString = queryString;
        }

        public string QueryString { get; private set; }
    }

    public class ManagementObjectSearcher
    {
        private readonly ObjectQuery m_query;

        public ManagementObjectSearcher(ObjectQuery query)
        {
            m_query = query;
        }

        /// <summary>
        /// Runs "SELECT * FROM Win32_OperatingSystem": one instance whose TotalVisibleMemorySize and
        /// FreePhysicalMemory are in KB, as WMI gives them.
        /// </summary>
        public ManagementObjectCollection Get()
        {
            Match query = Regex.Match(m_query.QueryString, @"^\s*SELECT\s+\*\s+FROM\s+(\w+)\s*$", RegexOptions.IgnoreCase);
            // System.Management runs any WQL query, but this stub takes only the bare SELECT *
            // FROM Win32_OperatingSystem form and throws NotSupportedException for anything else,
            // even a WHERE clause.
            if (!query.Success || !query.Groups[1].Value.Equals("Win32_OperatingSystem", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException("This stand-in answers only SELECT * FROM Win32_OperatingSystem: " + m_query.QueryString);

            var memory = new Dictionary<string, ulong>();
            foreach (string line in File.ReadAllLines("/proc/meminfo"))
            {
                Match field = Regex.Match(line, @"^(\w+):\s+(\d+) kB");
                if (field.Success)
                    memory[field.Groups[1].Value] = ulong.Parse(field.Groups[2].Value);
            }
            var operatingSystem = new ManagementObject();
            operatingSystem.Properties["TotalVisibleMemorySize"] = memory["MemTotal"];
            operatingSystem.Properties["FreePhysicalMemory"] = memory.ContainsKey("MemAvailable") ? memory["MemAvailable"] : memory["MemFree"];
            return new ManagementObjectCollection(new List<ManagementObject> { operatingSystem });
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> m_objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            m_objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return m_objects.GetEnumerator();
        }
    }

    public class ManagementObject
    {
        internal readonly Dictionary<string, object> Properties = new Dictionary<string, object>();

        public object this[string propertyName]
        {
            // A property that was never set throws KeyNotFoundException here, where
            // System.Management throws ManagementException.
            get { return Properties[propertyName]; }
        }
    }
}
