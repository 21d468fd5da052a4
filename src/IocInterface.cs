using System;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Drawing;
using System.ServiceProcess;
using System.Security.Principal;

using Microsoft.Win32;

using Ivi.ConfigServer.Interop;
using Agilent.TMFramework.Connectivity.ApplicationUtilities;

namespace Agilent.TMFramework.Connectivity
{
	//=================================================================
	// class IocInterface
	//=================================================================
	/// <summary>
	/// A class representing an IO interface on the system.
	/// </summary>
    public class IocInterface : IocElement, System.IComparable
	{
		//====================================================================
		// Interface Sub-Component Default Values
		//====================================================================
		// These are the NULL, unknown, or otherwise default values that are used when
		// creating new IocInterfaces.

		protected const int s_deviceCapacity_DefaultValue = 1;

        // NOTE: Any code that needs to distinguish between likely unknown/unset and
        //       specified logical unit 0 should make use of additional variables/flags.
        protected const int s_logicalUnit_NullValue = 0;
		
		// NOTE: This must always be a negative value.
		protected const int s_agentIndex_NullValue = -1;

        //------------------------------------------------------------------
        // Dependency and Failure Default Values
        //------------------------------------------------------------------
        // This must be the default RebootRequired value if no RebootRequired
        // value exists in the registry.
        private const bool s_rebootRequiredDefault = false;


        //====================================================================
        // Interface Sub-Component Values and Properties
        //====================================================================
        private VisaInterfaceType m_visaInterfaceType = VisaInterfaceType.Unknown;
        private bool m_deviceDiscoveryEnabled = false;
        private int m_logicalUnit = s_logicalUnit_NullValue;
        private bool m_valid = false;
        private bool m_agentFound = false;
        private bool m_exported = false;
        private int m_autoConfigPriority = 0;
        private bool m_remotelyShared = false;
        private bool m_rebootRequired = s_rebootRequiredDefault;
        private bool m_computerStandardInterface = false;
        private bool m_isRemoteInterface = false;

        //==================================================================
        // The connection testing interface (static) methods expose strings
        // that can be used to display connection testing results.
        //==================================================================
        /// <summary>
        /// A static method that returns a string associated with connection
        /// testing.  It can be used to indicate when connection testing is
        /// ongoing.
        /// </summary>
        /// <returns>
        /// A string that can be used to indicate when connection testing is
        /// ongoing.
        /// </returns>
        public static string TestConnectionInterfaceTestingString()
        {
            return ResMgr.GetString("ConnectionTest_Testing");
        }

        /// <summary>
        /// A static method that returns connection testing results as a string.
        /// </summary>
        /// <param name="status">
        /// A value that represents connection testing results.
        /// </param>
        /// <param name="interfaceType">
        /// The interface type reported in the result text.
        /// </param>
        /// <returns>
        /// A string that describes the connection testing results.
        /// </returns>
        public static string TestConnectionInterfaceResultString(TestStatus status,
            VisaInterfaceType interfaceType)
        {
            string resultString;
            switch ( status )
            {
                case TestStatus.Present:
                    resultString = ResMgr.GetString("ConnectionTest_Interface_Present");
                    break;

                case TestStatus.ResourceNotFound:
                    resultString = ResMgr.GetString("ConnectionTest_Interface_ResourceNotFound");
                    break;

                case TestStatus.HostNotFound:
                    resultString = ResMgr.GetString("ConnectionTest_Interface_HostNotFound");
                    break;

                case TestStatus.RemoteNameNotFound:
                    resultString = ResMgr.GetString("ConnectionTest_Interface_RemoteNameNotFound");
                    break;

                 case TestStatus.RemoteNameNotSupported:
                    resultString = ResMgr.GetString("ConnectionTest_RemoteNameNotSupported");
                    break;

                case TestStatus.ProtocolNotSupported:
                    resultString = ResMgr.GetString("ConnectionTest_Interface_ProtocolNotSupported");
                    break;

                case TestStatus.CannotConnect:
                    resultString = ResMgr.GetString("ConnectionTest_CannotConnect");
                    break;

                case TestStatus.NotInterface:
                    resultString = ResMgr.GetString("ConnectionTest_Interface_NotInterface");
                    break;

                case TestStatus.InterfaceTypeMismatch:
                    // Only the type-mismatch text takes a parameter: the resource string is
                    // formatted with the readable name of the expected interface type.
                    resultString =
                        string.Format(ResMgr.GetString("ConnectionTest_Interface_InterfaceTypeMismatch"),
                            VisaInfo.GetVisaInterfaceTypeString(interfaceType));
                    break;

                case TestStatus.Unknown:
                default:
                    // TestStatus.Unknown and any status not listed above are logged as errors and
                    // shown as an unexpected error.
                    resultString = ResMgr.GetString("ConnectionTest_UnexpectedError");
                    IoLog.Error(resultString, "IocInterface.TestConnectionInterfaceResultString");
                    break;
            }
            return resultString;
        } //End TestConnectionInterfaceResultString(TestStatus, VisaInterfaceType)


		//====================================================================
		// Miscellaneous Sub-Component Values and Properties
		//====================================================================
		// SICL and VISA name that refers to this interface.
		private string  m_visaInterfaceId = string.Empty;
		private string m_siclInterfaceId = string.Empty;

		// Registry location that defines this interface.
		private string  m_intfSection = string.Empty;

		// The name of the backend executable/shared library.
		private string m_driverName = string.Empty;

		// Agent values.  The Agent Index is the index used when retrieving
		// inforamtion from the agent.
		private int     m_agentIndex = s_agentIndex_NullValue;

		// The number of VISA entities that this interface can support.
		private int     m_deviceCapacity = s_deviceCapacity_DefaultValue;

        // The main board number of this interface; -1 when not set.
        private int m_mainBoardNumber = -1;


        //====================================================================
        // Interface Constructors
        //====================================================================


        //==================================================================
        // The constructor for a new interface with no information assigned.
        //==================================================================
        /// <summary>
        /// The basic constructor for an IocInterface object.
        /// </summary>
		public IocInterface() : base()
		{
		}


		//====================================================================
		// Implementation of the IocElement Abstract Class
		//====================================================================

