/*
 * Carries one build name into a crash report, set once by the constructor.
 */
namespace Intuit.Tax.Installers.Setup.Model
{
    public class BuildInfo
    {
        public string buildName { get; set; }

        public BuildInfo(string buildName)
        {
            this.buildName = buildName;
        }
    }
}
