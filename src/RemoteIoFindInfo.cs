//----------------------------------------------------------------------------
//  File Name:
//    RemoteIoFindInfo.cs
// 
//  Purpose:
//    Holds information about a IO resource that was 
//    found using IoFind.
// 
//----------------------------------------------------------------------------


namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// This class describes one IO resource that has been
    /// found using IoFind.
    /// </summary>
    public class RemoteIoFindInfo
    {
        #region Fields

        /// <summary>Raw sicl name of the resource on the server.</summary>
        private string m_remoteSiclName;

        /// <summary>Resource name that uses the hostname to identify the server,</summary>
        private string m_visaAddressWithHostName;

        /// <summary>Resource name that uses the ip address to identify the server,</summary>
        private string m_visaAddressWithIpAddress;

        /// <summary>Holds the hostname and/or ipaddress information for the This server.</summary>
        private IPAddressEX m_ipAddressEx = IPAddressEX.ParseIpAddress("0.0.0.0");

        #endregion

        #region Constructors & Finalizer

        /// <summary>
        /// Create a new RemoteIoFindInfo which is a class that
        /// describes one IO Resource.
        /// </summary>
        internal RemoteIoFindInfo()
        {
        }
        #endregion

        #region Public and internal Property Accessors

        /// <summary>
        /// Indicates if the Hostname has been set.
        /// </summary>
        internal bool HaveHostName
        {
            get { return m_ipAddressEx.IsValidHostname; }
        }

        /// <summary>
        /// Holds the hostname and/or ipaddress information for the This server.
        /// </summary>
        public IPAddressEX IpAddressEx
        {
            get { return m_ipAddressEx; }
            // HostName, IpAddress and HaveHostName all read through this object, so replacing it
            // changes all three at once.
            set { m_ipAddressEx = value; }
        }

        /// <summary>
        /// Returns the hostname, derived from IpAddressEx.
        /// </summary>
        public string HostName
        {
            get { return m_ipAddressEx.Hostname; }
        }

        /// <summary>
        /// Returns the ip address, derived from IpAddressEx.
        /// </summary>
        public string IpAddress
        {
            get { return m_ipAddressEx.IpAddressString; }
        }

        /// <summary>
        /// The raw sicl name of the resource on the server.
        /// </summary>
        public string RemoteSiclName
        {
            get { return m_remoteSiclName; }
            set { m_remoteSiclName = value; }
        }

        /// <summary>
        /// The visa address string that uses the hostname.
        /// </summary>
        public string VisaAddressWithHostName
        {
            get
            {
                if (m_visaAddressWithHostName == null || m_visaAddressWithHostName == string.Empty)
                {
                    // The hostname form is built from the stored IP-address form, so that form
                    // should be set first; if both are empty there is nothing to convert from.
                    IocInstrumentTcpip instr = new IocInstrumentTcpip();
                    instr.VisaAddress = m_visaAddressWithIpAddress;
                    // The lookup must run before AddressType is switched, otherwise the rebuilt
                    // address has no hostname to use.
                    instr.IpAddressEx.LookupHostname();
                    instr.AddressType = IPAddressEX.AddressTypeEnum.AddressType_HostName;
                    // The result is cached, so the server lookup runs only on the first read while
                    // the field stays empty.
                    m_visaAddressWithHostName = instr.VisaAddress;
                }
                return m_visaAddressWithHostName;
            }
            set
            {
                m_visaAddressWithHostName = value;
            }
        }

        /// <summary>
        /// The visa address string that uses the ip address.
        /// </summary>
        public string VisaAddressWithIpAddress
        {
            get
            {
                if (m_visaAddressWithIpAddress == null || m_visaAddressWithIpAddress == string.Empty)
                {
                    // Mirror of the hostname getter: the IP form is derived from the stored
                    // hostname form by a lookup of the server.
                    IocInstrumentTcpip instr = new IocInstrumentTcpip();
                    instr.VisaAddress = m_visaAddressWithHostName;
                    // Only an IPv4 address is looked up here.
                    instr.IpAddressEx.LookupIpAddressV4();
                    instr.AddressType = IPAddressEX.AddressTypeEnum.AddressType_IpAddress;
                    // Cached so later reads skip the lookup; setting an empty string forces it
                    // again on the next read.
                    m_visaAddressWithIpAddress = instr.VisaAddress;
                }
                return m_visaAddressWithIpAddress;
            }
            set
            {
                m_visaAddressWithIpAddress = value;
            }
        }
        #endregion
    }
}