        //==================================================================
        // Returns the user-visible display name.
        //==================================================================
        /// <summary>
        /// The primary name of this interface formatted for inclusion in a
        /// user interface.
        /// </summary>
        /// <value>
        /// The (read-only) display name.
        /// </value>
        public override string DisplayName
		{
			get
			{
                return FormatDisplayName(FriendlyName, VisaInterfaceId);
			}
		}

        //==================================================================
        // Overrides automatically detected warnings.
        //==================================================================
        /// <summary>
        /// Indicates that there is something questionable about this interface.  It 
        /// can be set by the system or to override automatically detected warnings.
        /// </summary>
        /// <value>
        /// True if there is a potential problem, false otherwise.
        /// </value>
        public override bool Warning
        {
            // If we require a reboot, we always want to raise a warning for this interface.
	        get { return RebootRequired || base.Warning; }
	        // Setting false does not clear the warning while RebootRequired is true, because the
	        // getter ORs in that flag.
	        set { base.Warning = value; }
        }

        //==================================================================
        // Detailed diagnostic information regarding the warning raised.
        //==================================================================
        /// <summary>
        /// Indicates the reason why this interface has a warning.
        /// This reason is displayed in a user interface.
        /// If the string is null or empty, no warning reason will be displayed; 
        /// this is the default value.
        /// </summary>
        /// <value>
        /// The reason for the interface failing.
        /// </value>
        public override string WarningReason
        {
            get
            {
                // If we require a reboot, we always want to raise a warning for this interface.
                if ( RebootRequired ) return ResMgr.GetString("Interface_Warnings_RebootRequired");

                return base.WarningReason;
            }
            set
            {
                base.WarningReason = value;
            }
        }

		//==================================================================
		// The VISA-name of the interface.
		//==================================================================
        /// <summary>
		/// The VISA name of the interface.  This is equivalent to the VisaInterfaceId
        /// property.
		/// </summary>
        /// <value>
        /// The VISA name of the interface.
        /// </value>
        [Obsolete("Use the VisaInterfaceId property instead!", false)]
		public string VisaName
		{
			get { return VisaInterfaceId; }
			set { VisaInterfaceId = value; }
		}

		//==================================================================
		// VISA naming.
		//==================================================================
        /// <summary>
		/// The VISA resource name used to refer to this interface.
		/// </summary>
        /// <value>
        /// The VISA resource name.
        /// </value>
        public virtual string VisaInterfaceId
		{
			get { return m_visaInterfaceId; }
			set
			{ 
				m_visaInterfaceId = value;
                // Note: This operation depends of the fact that all Interfaces use
                //       VISA naming at the core, duplicate hash keys are normally
                //       eliminated at the load stage.
                this.HashKey = value.ToUpperInvariant();
			}
		}

		//==================================================================
		// SICL naming.
		//==================================================================
        /// <summary>
		/// The SICL name used to refer to this interface.
		/// </summary>
		[Obsolete("Use the SiclInterfaceId property instead!", false)]
		public string SiclName
		{
			get { return SiclInterfaceId; }
			set { SiclInterfaceId = value; }
		}

		//==================================================================
		// SICL naming.
		//==================================================================
        /// <summary>
		/// The SICL resource name used to refer to this interface.
		/// </summary>
        /// <value>
        /// The SICL resource name.
        /// </value>
        public string SiclInterfaceId
		{
			get { return m_siclInterfaceId; }
			set { m_siclInterfaceId = value; }
		}

		//====================================================================
		// LogicalUnit property accessor.
		//====================================================================
		/// <summary>
		/// The logical unit of this interface.
		/// </summary>
		/// <value>
		/// The logical unit as a string.
		/// </value>
		public string LogicalUnit
		{
			get { return m_logicalUnit.ToString(); }
			set 
			{
				 // The value falls back to s_logicalUnit_NullValue (0) when parsing fails. A null
				 // string makes Int32.Parse throw ArgumentNullException, which the catch below
				 // logs, so null, empty and non-integer input all leave a logical unit of 0.
				 int logicalUnit = IocInterface.s_logicalUnit_NullValue;

				if ( value == null || value == string.Empty )
				{
					IoLog.Error( "Attempting to set LogicalUnit from null or empty string.", 
						"IocInterface.set_LogicalUnit" );
				}

				try
				{
					logicalUnit = Int32.Parse(value);
				}
				catch ( Exception ex )
				{
					IoLog.Error( "Attempting to set LogicalUnit to non-integer value.", 
						"IocInterface.set_LogicalUnit" );
					IoLog.Error( ex.ToString(), "IocInterface.set_LogicalUnit" );
				}
                
				// A value outside 0..short.MaxValue (0..32767) is only logged here. The assignment
				// below still runs for it.
				if ( logicalUnit < 0 || short.MaxValue < logicalUnit )
				{
					IoLog.Error( string.Format( "Attempting to set LogicalUnit to out of range value {0}.",
												logicalUnit ), "IocInterface.set_LogicalUnit" );
				}

				m_logicalUnit = logicalUnit;
			}
		}

		// InterfaceType.
        /// <summary>
        /// The interface type for this interface.
        /// </summary>
        /// <value>
        /// The interface type.
        /// </value>
        public string InterfaceType
		{
			get { return VisaInfo.GetVisaInterfaceTypeString(m_visaInterfaceType); }
			set { m_visaInterfaceType = VisaInfo.GetVisaInterfaceType(value); }
		}

		/// <summary>
		/// Gets/Sets the VisaInterfaceType.
		/// </summary>
		public VisaInterfaceType VisaInterfaceType
		{
			get { return m_visaInterfaceType; }
			set { m_visaInterfaceType = value; }
		}

		// Is device discovery enabled?
		public bool DeviceDiscoveryEnabled
		{
			get { return m_deviceDiscoveryEnabled; }
			set { m_deviceDiscoveryEnabled = value; }
		}

		// IntfSection.
		/// <summary>
		/// The registry section that defines this interface.
		/// </summary>
		public string IntfSection
		{
			get { return m_intfSection; }
			// null is stored as an empty string, so MergeElement's empty check still treats the
			// section as unset.
			set { m_intfSection = (value != null) ? value : string.Empty; }
		}

