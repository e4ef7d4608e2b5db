/*
 * Checks eStoreMapping's static lookups among fsid codes, component names and display names. This
 * includes the fallback from a prior-year code and a listing of FormSets taken in a new AppDomain
 * before any lookup has run there.
 */
using System;
using System.Linq;
using Xunit;

namespace Intuit.Tax.Installers.Setup.Tests
{
    public class eStoreMappingTests
    {
        [Fact]
        public void ComponentNameOfFormSetFallsBackFromPriorYear()
        {
            string componentName;
            // A 2019 code resolves to the same component as the 2020 one, but a 2018 code finds
            // nothing.
            Assert.True(eStoreMapping.TryGetComponentName("S2020ZCA", out componentName));
            Assert.Equal("wcaiper", componentName);
            Assert.True(eStoreMapping.TryGetComponentName("S2019ZCA", out componentName));
            Assert.Equal("wcaiper", componentName);
            Assert.False(eStoreMapping.TryGetComponentName("S2018ZCA", out componentName));
        }

        [Fact]
        public void DisplayNameOfFormSetFallsBackFromPriorYear()
        {
            string displayName;
            Assert.True(eStoreMapping.TryGetDisplayName("S2020ZNY", out displayName));
            Assert.Equal("New York", displayName);
            Assert.True(eStoreMapping.TryGetDisplayName("S2019ZNY", out displayName));
            Assert.Equal("New York", displayName);
            Assert.False(eStoreMapping.TryGetDisplayName("S2020XX", out displayName));
        }

        [Fact]
        public void FormSetOfComponentNameIsFoundCaseSensitively()
        {
            string fsid;
            Assert.True(eStoreMapping.TryGetFSIDFromComponentName("wcaiper", out fsid));
            Assert.Equal("S2020ZCA", fsid);
            // Lookup by component name is case-sensitive, and a miss sets the output to an empty
            // string rather than null.
            Assert.False(eStoreMapping.TryGetFSIDFromComponentName("WCAIPER", out fsid));
            Assert.Equal("", fsid);
        }

        [Fact]
        public void FormSetsAreListedBeforeAnyLookup()
        {
            // A domain of its own has maps that no lookup has built yet.
            AppDomain fresh = AppDomain.CreateDomain("eStoreMapping", null, AppDomain.CurrentDomain.SetupInformation);
            // The listing crosses the domain boundary through SetData and GetData as an array, and
            // Unload in the finally discards the domain together with its maps.
            try
            {
                fresh.DoCallBack(ListFormSets);
                Assert.Contains("S2020ZCA", (string[])fresh.GetData("FormSets"));
            }
            finally
            {
                AppDomain.Unload(fresh);
            }
        }

        private static void ListFormSets()
        {
            AppDomain.CurrentDomain.SetData("FormSets", eStoreMapping.FormSets.ToArray());
        }

        [Fact]
        public void DisplayNameOfComponent()
        {
            string displayName;
            Assert.True(eStoreMapping.TryGetDisplayNameFromComponent("wnyiper", out displayName));
            Assert.Equal("New York", displayName);
            // An fsid is not a component name, so passing one returns false.
            Assert.False(eStoreMapping.TryGetDisplayNameFromComponent("S2020ZNY", out displayName));
        }
    }
}
