namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// A Windows Installer property that the setup passes to the packages it installs, as NAME="value"
    /// on their command line.
    /// </summary>
    public class MsiInstallVariable : InstallVariable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MsiInstallVariable"/> class
        /// </summary>
        /// <param name="name"> The property name</param>
        /// <param name="value"> The property value</param>
        public MsiInstallVariable(string name, object value)
            : base(name, value)
        {
        }
    }
}