        /// <summary>
        /// Gets/sets the Valid property.  This is used to mark this interface as valid.
        /// </summary>
        public bool Valid
		{
			get { return m_valid; }
			set { m_valid = value; }
		}

		// Get/set the name of the shared-libary/dll associated with an Auto Configuration adapter.
		public string DriverName{
			get { return m_driverName; }
			set { m_driverName = value; }
		}

		public bool AgentFound
		{
			get { return m_agentFound; }
			set { m_agentFound = value; }
		}

		public int AgentIndex
		{
			get { return m_agentIndex; }
			set { m_agentIndex = value; }
		}

        /// <summary>
        /// True if this interface has already been exported.
        /// </summary>
        public bool Exported
		{
			get { return m_exported; }
			set { m_exported = value; }
		}

		public int AutoConfigPriority
		{
			get { return m_autoConfigPriority; }
			set { m_autoConfigPriority = value; }
		}

		/// <summary>
		/// Indicates that a device attached to the PC requires a PC reboot
		///		during the activation process.
		/// </summary>
		public bool RebootRequired
		{
			get { return m_rebootRequired; }
			set { m_rebootRequired = value; }
		}

		/// <summary>
		/// The number of devices that this interface can support,
		/// normally 1 for ENET or ASRL interfaces, 30 for GPIB. PXI interfaces do not
		/// really have a limit so 0x7FFFFFFF is used instead.  Other VISA interfaces
		/// can have values greater than 1.
		/// </summary>
		public int DeviceCapacity
		{
			get { return m_deviceCapacity; }
			set { m_deviceCapacity = value; }
		}

        /// <summary>
        /// Returns a value to signal if instruments may be added manually to this interface.
        /// Interfaces that provide grossly over-inclusive and potentially volatile device
        /// support should override this and return false.
        /// </summary>
        public virtual bool ManuallyAddingDevicesAllowed
        {
            get { return true; }
        }

        /// <summary>
        /// Is this visa interface shared remotely?
        /// </summary>
        /// <value>
        /// The remote status.
        /// </value>
        public bool RemotelyShared
        {
            get { return m_remotelyShared; }
            set { m_remotelyShared = value; }
        }

        // This represents the main board number, see m_mainBoardNumber.
        public int MainBoardNumber
        {
            get { return m_mainBoardNumber; }
            set { m_mainBoardNumber = value; }
        }

        /// <summary>
        /// Is this a computer standard interface?
        /// </summary>
        /// <value>
        /// True for a computer standard interface, false otherwise.
        /// </value>
        public virtual bool ComputerStandardInterface
        {
            get { return m_computerStandardInterface; }
            set { m_computerStandardInterface = value; }
        }

        /// <summary>
        /// Is this a remote interface?
        /// </summary>
        /// <value>
        /// The remote status.
        /// </value>
        public bool IsRemoteInterface
        {
            get { return m_isRemoteInterface; }
            set { m_isRemoteInterface = value; }
        }

        // This is an enumeration helper property.
        public override IocElementType PrimaryElementType
        {
            get { return IocElementType.Interface; }
        }

        public virtual bool IsVxiFirewireResource()
        {
            return false;
        }

        public virtual bool IsRemotelySharable()
        {
            // An interface can be shared remotely only when it has a non-empty SICL id.
            if ( SiclInterfaceId != null && SiclInterfaceId != string.Empty )
            {
                return true;
            }
            else
            {
                return false;
            }
        }

		//==================================================================
		// The IsMyParent method.
		//==================================================================
		/// <summary>
		/// The method determines if the element referenced is an acceptable parent
		/// for this instance.  For IocTree.FindParent to work properly this must
		/// return true for IocInterface objects.
		/// </summary>
		/// <param name="element">
		/// The element to be evaluated.  In this case an IocSystem.
		/// </param>
		/// <returns>
		/// true if the element referenced is a valid parent, false otherwise.
		/// </returns>
		public override bool IsMyParent(IocElement element)
		{
			// Only an IocSystem is accepted as a parent. IocTree.FindParent depends on this
			// returning true for the system that holds the interface.
			if ( element as IocSystem != null )
			{
				return true;
			}
			return false;
		}//End IsMyParent(IocElement)


        //==================================================================
        // IocInterface.IsDependentOn()
        //==================================================================
        /// <summary>
        /// Examines this interface to determine if it should be made dependent on 
        /// the configuration of the interface passed in the parameter.
        /// </summary>
        /// <param name="element">
        /// The interface on which this one should be dependent.
        /// </param>
        /// <returns>
        /// True if this interface should be made dependent on the interface passed
        /// in the parameter, false otherwise.
        /// </returns>
        public virtual bool IsDependentOn(IocInterface element)
        {
            return false;
        } //End IsDependentOn(IocInterface)


        //==================================================================
        // IocInterface.UpdateDependencies()
        //==================================================================
        /// <summary>
        /// Sets interface properties based on interdependencies between interfaces.
        /// </summary>
        /// <param name="sourceInterface">
        /// The interface whose configuration could cause this interface to fail.
        /// </param>
        public virtual void UpdateDependencies( IocInterface sourceInterface )
        {
            // This base version only logs an error and changes nothing. Subclasses that have
            // dependencies must override it.
            IoLog.Error("This virtual method should never be called.",
                "IocInterface.UpdateDependencies");
        }

        //==================================================================
        // IocInterface.ReadValuesFromRegistry()
        //==================================================================
        /// <summary>
        /// This method handles the registry location for this interface instance.
        /// </summary>
		public virtual void ReadValuesFromRegistry()
		{
            // This method simply computes the location this interface gets data from
            // on request.
            IocUtility.GetIntfSection(this);
		}

