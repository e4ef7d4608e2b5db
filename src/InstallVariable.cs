namespace Intuit.Tax.Installers.Setup
{
    using System;

    /// <summary>
    /// A named value that the screens and the setup share.
    /// </summary>
    public class InstallVariable : ICloneable
    {
        /// <summary>
        /// The variable name
        /// </summary>
        private readonly string m_name;

        /// <summary>
        /// The variable value
        /// </summary>
        protected object m_value;

        /// <summary>
        /// Initializes a new instance of the <see cref="InstallVariable"/> class
        /// </summary>
        /// <param name="name"> The variable name</param>
        /// <param name="value"> The variable value</param>
        public InstallVariable(string name, object value)
        {
            this.m_name = name;
            this.m_value = value;
        }

        /// <summary>
        /// The constructor or the new object base on Right one
        /// </summary>
        /// <param name="right"> The exist object </param>
        protected InstallVariable(InstallVariable right)
        {
            this.m_name = right.m_name;
            this.m_value = right.m_value;
        }

        /// <summary>
        /// Gets the variable name
        /// </summary>
        public string Name
        {
            get { return this.m_name; }
        }

        /// <summary>
        /// Gets the variable value
        /// </summary>
        public object Value
        {
            get { return this.m_value; }
        }

        /// <summary>
        /// Clone object
        /// </summary>
        /// <returns> An object as copy of the current </returns>
        public virtual object Clone()
        {
            return new InstallVariable(this);
        }
    }
}
