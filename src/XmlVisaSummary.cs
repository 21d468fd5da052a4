/*
 * Builds a VisaSummary from recorded XML discovery data instead of live VISA calls. Each factory
 * loads the XML into an XmlVisaOpenDiscovery. PointAndDiscover then installs it as the provider
 * and runs the inherited DiscoverAndSummarize with no IocModel, so the same merge and
 * classification apply to the recorded data.
 */
using Ivi.ConfigServer.Interop;

namespace Agilent.TMFramework.Connectivity
{
    public class XmlVisaSummary : VisaSummary
    {
        public XmlVisaSummary()
        {
        }

        /// <summary>
        /// The model argument is not passed on; the data always comes from the fixed sample file
        /// path below.
        /// </summary>
        public static XmlVisaSummary CreateInstance(IocModel iocm)
        {
            string tmpFileName = @"c:\temp\sample_VisaOpenTestData.xml";
            return CreateInstanceFromFile(tmpFileName);
        }
        public static XmlVisaSummary CreateInstanceFromFile(string dataFileName)
        {
            ApplicationServices services = new ApplicationServices();
            XmlVisaOpenDiscovery xmlDiscovery = new XmlVisaOpenDiscovery(services);
            xmlDiscovery.DiscoverFromXmlFile(dataFileName);
            return PointAndDiscover(xmlDiscovery);
        }
        public static XmlVisaSummary CreateInstanceFromString(string xmlString)
        {
            ApplicationServices services = new ApplicationServices();
            XmlVisaOpenDiscovery xmlDiscovery = new XmlVisaOpenDiscovery(services);
            xmlDiscovery.DiscoverFromXmlString(xmlString);
            return PointAndDiscover(xmlDiscovery);
        }
        static XmlVisaSummary PointAndDiscover(XmlVisaOpenDiscovery xmlDiscovery)
        {
            XmlVisaSummary summary = new XmlVisaSummary();
            // The provider is assigned before DiscoverAndSummarize, because the base class reads
            // it right away.
            summary.m_visaOpenDiscoveryProvider = xmlDiscovery;
            summary.DiscoverAndSummarize(null);
            return summary;
        }
    }
}
