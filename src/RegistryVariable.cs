namespace Intuit.Tax.Installers.Setup
{
    using Microsoft.Win32;

    /// <summary>
    /// A registry value that the setup writes when the install succeeds; its name is the variable name.
    /// </summary>
    public class RegistryVariable : InstallVariable
    {
        private readonly RegistryKey m_root;
        private readonly string m_subKey;
        private readonly RegistryValueKind m_kind;

        /// <summary>
        /// Initializes a new instance of the <see cref="RegistryVariable"/> class
        /// </summary>
        /// <param name="root"> The hive, for example HKEY_LOCAL_MACHINE</param>
        /// <param name="subKey"> The key below the hive</param>
        /// <param name="name"> The value name</param>
        /// <param name="kind"> The registry type of the value</param>
        /// <param name="value"> The value</param>
        public RegistryVariable(RegistryKey root, string subKey, string name, RegistryValueKind kind, object value)
            : base(name, value)
        {
            this.m_root = root;
            this.m_subKey = subKey;
            this.m_kind = kind;
        }

        public RegistryKey Root
        {
            get { return this.m_root; }
        }

        public string SubKey
        {
            get { return this.m_subKey; }
        }

        public RegistryValueKind Kind
        {
            get { return this.m_kind; }
        }
    }
}