        // Writes these properties to the registry section of this interface.
        public virtual void WriteValuesToRegistry()
        {
            // The section is recomputed from this interface on every write, rather than read from
            // the IntfSection field.
            string intfSection = IocUtility.GetIntfSection( this );
            // Both registry handles are disposed when the block ends, including when a SetValue
            // throws.
            using (IoRegistry reg = new IoRegistry())
            using (IoRegistry sub = reg.OpenSubkey(intfSection))
            {
                // Discoverable is written as the string "0" or "1", the inverse of Disabled.
                // VISAAutoConfig is written as a byte 0 or 1 from DeviceDiscoveryEnabled.
                sub.SetValue("Discoverable", Disabled ? "0" : "1");
                sub.SetValue("FriendlyName", this.FriendlyName);
                // The auto-configuration driver name is always written as "AUTOCF", whatever
                // DriverName holds.
                sub.SetValue("VISAAutoConfigDriver", "AUTOCF");
                byte AutoCf = (byte)(DeviceDiscoveryEnabled ? 1 : 0);
                sub.SetValue("VISAAutoConfig", AutoCf);

            }
        }

        //==================================================================
        // IocInterface.IsWarningClearable()
        //==================================================================
        /// <summary>
        /// Indicates whether this element supports the notion of clearable warnings.
        /// </summary>
        /// <returns>
        /// True if the element can have its warning cleared through set operations
        /// on the public interface, false otherwise.
        /// </returns>
        public override bool IsWarningClearable()
        {
            // This element can only have its warning cleared when there is no
            // reboot required.  Rebooting the PC is the only way this unresolvable
            // issue could be cleared.
            if ( RebootRequired )
                return false;

            return true;
        }


		//==================================================================
		// Implementation of the IsIdentical method.
		//==================================================================
		/// <summary>
		/// This method determines when the value portions of all elements
		/// are duplicates of each other.
		/// </summary>
		/// <param name="element">
		/// The value portions of this object are compared to determine if
		/// they are identical.
		/// </param>
		/// <returns>
		/// If all of the value portions are identical, true is returned, otherwise
		/// false is returned.
		/// </returns>
		public override bool IsIdentical(IocElement element)
		{
			// These are the sub-components that can make two IocInterface
			// objects identical.

			// First check the super-class.
			bool result = base.IsIdentical(element);
			bool childResult = false;

			// childResult stays false when the element is not an IocInterface, so the method
			// returns false then, whatever the base class compares.
			if ( element is IocInterface )
			{
				// Create an alias reference to use the special IocInterface
				// specific values.
				IocInterface other = (IocInterface)element;

				// Now check for the sub-component values for IocInterface.
				childResult = ( m_visaInterfaceId == other.m_visaInterfaceId &&
								m_siclInterfaceId == other.m_siclInterfaceId &&
                                m_remotelyShared == other.m_remotelyShared &&
								m_deviceDiscoveryEnabled == other.m_deviceDiscoveryEnabled &&
								m_logicalUnit == other.m_logicalUnit &&
								m_visaInterfaceType == other.m_visaInterfaceType &&
								m_intfSection == other.m_intfSection &&
								m_valid == other.m_valid &&
								m_driverName == other.m_driverName &&
								m_agentFound == other.m_agentFound &&
								m_agentIndex == other.m_agentIndex &&
								m_rebootRequired == other.m_rebootRequired &&
                                m_exported == other.m_exported &&
                                m_mainBoardNumber == other.m_mainBoardNumber &&
                                m_computerStandardInterface == other.m_computerStandardInterface &&
                                m_isRemoteInterface == other.m_isRemoteInterface
								);
			}

			if ( result == true )
			{
				return childResult;
			}
			else
			{
				return false;
			}
		}//End IsIdentical(IocElement)

		//==================================================================
		// Implementation of the IsEquivalent method.
		//==================================================================
		/// <summary>
		/// This method determines when the key values of two elements
		/// are duplicates of each other.
		/// </summary>
		/// <param name="element">
		/// The key portions of this element are compared to determine if
		/// they represent the same element (and would therefore overlap).
		/// </param>
		/// <returns>
		/// If the key portions of the two elements are equal, true is returned,
		/// otherwise false is returned.
		/// </returns>
		public override bool IsEquivalent(IocElement element)
		{
			// Equivalence rests on the VISA id alone, compared case-sensitively. Two interfaces
			// with the same id but different types or SICL ids are still equivalent.
			if ( !( element is IocInterface ) )
			{
				return false;
			}

			// Create an alias reference to use the special IocInterface
			// specific values.
			if ( VisaInterfaceId != ((IocInterface)element).VisaInterfaceId )
			{
				return false;
			}

			return true;
		}//End IsEquivalent(IocElement)

		//==================================================================
		// Implementation of the MakeCopy method.
		//==================================================================
		/// <summary>
		/// This method creates a new instance of this object and copies
		/// all of the values into the new instance.
		/// </summary>
		/// <returns>
		/// A new IocInterface is returned.  The value information in the new
		/// instance is the same as the current instance.
		/// </returns>
		public override IocElement MakeCopy()
		{
            IocInterface newElement = new IocInterface();
			CopyData(newElement);
			return newElement;
		}//End MakeCopy()

		//==================================================================
		// Implementation of the MergeElement method.
		//==================================================================
		/// <summary>
		/// This method causes the IocInterface that is passed in to be merged
		/// into the current IocInterface structure.
		/// </summary>
		/// <param name="element">
		/// An IocInterface instance to be merged into this instance.
		/// </param>
		public override void MergeElement(IocElement element)
		{
			// First call the superclass method.
			base.MergeElement(element);

			// Now get the source's value that matches this instance's types.
			if ( element is IocInterface )
			{
				// Create an alias reference to use the special IocInterface
				// specific values.
				IocInterface other = (IocInterface)element;

				// Now check for the sub-component values for IocInterface.
				if ( m_visaInterfaceId == string.Empty )
				{
					m_visaInterfaceId = other.m_visaInterfaceId;
				}

				if ( m_visaInterfaceType == VisaInterfaceType.Unknown )
				{
					m_visaInterfaceType = other.m_visaInterfaceType;
				}

				if ( m_siclInterfaceId == string.Empty )
				{
					m_siclInterfaceId = other.m_siclInterfaceId;
				}

				if ( m_intfSection == string.Empty )
				{
					m_intfSection = other.m_intfSection;
				}

				if ( m_driverName == string.Empty )
				{
					m_driverName = other.m_driverName;
				}

				// Values that overrule old stuff.
				m_deviceDiscoveryEnabled |= other.m_deviceDiscoveryEnabled;
				m_valid |= other.m_valid;
				m_agentFound |= other.m_agentFound;
				m_exported |= other.m_exported;
                m_remotelyShared |= other.m_remotelyShared;
                m_computerStandardInterface |= other.m_computerStandardInterface;
                m_isRemoteInterface |= other.m_isRemoteInterface;
                m_rebootRequired |= other.m_rebootRequired;

				// Handle enumerations in an efficient manner, since they are
				// a number.
				if ( m_logicalUnit == s_logicalUnit_NullValue )
				{
					m_logicalUnit = other.m_logicalUnit;
				}

				// s_agentIndex_NullValue must stay negative, because any non-negative index here
				// is taken as a real agent index and is kept.
				if ( m_agentIndex == s_agentIndex_NullValue )
				{
					m_agentIndex = other.m_agentIndex;
				}

				// A capacity equal to the default of 1 counts as unset. A real capacity of 1 is
				// replaced by the source's value, for example a PXI source's 0x7FFFFFFF.
				if ( m_deviceCapacity == s_deviceCapacity_DefaultValue )
				{
					m_deviceCapacity = other.m_deviceCapacity;
				}

                // -1 is the unset main board number, matching the field's initial value.
                if ( m_mainBoardNumber == -1 )
                {
                    m_mainBoardNumber = other.m_mainBoardNumber;
                }
			}
		}//End MergeElement()

