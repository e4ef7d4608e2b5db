/*
 * Answers lookups between form set ids, eStore component names and display names, using three
 * static dictionaries that are filled on first use and then kept for the life of the process. The
 * form set id to component name table and the form set id to display name table each have their
 * own builder. The component name to display name table is built by joining those two tables on
 * form set id. Each public lookup first calls the builder it needs, so callers never initialise
 * anything, and each builder returns at once after its first call. Lookups by form set id retry
 * once with "2019" replaced by "2020"; the reverse lookup and the lookup by component name do not
 * retry.
 */
namespace Intuit.Tax.Installers.Setup
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;

    /// <summary>
    /// eStoreMapping holds delivery mappings for TT eStore packages, in order to associate form set ids with displayable component names and texts.
    /// A unique list of component names can be derived from this file.
    /// </summary>
    public class eStoreMapping
    {
        /// <summary>
        /// Maps form set id to eStore delivery driver file name.
        /// </summary>
        private static Dictionary<string, string> eDeliveryMap = null;

        /// <summary>
        /// Maps form set id to displayable product name.
        /// </summary>
        private static Dictionary<string, string> eDeliveryDisplayNameMap = null;

        /// <summary>
        /// Maps Component Name to displayable product name, to support old eStore components.
        /// </summary>
        private static Dictionary<string, string> eDeliveryComponentMap = null;

        /// <summary>
        /// Gets the list of Form Set ID
        /// </summary>
        public static IEnumerable<string> FormSets
        {
            // Builds the delivery map if no lookup has yet, and returns its live key collection:
            // the fixed list of form set ids in insertion order for enumeration.
            get
            {
                eStoreMapping.BuildDeliveryMap();
                // The same collection object comes back on every call, typed as
                // IEnumerable<string>, so callers enumerate the ids rather than look them up
                // through this property.
                return eDeliveryMap.Keys;
            }
        }

        /// <summary>
        /// Returns the eStore component name from the provided form set id.
        /// </summary>
        /// <param name="fsid"></param>
        /// <param name="componentName"></param>
        /// <returns></returns>
        public static bool TryGetComponentName(string fsid, out string componentName)
        {
            // The map must exist before TryGetValue below; this call fills it on the first lookup
            // and does nothing after that.
            eStoreMapping.BuildDeliveryMap();

            // An exact match is tried first, e.g. "S2020ZCA" finds "wcaiper" directly. A null fsid
            // makes Dictionary.TryGetValue throw ArgumentNullException here.
            if (!eDeliveryMap.TryGetValue(fsid, out componentName))
            {
                // On a miss, every occurrence of "2019" is replaced with "2020" and the lookup is
                // tried once more, so "S2019ZCA" becomes "S2020ZCA" and yields "wcaiper". An id
                // without "2019" comes back from Replace unchanged and misses again, which leaves
                // componentName null and returns false.
                return eDeliveryMap.TryGetValue(fsid.Replace("2019", "2020"), out componentName);
            }

            // Reached only when the exact key matched; componentName already holds the value
            // found.
            return true;
        }

        /// <summary>
        /// Returns displayable name from the provided form set id
        /// </summary>
        /// <param name="fsid"></param>
        /// <param name="displayName"></param>
        /// <returns></returns>
        public static bool TryGetDisplayName(string fsid, out string displayName)
        {
            // This reads the display-name table, which has its own builder, so the call is needed
            // even if BuildDeliveryMap has already run.
            eStoreMapping.BuildDisplayNameMap();

            // An exact match is tried first, e.g. "S2020ZNY" gives "New York"; a null fsid throws
            // ArgumentNullException from TryGetValue.
            if (!eDeliveryDisplayNameMap.TryGetValue(fsid, out displayName))
            {
                // The same fallback as TryGetComponentName: "S2019ZNY" is retried as "S2020ZNY"
                // and returns "New York". If both tries miss, displayName is null and the result
                // is false.
                return eDeliveryDisplayNameMap.TryGetValue(fsid.Replace("2019", "2020"), out displayName);
            }

            return true;
        }

        /// <summary>
        /// Reverse lookup to determine a form set id from a component name.
        /// </summary>
        /// <param name="componentName"></param>
        /// <param name="fsid"></param>
        /// <returns></returns>
        public static bool TryGetFSIDFromComponentName(string componentName, out string fsid)
        {
            // The delivery map is keyed by form set id and there is no reverse index, so this
            // lookup scans every entry and its cost grows with the size of the table.
            eStoreMapping.BuildDeliveryMap();

            // When more than one form set id maps to the same component name, the enumeration
            // order decides the result, because the first matching pair wins.
            foreach (KeyValuePair<string, string> pair in eStoreMapping.eDeliveryMap)
            {
                // String.CompareTo compares with the current culture's rules rather than by
                // ordinal equality, and 0 means the two strings sort as equal. A null
                // componentName throws NullReferenceException on the first pair, since the method
                // is called on it.
                if (componentName.CompareTo(pair.Value) == 0)
                {
                    // Trace: "wcaiper" equals the value stored under "S2020ZCA", so that key is
                    // returned.
                    fsid = pair.Key;
                    return true;
                }
            }

            // On a miss, fsid is set to an empty string rather than null, so callers must check
            // the return value instead of testing fsid for null.
            fsid = "";
            // Unlike the lookups by form set id, this direction has no "2019" fallback: a
            // component name either matches a stored value or the result is false.
            return false;
        }

        /// <summary>
        /// Returns the displayable name from component name.
        /// </summary>
        /// <param name="componentName"></param>
        /// <param name="displayName"></param>
        /// <returns></returns>
        public static bool TryGetDisplayNameFromComponent(string componentName, out string displayName)
        {
            // Building the component map also builds the other two tables, so after this call all
            // three are in place.
            eStoreMapping.BuildComponentMap();

            // The dictionary uses the default string comparer, which is ordinal and
            // case-sensitive, so "WCAIPER" does not match "wcaiper". A component whose form set id
            // has no display name was never added, so it returns false with displayName null.
            return eDeliveryComponentMap.TryGetValue(componentName, out displayName);
        }

        /// <summary>
        /// Build the component map :: Component name -> displayable name
        /// </summary>
        private static void BuildComponentMap()
        {
            // Once the field has been assigned, even to a table with no entries, later calls
            // return at once without rebuilding.
            if (eDeliveryComponentMap != null)
            {
                return;
            }

            // Both source tables must exist before the loop. The loop reads eDeliveryMap keys
            // directly and reads eDeliveryDisplayNameMap through TryGetDisplayName.
            eStoreMapping.BuildDeliveryMap();
            eStoreMapping.BuildDisplayNameMap();

            eDeliveryComponentMap = new Dictionary<string, string>();

            // The keys come from the delivery map. Ids that appear only in the display table never
            // reach the component map, and the first-wins rule below follows this map's
            // enumeration order.
            foreach (string key in eDeliveryMap.Keys)
            {
                string componentName = null;
                string displayName = null;

                // The component lookup succeeds on its exact first try, because the key came from
                // the same map. The display lookup fails for any key missing from the display
                // table, and such keys are skipped. Trace: "S2020ZCA" gives "wcaiper" and
                // "California".
                if (eStoreMapping.TryGetComponentName(key, out componentName) && eStoreMapping.TryGetDisplayName(key, out displayName))
                {
                    // don't overwrite an existing entry as we could have multiple form sets mapping to the same component name,
                    // and we only need one instance of the form set to detect the existence of the installed component
                    if (!eDeliveryComponentMap.ContainsKey(componentName))
                    {
                        // For the trace above, the entry added is "wcaiper" to "California". A
                        // later key with the same component name is ignored, so the display name
                        // kept is the one for the first form set id enumerated.
                        eDeliveryComponentMap.Add(componentName, displayName);
                    }
                }
            }
        }

        /// <summary>
        /// Build the delivery map :: FSID -> component name
        /// </summary>
        private static void BuildDeliveryMap()
        {
            // only build once
            if (eDeliveryMap != null)
            {
                return;
            }

            // Dictionary.Add throws ArgumentException on a duplicate key, so each form set id
            // below must appear only once in this method.
            eDeliveryMap = new Dictionary<string, string>();

            // Business Federal + States
            eDeliveryMap.Add("S2020ALCORP" , "walcbpm");              // Alabama Corporation
            // Every key starts with "S2020", the text that the "2019" fallback in
            // TryGetComponentName rewrites into. A key with any other year would be found only by
            // an exact match.
            eDeliveryMap.Add("S2020ALSCORP", "walsbpm");              // Alabama S-Corporation
            eDeliveryMap.Add("S2020ALP"    , "walpbpm");              // Alabama Partnership
            eDeliveryMap.Add("S2020ARC"    , "warcbpm");              // Arkansas Corporation
            eDeliveryMap.Add("S2020ARS"    , "warsbpm");              // Arkansas S-Corporation
            eDeliveryMap.Add("S2020ARP"    , "warpbpm");              // Arkansas Partnership
            eDeliveryMap.Add("S2020AZC"    , "wazcbpm");              // Arizona Corporation
            eDeliveryMap.Add("S2020AZS"    , "wazsbpm");              // Arizona S-Corporation
            eDeliveryMap.Add("S2020AZP"    , "wazpbpm");              // Arizona Partnership
            eDeliveryMap.Add("S2020AZF"    , "wazfbpm");              // Arizona Fiduciary
            eDeliveryMap.Add("S2020CA100"  , "wcacbpm");              // California Corporation
            eDeliveryMap.Add("S2020CA100S" , "wcasbpm");              // California S-Corp
            eDeliveryMap.Add("S2020CA565"  , "wcapbpm");              // California Partnership
            eDeliveryMap.Add("S2020CA541"  , "wcafbpm");              // California Fiduciary
            eDeliveryMap.Add("S2020CA568"  , "wcalbpm");              // California LLC
            eDeliveryMap.Add("S2020COC112" , "wcocbpm");              // Colorado Corporation
            // Keys follow no single pattern after the prefix, so lookups depend on these exact
            // strings. BuildDisplayNameMap must use the same ids, or BuildComponentMap cannot pair
            // a component with its display name.
            eDeliveryMap.Add("S2020FCOS"   , "wcosbpm");              // Colorado S-Corporation
            eDeliveryMap.Add("S2020COP"    , "wcopbpm");              // Colorado Partnership
            eDeliveryMap.Add("S2020COF"    , "wcofbpm");              // Colorado Fiduciary
            eDeliveryMap.Add("S2020CT1120" , "wctcbpm");              // Connecticut Corporation
            eDeliveryMap.Add("S2020CT1120S", "wctsbpm");              // Connecticut S-Corp
            eDeliveryMap.Add("S2020CT1065" , "wctpbpm");              // Connecticut Partnership
            eDeliveryMap.Add("S2020CTF"    , "wctfbpm");              // Connecticut Fiduciary
            eDeliveryMap.Add("S2020DCC"    , "wdccbpm");              // District of Columbia Corp/S-Corp
            eDeliveryMap.Add("S2020DEC"    , "wdecbpm");              // Delaware Corporation
            eDeliveryMap.Add("S2020FL1120" , "wflcbpm");              // Florida Corp/S-Corp
            eDeliveryMap.Add("S2020FL1065" , "wflpbpm");              // Florida Partnership
            eDeliveryMap.Add("S2020DR601C" , "wflfbpm");              // Florida Fiduciary
            eDeliveryMap.Add("S2020GA600"  , "wgacbpm");              // Georgia Corporation
            eDeliveryMap.Add("S2020GA600S" , "wgasbpm");              // Georgia S-Corporation
            eDeliveryMap.Add("S2020GA700"  , "wgapbpm");              // Georgia Partnership
            eDeliveryMap.Add("S2020GAF"    , "wgafbpm");              // Georgia Fiduciary
            eDeliveryMap.Add("S2020HIC"    , "whicbpm");              // Hawaii Corporation
            eDeliveryMap.Add("S2020HIP"    , "whipbpm");              // Hawaii Partnership
            eDeliveryMap.Add("S2020HIS"    , "whisbpm");              // Hawaii S-Corporation
            eDeliveryMap.Add("S2020IAC"    , "wiacbpm");              // Iowa Corporation
            eDeliveryMap.Add("S2020IAS"    , "wiasbpm");              // Iowa S-Corporation
            eDeliveryMap.Add("S2020IAP"    , "wiapbpm");              // Iowa Partnership
            eDeliveryMap.Add("S2020IAF"    , "wiafbpm");              // Iowa Fiduciary
            eDeliveryMap.Add("S2020ILC1120", "wilcbpm");              // Illinois Corporation
            eDeliveryMap.Add("S2020IL1120S", "wilsbpm");              // Illinois S-Corp
            eDeliveryMap.Add("S2020ILP1065", "wilpbpm");              // Illinois Partnership
            eDeliveryMap.Add("S2020IL1041" , "wilfbpm");              // Illinois Fiduciary
            eDeliveryMap.Add("S2020INC"    , "wincbpm");              // Indiana Corporation
            eDeliveryMap.Add("S2020INS"    , "winsbpm");              // Indiana S-Corporation
            eDeliveryMap.Add("S2020INP"    , "winpbpm");              // Indiana Partnership
            eDeliveryMap.Add("S2020KS120"  , "wkscbpm");              // Kansas Corporation
            eDeliveryMap.Add("S2020KS120S" , "wkssbpm");              // Kansas S-Corporation
            eDeliveryMap.Add("S2020KSP"    , "wkspbpm");              // Kansas Partnership
            eDeliveryMap.Add("S2020KY720"  , "wkycbpm");              // Kentucky Corporation
            eDeliveryMap.Add("S2020KYS"    , "wkysbpm");              // Kentucky S-Corporation
            eDeliveryMap.Add("S2020KYP"    , "wkypbpm");              // Kentucky Partnership
            eDeliveryMap.Add("S2020LA620"  , "wlacbpm");              // Louisiana Corp/S-Corp
            eDeliveryMap.Add("S2020LAP1065", "wlapbpm");              // Louisiana Partnership
            eDeliveryMap.Add("S2020MA355A" , "wmacbpm");              // Massachusetts Corporation
            eDeliveryMap.Add("S2020MAS"    , "wmasbpm");              // Massachusetts S-Corporation
            eDeliveryMap.Add("S2020MAP"    , "wmapbpm");              // Massachusetts Partnership
            eDeliveryMap.Add("S2020MAF"    , "wmafbpm");              // Massachusetts Fiduciary
            eDeliveryMap.Add("S2020MD500"  , "wmdcbpm");              // Maryland Corporation
            eDeliveryMap.Add("S2020MDO510" , "wmdobpm");              // Maryland S-Corp/Part/LLC
            eDeliveryMap.Add("S2020MDF"    , "wmdfbpm");              // Maryland Fiduciary
            // Values are not checked for uniqueness. If two ids shared a component name,
            // TryGetFSIDFromComponentName and BuildComponentMap would each keep only the first id
            // enumerated.
            eDeliveryMap.Add("S2020MISBT"  , "wmiobpm");              // Michigan Corp/SCorp/Part/Fid/SBT
            eDeliveryMap.Add("S2020MIF"    , "wmifbpm");              // Michigan Fiduciary
            eDeliveryMap.Add("S2020MNC"    , "wmncbpm");              // Minnesota Corporation
            eDeliveryMap.Add("S2020MNS"    , "wmnsbpm");              // Minnesota S-Corporation
            eDeliveryMap.Add("S2020MNP"    , "wmnpbpm");              // Minnesota Partnership
            eDeliveryMap.Add("S2020MO1120" , "wmocbpm");              // Missouri Corporation
            eDeliveryMap.Add("S2020MO1120S", "wmosbpm");              // Missouri S-Corporation
            eDeliveryMap.Add("S2020MOP"    , "wmopbpm");              // Missouri Partnership
            eDeliveryMap.Add("S2020MOF"    , "wmofbpm");              // Missouri Fiduciary
            eDeliveryMap.Add("S2020MSC"    , "wmscbpm");              // Mississippi Corporation
            eDeliveryMap.Add("S2020MSP"    , "wmspbpm");              // Mississippi Partnership
            eDeliveryMap.Add("S2020MSS"    , "wmssbpm");              // Mississippi S-Corporation
            eDeliveryMap.Add("S2020NCC"    , "wnccbpm");              // North Carolina Corporation
            eDeliveryMap.Add("S2020NCS"    , "wncsbpm");              // North Carolina S-Corporation
            eDeliveryMap.Add("S2020NCP"    , "wncpbpm");              // North Carolina Partnership
            eDeliveryMap.Add("S2020NEC"    , "wnecbpm");              // Nebraska Corporation
            eDeliveryMap.Add("S2020NEP"    , "wnepbpm");              // Nebraska Partnership
            eDeliveryMap.Add("S2020NES"    , "wnesbpm");              // Nebraska S-Corporation
            eDeliveryMap.Add("S2020NHC"    , "wnhcbpm");              // New Hampshire Corp/S-Corp
            eDeliveryMap.Add("S2020NHP"    , "wnhpbpm");              // New Hampshire Partnership
            eDeliveryMap.Add("S2020NMC"    , "wnmcbpm");              // New Mexico Corporation
            eDeliveryMap.Add("S2020NMS"    , "wnmsbpm");              // New Mexico S-Corporation
            eDeliveryMap.Add("S2020NMP"    , "wnmpbpm");              // New Mexico Partnership
            eDeliveryMap.Add("S2020NJCORP" , "wnjcbpm");              // New Jersey Corporation
            eDeliveryMap.Add("S2020NJSCORP", "wnjsbpm");              // New Jersey S-Corporation
            eDeliveryMap.Add("S2020NJPART" , "wnjpbpm");              // New Jersey Partnership
            eDeliveryMap.Add("S2020NJF"    , "wnjfbpm");              // New Jersey Fiduciary
            eDeliveryMap.Add("S2020NYCT3"  , "wnycbpm");              // New York Corporation
            eDeliveryMap.Add("S2020NYS"    , "wnysbpm");              // New York S-Corporation
            eDeliveryMap.Add("S2020NYP"    , "wnypbpm");              // New York Partnership
            eDeliveryMap.Add("S2020NYF"    , "wnyfbpm");              // New York Fiduciary
            eDeliveryMap.Add("S2020YCC3L"  , "wyccbpm");              // New York City Corporation
            eDeliveryMap.Add("S2020YCS"    , "wycsbpm");              // New York City S-Corp
            eDeliveryMap.Add("S2020NYCP204", "wycpbpm");              // New York City Partnership
            eDeliveryMap.Add("S2020OH120"  , "wohcbpm");              // Ohio Corporation
            eDeliveryMap.Add("S2020OH1120S", "wohsbpm");              // Ohio S-Corp/Part
            eDeliveryMap.Add("S2020OKC"    , "wokcbpm");              // Oklahoma Corporation
            eDeliveryMap.Add("S2020OKS"    , "woksbpm");              // Oklahoma S-Corporation
            eDeliveryMap.Add("S2020OKP"    , "wokpbpm");              // Oklahoma Partnership
            eDeliveryMap.Add("S2020OKF"    , "wokfbpm");              // Oklahoma Fiduciary
            eDeliveryMap.Add("S2020ORC"    , "worcbpm");              // Oregon Corporation
            eDeliveryMap.Add("S2020ORS"    , "worsbpm");              // Oregon S-Corporation
            eDeliveryMap.Add("S2020ORP"    , "worpbpm");              // Oregon Partnership
            eDeliveryMap.Add("S2020PA101"  , "wpacbpm");              // Pennsylvania Corporation
            eDeliveryMap.Add("S2020PA20S"  , "wpasbpm");              // Pennsylvania S-Corporation
            eDeliveryMap.Add("S2020PA65"   , "wpapbpm");              // Pennsylvania Partnership
            eDeliveryMap.Add("S2020PAF"    , "wpafbpm");              // Pennsylvania Fiduciary
            eDeliveryMap.Add("S2020RIC"    , "wricbpm");              // Rhode Island Corporation
            eDeliveryMap.Add("S2020RIS"    , "wrisbpm");              // Rhode Island S-Corporation
            eDeliveryMap.Add("S2020SC1120" , "wsccbpm");              // South Carolina Corporation
            eDeliveryMap.Add("S2020SCS"    , "wscsbpm");              // South Carolina S-Corporation
            eDeliveryMap.Add("S2020SCP"    , "wscpbpm");              // South Carolina Partnership
            eDeliveryMap.Add("S2020TNO"    , "wtncbpm");              // Tennessee Corp/S-Corp
            eDeliveryMap.Add("S2020TXC"    , "wtxcbpm");              // Texas Corp/S-Corp/Part
            eDeliveryMap.Add("S2020UTC"    , "wutcbpm");              // Utah Corporation
            eDeliveryMap.Add("S2020UTP"    , "wutpbpm");              // Utah Partnership
            eDeliveryMap.Add("S2020UTS"    , "wutsbpm");              // Utah S-Corporation
            eDeliveryMap.Add("S2020VAC"    , "wvacbpm");              // Virginia Corporation
            eDeliveryMap.Add("S2020VAS500S", "wvasbpm");              // Virginia S-Corporation
            eDeliveryMap.Add("S2020VAP"    , "wvapbpm");              // Virginia Partnership
            eDeliveryMap.Add("S2020VAF"    , "wvafbpm");              // Virginia Fiduciary
            eDeliveryMap.Add("S2020WIC"    , "wwicbpm");              // Wisconsin Corporation
            eDeliveryMap.Add("S2020WIS"    , "wwisbpm");              // Wisconsin S-Corporation
            eDeliveryMap.Add("S2020WIP"    , "wwipbpm");              // Wisconsin Partnership
            eDeliveryMap.Add("S2020WIF"    , "wwifbpm");              // Wisconsin Fiduciary
            eDeliveryMap.Add("S2020WIO"    , "wwiobpm");              // Wisconsin Multi-state

            // Individual States (includes federal)
            eDeliveryMap.Add("S2020ZAL"    , "waliper");              // Alabama
            // These entries share the table and the key prefix with the entries above. No lookup
            // tells the two groups apart; they differ only in their key and value strings.
            eDeliveryMap.Add("S2020ZAR"    , "wariper");              // Arkansas
            eDeliveryMap.Add("S2020ZAZ"    , "waziper");              // Arizona
            eDeliveryMap.Add("S2020ZCA"    , "wcaiper");              // California
            eDeliveryMap.Add("S2020COI"    , "wcoiper");              // Colorado
            eDeliveryMap.Add("S2020ZCT"    , "wctiper");              // Connecticut
            eDeliveryMap.Add("S2020ZDC"    , "wdciper");              // District Of Columbia
            eDeliveryMap.Add("S2020DEI"    , "wdeiper");              // Delaware
            eDeliveryMap.Add("S2020ZFL"    , "wfliper");              // Florida
            eDeliveryMap.Add("S2020ZGA"    , "wgaiper");              // Georgia
            eDeliveryMap.Add("S2020ZHI"    , "whiiper");              // Hawaii
            eDeliveryMap.Add("S2020IAI"    , "wiaiper");              // Iowa
            eDeliveryMap.Add("S2020ZID"    , "widiper");              // Idaho
            eDeliveryMap.Add("S2020ZIL"    , "wiliper");              // Illinois
            eDeliveryMap.Add("S2020ZIN"    , "winiper");              // Indiana
            eDeliveryMap.Add("S2020ZKS"    , "wksiper");              // Kansas
            eDeliveryMap.Add("S2020ZKY"    , "wkyiper");              // Kentucky
            eDeliveryMap.Add("S2020ZLA"    , "wlaiper");              // Louisiana
            eDeliveryMap.Add("S2020ZMA"    , "wmaiper");              // Massachusetts
            eDeliveryMap.Add("S2020ZMD"    , "wmdiper");              // Maryland
            eDeliveryMap.Add("S2020ZME"    , "wmeiper");              // Maine
            eDeliveryMap.Add("S2020ZMI"    , "wmiiper");              // Michigan
            eDeliveryMap.Add("S2020ZMN"    , "wmniper");              // Minnesota
            eDeliveryMap.Add("S2020MOI"    , "wmoiper");              // Missouri
            eDeliveryMap.Add("S2020MSI"    , "wmsiper");              // Mississippi
            eDeliveryMap.Add("S2020ZMT"    , "wmtiper");              // Montana
            eDeliveryMap.Add("S2020ZNC"    , "wnciper");              // North Carolina
            eDeliveryMap.Add("S2020ZND"    , "wndiper");              // North Dakota
            eDeliveryMap.Add("S2020ZNE"    , "wneiper");              // Nebraska
            eDeliveryMap.Add("S2020ZNH"    , "wnhiper");              // New Hampshire
            eDeliveryMap.Add("S2020ZNJ"    , "wnjiper");              // New Jersey
            eDeliveryMap.Add("S2020ZNM"    , "wnmiper");              // New Mexico
            eDeliveryMap.Add("S2020ZNY"    , "wnyiper");              // New York
            eDeliveryMap.Add("S2020OHI"    , "wohiper");              // Ohio
            eDeliveryMap.Add("S2020ZOK"    , "wokiper");              // Oklahoma
            eDeliveryMap.Add("S2020ZOR"    , "woriper");              // Oregon
            eDeliveryMap.Add("S2020ZPA"    , "wpaiper");              // Pennsylvania
            eDeliveryMap.Add("S2020ZRI"    , "wriiper");              // Rhode Island
            eDeliveryMap.Add("S2020ZSC"    , "wsciper");              // South Carolina
            eDeliveryMap.Add("S2020ZTN"    , "wtniper");              // Tennessee
            eDeliveryMap.Add("S2020ZUT"    , "wutiper");              // Utah
            eDeliveryMap.Add("S2020ZVA"    , "wvaiper");              // Virginia
            eDeliveryMap.Add("S2020ZVT"    , "wvtiper");              // Vermont
            eDeliveryMap.Add("S2020ZWI"    , "wwiiper");              // Wisconsin
            // This is the final entry. After the method returns, no member of this class writes to
            // the map again.
            eDeliveryMap.Add("S2020ZWV"    , "wwviper");              // West Virginia
        }

        /// <summary>
        /// Build the delivery map :: FSID -> Displayable Component name
        /// </summary>
        private static void BuildDisplayNameMap()
        {
            // only build once
            if (eDeliveryDisplayNameMap != null)
            {
                return;
            }

            // The same Add rule applies as in the delivery map: a repeated key throws
            // ArgumentException on the first display-name lookup.
            eDeliveryDisplayNameMap = new Dictionary<string, string>();

            // Business Federal + States
            eDeliveryDisplayNameMap.Add("S2020ALCORP" , "Alabama Corporation");
            // This table is read only through TryGetValue. Its insertion order, sorted here by
            // display name rather than matching the delivery map, therefore has no effect on any
            // result.
            eDeliveryDisplayNameMap.Add("S2020ALP"    , "Alabama Partnership");
            eDeliveryDisplayNameMap.Add("S2020ALSCORP", "Alabama S-Corporation");
            eDeliveryDisplayNameMap.Add("S2020AZC"    , "Arizona Corporation");
            eDeliveryDisplayNameMap.Add("S2020AZF"    , "Arizona Fiduciary");
            eDeliveryDisplayNameMap.Add("S2020AZP"    , "Arizona Partnership");
            eDeliveryDisplayNameMap.Add("S2020AZS"    , "Arizona S-Corporation");
            eDeliveryDisplayNameMap.Add("S2020ARC"    , "Arkansas Corporation");
            eDeliveryDisplayNameMap.Add("S2020ARP"    , "Arkansas Partnership");
            eDeliveryDisplayNameMap.Add("S2020ARS"    , "Arkansas S-Corporation");
            eDeliveryDisplayNameMap.Add("S2020CA100"  , "California Corporation");
            eDeliveryDisplayNameMap.Add("S2020CA541"  , "California Fiduciary");
            eDeliveryDisplayNameMap.Add("S2020CA568"  , "California LLC");
            eDeliveryDisplayNameMap.Add("S2020CA565"  , "California Partnership");
            eDeliveryDisplayNameMap.Add("S2020CA100S" , "California S-Corporation");
            eDeliveryDisplayNameMap.Add("S2020COC112" , "Colorado Corporation");
            eDeliveryDisplayNameMap.Add("S2020COF"    , "Colorado Fiduciary");
            eDeliveryDisplayNameMap.Add("S2020COP"    , "Colorado Partnership");
            eDeliveryDisplayNameMap.Add("S2020FCOS"   , "Colorado S-Corporation");
            eDeliveryDisplayNameMap.Add("S2020CT1120" , "Connecticut Corporation");
            eDeliveryDisplayNameMap.Add("S2020CTF"    , "Connecticut Fiduciary");
            eDeliveryDisplayNameMap.Add("S2020CT1065" , "Connecticut Partnership");
            eDeliveryDisplayNameMap.Add("S2020CT1120S", "Connecticut S-Corporation");
            eDeliveryDisplayNameMap.Add("S2020DEC"    , "Delaware Corporation");
            eDeliveryDisplayNameMap.Add("S2020DCC"    , "District of Columbia Corp/S-Corp");
            eDeliveryDisplayNameMap.Add("S2020FL1120" , "Florida Corp/S-Corp");
            eDeliveryDisplayNameMap.Add("S2020DR601C" , "Florida Fiduciary");
            eDeliveryDisplayNameMap.Add("S2020FL1065" , "Florida Partnership");
            eDeliveryDisplayNameMap.Add("S2020GA600"  , "Georgia Corporation");
            eDeliveryDisplayNameMap.Add("S2020GAF"    , "Georgia Fiduciary");
            eDeliveryDisplayNameMap.Add("S2020GA700"  , "Georgia Partnership");
            eDeliveryDisplayNameMap.Add("S2020GA600S" , "Georgia S-Corporation");
            eDeliveryDisplayNameMap.Add("S2020HIC"    , "Hawaii Corporation");
            eDeliveryDisplayNameMap.Add("S2020HIP"    , "Hawaii Partnership");
            eDeliveryDisplayNameMap.Add("S2020HIS"    , "Hawaii S-Corporation");
            eDeliveryDisplayNameMap.Add("S2020ILC1120", "Illinois Corporation");
            eDeliveryDisplayNameMap.Add("S2020IL1041" , "Illinois Fiduciary");
            eDeliveryDisplayNameMap.Add("S2020ILP1065", "Illinois Partnership");
            eDeliveryDisplayNameMap.Add("S2020IL1120S", "Illinois S-Corporation");
            eDeliveryDisplayNameMap.Add("S2020INC"    , "Indiana Corporation");
            eDeliveryDisplayNameMap.Add("S2020INP"    , "Indiana Partnership");
            eDeliveryDisplayNameMap.Add("S2020INS"    , "Indiana S-Corporation");
            eDeliveryDisplayNameMap.Add("S2020IAC"    , "Iowa Corporation");
            eDeliveryDisplayNameMap.Add("S2020IAF"    , "Iowa Fiduciary");
            eDeliveryDisplayNameMap.Add("S2020IAP"    , "Iowa Partnership");
            eDeliveryDisplayNameMap.Add("S2020IAS"    , "Iowa S-Corporation");
            eDeliveryDisplayNameMap.Add("S2020KS120"  , "Kansas Corporation");
            eDeliveryDisplayNameMap.Add("S2020KSP"    , "Kansas Partnership");
            eDeliveryDisplayNameMap.Add("S2020KS120S" , "Kansas S-Corporation");
            eDeliveryDisplayNameMap.Add("S2020KY720"  , "Kentucky Corporation");
            eDeliveryDisplayNameMap.Add("S2020KYP"    , "Kentucky Partnership");
            eDeliveryDisplayNameMap.Add("S2020KYS"    , "Kentucky S-Corporation");
            eDeliveryDisplayNameMap.Add("S2020LA620"  , "Louisiana Corp/S-Corp");
            eDeliveryDisplayNameMap.Add("S2020LAP1065", "Louisiana Partnership");
            eDeliveryDisplayNameMap.Add("S2020MD500"  , "Maryland Corporation");
            eDeliveryDisplayNameMap.Add("S2020MDF"    , "Maryland Fiduciary");
            eDeliveryDisplayNameMap.Add("S2020MDO510" , "Maryland S-Corp/Part/LLC");
            eDeliveryDisplayNameMap.Add("S2020MA355A" , "Massachusetts Corporation");
            eDeliveryDisplayNameMap.Add("S2020MAF"    , "Massachusetts Fiduciary");
            eDeliveryDisplayNameMap.Add("S2020MAP"    , "Massachusetts Partnership");
            eDeliveryDisplayNameMap.Add("S2020MAS"    , "Massachusetts S-Corporation");
            eDeliveryDisplayNameMap.Add("S2020MISBT"  , "Michigan Corp/SCorp/Part/Fid/SBT");
            eDeliveryDisplayNameMap.Add("S2020MIF"    , "Michigan Fiduciary");
            eDeliveryDisplayNameMap.Add("S2020MNC"    , "Minnesota Corporation");
            eDeliveryDisplayNameMap.Add("S2020MNP"    , "Minnesota Partnership");
            eDeliveryDisplayNameMap.Add("S2020MNS"    , "Minnesota S-Corporation");
            eDeliveryDisplayNameMap.Add("S2020MSC"    , "Mississippi Corporation");
            eDeliveryDisplayNameMap.Add("S2020MSP"    , "Mississippi Partnership");
            eDeliveryDisplayNameMap.Add("S2020MSS"    , "Mississippi S-Corporation");
            eDeliveryDisplayNameMap.Add("S2020MO1120" , "Missouri Corporation");
            eDeliveryDisplayNameMap.Add("S2020MOF"    , "Missouri Fiduciary");
            eDeliveryDisplayNameMap.Add("S2020MOP"    , "Missouri Partnership");
            eDeliveryDisplayNameMap.Add("S2020MO1120S", "Missouri S-Corporation");
            eDeliveryDisplayNameMap.Add("S2020NEC"    , "Nebraska Corporation");
            eDeliveryDisplayNameMap.Add("S2020NEP"    , "Nebraska Partnership");
            eDeliveryDisplayNameMap.Add("S2020NES"    , "Nebraska S-Corporation");
            eDeliveryDisplayNameMap.Add("S2020NHC"    , "New Hampshire Corp/S-Corp");
            eDeliveryDisplayNameMap.Add("S2020NHP"    , "New Hampshire Partnership");
            eDeliveryDisplayNameMap.Add("S2020NJCORP" , "New Jersey Corporation");
            eDeliveryDisplayNameMap.Add("S2020NJF"    , "New Jersey Fiduciary");
            eDeliveryDisplayNameMap.Add("S2020NJPART" , "New Jersey Partnership");
            eDeliveryDisplayNameMap.Add("S2020NJSCORP", "New Jersey S-Corporation");
            eDeliveryDisplayNameMap.Add("S2020NMC"    , "New Mexico Corporation");
            eDeliveryDisplayNameMap.Add("S2020NMP"    , "New Mexico Partnership");
            eDeliveryDisplayNameMap.Add("S2020NMS"    , "New Mexico S-Corporation");
            // The key must match the delivery map's key exactly. "S2020YCC3L" here pairs with
            // "wyccbpm" there, which gives the component-map entry "wyccbpm" to "New York City
            // Corporation".
            eDeliveryDisplayNameMap.Add("S2020YCC3L"  , "New York City Corporation");
            eDeliveryDisplayNameMap.Add("S2020YCS"    , "New York City S-Corporation");
            eDeliveryDisplayNameMap.Add("S2020NYCP204", "New York City Partnership");
            eDeliveryDisplayNameMap.Add("S2020NYCT3"  , "New York Corporation");
            eDeliveryDisplayNameMap.Add("S2020NYF"    , "New York Fiduciary");
            eDeliveryDisplayNameMap.Add("S2020NYP"    , "New York Partnership");
            eDeliveryDisplayNameMap.Add("S2020NYS"    , "New York S-Corporation");
            eDeliveryDisplayNameMap.Add("S2020NCC"    , "North Carolina Corporation");
            eDeliveryDisplayNameMap.Add("S2020NCP"    , "North Carolina Partnership");
            eDeliveryDisplayNameMap.Add("S2020NCS"    , "North Carolina S-Corporation");
            eDeliveryDisplayNameMap.Add("S2020OH120"  , "Ohio Corporation");
            eDeliveryDisplayNameMap.Add("S2020OH1120S", "Ohio S-Corp/Part");
            eDeliveryDisplayNameMap.Add("S2020OKC"    , "Oklahoma Corporation");
            eDeliveryDisplayNameMap.Add("S2020OKF"    , "Oklahoma Fiduciary");
            eDeliveryDisplayNameMap.Add("S2020OKP"    , "Oklahoma Partnership");
            eDeliveryDisplayNameMap.Add("S2020OKS"    , "Oklahoma S-Corporation");
            eDeliveryDisplayNameMap.Add("S2020ORC"    , "Oregon Corporation");
            eDeliveryDisplayNameMap.Add("S2020ORP"    , "Oregon Partnership");
            eDeliveryDisplayNameMap.Add("S2020ORS"    , "Oregon S-Corporation");
            eDeliveryDisplayNameMap.Add("S2020PA101"  , "Pennsylvania Corporation");
            eDeliveryDisplayNameMap.Add("S2020PAF"    , "Pennsylvania Fiduciary");
            eDeliveryDisplayNameMap.Add("S2020PA65"   , "Pennsylvania Partnership");
            eDeliveryDisplayNameMap.Add("S2020PA20S"  , "Pennsylvania S-Corporation");
            eDeliveryDisplayNameMap.Add("S2020RIC"    , "Rhode Island Corporation");
            eDeliveryDisplayNameMap.Add("S2020RIS"    , "Rhode Island S-Corporation");
            eDeliveryDisplayNameMap.Add("S2020SC1120" , "South Carolina Corporation");
            eDeliveryDisplayNameMap.Add("S2020SCP"    , "South Carolina Partnership");
            eDeliveryDisplayNameMap.Add("S2020SCS"    , "South Carolina S-Corporation");
            eDeliveryDisplayNameMap.Add("S2020TNO"    , "Tennessee Corp/S-Corp");
            eDeliveryDisplayNameMap.Add("S2020TXC"    , "Texas Corp/S-Corp/Part");
            eDeliveryDisplayNameMap.Add("S2020UTC"    , "Utah Corporation");
            eDeliveryDisplayNameMap.Add("S2020UTP"    , "Utah Partnership");
            eDeliveryDisplayNameMap.Add("S2020UTS"    , "Utah S-Corporation");
            eDeliveryDisplayNameMap.Add("S2020VAC"    , "Virginia Corporation");
            eDeliveryDisplayNameMap.Add("S2020VAF"    , "Virginia Fiduciary");
            eDeliveryDisplayNameMap.Add("S2020VAP"    , "Virginia Partnership");
            eDeliveryDisplayNameMap.Add("S2020VAS500S", "Virginia S-Corporation");
            eDeliveryDisplayNameMap.Add("S2020WIC"    , "Wisconsin Corporation");
            eDeliveryDisplayNameMap.Add("S2020WIF"    , "Wisconsin Fiduciary");
            eDeliveryDisplayNameMap.Add("S2020WIO"    , "Wisconsin Multi-state");
            eDeliveryDisplayNameMap.Add("S2020WIP"    , "Wisconsin Partnership");
            eDeliveryDisplayNameMap.Add("S2020WIS"    , "Wisconsin S-Corporation");

            // Individual States (includes federal)
            eDeliveryDisplayNameMap.Add("S2020ZAL"    , "Alabama");
            // These entries pair with the second group of the delivery map on equal keys, e.g.
            // "S2020ZCA" here and "wcaiper" there, giving "wcaiper" to "California".
            eDeliveryDisplayNameMap.Add("S2020ZAR"    , "Arkansas");
            eDeliveryDisplayNameMap.Add("S2020ZAZ"    , "Arizona");
            eDeliveryDisplayNameMap.Add("S2020ZCA"    , "California");
            eDeliveryDisplayNameMap.Add("S2020COI"    , "Colorado");
            eDeliveryDisplayNameMap.Add("S2020ZCT"    , "Connecticut");
            eDeliveryDisplayNameMap.Add("S2020ZDC"    , "District Of Columbia");
            eDeliveryDisplayNameMap.Add("S2020DEI"    , "Delaware");
            eDeliveryDisplayNameMap.Add("S2020ZFL"    , "Florida");
            eDeliveryDisplayNameMap.Add("S2020ZGA"    , "Georgia");
            eDeliveryDisplayNameMap.Add("S2020ZHI"    , "Hawaii");
            eDeliveryDisplayNameMap.Add("S2020IAI"    , "Iowa");
            eDeliveryDisplayNameMap.Add("S2020ZID"    , "Idaho");
            eDeliveryDisplayNameMap.Add("S2020ZIL"    , "Illinois");
            eDeliveryDisplayNameMap.Add("S2020ZIN"    , "Indiana");
            eDeliveryDisplayNameMap.Add("S2020ZKS"    , "Kansas");
            eDeliveryDisplayNameMap.Add("S2020ZKY"    , "Kentucky");
            eDeliveryDisplayNameMap.Add("S2020ZLA"    , "Louisiana");
            eDeliveryDisplayNameMap.Add("S2020ZMA"    , "Massachusetts");
            eDeliveryDisplayNameMap.Add("S2020ZMD"    , "Maryland");
            eDeliveryDisplayNameMap.Add("S2020ZME"    , "Maine");
            eDeliveryDisplayNameMap.Add("S2020ZMI"    , "Michigan");
            eDeliveryDisplayNameMap.Add("S2020ZMN"    , "Minnesota");
            eDeliveryDisplayNameMap.Add("S2020MOI"    , "Missouri");
            eDeliveryDisplayNameMap.Add("S2020MSI"    , "Mississippi");
            eDeliveryDisplayNameMap.Add("S2020ZMT"    , "Montana");
            eDeliveryDisplayNameMap.Add("S2020ZNC"    , "North Carolina");
            eDeliveryDisplayNameMap.Add("S2020ZND"    , "North Dakota");
            eDeliveryDisplayNameMap.Add("S2020ZNE"    , "Nebraska");
            eDeliveryDisplayNameMap.Add("S2020ZNH"    , "New Hampshire");
            eDeliveryDisplayNameMap.Add("S2020ZNJ"    , "New Jersey");
            eDeliveryDisplayNameMap.Add("S2020ZNM"    , "New Mexico");
            eDeliveryDisplayNameMap.Add("S2020ZNY"    , "New York");
            eDeliveryDisplayNameMap.Add("S2020OHI"    , "Ohio");
            eDeliveryDisplayNameMap.Add("S2020ZOK"    , "Oklahoma");
            eDeliveryDisplayNameMap.Add("S2020ZOR"    , "Oregon");
            eDeliveryDisplayNameMap.Add("S2020ZPA"    , "Pennsylvania");
            eDeliveryDisplayNameMap.Add("S2020ZRI"    , "Rhode Island");
            eDeliveryDisplayNameMap.Add("S2020ZSC"    , "South Carolina");
            eDeliveryDisplayNameMap.Add("S2020ZTN"    , "Tennessee");
            eDeliveryDisplayNameMap.Add("S2020ZUT"    , "Utah");
            eDeliveryDisplayNameMap.Add("S2020ZVA"    , "Virginia");
            eDeliveryDisplayNameMap.Add("S2020ZVT"    , "Vermont");
            eDeliveryDisplayNameMap.Add("S2020ZWI"    , "Wisconsin");
            // This is the last display entry. A delivery-map key missing from this table gets no
            // component-map entry, and TryGetDisplayName on it returns false.
            eDeliveryDisplayNameMap.Add("S2020ZWV"    , "West Virginia");
        }
    }
}
