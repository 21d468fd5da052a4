using System;
using System.Windows.Forms;

using Agilent.TMFramework.Connectivity.ApplicationUtilities;
using Agilent.TMFramework.Connectivity.LanServerDiscovery;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Defines unique element
    /// </summary>
    public class IocInstrumentTcpip : IocInstrument
    {
        #region Private Constants

        private static IPAddressEX mIpAddressExDefault =
            IPAddressEX.ParseIpAddress("0.0.0.0");
        #endregion

        #region Public Constants
        /// <summary>
        /// Socket port minimum
        /// </summary>
        public const int sPortNumberMin = 0;
        /// <summary>
        /// Socket port maximum
        /// </summary>
        public const int sPortNumberMax = 65535;
        /// <summary>
        ///  No port number is set
        /// </summary>
        public const int sPortNumberNone = -1;
        /// <summary>
        /// Default name of the default lan device on instrument
        /// </summary>
        public const string sDefaultLanDeviceName = "inst0";
        /// <summary>
        /// Default ip address string of a LAN host
        /// </summary>
        public const string sDefaultIPAddress = "0.0.0.0";
        #endregion

        #region Private Member Variables
        /// <summary>
        /// lan device access class
        /// </summary>
        private enum ForceRsrcClass
        {
            /// <summary>
            /// passthrough - doesnt force the address
            /// </summary>
            NONE = 0,
            /// <summary>
            /// Forces the address formatted as a socket
            /// </summary>
            SOCKET = 1,
            /// <summary>
            /// Forces the address formatted as an INS
            /// </summary>
            INSTR = 2
        }
        private ForceRsrcClass m_forceRsrcClass;

        private string m_lanDeviceName = sDefaultLanDeviceName;
        private int m_portNumber = sPortNumberNone;
        private bool m_isSocket;
        private IPAddressEX mIpAddressEx = new IPAddressEX(mIpAddressExDefault);
        private IPAddressEX mOldIpAddressEx = new IPAddressEX(mIpAddressExDefault);
        private string m_idnMethod = string.Empty;
        #endregion

        #region Constructors

        /// <summary>
        /// Default ctor
        /// </summary>
        public IocInstrumentTcpip()
        {
            DeviceDefined = true;
            mIpAddressEx.Hostname = LanDiscovery.HostNameDefault;
            mIpAddressEx.AddressType = IPAddressEX.AddressTypeEnum.Hostname;
            AutoIdentifyEnabled = true;
            IdentificationMethodIsWeb = true;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// IP address type (AutoDetect, IPAddress, Hostname)
        /// </summary>
        public IPAddressEX.AddressTypeEnum AddressType
        {
            get
            {
                return mIpAddressEx.AddressType;
            }
            set
            {
                // Addresses are rebuilt only when the type actually changes.
                if (mIpAddressEx.AddressType != value)
                {
                    mIpAddressEx.AddressType = value;
                    UpdateVisaSiclAddresses();
                }
            }
        }

        /// <summary>
        /// hostname
        /// </summary>
        public override string HostName
        {
            get
            {
                return mIpAddressEx.Hostname;
            }
            set
            {
                try
                {
                    // A null value is ignored. An out-of-range hostname is logged, and the address
                    // is left as IPAddressEX left it.
                    if (value != null)
                    {
                        mIpAddressEx.Hostname = value;
                        UpdateVisaSiclAddresses();
                    }
                }
                catch (ArgumentOutOfRangeException e)
                {
                    string errmsg = string.Format("Instrument hostname was invalid: {0}\n{1}", value, e.Message);
                    IoLog.Error(errmsg, "IocInstrumentTcpip:Hostname");
                }
            }
        }


        /// <summary>
        /// LAN/Hostname for this instruments
        /// </summary>
        public string LanName
        {
            get
            {
                return mIpAddressEx.LanName;
            }
        }

        /// <summary>
        /// ip address for this instrument
        /// </summary>
        public string IpAddressString
        {
            get
            {
                return mIpAddressEx.IpAddressString;
            }
            set
            {
                System.Net.IPAddress ip = null;
                if (!string.IsNullOrEmpty(value))
                {
                    try
                    {
                        ip = System.Net.IPAddress.Parse(value);
                        if (ip != null)
                        {
                            mIpAddressEx.IpAddress = ip;
                            UpdateVisaSiclAddresses();
                        }
                    }
                    catch (Exception e)
                    {
                        // This parsed value is never stored, so an invalid string leaves the
                        // current IP address unchanged. Null or empty input is also ignored.
                        ip = System.Net.IPAddress.Parse(sDefaultIPAddress);
                        IoLog.Error(string.Format("Instrument IP Address was invalid: {0}\n{1}", value, e.Message),
                            "IocInstrumentTcpip:IpAddressString");
                    }
                }
            }
        }

        /// <summary>
        /// ip address information includes ipaddress.hostname
        /// null turns it off and defaults this address
        /// </summary>
        public IPAddressEX IpAddressEx
        {
            get
            {
                return mIpAddressEx;
            }
            set
            {
                // A null value is accepted here, and the update below replaces it with a fixed
                // placeholder address.
                mIpAddressEx = value;
                UpdateVisaSiclAddresses();
            }
        }
        /// <summary>
        /// lan device name or empty if it's a socket
        /// </summary>
        public string LanDeviceName
        {
            get
            {
                string lanDevice = m_lanDeviceName;
                if (m_isSocket)
                {
                    lanDevice = string.Empty;
                }
                return lanDevice;
            }
            set
            {
                // Setting the device name forces the INSTR class, so the following update clears
                // the socket flag.
                m_forceRsrcClass = ForceRsrcClass.INSTR;
                m_lanDeviceName = value;
                UpdateVisaSiclAddresses();
            }
        }

        /// <summary>
        /// port number if it's a socket or -1 if it's lan
        /// </summary>
        public int PortNumber
        {
            get
            {
                int port = sPortNumberNone;
                if (m_isSocket)
                {
                    port = m_portNumber;
                }
                return port;
            }
            set
            {
                // Setting a port forces the SOCKET class. The stored port is kept even when the
                // instrument later becomes INSTR, but the getter then reports -1.
                m_forceRsrcClass = ForceRsrcClass.SOCKET;
                m_portNumber = value;
                UpdateVisaSiclAddresses();
            }
        }

        /// <summary>
        /// true if if this is a socket connection
        /// </summary>
        public bool IsSocket
        {
            get { return m_isSocket; }
            set
            {
                m_isSocket = value;
                if (m_isSocket)
                {
                    m_forceRsrcClass = ForceRsrcClass.SOCKET;
                }
                else
                {
                    m_forceRsrcClass = ForceRsrcClass.INSTR;
                }
                UpdateVisaSiclAddresses();
            }
        }

        /// <summary>
        /// True if the connection is hislip
        /// It is determined by checking for a lanDevice starting with "hislip".
        /// </summary>
        public bool IsHislip
        {
            get
            {
                bool isHislip = m_lanDeviceName.ToLower().StartsWith("hislip");
                return isHislip;
            }
        }

        /// <summary>
        /// True if the connection is an instr connection
        /// </summary>
        public bool IsInstr
        {
            get
            {
                return !IsHislip && !IsSocket;
            }
        }

        /// <summary>
        /// Gets/Sets the mac address
        /// </summary>
        public byte[] MacAddress
        {
            get
            {
                return mIpAddressEx.MacAddress;
            }
            set
            {
                // This snapshots the current address before the new MAC is applied, so
                // HasMacAddressChanged compares against the value just replaced.
                mOldIpAddressEx = new IPAddressEX(mIpAddressEx);
                mOldIpAddressEx.MacAddress = mIpAddressEx.MacAddress;
                mIpAddressEx.MacAddress = value;
            }
        }

        /// <summary>
        /// Gets/Sets the mac address string with this format: ab:ab:ab:ab:ab:ab
        /// </summary>
        public string MacAddressString
        {
            get
            {
                return mIpAddressEx.MacAddressString;
            }
            set
            {
                MacAddress = IPAddressEX.GetMacAddressArray(value);
            }
        }
        /// <summary>
        /// True if the mac address has changed since the last update.
        /// </summary>
        public bool HasMacAddressChanged
        {
            get
            {
                // This uses == on byte arrays, which is reference equality. Any assignment of a
                // new array counts as a change, even if the bytes are the same.
                return !(mOldIpAddressEx.MacAddress == mIpAddressEx.MacAddress);
            }
        }

        /// <summary>
        /// True if the this MAC address is known (non zero)
        /// </summary>
        public bool IsMacAddressKnown
        {
            get
            {
                bool macIsKnown = false;
                byte[] macArray = mIpAddressEx.MacAddress;
                // An all-zero MAC array means the MAC is unknown. An empty array also yields
                // false.
                foreach (byte bt in macArray)
                {
                    if (bt != 0)
                    {
                        macIsKnown = true;
                        break;
                    }
                }
                return macIsKnown;
            }
        }

        /// <summary>
        /// Gets/Sets the identification method used for a LAN instrument
        /// </summary>
        public string IdnIdentificationMethod
        {
            get
            {
                return m_idnMethod;
            }
            set
            {
                m_idnMethod = value;

                // Only the exact lowercase "idn" turns alternate identification off. Any other
                // value, including empty, turns it on.
                if (value == "idn")
                {
                    UseAlternateIdentification = false;
                }
                else
                {
                    UseAlternateIdentification = true;
                }
            }
        }

        /// <summary>
        /// True if the idn protocol was used to determine this instrument
        /// </summary>
        public bool IdentificationMethodIsIdn
        {
            get
            {
                return (this.IdnIdentificationMethod == "idn");
            }
            set
            {
                if (value == true)
                {
                    this.IdnIdentificationMethod = "idn";
                }
                else
                {
                    this.IdnIdentificationMethod = string.Empty;
                }
            }
        }

        /// <summary>
        /// True if the web protocol was used to determine this instrument
        /// </summary>
        public bool IdentificationMethodIsWeb
        {
            get
            {
                // Web is reported for any method other than "idn", including empty, "mdns" and
                // "lxiXml".
                return !IdentificationMethodIsIdn;
            }
            set
            {
                if (value == true)
                {
                    this.IdnIdentificationMethod = "any web";
                }
                else
                {
                    this.IdnIdentificationMethod = string.Empty;
                }
            }
        }

        /// <summary>
        /// True if the mdns protocol was used to determine this instrument
        /// </summary>
        public bool IdentificationMethodIsMdns
        {
            get
            {
                return (this.IdnIdentificationMethod == "mdns");
            }
            set
            {
                if (value == true)
                {
                    this.IdnIdentificationMethod = "mdns";
                }
                else
                {
                    // Clearing mdns or LxiXml falls back to the web method and does not clear it.
                    // Clearing web or idn instead sets the method to empty.
                    this.IdentificationMethodIsWeb = true;
                }
            }
        }

        /// <summary>
        /// True if the Lxi XML protocol was used to determine this instrument
        /// </summary>
        public bool IdentificationMethodIsLxiXml
        {
            get
            {
                return (this.IdnIdentificationMethod == "lxiXml");
            }
            set
            {
                if (value == true)
                {
                    this.IdnIdentificationMethod = "lxiXml";
                }
                else
                {
                    this.IdentificationMethodIsWeb = true;
                }
            }
        }

        /// <summary>
        /// determines if the device was defined or not (hostname exists)
        /// </summary>
        public override bool DeviceDefined
        {
            set
            {
                if (value == false)
                {
                    IoLog.Message("DeviceDefined cannot be set false. It has been forced to true.",
                        "IocInstrumentTcpip");
                }
                // The value is always forced to true. A false value is only logged.
                base.DeviceDefined = true;
            }
        }

        /// <summary>
        /// The verified status for this TCPIP attribute
        /// </summary>
        public override IocElementVerifiedSubState VerifiedState
        {
            get
            {
                return base.VerifiedState;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns a string with the semantic name for this element. 
        /// </summary>
        public override string DisplayName
        {
            get
            {
                string protocol = string.Empty;
                if (IsHislip)
                {
                    protocol = ResMgr.GetString("InstrumentTcpip_HislipProtocol");
                }
                else if (IsSocket)
                {
                    protocol = ResMgr.GetString("InstrumentTcpip_SocketProtocol");
                }
                else
                {
                    protocol = LanName;
                }
                return FormatDisplayName(base.FriendlyName, protocol);
            }
        }

        /// <summary>
        /// unique tree view key
        /// </summary>
        public override string TreeViewKey
        {
            get
            {
                // The key is the IP address when it is valid, otherwise the upper-cased LAN name,
                // so the same host differing only in case maps to one key.
                if (IpAddressEx.IsValidIpAddress)
                {
                    return IpAddressString;
                }
                else
                {
                    return LanName.ToUpper();
                }
            }
        }

        #endregion

        #region Overloaded functions
        /// <summary>
        /// gets a default alias base for this element in the configuration
        /// </summary>
        /// <returns>default alias base from the resources</returns>
        public override string GetDefaultAliasBase()
        {
            return ResMgr.GetString("InstrumentTcpip_DefaultAliasBase");
        }


        /*******************************************************************************
        * Function Name  : IsIdentical
        * Description    : virtual function 
        *				   Determines if this element is exactly the same as the one passed in.
        * Preconditions  : None
        * Postconditions : None
        * Return Values  : Returns true if they are identical.
        *******************************************************************************/
        public override bool IsIdentical(IocElement element)
        {
            bool identicalClass = base.IsIdentical(element);
            bool isIdentical = false;

            // This requires the exact runtime type, so a subclass instance never compares
            // identical to this class.
            if (element.GetType() == this.GetType())
            {
                IocInstrumentTcpip localElement = (IocInstrumentTcpip)element;
                // This includes the previous-MAC snapshot, so two elements with the same current
                // settings but a different MAC history compare as not identical.
                isIdentical = ((this.m_lanDeviceName == localElement.m_lanDeviceName) &&
                               (this.m_portNumber == localElement.m_portNumber) &&
                               (this.m_isSocket == localElement.m_isSocket) &&
                               (this.m_forceRsrcClass == localElement.m_forceRsrcClass) &&
                               (this.mOldIpAddressEx == localElement.mOldIpAddressEx) &&
                               (this.mIpAddressEx == localElement.mIpAddressEx) &&
                               (this.m_idnMethod == localElement.m_idnMethod));
            }
            return identicalClass && isIdentical;
        }


        /*******************************************************************************
        * Function Name  : IsEquivalent
        * Description    : virtual function 
        *				   Determines if this element is the same type as the one passed in.
        * Preconditions  : None
        * Postconditions : None
        * Return Values  : Returns true if they are of the same type
        *******************************************************************************/
        public override bool IsEquivalent(IocElement element)
        {
            bool identicalClass = base.IsEquivalent(element);
            bool isIdentical = false;

            // don't bother if the base class isn't the same.
            if (identicalClass)
            {
                isIdentical = true;
            }
            return isIdentical;
        }


        /*******************************************************************************
        * Function Name  : MakeCopy()
        * Description    : 
        * Preconditions  : None
        * Postconditions : None
        * Return Values  : returns the copy
        *******************************************************************************/
        public override IocElement MakeCopy()
        {
            // The constructor's defaults are all overwritten by CopyData. The copy gets its own
            // IPAddressEX instances, not shared ones.
            IocInstrumentTcpip newElement = new IocInstrumentTcpip();
            CopyData(newElement);
            return newElement;
        }

        /*******************************************************************************
        * Function Name  : MergeElement(IocElement element)
        * Description    : merge this element with the incoming element
        * Preconditions  : None
        * Postconditions : None
        * Return Values  : returns void
        *******************************************************************************/
        public override void MergeElement(IocElement element)
        {
            base.MergeElement(element);

            IocInstrumentTcpip incoming = element as IocInstrumentTcpip;
            if (incoming == null)
            {
                return;
            }

            // if there is a parent that is disabled then be sure to not
            // change this elements definition which is really the parents.
            if (!ParentIsDisabled)
            {
                if (incoming.IsMacAddressKnown)
                {
                    MacAddress = incoming.MacAddress;
                }
                if (incoming.IdnAlternateAvailable)
                {
                    IdnAlternate = incoming.IdnAlternate;
                }
                // Fields still at their defaults take the incoming values. Explicit local settings
                // always win.
                if (m_lanDeviceName == sDefaultLanDeviceName)
                {
                    m_lanDeviceName = incoming.m_lanDeviceName;
                }
                if (m_portNumber == sPortNumberNone)
                {
                    m_portNumber = incoming.m_portNumber;
                }

                if (m_forceRsrcClass == ForceRsrcClass.NONE)
                {
                    m_forceRsrcClass = incoming.m_forceRsrcClass;
                }
                if (mIpAddressEx == mIpAddressExDefault)
                {
                    mIpAddressEx = incoming.mIpAddressEx;
                }
                if (m_idnMethod.Length == 0)
                {
                    m_idnMethod = incoming.m_idnMethod;
                }
                // The socket flag is OR-ed in, so a merge can turn socket on but never turn it
                // off.
                m_isSocket |= incoming.m_isSocket;
            }
        }


        /// <summary>
        /// Creates a default GUI dialog for editing this element that can be
        /// used by all applications that don't want to create their own.
        /// </summary>
        /// <param name="model">The model containing this element.</param>
        /// <param name="services">References to services provided by the application.</param>
        /// <returns> the view</returns>

        public override IocElementPropertiesView CreateDefaultPropertiesView(IocModel model,
            ApplicationServices services)
        {
            IocInstrumentTcpipPropertiesView view = new IocInstrumentTcpipPropertiesView(this,
                model, services);
            // The view is created hidden, and the caller decides when to show it.
            view.Hide();
            return view;
        }

        /// <summary>
        /// Creates a default GUI dialog for editing this element that can be
        /// used by all applications that don't want to create their own.
        /// </summary>
        /// <param name="model">The model containing this element.</param>
        /// <param name="services">References to services provided by the application.</param>
        public override IocElementPropertiesDialog CreateDefaultPropertiesDialog(IocModel model,
            ApplicationServices services)
        {
            IocInstrumentTcpipPropertiesDialog diag = new IocInstrumentTcpipPropertiesDialog(this,
                model, services);
            diag.Hide();
            // The dialog is filled from this element after it is created and hidden, before it is
            // returned.
            diag.UpdatePropertiesDialog();
            return diag;
        }
        /// <summary>
        /// Re-Evaluates the ipaddressex, visa and sicl addresses for this instrument
        /// </summary>
        public void RefreshVisaSiclAddresses()
        {
            UpdateVisaSiclAddresses();
        }

        /*******************************************************************************
        * Function Name  : UpdateVisaSiclAddressForSocket
        * Description    : updates the visa and sicl addreses using the updated parameters.
        * Preconditions  :
        * Postconditions :
        * Return Values  : Returns void
        *******************************************************************************/
        public void UpdateVisaSiclAddressForSocket(int portNumber, string hostOrIp)
        {
            // The host is parsed before the class and port are forced, so the single update below
            // builds the SOCKET address from consistent state.
            mIpAddressEx = IPAddressEX.ParseIPAddressOrHostname(hostOrIp);
            m_forceRsrcClass = ForceRsrcClass.SOCKET;
            m_isSocket = true;
            m_portNumber = portNumber;
            UpdateVisaSiclAddresses();
        }

        /*******************************************************************************
        * Function Name  : UpdateVisaSiclAddressForRemote
        * Description    : updates the visa and sicl addreses using the updated parameters.
        * Preconditions  :
        * Postconditions :
        * Return Values  : Returns void
        *******************************************************************************/
        public void UpdateVisaSiclAddressForRemote(string remoteName, string hostOrIp)
        {
            mIpAddressEx = IPAddressEX.ParseIPAddressOrHostname(hostOrIp);
            m_forceRsrcClass = ForceRsrcClass.INSTR;
            m_isSocket = false;
            m_lanDeviceName = remoteName;
            UpdateVisaSiclAddresses();
        }

        /// <summary>
        /// dump the string for debugging purposes
        /// </summary>
        /// <returns>System.String</returns>
        public override string DumpString()
        {
            string buffer = base.DumpString();
            buffer +=
                "\nIocInstrumentTcpip:\n" +
                "   HostName = " + HostName + "\n" +
                "   LanDeviceName = " + LanDeviceName + "\n" +
                "   PortNumber = " + PortNumber.ToString() + "\n" +
                "   IsSocket = " + IsSocket.ToString();
            return buffer;
        }

        #endregion

        #region Protected methods
        /// <summary>
        /// Updates all addresses
        /// </summary>
        protected override void UpdateVisaSiclAddresses()
        {
            // The forced resource class decides the socket flag on every update. NONE and INSTR
            // both clear it, so setting m_isSocket directly without also setting m_forceRsrcClass
            // is undone here.
            switch (m_forceRsrcClass)
            {
                case ForceRsrcClass.SOCKET:
                    m_isSocket = true;
                    break;
                default:
                    m_isSocket = false;
                    break;
            }

            if (mIpAddressEx == null)
            {
                mIpAddressEx = IPAddressEX.ParseIpAddress(sDefaultIPAddress);
            }
            string address;
            // AutoDetect is resolved on the first update into Hostname or IpAddress and stored
            // back. Later updates follow the explicit-type branch.
            if (mIpAddressEx.AddressType == IPAddressEX.AddressTypeEnum.AutoDetect)
            {
                // if it is both a hostname and an ip address - give priority to the hostname
                // because VISA needs the non default domain included for symantec firewall to work.
                if (mIpAddressEx.IsValidHostname && (mIpAddressEx.Hostname != mIpAddressEx.IpAddressString))
                {
                    mIpAddressEx.AddressType = IPAddressEX.AddressTypeEnum.Hostname;
                    address = mIpAddressEx.Hostname;
                }
                else
                {
                    mIpAddressEx.AddressType = IPAddressEX.AddressTypeEnum.IpAddress;
                    address = mIpAddressEx.IpAddressString;
                }
            }
            else
            {
                // This relies on the enum order, where any type after IpAddress counts as
                // hostname-based. It uses the hostname only if that hostname is valid. Otherwise
                // it falls back to the IP address, and finally to the raw hostname even if that is
                // invalid.
                if ((mIpAddressEx.AddressType > IPAddressEX.AddressTypeEnum.IpAddress) && (mIpAddressEx.IsValidHostname))
                {
                    address = mIpAddressEx.Hostname;
                }
                else if (mIpAddressEx.IsValidIpAddress)
                {
                    address = mIpAddressEx.IpAddressString;
                }
                else
                {
                    address = mIpAddressEx.Hostname;
                }
            }

            m_siclAddress = string.Empty;
            if (m_isSocket)
            {
                // Example: with interface id "TCPIP0", host "myhost" and port 5025, this gives
                // "TCPIP0::myhost::5025::SOCKET".
                m_visaAddress = string.Format("{0}::{1}::{2}::SOCKET",
                    m_visaInterfaceId, address, m_portNumber);
                if (m_siclInterfaceId != null && m_siclInterfaceId != string.Empty)
                {
                    m_siclAddress = string.Format("{0},{1}[{2}]",
                        m_siclInterfaceId, m_portNumber, address);
                }
            }
            else
            {
                m_visaAddress = string.Format("{0}::{1}::{2}::INSTR",
                    m_visaInterfaceId, address, m_lanDeviceName);
            }

            // This block runs for non-socket instruments, and also for sockets when the socket
            // SICL form was skipped. The socket branch only fills the SICL address when the SICL
            // interface id is non-empty.
            if ((m_siclAddress == string.Empty) && (m_siclInterfaceId != string.Empty))
            {
                // Hislip follows the form lan[<ip_address>]:host{"::".<port]}
                // hislip6-12345-12345-HOST,port
                // Inst0,instr[<ip_address>]:inst0
                string hislipPrefix = "hislip";
                // A lan device name starting with "hislip" (any case) gets the HiSLIP SICL form. A
                // name like "hislip0,5000" splits into host "hislip0" and port "5000"; with no
                // comma, or a trailing comma, the whole name is the host and the port stays 4880.
                if (m_lanDeviceName.ToLower().StartsWith(hislipPrefix))
                {
                    string port = "4880";
                    string host = m_lanDeviceName;
                    int ndx = m_lanDeviceName.IndexOf(",");
                    if (ndx >= 0)
                    {
                        if (m_lanDeviceName.Length > (ndx + 1))
                        {
                            port = m_lanDeviceName.Substring(ndx + 1);
                            host = m_lanDeviceName.Substring(0, ndx);
                        }
                    }
                    m_siclAddress = string.Format("{0},{1};hislip[{2}]:{3}", m_siclInterfaceId, port, address, host);
                }
                else
                {
                    m_siclAddress = string.Format("{0}[{1}]:{2}", m_siclInterfaceId, address, m_lanDeviceName);
                }
            }


            // The base update runs last, so it sees the VISA and SICL strings just built here.
            base.UpdateVisaSiclAddresses();
        }

        /// <summary>
        /// This updates the VISA information our of the visa address string
        /// </summary>
        protected override void UpdateProperties()
        {
            VisaInfo visaInfo = new VisaInfo(m_visaAddress);

            // is this a socket

            if (visaInfo.ResourceClass == VisaResourceClass.SOCKET)
            {
                m_forceRsrcClass = ForceRsrcClass.SOCKET;
                m_isSocket = true;
                // A missing or non-numeric port parameter becomes sPortNumberNone (-1).
                m_portNumber = visaInfo.GetNumericParam(1, sPortNumberNone);
            }
            else if (visaInfo.ResourceClass == VisaResourceClass.INSTR)
            {
                m_forceRsrcClass = ForceRsrcClass.INSTR;
                m_lanDeviceName = visaInfo.GetStringParam(1, sDefaultLanDeviceName);
            }
            else
            {
                // For a resource class that is neither SOCKET nor INSTR, the forced class is
                // cleared, so the next address update treats the instrument as non-socket.
                m_forceRsrcClass = ForceRsrcClass.NONE;
                m_lanDeviceName = visaInfo.GetStringParam(1, sDefaultLanDeviceName);
            }

            // save the mac address
            IPAddressEX addressEx = mIpAddressEx;
            mIpAddressEx = IPAddressEX.ParseIPAddressOrHostname(
                visaInfo.GetStringParam(0, ""));
            if (mIpAddressEx != null)
            {
                mIpAddressEx.MacAddress = addressEx.MacAddress;
                mIpAddressEx.Protocol = addressEx.Protocol;
            }
            base.UpdateProperties();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Copies the internal local members to the element provided
        /// </summary>
        /// <param name="element">the element to copy the local ones to</param>
        protected void CopyData(IocInstrumentTcpip element)
        {
            base.CopyData(element);
            element.m_forceRsrcClass = m_forceRsrcClass;
            element.m_lanDeviceName = m_lanDeviceName;
            element.m_portNumber = m_portNumber;
            element.m_isSocket = m_isSocket;
            element.mIpAddressEx = new IPAddressEX(mIpAddressEx);
            element.mOldIpAddressEx = new IPAddressEX(mOldIpAddressEx);
            element.m_idnMethod = m_idnMethod;
        }


        #endregion

        /// <summary>
        /// Returns true if this is a lan instrument using inst0, socket, or hislip ending.
        /// </summary>
        public static bool IsLanInstr(IocInstrumentTcpip instr)
        {
            if (instr == null)
            {
                return false;
            }
            return IsLanInstr(instr.VisaAddress);
        }

        /// <summary>
        /// Returns true if this is a lan instrument using inst0, socket, or hislip ending.
        /// </summary>
        public static bool IsLanInstr(string visaAddress)
        {
            if (visaAddress == null)
            {
                return false;
            }
            // This is a substring match on the lower-cased address, so "::inst0", "::hislip..." or
            // "::socket" anywhere in the address counts, case-insensitively.
            string lanMatch = @"(::inst[0-9]+|::hislip|::socket)";
            string lowerAddr = visaAddress.ToLower();
            bool isLan = System.Text.RegularExpressions.Regex.IsMatch(lowerAddr, lanMatch);
            return isLan;
        }

        /// <summary>
        /// Validates strings to be
        ///		inst[0-9]* or
        ///		hislip[0-9]*
        ///		^[a-zA-Z][a-zA-Z0-9_.-]*,[0-9][0-9]*(,[0-9][0-9]?)?$
        ///		[][/:] - not allowed according to VISA doc.  These three chars
        ///		        are allowed for historical purposes and remain undocumented.
        /// </summary>
        public static bool ValidateRemoteName(string remoteName)
        {
            bool valid = false;
            // Names longer than 63 characters are rejected. An empty name is accepted. A null name
            // throws here.
            if (remoteName.Length > 63)
            {
                valid = false;
            }
            else if (remoteName.Length == 0)
            {
                valid = true;
            }
            else
            {
                string instrMatch = @"^(inst[0-9]+|hislip[0-9]*)$";
                string lanMatch = @"^[a-zA-Z][a-zA-Z0-9_.-]*,[0-9][0-9]*(,[0-9][0-9]?)?$";
                string simpleMatch = @"^[a-zA-Z][a-zA-Z0-9_.-]*$";
                // This accepts any name that starts with a letter and contains a bracketed part,
                // for example "gpib0[5]".
                string ipMatch = @"^[a-zA-Z].*\[.*\].*$";
                valid = System.Text.RegularExpressions.Regex.IsMatch(remoteName, instrMatch);
                if (!valid)
                {
                    valid = System.Text.RegularExpressions.Regex.IsMatch(remoteName, lanMatch);

                    if (!valid)
                    {
                        valid = System.Text.RegularExpressions.Regex.IsMatch(remoteName, ipMatch);
                    }

                    if (!valid)
                    {
                        // enhanced for mstest tests
                        valid = System.Text.RegularExpressions.Regex.IsMatch(remoteName, simpleMatch);
                    }
                }
            }

            return valid;
        }
    }
}