		//==================================================================
		// The NewDevice() method.
		//==================================================================
		/// <summary>
		/// Returns a new device object initialized for this interface.
		/// </summary>
		/// <returns>
		/// Returns an initialized IocDevice.
		/// </returns>
		public virtual IocDevice NewDevice()
		{
			IocDevice retVal = new IocDevice();
			return InitializeNewDevice(retVal);
		}//End NewDevice()

        //==================================================================
        // The InitializeNewDevice(IocDevice) method.
        //==================================================================
        /// <summary>
        /// Does initialization to a new instance of an IocDevice derived
        /// class.
        /// </summary>
        /// <param name="device">
        /// An instance of an IocDevice or a subclass to be initialized.
        /// </param>
        /// <returns>
        /// The same object is returned as the parameter.
        /// </returns>
        protected virtual IocDevice InitializeNewDevice(IocDevice device)
        {
            // We have a device object, it needs to have its identification
            // correctly set for this interface.  Then it needs to have its
            // properties initialized with values.
            device.VisaInterfaceId = VisaInterfaceId;
            device.SiclInterfaceId = SiclInterfaceId;
            device.IntfSection = IntfSection;

            // Put the correct HashKey in for a device.
            // In an Xml file, the instruments within an interface
            // are not children of the interface, they are children
            // of the entire IocSystem.
            device.ParentHashKey = this.HashKey;

            return device;
        } //End InitializeNewDevice(IocDevice)


		//==================================================================
		// The NewInstrument() method.
		//==================================================================
		/// <summary>
		/// Returns an instrument object appropriate to this interface.
		/// </summary>
		/// <returns>The new instrument.</returns>
		public virtual IocInstrument NewInstrument()
		{
			IocInstrument retVal = new IocInstrument();
			// The cast holds because InitializeNewDevice returns the same object it was given, and
			// that object was created as an IocInstrument.
			return (IocInstrument)InitializeNewDevice(retVal);
		}//End NewInstrument()

		//==================================================================
		// The CreateDefaultPropertiesView(model,services) method.
		//==================================================================
        /// <summary>
        /// Constructs the default element properties view, pertinent
        /// to this type of IocElement.
        /// </summary>
        /// <remarks>
        /// The implementation of this method is required to hide the resulting
        /// object when it is created so that it can safely and immediately
        /// be added to the user interface.  Failure
        /// to do so can create an error that the Form does not belong to
        /// the current thread.
        /// </remarks>
        /// <param name="model">
        /// The model of this UI.
        /// </param>
        /// <param name="services">
        /// UI-specific services to be used by the IocElementProperties object.
        /// </param>
        /// <returns>
        /// The default properties view.
        /// </returns>
        public override IocElementPropertiesView CreateDefaultPropertiesView(
            IocModel model, ApplicationServices services)
        {
            IocElementPropertiesView view = new IocInterfacePropertiesView(this, model,
                services);
            // The view is hidden before it is returned so it can be added to the user interface
            // straight away. The remarks above describe the error about the Form not belonging to
            // the current thread that this avoids.
            view.Hide();
            return view;
		}//End CreateDefaultPropertiesView(IocModel, ApplicationServices)

		//==================================================================
		// The CreateDefaultPropertiesDialog(model,services) method.
		//==================================================================
		/// <summary>
		/// Constructs the default element properties dialog, pertinent
		/// to this type of IocElement.
		/// </summary>
		/// <param name="model">
		/// The model of this UI.
		/// </param>
		/// <param name="services">
		/// UI-specific services to be used by the dialog.
		/// </param>
		public override IocElementPropertiesDialog CreateDefaultPropertiesDialog(IocModel model,
			ApplicationServices services)
		{
			// Create the dialog.
			IocElementPropertiesDialog tmpDialog = new IocInterfacePropertiesDialog(this, model,
				services);
			// The dialog is hidden first, then updated, so any missing child objects are built
			// before the caller shows it.
			tmpDialog.Hide();

			// Since this is a new dialog, it might have been created without some of the
			// needed child objects, it will need to be updated.
			tmpDialog.UpdatePropertiesDialog();

            return tmpDialog;
        }//End CreateDefaultPropertiesDialog(IocModel, ApplicationServices)

