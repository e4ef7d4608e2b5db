using System;
using System.Collections.Generic;
using System.Linq;

namespace Intuit.Tax.Installers.Setup.Model
{
    public class ConfigurationInfo
    {
        public string systemOsPlatform { get; set; }

        public string systemOsVersion { get; set; }

        public string systemArchitecture { get; set; }

        public string systemProcessor { get; set; }

        public const string bit32 = "x86";

        public const string bit64 = "x64";

        public const string queryForArchitecture = "PROCESSOR_ARCHITEW6432";
        public const string queryForProcessor = "PROCESSOR_IDENTIFIER";

        public ConfigurationInfo(string operatingSystem)
        {
            var cleanOperatingSystem = operatingSystem.TrimEnd(' ');
            // Keeps everything up to and including the last space, so "Microsoft Windows
            // 10.0.19041" gives "Microsoft Windows ". With no space at all, this gives an empty
            // string.
            this.systemOsPlatform = cleanOperatingSystem.Remove(cleanOperatingSystem.LastIndexOf(' ') + 1);
            this.systemOsVersion = operatingSystem.Split(' ').Last();
            // A 64-bit process runs only on a 64-bit OS. Windows sets this variable only for a
            // 32-bit process running under WOW64, so its presence marks a 64-bit OS too.
            var is64BitOperatingSystem = Environment.Is64BitProcess || !string.IsNullOrEmpty(Environment.GetEnvironmentVariable(queryForArchitecture));

            this.systemArchitecture = is64BitOperatingSystem ? bit64 : bit32;
            this.systemProcessor = Environment.GetEnvironmentVariable(queryForProcessor);
        }
    }
}
