// Stand-in for the patch types of the maker's installation library, which cannot be had here.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;

namespace Intuit.Ctg.Esd.Core.Specific.Installation
{
    /// <summary>
    /// A patch described by its applicability XML (the MsiPatch form: a PatchGUID attribute and
    /// TargetProductCode elements).
    /// </summary>
    public class MsiPatchMetaInfo
    {
        public MsiPatchMetaInfo(string xml, string fileName)
        {
            Xml = xml;
            Filename = fileName;
            TargetProductCodes = new List<string>();

            var document = new XmlDocument();
            document.LoadXml(xml);
            PatchCode = document.DocumentElement.GetAttribute("PatchGUID");
            foreach (XmlElement element in document.GetElementsByTagName("*"))
            {
                if (element.LocalName == "TargetProductCode")
                    TargetProductCodes.Add(element.InnerText.Trim());
                else if (element.LocalName == "Sequence")
                    Sequence = new Version(element.InnerText.Trim());
            }
            ProductCode = TargetProductCodes.Count > 0 ? TargetProductCodes[0] : string.Empty;
        }

        public string Xml { get; private set; }

        public string Filename { get; private set; }

        public string PatchCode { get; private set; }

        /// <summary>
        /// The first product the patch targets.
        /// </summary>
        public string ProductCode { get; private set; }

        internal List<string> TargetProductCodes { get; private set; }

        /// <summary>
        /// The patch's place in its family, null when the XML gives none.
        /// </summary>
        internal Version Sequence { get; private set; }
    }

    public enum MSIPATCHDATATYPE
    {
        PatchFile = 0,
        XmlPath = 1,
        XmlBlob = 2,
    }

    /// <summary>
    /// One entry of the array that MsiDeterminePatchSequence reads and fills.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct MsiPatchSequenceInfo
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string szPatchData;
        public MSIPATCHDATATYPE ePatchDataType;
        public int dwOrder;
        public uint uStatus;
    }
}