        //==================================================================
        // The GetIconWithSharedDecoration(IocElementDisplayState) method.
        //==================================================================
        /// <summary>
        /// Retrieves an icon that represents this object given its display
        /// state, it can be shaded to indicate remote sharing by the virtual method call.
        /// </summary>
        /// <param name="State">
        /// The display state to retrieve an icon for.
        /// </param>
        /// <returns>
        /// A resource for the icon that represents this element.
        /// </returns>
        public virtual Icon GetIconWithSharedDecoration(IocElementDisplayState State)
        {
            Icon retVal = null;

            switch (State)
            {
                case IocElementDisplayState.Disabled:
                    retVal = (Icon)GetLocalResource("Icon_Element_Disabled");
                    break;
                case IocElementDisplayState.New:
                    retVal = (Icon)GetLocalResource("Icon_Element_New");
                    break;
                case IocElementDisplayState.Verified:
                    retVal = (Icon)GetLocalResource("Icon_Element_Verified");
                    break;
                case IocElementDisplayState.Unknown:
                    retVal = (Icon)GetLocalResource("Icon_Element_Unknown");
                    break;
                case IocElementDisplayState.Failed:
                    retVal = (Icon)GetLocalResource("Icon_Element_Failed");
                    break;
                case IocElementDisplayState.Warning:
                    retVal = (Icon)GetLocalResource("Icon_Element_Warning");
                    break;
                default:
                    // Any display state not listed gets the default icon. A missing resource gives
                    // null through the cast.
                    retVal = (Icon)GetLocalResource("Icon_Element_Default");
                    break;
            }

            return retVal;
        }//End GetIconWithSharedDecoration(IocElementDisplayState)
		//==================================================================
		// DumpString() method.
		//==================================================================
		/// <summary>
		/// Creates a string that can be used to output the state of this IocElement.
		/// </summary>
		/// <returns>
		/// The string that is created.
		/// </returns>
		public override string DumpString()
		{
			// The logical unit appears through its string property, so an unset unit prints as 0.
			string retVal = base.DumpString()		+ "\nIocInterface:\n";
			retVal = retVal + "   VisaInterfaceId = "		+ VisaInterfaceId + "\n";
			retVal = retVal + "   VisaInterfaceType = "		+ VisaInfo.GetVisaInterfaceTypeString(this.VisaInterfaceType) + "\n";
			retVal = retVal + "   SiclInterfaceId = "		+ SiclInterfaceId + "\n";
            retVal = retVal + "   DeviceDiscoveryEnabled = "+ DeviceDiscoveryEnabled + "\n";
			retVal = retVal + "   LogicalUnit = "			+ this.LogicalUnit + "\n";
			
			retVal = retVal + "   IntfSection = "	+ IntfSection + "\n";
			retVal = retVal + "   Valid = "			+ Valid + "\n";
			retVal = retVal + "   DriverName = "	+ DriverName + "\n";

			retVal = retVal + "\n";
			retVal = retVal + "   AgentFound = "	+ AgentFound + "\n";
			retVal = retVal + "   AgentIndex = "	+ AgentIndex.ToString() + "\n";

			retVal = retVal + "\n";
            retVal = retVal + "   Exported = " + Exported + "\n";
            retVal = retVal + "   RebootRequired = " + RebootRequired.ToString() + "\n";
            retVal = retVal + "   DeviceCapacity = " + DeviceCapacity.ToString() + "\n";
            retVal = retVal + "   RemotelyShared = " + RemotelyShared.ToString() + "\n";

			return retVal;
		}//End DumpString()

		//==================================================================
		// Implementation of the CopyData(IocInterface) method.
		//==================================================================
		/// <summary>
		/// This method causes a copy of the value portions of this object
		/// to be copied into another object.
		/// </summary>
		/// <param name="element">
		/// An object to copy the values into.
		/// </param>
		protected void CopyData(IocInterface element)
		{
			// First call the superclass method.
			base.CopyData(element);

			// Put this instance's values into the element object passed in.
            element.m_visaInterfaceId = m_visaInterfaceId;
            element.m_siclInterfaceId = m_siclInterfaceId;
            element.m_remotelyShared = m_remotelyShared;
			element.m_deviceDiscoveryEnabled = m_deviceDiscoveryEnabled;
			element.m_logicalUnit = m_logicalUnit;
			element.m_visaInterfaceType = m_visaInterfaceType;
			element.m_intfSection = m_intfSection;
			element.m_valid = m_valid;
			element.m_driverName = m_driverName;
			element.m_agentFound = m_agentFound;
			element.m_agentIndex = m_agentIndex;
            element.m_exported = m_exported;
            element.m_rebootRequired = m_rebootRequired;
            element.m_deviceCapacity = m_deviceCapacity;
            element.m_autoConfigPriority = m_autoConfigPriority;
            element.m_mainBoardNumber = m_mainBoardNumber;
            element.m_computerStandardInterface = m_computerStandardInterface;
            element.m_isRemoteInterface = m_isRemoteInterface;
		}//End CopyData(IocInterface)

		//==================================================================
		// The CompareTo method.
		//==================================================================
		/// <summary>
        /// Computes order based on auto config priority.
		/// </summary>
		/// <param name="obj">
		/// The object to be compared with the current instance.
		/// </param>
		/// <returns>
		/// -1 is returned if this object should come before the comparand, 
		/// 0 if they are equal, or 1 if this object should come after the comparand.
		/// </returns>
		public int CompareTo(object obj)
		{
			IocInterface other = obj as IocInterface;
			if ( other != null )
			{
                // Interfaces with a higher auto config priority come first.
                if ( AutoConfigPriority > other.AutoConfigPriority )
                {
                    return -1;
                }
                if ( AutoConfigPriority < other.AutoConfigPriority )
                {
                    return 1;
                }
                return 0;
			}

			throw new ArgumentException("object is not an IocInterface");
		}//End CompareTo()
	}//End IocInterface


	//=================================================================
	// class IocInterfacePxi
	//=================================================================
	/// <summary>
	/// A class that represents a PXI interface on the system.
	/// </summary>
    public class IocInterfacePxi : IocInterface
    {
        //====================================================================
        // Interface Sub-Component Default Values
        //====================================================================
        // PXI interfaces do not really have a device limit, so the largest
        // 32bit signed integer is used as their device capacity.
        private const int s_DeviceCapacityPxi = 0x7FFFFFFF;

        // The number of the PXI interface.
        private int m_pxiInterfaceNumber;

        //====================================================================
        // The constructor for a new interface with no information assigned.
        //====================================================================
        public IocInterfacePxi(int pxiInterfaceNumber)
            : base()
        {
            // Initialize data members with appropriate values.
            this.VisaInterfaceType = VisaInterfaceType.PXI;

            // PXI interfaces support an unlimited number of devices.
            this.DeviceCapacity = s_DeviceCapacityPxi;

            // Device discovery is always enabled for PXI interfaces.
            this.DeviceDiscoveryEnabled = true;

            m_pxiInterfaceNumber = pxiInterfaceNumber;
        }

