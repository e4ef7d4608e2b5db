/*
 * Holds the product fields of a crash report, set once by the constructor: product name,
 * subproduct name, SKU and a fixed year.
 */
namespace Intuit.Tax.Installers.Setup.Model
{
    public class ApplicationInfo
    {
        public string applicationProductName { get; set; }

        public int applicationYear { get; set; }

        public string applicationSubProductName { get; set; }

        public string applicationSku { get; set; }

        public ApplicationInfo(string productName, string productDirectory, string subproductName, string appSubProductName)
        {
            this.applicationProductName = productName;
            this.applicationSubProductName = subproductName;
            this.applicationYear = 2020;
            // The SKU takes the product directory value passed in, not a separate SKU input.
            this.applicationSku = productDirectory;
        }
    }
}
