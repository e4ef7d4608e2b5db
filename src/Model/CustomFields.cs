/*
 * Pairs a feature name with a soft-crash flag for a report's custom section; the flag is a field,
 * not a property.
 */
namespace Intuit.Tax.Installers.Setup.Model
{
    public class CustomFields
    {
        public string feature { get; set; }

        public bool isSoftCrash;

        public CustomFields(string feature, bool isSoftCrash)
        {
            this.feature = feature;
            this.isSoftCrash = isSoftCrash;
        }
    }
}