        //==================================================================
        // PxiInterfaceNumber
        //==================================================================
        /// <summary>
        /// The PXI interface number for this interface.
        /// </summary>
        public int PxiInterfaceNumber
        {
            get { return m_pxiInterfaceNumber; }
            set { m_pxiInterfaceNumber = value; }
        }

        //==================================================================
        // ComputerStandardInterface
        //==================================================================
        /// <summary>
        /// Is this a computer standard interface?  A PXI interface is never
        /// considered a computer standard interface.
        /// </summary>
        /// <value>
        /// Always false.
        /// </value>
        public override bool ComputerStandardInterface
        {
            get 
            { 
                // Both branches assign false through the setter before reading. The getter
                // therefore always returns false and also resets the stored field to false.
                if (this.VisaInterfaceId == "PXI0")
                    this.ComputerStandardInterface = false;
                else
                    this.ComputerStandardInterface = false;

                return base.ComputerStandardInterface; 
            }
            set 
            { 
                base.ComputerStandardInterface = value; 
            }
        }

        //==================================================================
        // IsPxi
        //==================================================================
        /// <summary>
        /// Indicates that this element is a PXI element.
        /// </summary>
        /// <value>True indicates PXI element, false indicates non-PXI element.</value>
        public override bool IsPxi
        {
            get
            {
                return true;
            }
        }

        //=================================================================
        // IsReadOnly
        //=================================================================
        /// <summary>
        /// Indicates whether this object is read-only in nature.  This is
        /// used for the PXI element; it is set to true so that the user 
        /// cannot change them.
        /// </summary>
        /// <value>True indicates readonly, false indicates read/write.</value>
        public override bool IsReadOnly
        {
            get
            {
                // Always read-only, so the user cannot change PXI interfaces.
                return true;
            }
        }


        //==================================================================
        // The IsIdentical method.
        //==================================================================
        /// <summary>
        /// This method determines when the value portions of all elements
        /// are duplicates of each other.
        /// </summary>
        /// <param name="element">
        /// The value portions of this object are compared to determine if
        /// they are identical.
        /// </param>
        /// <returns>
        /// If all of the value portions are identical, true is returned, otherwise
        /// false is returned.
        /// </returns>
        public override bool IsIdentical(IocElement element)
        {
            // These are the sub-components that can make two IocInterfacePxi
            // objects identical.
            
            // First check the super-class.
            bool result = base.IsIdentical(element);
            bool childResult = false;

            // Beyond the base comparison, two PXI interfaces are identical only when the other
            // element is also an IocInterfacePxi. The PXI number is not compared.
            if (element is IocInterfacePxi)
            {
                // Create an alias reference to use the special IocInterfacePxi
                // specific values.
                IocInterfacePxi tmpInt = (IocInterfacePxi)element;

                // Now check for the sub-component values for IocInterfacePxi.
                childResult = true;
            }

            if (result == true)
            {
                return childResult;
            }
            else
            {
                return false;
            }
        }//End IsIdentical(IocElement)


		//==================================================================
		// The IsEquivalent method.
		//==================================================================
		/// <summary>
		/// This method determines when the key values of two elements
		/// are duplicates of each other.
		/// </summary>
		/// <param name="element">
		/// The key portions of this element are compared to determine if
		/// they represent the same element (and would therefore overlap).
		/// </param>
		/// <returns>
		/// If the key portions of the two elements are equal, true is returned,
		/// otherwise false is returned.
		/// </returns>
		public override bool IsEquivalent( IocElement element )
		{
			// First check the super-class.
			return base.IsEquivalent(element);
		}//End IsEquivalent(IocElement)

		//==================================================================
		// The MakeCopy method.
		//==================================================================
		/// <summary>
		/// This method creates a new instance of this object and copies
		/// all of the values into the new instance.
		/// </summary>
		/// <returns>
		/// A new IocInterfacePxi is returned.  The value information in the new
		/// instance is the same as the current instance.
		/// </returns>
		public override IocElement MakeCopy()
		{
            // The PXI number is passed to the constructor because neither CopyData overload copies
            // m_pxiInterfaceNumber. The constructor also sets type PXI, capacity 0x7FFFFFFF and
            // discovery on before CopyData overwrites the shared fields.
            IocInterfacePxi newElement = new IocInterfacePxi(this.PxiInterfaceNumber);
            CopyData(newElement);
            return newElement;
		}//End MakeCopy()

		//==================================================================
		// The MergeElement method.
		//==================================================================
		/// <summary>
		/// This method causes the IocInterfacePxi that is passed in to be merged
		/// into the current IocInterfacePxi structure.
		/// </summary>
		/// <param name="element">
		/// An IocInterfacePxi instance to be merged into this instance.
		/// </param>
		public override void MergeElement(IocElement element)
		{
			// First call the superclass method.
            base.MergeElement(element);

            // Now get the source's value that matches this instance's types.
            if (element is IocInterfacePxi)
            {
                // Create an alias reference to use the special IocInterfacePxi
                // specific values.
                IocInterfacePxi tmpInt = (IocInterfacePxi)element;
            }
        }//End MergeElement()

        //==================================================================
		// The NewInstrument() method.
		//==================================================================
		/// <summary>
		/// Returns a new PXI instrument appropriate to this interface.
		/// </summary>
		/// <returns>An IocInstrumentPxi is returned.</returns>
		public override IocInstrument NewInstrument()
		{
			IocInstrument retVal = new IocInstrumentPxi();
			// An IocInstrumentPxi is created so PXI instruments get the PXI subclass. It goes
			// through the same initialization as the base instrument.
			return (IocInstrument)InitializeNewDevice(retVal);
		}//End NewInstrument()

