/*
 * Holds the description of one MSI package: its absolute path, product name, product code, a
 * single space-joined parameter string, and whether it shows in Add/Remove Programs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Intuit.Ctg.Esd.Core.Specific.Installation;

namespace Intuit.Tax.Installers.Setup
{
    [Serializable]
    public class MsiProductInfo
    {
        private string m_packagePath;
        private string m_productName;
        private string m_productCode;
        private string m_cmdLineParams;
        private bool m_showInAddRemove;

        public MsiProductInfo(string path, string pname, string productcode, List<string> cmdLineParams, bool showInAddRemove)
        {
            // Relative paths resolve against the current working directory at construction time,
            // not when the path is read.
            m_packagePath = Path.GetFullPath(path);
            m_productName = pname;
            m_productCode = productcode;
            var sb = new StringBuilder();
            foreach (string cmd in cmdLineParams)
            {
                // Each parameter gets a trailing space. For example, ["/qn", "REBOOT=0"] becomes
                // "/qn REBOOT=0 ", and an empty list gives "".
                sb.AppendFormat("{0} ", cmd);
            }
            m_cmdLineParams = sb.ToString();
            m_showInAddRemove = showInAddRemove;
        }

        public string MsiPackagePath
        {
            get
            {
                // The file's existence is checked on every read rather than in the constructor, so
                // a package deleted after construction throws here.
                if (!File.Exists(m_packagePath))
                    throw new MsiException(2318, String.Format("MSI Package {0} does not exist", m_packagePath), false);

                return m_packagePath;
            }
        }

        public string MsiProductName
        {
            get { return m_productName; }
        }

        public string MsiProductCode
        {
            get { return m_productCode; }
        }

        public string MsiCommandLineParams
        {
            get { return m_cmdLineParams; }
        }

        public bool MsiShowInAddRemove
        {
            get { return m_showInAddRemove; }
        }
    }
}
