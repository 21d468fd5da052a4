/*
 * Holds VISA resource lists parsed from an XML document and returns them through the
 * VisaOpenDiscovery overrides instead of querying VISA. DiscoverFromXmlFile or
 * DiscoverFromXmlString must run first, and both feed Load. Load fills the main-VISA fields and
 * the two record arrays. MainVisaDiscovery and AgilentVisaDiscovery only return what the last load
 * stored. Before any load, both lists are empty and the main VISA reports version 0, id 0 and an
 * empty name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// A discovery that replays VISA resource lists read from XML instead of calling VISA. Format:
    /// <code>
    /// &lt;VisaOpenData&gt;
    ///   &lt;MainVisa ImplVersion="..." ManufacturerId="4086" ManufacturerName="..."&gt;
    ///     &lt;Resource Name="GPIB0::5::INSTR" ManufacturerId="4086" Exported="false"
    ///               ComputerStandardInterface="false" BoardNumber="-1" Idn="..."&gt;
    ///       &lt;Alias&gt;myDmm&lt;/Alias&gt;
    ///     &lt;/Resource&gt;
    ///   &lt;/MainVisa&gt;
    ///   &lt;AgVisa&gt; Resource elements as above &lt;/AgVisa&gt;
    /// &lt;/VisaOpenData&gt;
    /// </code>
    /// Every attribute but Name is optional; a main resource's ManufacturerId defaults to the main
    /// VISA's, an own-VISA resource's to VisaResource.AgManufacturerId. Numbers may be decimal or 0x hex.
    /// </summary>
    public class XmlVisaOpenDiscovery : VisaOpenDiscovery
    {
        VisaRecord[] m_mainRecords = new VisaRecord[0];
        VisaRecord[] m_agRecords = new VisaRecord[0];
        int m_implVersion;
        int m_manfId;
        string m_manfName = String.Empty;

        public XmlVisaOpenDiscovery(ApplicationServices services)
            : base(services)
        {
        }

        public void DiscoverFromXmlFile(string fileName)
        {
            Load(XDocument.Load(fileName));
        }

        public void DiscoverFromXmlString(string xml)
        {
            Load(XDocument.Parse(xml));
        }

        public override VisaRecord[] MainVisaDiscovery(out int implVersion, out int manfId, out string manfName)
        {
            implVersion = m_implVersion;
            manfId = m_manfId;
            manfName = m_manfName;
            return m_mainRecords;
        }

        /// <summary>
        /// The model argument is not used; this returns the array stored by the last load.
        /// </summary>
        public override VisaRecord[] AgilentVisaDiscovery(IocModel model)
        {
            return m_agRecords;
        }

        void Load(XDocument doc)
        {
            XElement main = doc.Root.Element("MainVisa");
            XElement ag = doc.Root.Element("AgVisa");
            // A section missing from the document leaves that section's fields as they were, so a
            // second load without MainVisa keeps the main values and records of the first.
            if (main != null)
            {
                m_implVersion = Number(main, "ImplVersion", 0);
                m_manfId = Number(main, "ManufacturerId", 0);
                m_manfName = (string)main.Attribute("ManufacturerName") ?? String.Empty;
                // Runs after m_manfId is set just above, so resources without their own
                // ManufacturerId inherit the main VISA's id; entries for which VisaResource.Parse
                // gives null are dropped.
                m_mainRecords = main.Elements("Resource").Select(e => Parse(e, m_manfId)).Where(r => r != null)
                    .Select(r => VisaRecord.CreateInstanceMain(r)).ToArray();
            }
            if (ag != null)
            {
                m_agRecords = ag.Elements("Resource").Select(e => Parse(e, VisaResource.AgManufacturerId)).Where(r => r != null)
                    .Select(r => VisaRecord.CreateInstanceAg(r)).ToArray();
            }
        }

        static VisaResource Parse(XElement e, int defaultManfId)
        {
            string name = (string)e.Attribute("Name");
            // An explicit ComputerStandardInterface attribute wins, otherwise IsComputerStandard
            // decides from the name; the cast accepts only XML boolean text and throws on anything
            // else.
            bool csi = e.Attribute("ComputerStandardInterface") != null
                ? (bool)e.Attribute("ComputerStandardInterface") : IsComputerStandard(name);
            // Missing attributes give Exported false, BoardNumber -1 and Idn empty; aliases are
            // the text of each Alias child, in document order.
            return VisaResource.Parse(name, Number(e, "ManufacturerId", defaultManfId),
                (bool?)e.Attribute("Exported") ?? false, csi, Number(e, "BoardNumber", -1),
                e.Elements("Alias").Select(a => a.Value).ToArray(), null, (string)e.Attribute("Idn") ?? String.Empty);
        }

        /// <summary>
        /// "0x0FF6" is read as hex and gives 4086, "4086" is read as decimal, and a missing or
        /// empty attribute gives defaultValue; other text throws. Because the throw happens partway
        /// through Load, fields assigned before it keep their new values.
        /// </summary>
        static int Number(XElement e, string attribute, int defaultValue)
        {
            string text = (string)e.Attribute(attribute);
            if (String.IsNullOrEmpty(text))
            {
                return defaultValue;
            }
            return text.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? Convert.ToInt32(text, 16) : Int32.Parse(text);
        }
    }
}
