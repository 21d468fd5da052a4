using System;
using System.Linq;
using System.Drawing;
using Agilent.TMFramework.Connectivity.ApplicationUtilities;


namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// IOC for LAN / TCIP interface.
    /// </summary>
    public class IocInterfaceTcpip : IocInterface
    {
        //
        // Protocol.
        //

        /// <summary>
        /// VXI-11 protocol selection.
        /// 
        /// Default - TMFramework will choose.
        /// Auto - VISA will choose.
        /// VXI11 - Use VXI11.
        /// SICL-LAN - Use SICL-LAN.
        /// </summary>
        public enum Protocol
        {
            /// <summary>
            /// IO engine (system) will determine an interface's configuration.
            /// 
            /// The IO engine's capabilities in this area may increase in the future,
            /// with little or no change to client programs.
            /// </summary>
            Default,
            /// <summary>
            /// VISA will determine an interface's configuration.
            /// 
            /// VISA determines the configuration for an interface at the time a VISA
            /// session is opened, and its determinations may change over time.
            /// Client programs using this setting will tend toward robust execution,
            /// at the cost of requiring additional time to establish VISA sessions.
            /// However, once a session is established, the time required to perform
            /// individual I/O transactions is not impacted, and, in particular, is
            /// comparable to the time required when VXI-11 or SICL-LAN settings are
            /// used.
            /// 
            /// Client programs using this setting will be more immune to update
            /// risks.
            /// </summary>
            Auto,
            /// <summary>
            /// Interface is configured to use VXI-11.
            /// </summary>
            Vxi11,
            /// <summary>
            /// Interface is configured to use SICL-LAN.
            /// </summary>
            SiclLan
        }

        //
        // Constructors.
        //

        /// <summary>
        /// Default constructor.
        /// </summary>
        public IocInterfaceTcpip()
        {
            // The interface type and capacity are fixed here rather than by field initializers;
            // every instance, including those made by MakeCopy, starts as TCPIP with the TCPIP
            // device capacity.
            VisaInterfaceType = VisaInterfaceType.TCPIP;
            DeviceCapacity = s_DeviceCapacityTcpip;
        }

        // LogErrors

        const bool s_LogErrors_InitialValue = true;

        /// <summary>
        /// Gets/Sets the LogErrors attribute.
        /// 
        ///  VISA attribute that controls whether a VISA session sets a system-level
        ///  error when the session experiences any errors.
        ///  
        ///  Normally, platform should set LogErrors to false, but documentation of
        ///  VISA attribute suggests LogErrors effects the behavior of the VISA
        ///  session globally
        /// </summary>
        public bool LogErrors
        {
            get { return m_LogErrors; }
            set { m_LogErrors = value; }
        }

        /// <summary>
        /// Fields start at their declared initial values. MergeElement relies on these same
        /// constants to tell which fields have not yet been set.
        /// </summary>
        private bool m_LogErrors = s_LogErrors_InitialValue;

        // ClientDeltaSeconds

        const int s_ClientDeltaSeconds_InitialValue = 25;

        /// <summary>
        ///  Gets/Sets the ClientDeltaSeconds attribute.
        ///  
        ///  See .VisaTmc.RecommendedClientDeltaSeconds.
        /// </summary>
        public int ClientDeltaSeconds
        {
            get { return m_ClientDeltaSeconds; }
            set { m_ClientDeltaSeconds = value; }
        }

        private int m_ClientDeltaSeconds = s_ClientDeltaSeconds_InitialValue;

        // LanInfinitySeconds

        const int s_LanInfinitySeconds_InitialValue = 120;

        /// <summary>
        /// Gets/Sets the LanInfinitySeconds attribute.
        /// 
        ///  VISA LAN attribute that returns the time, in seconds, considered to be
        ///  infinite. Infinite is defined as greater than 59,900 seconds.
        /// </summary>
        public int LanInfinitySeconds
        {
            get { return m_LanInfinitySeconds; }
            set { m_LanInfinitySeconds = value; }
        }

        private int m_LanInfinitySeconds = s_LanInfinitySeconds_InitialValue;

        // Slot
        // capacity 0..12

        const int s_Slot_InitialValue = 0;

        /// <summary>
        /// Gets/Sets the Slot attribute.
        /// 
        ///  Specifies the slot number of the controller, or the computer VXI
        ///  resource number.
        /// </summary>
        public int Slot
        {
            get { return m_Slot; }
            set { m_Slot = value; }
        }

        private int m_Slot = s_Slot_InitialValue;

        // BusAddress
        // capacity 0..12

        const int s_BusAddress_InitialValue = 0;

        /// <summary>
        /// Gets/Sets the BusAddress attribute.
        /// 
        ///  Specifies the bus address when used with a native VISA implementation.
        /// </summary>
        public int BusAddress
        {
            get { return m_BusAddress; }
            set { m_BusAddress = value; }
        }

        private int m_BusAddress = s_BusAddress_InitialValue;

        // Sigio

        const int s_Sigio_InitialValue = 0;

        /// <summary>
        /// Gets/Sets the Sigio attribute.
        /// 
        ///  Specifies whether VISA should install handlers to monitor
        ///  for SIGIO events used by the vendor library
        ///  
        ///  Agilent VISA SICL EXTENSION - Specifies whether VISA should install
        ///  handlers to monitor for SIGIO events used by the vendor library. Set this
        ///  attribute to <B>True >/B>to install SIGIO handlers, or set it to
        ///  <B>False>/B> to prevent the installation of sigio handlers. This attribute
        ///  is used to workaround incompatibilities with other libraries that use
        ///  their own SIGIO handlers. SIGIO handlers are always installed as
        ///  necessary when using NI VISA.
        ///  
        /// Agilent does not support this attribute.
        /// 
        /// True: Install sigio handlers.
        /// False: Don't install sigio handlers.
        /// 
        /// NI VISA always acts as though 'True' is specified.
        /// </summary>
        public int Sigio
        {
            get { return m_Sigio; }
            set { m_Sigio = value; }
        }

        private int m_Sigio = s_Sigio_InitialValue;

        //
        // LanProtocol.
        //

        /// <summary>
        /// Gets/Sets the LanProtocol attribute.
        /// 
        /// VXI-11 protocol selection.
        /// </summary>
        public Protocol LanProtocol
        {
            get { return m_LanProtocol; }
            set { m_LanProtocol = value; }
        }

        /// <summary>
        /// This constant is also what MergeElement compares against, so changing it changes which
        /// protocol values a merge may replace.
        /// </summary>
        const Protocol s_LanProtocol_InitialValue = Protocol.Auto;

        private Protocol m_LanProtocol = s_LanProtocol_InitialValue;

        //
        // ConnectTimeoutMs.
        //

        const int s_ConnectTimeoutMs_InitialValue = 5000;

        /// <summary>
        /// Gets/Sets connection timeout, in milliseconds.
        /// </summary>
        public int ConnectTimeoutMs
        {
            get { return m_ConnectTimeoutMs; }
            set { m_ConnectTimeoutMs = value; }
        }

        private int m_ConnectTimeoutMs = s_ConnectTimeoutMs_InitialValue;

        //
        // TcpPortmapRequest.
        //

        const bool s_TcpPortmapRequest_InitialValue = false;

        /// <summary>
        /// Sets whether TCP PMAP is to be used to connect to the remote instrument.
        /// </summary>
        public bool TcpPortmapRequest
        {
            get { return m_TcpPortmapRequest; }
            set { m_TcpPortmapRequest = value; }
        }

        private bool m_TcpPortmapRequest = s_TcpPortmapRequest_InitialValue;

        //
        // Instance members.
        //

        /// <summary>
        /// Determine whether the TMFramework recognizes this interface as a
        /// "standard computer interface" installed in the computer.
        /// </summary>
        public override bool ComputerStandardInterface
        {
            get
            {
                // The value is recomputed from VisaInterfaceId on every read, so anything assigned
                // through the setter is overwritten the next time the property is read. Only the
                // interface named exactly "TCPIP0" counts as standard; "TCPIP1" and other TCP/IP
                // interfaces do not.
                if (VisaInterfaceId == "TCPIP0")
                {
                    base.ComputerStandardInterface = true;
                }
                else
                {
                    base.ComputerStandardInterface = false;
                }

                return base.ComputerStandardInterface;
            }
            set
            {
                base.ComputerStandardInterface = value;
            }
        }

        /// <summary>
        /// Default friendly name.
        /// </summary>
        public override string DefaultFriendlyName
        {
            get
            {
                // Used as the display name when no friendly name has been assigned.
                return "LAN";
            }
        }

        /// <summary>
        /// Gets/Sets Visa-Interface capacity for managed TCP/IP addresses.
        /// </summary>
        private const int s_DeviceCapacityTcpip = 2147483647;

        //
        // Methods that override System.Object.
        //

        /// <summary>
        /// Determines whether one element is different from another for purposes of
        /// saving user data.
        /// </summary>
        public override bool IsIdentical(IocElement element)
        {
            // The base comparison is taken even when the element is not a TCPIP interface; in that
            // case result stays false and the method reports the elements as different.
            bool baseResult = base.IsIdentical(element);

            bool result = false;
            if (element is IocInterfaceTcpip)
            {
                IocInterfaceTcpip e = (IocInterfaceTcpip)element;
                // Every field copied in CopyData must appear here as well. Otherwise a change to
                // that field would not be detected when deciding whether user data needs saving.
                result = (m_LogErrors == e.m_LogErrors) &&
                    (m_ClientDeltaSeconds == e.m_ClientDeltaSeconds) &&
                    (m_LanInfinitySeconds == e.m_LanInfinitySeconds) &&
                    (m_Slot == e.m_Slot) &&
                    (m_BusAddress == e.m_BusAddress) &&
                    (m_Sigio == e.m_Sigio) &&
                    (m_LanProtocol == e.m_LanProtocol) &&
                    (m_ConnectTimeoutMs == e.m_ConnectTimeoutMs) &&
                    (m_TcpPortmapRequest == e.m_TcpPortmapRequest);
            }

            return baseResult && result;
        }

        /// <summary>
        /// Determines whether one element is equivalent to another, meaning
        /// functionally interchangeable.
        /// </summary>
        public override bool IsEquivalent(IocElement element)
        {
            // None of the TCPIP-specific settings take part in equivalence; two interfaces that
            // differ only in timeouts or protocol are treated as interchangeable.
            return base.IsEquivalent(element);
        }

        /// <summary>
        /// Makes a copy of an element.
        /// </summary>
        public override IocElement MakeCopy()
        {
            // Constructing a new object first gives the copy the TCPIP interface type and device
            // capacity; CopyData then overwrites every field that this class declares.
            IocInterfaceTcpip result = new IocInterfaceTcpip();
            CopyData(result);
            return result;
        }

        /// <summary>
        /// Merges one element into another.
        /// 
        /// This is used when reading a configuration file to interpret the values read.
        /// </summary>
        /// <param name="element"></param>
        public override void MergeElement(IocElement element)
        {
            base.MergeElement(element);

            if (element is IocInterfaceTcpip)
            {
                IocInterfaceTcpip e = (IocInterfaceTcpip)element;

                // Only merge in the property if this object has the default.

                if (m_ClientDeltaSeconds == s_ClientDeltaSeconds_InitialValue)
                {
                    m_ClientDeltaSeconds = e.m_ClientDeltaSeconds;
                }
                if (m_LanInfinitySeconds == s_LanInfinitySeconds_InitialValue)
                {
                    m_LanInfinitySeconds = e.m_LanInfinitySeconds;
                }
                if (m_Slot == s_Slot_InitialValue)
                {
                    m_Slot = e.m_Slot;
                }
                if (m_BusAddress == s_BusAddress_InitialValue)
                {
                    m_BusAddress = e.m_BusAddress;
                }
                if (m_Sigio == s_Sigio_InitialValue)
                {
                    m_Sigio = e.m_Sigio;
                }
                // Auto is the initial protocol, so only an Auto setting is replaced here. Default,
                // Vxi11 or SiclLan already on this object survive the merge.
                if (m_LanProtocol == s_LanProtocol_InitialValue)
                {
                    m_LanProtocol = e.m_LanProtocol;
                }
                if (m_ConnectTimeoutMs == s_ConnectTimeoutMs_InitialValue)
                {
                    m_ConnectTimeoutMs = e.m_ConnectTimeoutMs;
                }

                // Merge in boolean once it's set to true.
                m_TcpPortmapRequest |= e.m_TcpPortmapRequest;
                // TcpPortmapRequest merges by OR: once either side is true the result stays true.
                // LogErrors starts true, so it is only replaced while it still holds that default.
                if (m_LogErrors == s_LogErrors_InitialValue)
                {
                    m_LogErrors = e.m_LogErrors;
                }
            }
        }

        /// <summary>
        ///  NewInstrument
        /// 
        ///    On input, none.
        ///    
        ///    On output, none.
        ///    
        ///    Return Value
        ///       A new TCP instrument.
        /// </summary>
        public override IocInstrument NewInstrument()
        {
            IocInstrument NewDevice = new IocInstrumentTcpip();
            // InitializeNewDevice is expected to return the instrument it was given, so the cast
            // back to IocInstrument holds for the object created on the previous line.
            return (IocInstrument)InitializeNewDevice(NewDevice);
        }

        /// <summary>
        /// Creates default properties view.
        /// </summary>
        public override IocElementPropertiesView CreateDefaultPropertiesView(IocModel model, ApplicationServices services)
        {
            IocInterfacePropertiesView view =
                    new IocInterfaceTcpipPropertiesView(this, model, services);
            // The view is created hidden; the caller decides when to show it.
            view.Hide();
            return view;
        }

        /// <summary>
        /// Creates default properties dialog.
        /// </summary>
        public override IocElementPropertiesDialog CreateDefaultPropertiesDialog(IocModel model, ApplicationServices services)
        {
            IocInterfacePropertiesDialog dialog =
                    new IocInterfaceTcpipPropertiesDialog(this, model, services);
            // The dialog is hidden before being filled from this element's current settings, so it
            // opens only when the caller shows it.
            dialog.Hide();
            dialog.UpdatePropertiesDialog();
            return dialog;
        }

        /// <summary>
        /// Gets the icon corresponding to the display state.
        /// </summary>
        public override Icon GetIcon(IocElementDisplayState State)
        {
            // Every path through the switch assigns a resource, so an unlisted display state falls
            // back to the default icon instead of returning null.
            Icon result = null;
            switch (State)
            {
                case IocElementDisplayState.Disabled:
                    result = (System.Drawing.Icon)GetLocalResource(
                            "Icon_Interface_Tcpip_Disabled");
                    break;

                case IocElementDisplayState.New:
                    result = (System.Drawing.Icon)GetLocalResource(
                            "Icon_Interface_Tcpip_New");
                    break;

                case IocElementDisplayState.Verified:
                    result = (System.Drawing.Icon)GetLocalResource(
                            "Icon_Interface_Tcpip_Verified");
                    break;

                case IocElementDisplayState.Unknown:
                    result = (System.Drawing.Icon)GetLocalResource(
                            "Icon_Interface_Tcpip_Unknown");
                    break;

                case IocElementDisplayState.Failed:
                    result = (System.Drawing.Icon)GetLocalResource(
                            "Icon_Interface_Tcpip_Failed");
                    break;

                case IocElementDisplayState.Warning:
                    result = (System.Drawing.Icon)GetLocalResource(
                            "Icon_Interface_Tcpip_Warning");
                    break;

                default:
                    result = (System.Drawing.Icon)GetLocalResource(
                            "Icon_Interface_Tcpip_Default");
                    break;
            }

            return result;
        }

        /// <summary>
        /// Gets the icon for the "shared" display state.
        /// </summary>
        public override Icon GetIconWithSharedDecoration(IocElementDisplayState State)
        {
            // Resource names here are the plain state names followed by "_Shared"; adding a state
            // means adding both resources.
            Icon result = null;
            switch (State)
            {
                case IocElementDisplayState.Disabled:
                    result = (System.Drawing.Icon)GetLocalResource(
                            "Icon_Interface_Tcpip_Disabled_Shared");
                    break;

                case IocElementDisplayState.New:
                    result = (System.Drawing.Icon)GetLocalResource(
                            "Icon_Interface_Tcpip_New_Shared");
                    break;

                case IocElementDisplayState.Verified:
                    result = (System.Drawing.Icon)GetLocalResource(
                            "Icon_Interface_Tcpip_Verified_Shared");
                    break;

                case IocElementDisplayState.Unknown:
                    result = (System.Drawing.Icon)GetLocalResource(
                            "Icon_Interface_Tcpip_Unknown_Shared");
                    break;

                case IocElementDisplayState.Failed:
                    result = (System.Drawing.Icon)GetLocalResource(
                            "Icon_Interface_Tcpip_Failed_Shared");
                    break;

                case IocElementDisplayState.Warning:
                    result = (System.Drawing.Icon)GetLocalResource(
                            "Icon_Interface_Tcpip_Warning_Shared");
                    break;

                default:
                    result = (System.Drawing.Icon)GetLocalResource(
                            "Icon_Interface_Tcpip_Default_Shared");
                    break;
            }

            return result;
        }

        /// <summary>
        /// Dumps the contents of an IocElement.
        /// </summary>
        /// <returns>
        /// Returns a String containing the contents of the object.
        /// </returns>
        public override string DumpString()
        {
            // Base fields come first, followed by one indented line per TCPIP setting.
            string s = base.DumpString();
            s += "\nIocInterfaceTcpip" +
                    "\n   LogErrors = " + LogErrors.ToString() +
                    "\n   ClientDeltaSeconds = " + ClientDeltaSeconds.ToString() +
                    "\n   LanInfinitySeconds = " + LanInfinitySeconds.ToString() +
                    "\n   Slot = " + Slot.ToString() +
                    "\n   BusAddress = " + BusAddress.ToString() +
                    "\n   Sigio = " + Sigio.ToString() +
                    "\n   LanProtocol = " + LanProtocol.ToString() +
                    "\n   ConnectTimeoutMs = " + ConnectTimeoutMs.ToString() +
                    "\n   TcpPortmapRequest = " + TcpPortmapRequest.ToString();
            return s;
        }

        //
        // Methods.
        //

        /// <summary>
        /// Copies the data from one IocInterface object to another.
        /// </summary>
        /// <param name="element">Element to copy to.</param>
        protected void CopyData(IocInterfaceTcpip element)
        {
            // The base part is copied first, and each TCPIP field is then assigned directly, so
            // the target ends up with the same values as this object.
            base.CopyData(element);
            element.m_LogErrors = m_LogErrors;
            element.m_ClientDeltaSeconds = m_ClientDeltaSeconds;
            element.m_LanInfinitySeconds = m_LanInfinitySeconds;
            element.m_Slot = m_Slot;
            element.m_BusAddress = m_BusAddress;
            element.m_Sigio = m_Sigio;
            element.m_LanProtocol = m_LanProtocol;
            element.m_ConnectTimeoutMs = m_ConnectTimeoutMs;
            element.m_TcpPortmapRequest = m_TcpPortmapRequest;
        }
    }
}