        //==================================================================
        // The CreateDefaultPropertiesView(model,services) method.
        //==================================================================
        /// <summary>
        /// Constructs the default element properties view, pertinent
        /// to this type of IocElement.
        /// </summary>
        /// <remarks>
        /// Must return a view that is hidden when it is created to prevent
        /// "form not belonging to current thread" thrown errors.
        /// </remarks>
        /// <param name="model">
        /// The model of this UI.
        /// </param>
        /// <param name="services">
        /// UI-specific services to be used by the IocElementProperties object.
        /// </param>
        /// <returns>
        /// The default properties view.
        /// </returns>
        public override IocElementPropertiesView CreateDefaultPropertiesView(
            IocModel model, ApplicationServices services)
        {
            IocElementPropertiesView view = new IocInterfacePxiPropertiesView(this,
                model, services);
            view.Hide();
            return view;
        }//End CreateDefaultPropertiesView()

        //==================================================================
        // The CreateDefaultPropertiesDialog(model,services) method.
        //==================================================================
        /// <summary>
        /// Constructs the default element properties dialog, pertinent
        /// to this type of IocElement.
        /// </summary>
        /// <param name="model">
        /// The model of this UI.
        /// </param>
        /// <param name="services">
        /// UI-specific services to be used by the dialog.
        /// </param>
        public override IocElementPropertiesDialog CreateDefaultPropertiesDialog(
			IocModel model, ApplicationServices services)
		{
			// Create the dialog.
			IocElementPropertiesDialog tmpDialog = 
                new IocInterfacePxiPropertiesDialog(this, model, services);
			tmpDialog.Hide();

			// Since this is a new dialog, it might have been created without some of the
			// needed child objects, it will need to be updated.
			tmpDialog.UpdatePropertiesDialog();
			
            return tmpDialog;
        }//End CreateDefaultPropertiesDialog()

        //==================================================================
        // The VerifiedState property.
        //==================================================================
        /// <summary>
        /// This property indicates what sub-state the element is in.
        /// This information is used to provide customized icons.
        /// </summary>
        public override IocElementVerifiedSubState VerifiedState
        {
            // PXI interfaces never report a verified sub-state, so their icons do not vary by one.
            get { return IocElementVerifiedSubState.NoSubState; }
        }

        //==================================================================
        // The GetIcon(IocElementDisplayState) method.
        //==================================================================
        /// <summary>
        /// Retrieves an icon that represents this object given its display
        /// state.
        /// </summary>
        /// <param name="State">
        /// The display state to retrieve an icon for.
        /// </param>
        /// <returns>
        /// A resource for the icon that represents this element.
        /// </returns>
        public override Icon GetIcon(IocElementDisplayState State)
        {
            // PXI interfaces use the Vxi icon set. Any display state not listed falls to the
            // default icon.
            Icon retVal = null;

            switch (State)
            {
                case IocElementDisplayState.Disabled:
                    retVal = (Icon)GetLocalResource("Icon_Interface_Vxi_Disabled");
                    break;
                case IocElementDisplayState.New:
                    retVal = (Icon)GetLocalResource("Icon_Interface_Vxi_New");
                    break;
                case IocElementDisplayState.Verified:
                    retVal = (Icon)GetLocalResource("Icon_Interface_Vxi_Verified");
                    break;
                case IocElementDisplayState.Unknown:
                    retVal = (Icon)GetLocalResource("Icon_Interface_Vxi_Unknown");
                    break;
                case IocElementDisplayState.Failed:
                    retVal = (Icon)GetLocalResource("Icon_Interface_Vxi_Failed");
                    break;
                case IocElementDisplayState.Warning:
                    retVal = (Icon)GetLocalResource("Icon_Interface_Vxi_Warning");
                    break;
                default:
                    retVal = (Icon)GetLocalResource("Icon_Interface_Vxi_Default");
                    break;
            }

            return retVal;
        }//End GetIcon(IocElementDisplayState)
        
        //==================================================================
        // The GetIconWithSharedDecoration(IocElementDisplayState) method.
        //==================================================================
        /// <summary>
        /// Retrieves an icon that represents this object given its display
        /// state.
        /// </summary>
        /// <param name="State">
        /// The display state to retrieve an icon for.
        /// </param>
        /// <returns>
        /// A resource for the icon that represents this element.
        /// </returns>
        public override Icon GetIconWithSharedDecoration(IocElementDisplayState State)
        {
            Icon retVal = null;

            switch (State)
            {
                case IocElementDisplayState.Disabled:
                    retVal = (Icon)GetLocalResource("Icon_Interface_Vxi_Disabled_Shared");
                    break;
                case IocElementDisplayState.New:
                    retVal = (Icon)GetLocalResource("Icon_Interface_Vxi_New_Shared");
                    break;
                case IocElementDisplayState.Verified:
                    retVal = (Icon)GetLocalResource("Icon_Interface_Vxi_Verified_Shared");
                    break;
                case IocElementDisplayState.Unknown:
                    retVal = (Icon)GetLocalResource("Icon_Interface_Vxi_Unknown_Shared");
                    break;
                case IocElementDisplayState.Failed:
                    retVal = (Icon)GetLocalResource("Icon_Interface_Vxi_Failed_Shared");
                    break;
                case IocElementDisplayState.Warning:
                    retVal = (Icon)GetLocalResource("Icon_Interface_Vxi_Warning_Shared");
                    break;
                default:
                    retVal = (Icon)GetLocalResource("Icon_Interface_Vxi_Default_Shared");
                    break;
            }

            return retVal;
        }//End GetIconWithSharedDecoration(IocElementDisplayState)
        
        //==================================================================
        // The DumpString() method.
        //==================================================================
        /// <summary>
        /// Creates a string that can be used to output the state of this IocElement.
        /// </summary>
        /// <returns>
        /// The string that is created.
        /// </returns>
        public override string DumpString()
        {
            return base.DumpString() + "\nIocInterfacePxi\n";
        }//End DumpString()

		//==================================================================
		// The CopyData(IocInterfacePxi) method.
		//==================================================================
		/// <summary>
		/// This method causes a copy of the value portions of this object
		/// to be copied into another object.
		/// </summary>
		/// <param name="element">
		/// An object to copy the values into.
		/// </param>
		protected void CopyData(IocInterfacePxi element)
		{
			// First call the superclass method.
            base.CopyData(element);
        }//End CopyData(IocInterfacePxi)
    }//End IocInterfacePxi
}//End Namespace Agilent.TMFramework.Connectivity
