namespace Intuit.Tax.Installers.Setup
{
    using System;

    /// <summary>
    /// This class describes a msp file to be installed for the product identified by its product code
    /// </summary>
    public class MsiPatchPackageVariable : InstallVariable, ICloneable
    {
        /// <summary>
        /// The Product Code property identifies an application's version of the Windows Installer product for which the patch is intended.
        /// The Product Code property must match the Product Code property in the base application's MSI package.
        /// </summary>
        private string m_productCode;

        /// <summary>
        /// Initializes a new instance of the <see cref="MsiPatchPackageVariable"/> class
        /// </summary>
        /// <param name="name"> The variable name</param>
        /// <param name="productcode"> The product code property value in the base application MSI package</param>
        /// <param name="path"> The patch file path</param>
        public MsiPatchPackageVariable(string name, string productcode, string path)
            : base(name, path)
        {
            // The product code is stored as given, with no null or format check, and it cannot be
            // changed after construction since MsiProductCode has no setter.
            this.m_productCode = productcode;
        }

        /// <summary>
        /// Gets or sets the Patch file path
        /// </summary>
        public string MsiPackagePath
        {
            get
            {
                // The base value is read back with an `as` cast, so if the base holds a non-string
                // value this returns null instead of throwing.
                return this.m_value as string;
            }

            set
            {
                this.m_value = value;
            }
        }

        /// <summary>
        /// Gets the Product Code property identifies an application's version of the Windows Installer product for which the patch is intended.
        /// The Product Code property must match the Product Code property in the base application's MSI package.
        /// </summary>
        public string MsiProductCode
        {
            get
            {
                return this.m_productCode;
            }
        }

        /// <summary>
        /// The constructor or the new object base on Right one
        /// </summary>
        /// <param name="right"> The exist object </param>
        private MsiPatchPackageVariable(MsiPatchPackageVariable right)
            : base(right)
        {
            // Copy constructor used by Clone. It copies the product code string reference, which
            // is harmless because strings are immutable.
            this.m_productCode = right.MsiProductCode;
        }

        /// <summary>
        /// Clone object
        /// </summary>
        /// <returns> An object as copy of the current </returns>
        public override object Clone()
        {
            return new MsiPatchPackageVariable(this);
        }
    }
}
