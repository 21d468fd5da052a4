/*
 * Represents a PXI instrument element that is located either by PCI bus, device and function or by
 * chassis, slot and function. Its device record comes from a ModInstDeviceInfoStruct, either
 * passed to a constructor or found through ModInstDiscovery in GetPxiInfo, which fills in
 * whichever half of the location is missing. UpdateVisaSiclAddresses builds the primary, alternate
 * and chassis-slot VISA strings from those numbers, unless UseLiteralVisaAddress is set.
 * UseLegacyAddress decides which format becomes the primary address. MergeElement and CopyData
 * move the numbers and addresses to another instance and then run the lookup again.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ServiceProcess;

namespace Agilent.TMFramework.Connectivity
{
  public class IocInstrumentPxi : IocInstrument
  {

    /// <summary>
    /// Discovery helper created by every constructor; only GetPxiInfo calls it.
    /// </summary>
    private ModInstDiscovery m_modInstDiscovery;
	/// <summary>
	/// Set to true only after a lookup in GetPxiInfo succeeds; MergeElement clears it so the lookup
	/// runs again. The constructors that take a record do not set it.
	/// </summary>
	private bool m_havePxiInfo;
	/// <summary>
	/// Source of the manufacturer, model, interface and flag properties; GetPxiInfo overwrites it
	/// through a ref argument.
	/// </summary>
	private ModInstDeviceInfoStruct m_pxiInfo;
	/// <summary>
	/// -1 means unknown for this and the other location numbers; MergeElement fills only fields
	/// still at -1, and GetPxiInfo needs a full set of three known numbers.
	/// </summary>
	private int m_pciBusNumber = -1;
	private int m_pciDeviceNumber = -1;
	private int m_pciFunctionNumber = -1;
	private int m_chassisNumber = -1;
	private int m_slotNumber = -1;
	/// <summary>
	/// Passed as the interface number to both discovery lookups; nothing in this class assigns it.
	/// </summary>
	private int m_pciIntfNumber;
	private bool m_useLiteralVisaAddress;
	private bool m_useLegacyAddress;
	/// <summary>
	/// Holds the address in whichever of the standard or legacy formats was not chosen as primary;
	/// it stays empty until UpdateVisaSiclAddresses runs.
	/// </summary>
	private string m_visaAlt1 = string.Empty;
	private string m_visaChassisSlot = string.Empty;


	/// <summary>
	/// Leaves every location number at -1; MakeCopy relies on this and then fills the fields
	/// through CopyData.
	/// </summary>
	public IocInstrumentPxi()
	{
		m_modInstDiscovery = new ModInstDiscovery();
	}
	public IocInstrumentPxi(ModInstDeviceInfoStruct discovery)
	{
		this.InitializeObject(discovery);
	}
	public IocInstrumentPxi(ModInstDeviceInfoStruct discovery, bool useLegacyAddress)
	{
		// The legacy flag is set after InitializeObject, so the discovery record cannot override
		// it.
		this.InitializeObject(discovery);
		m_useLegacyAddress = useLegacyAddress;
	}

	/// <summary>
	/// Copies the location numbers out of the record and keeps the record for the descriptive
	/// properties; m_havePxiInfo stays false.
	/// </summary>
	private void InitializeObject(ModInstDeviceInfoStruct discovery)
	{
		m_modInstDiscovery = new ModInstDiscovery();
		this.m_chassisNumber = discovery.chassisNumber;
		this.m_pciBusNumber = discovery.busNumber;
		this.m_pciDeviceNumber = discovery.devNumber;
		this.m_pciFunctionNumber = discovery.funcNumber;
		this.m_slotNumber = discovery.slotNumber;
		this.m_pxiInfo = discovery;
	}

	public int PciBusNumber
	{
		get { return this.m_pciBusNumber; }
	}
	public int DeviceNumber
	{
		get { return this.m_pciDeviceNumber; }
	}
	public int PciFunctionNumber
	{
		get { return this.m_pciFunctionNumber; }
	}
	public int ChassisNumber
	{
		get { return this.m_chassisNumber; }
	}
	public int SlotNumber
	{
		get { return this.m_slotNumber; }
	}
	public int ManufacturerId
	{
		get { return this.m_pxiInfo.manufId; }
	}
	public string ManufacturerName
	{
		get { return this.m_pxiInfo.manufName; }
	}
	public int ModelCode
	{
		get { return this.m_pxiInfo.modelCode; }
	}
	public string ModelName
	{
		get { return this.m_pxiInfo.modelName; }
	}
	public override string IdnString
	{
		get { return string.Format("{0}, {1}", this.IdnManufacturerName, this.IdnModelNumber); }
		// The setter discards its value, so the getter always rebuilds the text from the
		// manufacturer and model number.
		set { }
	}
	public override string FriendlyName
	{
		get { return string.Format("{0} {1}", this.IdnManufacturerName, this.IdnModelNumber); }
		set { }
	}
	public override string IdnManufacturerName
	{
		get { return this.ManufacturerName; }
	}
	/// <summary>
	/// Agilent model names hold the model number followed by a descriptive name, so only the first
	/// word is kept: "M9018A PXIe Chassis" gives "M9018A". Other manufacturers get the whole
	/// trimmed name.
	/// </summary>
	public override string IdnModelNumber
	{
		get
		{
			if (string.IsNullOrEmpty(this.ModelName))
			{
				return string.Empty;
			}
			string retVal = this.ModelName.Trim();
			if (this.ManufacturerName.IndexOf("Agilent", StringComparison.InvariantCultureIgnoreCase) >= 0)
			{			// If the manufacturer is Agilent, then we have the model followed by the instrument friendly name
						// Just split and take the modelNumber
				string[] array;
				array = retVal.Split(' ');
				if (array.Length == 0)
				{
					return string.Empty;
				}
				return array[0].Trim();
			}
			return retVal;		// Otherwise, just return the trimmed hardware descriptor
		}
	}
	public override string IdnSerialNumber
	{
		get { return string.Empty; }
	}
	public override string IdnFirmwareRevision
	{
		get { return string.Empty; }
	}
	public bool IsAgilentVisaRequired
	{
		get
		{
			// The record stores these flags as integers; any positive value counts as true.
			if (this.m_pxiInfo.isAgilentDev > 0)
			{
				return true;
			}
			return false;
		}
	}
	public bool IsManuallyConfigured
	{
		get
		{
			if (this.m_pxiInfo.isManualConfig > 0)
			{
				return true;
			}
			return false;
		}
	}
	public bool IsDriverInstalled
	{
		get
		{
			if (this.m_pxiInfo.driverInstalled > 0)
			{
				return true;
			}
			return false;
		}
	}
	public bool IsSimulated
	{
		get
		{
			if (this.m_pxiInfo.isSimulated > 0)
			{
				return true;
			}
			return false;
		}
	}
	public override bool IsPxi
	{
		get { return true; }
	}
	public override bool IsReadOnly
	{
		get { return true; }
	}
	public override IocElementVerifiedSubState VerifiedState
	{
		get
		{
			// PXI verification is checked before VISA verification, so an element with both
			// reports PxiRmVerified.
			if (this.PxiVerified)
			{
				return IocElementVerifiedSubState.PxiRmVerified;
			}
			if (this.VisaVerified)
			{
				return IocElementVerifiedSubState.FullyVerified;
			}
			return IocElementVerifiedSubState.NoSubState;
		}
	}
	public bool UseLegacyAddress
	{
		get { return m_useLegacyAddress; }
		set
		{
			m_useLegacyAddress = value;
		}
	}
	public string AlternateVisaAddress
	{
		get { return m_visaAlt1; }
	}
	public override string AlternateTreeViewKey
	{
		get { return this.AlternateVisaAddress; }
	}
	public string ChassisSlotVisaAddress
	{
		get { return m_visaChassisSlot; }
	}
	public bool UseLiteralVisaAddress
	{
		get { return m_useLiteralVisaAddress; }
		set
		{
			m_useLiteralVisaAddress = value;
		}
	}

	public override string GetDefaultAliasBase()
	{
		return ResMgr.GetString("InstrumentPxi_DefaultAliasBase");
	}

	/// <summary>
	/// Identity needs the base check, the exact same runtime type and the same bus, device and
	/// function; chassis and slot are not compared. A subclass instance never matches.
	/// </summary>
	public override bool IsIdentical(IocElement element)
	{
		bool baseIdentical = base.IsIdentical(element);
		bool samePciAddress = false;
		if (element.GetType() == this.GetType())
		{
			IocInstrumentPxi pxi = (IocInstrumentPxi)element;
			samePciAddress = (this.m_pciBusNumber == pxi.m_pciBusNumber) &&
					(this.m_pciDeviceNumber == pxi.m_pciDeviceNumber) &&
					(this.m_pciFunctionNumber == pxi.m_pciFunctionNumber);
		}
		if (baseIdentical)
			return samePciAddress;

		return false;
	}

	public override bool IsEquivalent(IocElement element)
	{
		bool high = base.IsEquivalent(element);
		// low is always true, so the result is just the base equivalence.
		bool low = true;
		if (high)
			return low;

		return false;
	}
	/// <summary>
	/// Only the PXI chassis with the same chassis number counts as the parent; slot plays no part.
	/// </summary>
	public override bool IsMyParent(IocElement element)
	{
		IocChassisPxi ch = element as IocChassisPxi;
		if (ch == null)
		{
			return false;
		}
		if (this.ChassisNumber == ch.ChassisInfo.chassisNumber)
		{
			return true;
		}
		return false;
	}
	public override IocElement MakeCopy()
	{
		IocInstrumentPxi retVal = new IocInstrumentPxi();
		this.CopyData(retVal);
		return retVal;
	}
	/// <summary>
	/// Known values are kept and unknown ones are taken from the other element. For example, a bus
	/// of -1 here and 3 there gives 3. The legacy flag is always taken from the other element. The
	/// lookup is then forced to run again so the record matches the merged numbers.
	/// </summary>
	public override void MergeElement(IocElement element)
	{
		base.MergeElement(element);
		if (element is IocInstrumentPxi)
		{
			IocInstrumentPxi pxi = (IocInstrumentPxi)element;
			if (m_pciBusNumber == -1)
				m_pciBusNumber = pxi.m_pciBusNumber;
			if (m_pciDeviceNumber == -1)
				m_pciDeviceNumber = pxi.m_pciDeviceNumber;
			if (m_pciFunctionNumber == -1)
				m_pciFunctionNumber = pxi.m_pciFunctionNumber;
			if (m_chassisNumber == -1)
				m_chassisNumber = pxi.m_chassisNumber;
			if (m_slotNumber == -1)
				m_slotNumber = pxi.m_slotNumber;
			if (string.IsNullOrEmpty(m_visaAlt1))
				m_visaAlt1 = pxi.m_visaAlt1;
			if (string.IsNullOrEmpty(m_visaChassisSlot))
				m_visaChassisSlot = pxi.m_visaChassisSlot;
			m_useLegacyAddress = pxi.m_useLegacyAddress;
			m_havePxiInfo = false;
			GetPxiInfo();
		}
	}
	public override IocElementPropertiesView CreateDefaultPropertiesView(IocModel model, ApplicationServices services)
	{
		IocInstrumentPropertiesView view = new IocInstrumentPxiPropertiesView(this, model, services);
		view.Hide();
		return view;
	}
	/// <summary>
	/// Each display state has its own resource key; any state not listed gets the default icon.
	/// </summary>
	public override Icon GetIcon(IocElementDisplayState State)
	{
		Icon retVal = null;
		switch (State)
		{
			case IocElementDisplayState.Disabled:
				retVal = (Icon)GetLocalResource("Icon_Instrument_Vxi_Disabled");
				break;
			case IocElementDisplayState.New:
				retVal = (Icon)GetLocalResource("Icon_Instrument_Vxi_New");
				break;
			case IocElementDisplayState.Verified:
				retVal = (Icon)GetLocalResource("Icon_Instrument_Vxi_Verified");
				break;
			case IocElementDisplayState.Unknown:
				retVal = (Icon)GetLocalResource("Icon_Instrument_Vxi_Unknown");
				break;
			case IocElementDisplayState.Failed:
				retVal = (Icon)GetLocalResource("Icon_Instrument_Vxi_Failed");
				break;
			case IocElementDisplayState.Warning:
				retVal = (Icon)GetLocalResource("Icon_Instrument_Vxi_Warning");
				break;
			default:
				retVal = (Icon)GetLocalResource("Icon_Instrument_Vxi_Default");
				break;
		}
		return retVal;
	}
	public override string DumpString()
	{
		string text = base.DumpString();
		text += "\nIocInstrumentPxi:\n"	+
				"   PciBusNumber = " + this.PciBusNumber + "\n" +
				"   m_pciDeviceNumber = " + this.m_pciDeviceNumber + "\n" +
				"   m_pciFunctionNumber = " + this.m_pciFunctionNumber + "\n" +
				"   m_chassisNumber = " + this.m_chassisNumber + "\n" +
				"   m_slotNumber = " + this.m_slotNumber;
		return text;
	}
	/// <summary>
	/// With a literal address, the stored strings are left as they are and only the base update
	/// runs. For example, interface 0, bus 3, device 0 and function 0 give the standard form
	/// "PXI0::3-0.0::INSTR" and the legacy form "PXI3::0::0::INSTR"; the flag decides which one is
	/// primary.
	/// </summary>
	protected override void UpdateVisaSiclAddresses()
	{
		if (!this.UseLiteralVisaAddress)
		{
			if (this.UseLegacyAddress)
			{
				m_visaAddress = FormatPxiLegacyAddress(this.PciBusNumber, this.DeviceNumber, this.PciFunctionNumber);
				m_visaAlt1 = FormatPxiStandardAddress(this.m_pxiInfo.intfNumber, this.PciBusNumber, this.DeviceNumber, this.PciFunctionNumber);
			}
			else
			{
				m_visaAddress = FormatPxiStandardAddress(this.m_pxiInfo.intfNumber, this.PciBusNumber, this.DeviceNumber, this.PciFunctionNumber);
				m_visaAlt1 = FormatPxiLegacyAddress(this.PciBusNumber, this.DeviceNumber, this.PciFunctionNumber);
			}
			m_visaChassisSlot = FormatPxiChassisSlotAddress(this.m_pxiInfo.intfNumber, this.ChassisNumber, this.SlotNumber, this.PciFunctionNumber);

			// A SICL address is built only when an interface id is known, in the form
			// "id,bus,device;function".
			if ((this.m_siclInterfaceId != null) && (this.m_siclInterfaceId != string.Empty))
			{
				this.m_siclAddress = string.Format("{0},{1},{2};{3}", this.m_siclInterfaceId, this.m_pciBusNumber, this.m_pciDeviceNumber, this.m_pciFunctionNumber);
			}
		}
		// Runs in both branches, after this class has set its own fields.
		base.UpdateVisaSiclAddresses();
	}

	protected override void UpdateProperties()
	{
		// A negative interface number falls back to PXI0.
		if (this.m_pxiInfo.intfNumber < 0)
		{
			this.m_visaInterfaceId = "PXI0";
		}
		else
		{
			this.m_visaInterfaceId = string.Format("PXI{0}", this.m_pxiInfo.intfNumber);
		}
	}

	/// <summary>
	/// The target's lookup runs only if its m_havePxiInfo is still false, which holds for the fresh
	/// instance made by MakeCopy.
	/// </summary>
	protected void CopyData(IocInstrumentPxi element)
	{
		base.CopyData(element);
		element.m_pciBusNumber = this.m_pciBusNumber;
		element.m_pciDeviceNumber = this.m_pciDeviceNumber;
		element.m_pciFunctionNumber = this.m_pciFunctionNumber;
		element.m_chassisNumber = this.m_chassisNumber;
		element.m_slotNumber = this.m_slotNumber;
		element.m_visaAlt1 = this.m_visaAlt1;
		element.m_visaChassisSlot = this.m_visaChassisSlot;
		element.m_useLegacyAddress = this.m_useLegacyAddress;
		element.m_useLiteralVisaAddress = m_useLiteralVisaAddress;
		element.GetPxiInfo();
	}
	/// <summary>
	/// Bus, device and function are tried first, then chassis, slot and function; a match fills the
	/// other half of the location from the record. When neither set of numbers is complete, or no
	/// match is found, the record is left as it was and the flag stays false, so a later call tries
	/// again.
	/// </summary>
	private void GetPxiInfo()
	{
		if (!m_havePxiInfo)
		{
			if ((this.m_pciBusNumber != -1) && (this.m_pciDeviceNumber != -1) && (this.m_pciFunctionNumber != -1))
			{
				bool found = m_modInstDiscovery.DeviceInfoFromBusDeviceFunction(this.m_pciIntfNumber, this.m_pciBusNumber, this.m_pciDeviceNumber, this.m_pciFunctionNumber, ref this.m_pxiInfo);
				if (found)
				{
					this.m_chassisNumber = m_pxiInfo.chassisNumber;
					this.m_slotNumber = m_pxiInfo.slotNumber;
					m_havePxiInfo = true;
				}
			}
			else if ((this.m_chassisNumber != -1) && (this.m_slotNumber != -1) && (this.m_pciFunctionNumber != -1))
			{
				bool found = m_modInstDiscovery.DeviceInfoFromChassisSlotFunction(this.m_pciIntfNumber, this.m_chassisNumber, this.m_slotNumber, this.m_pciFunctionNumber, ref this.m_pxiInfo);
				if (found)
				{
					this.m_pciBusNumber = m_pxiInfo.busNumber;
					this.m_pciDeviceNumber = m_pxiInfo.devNumber;
					m_havePxiInfo = true;
				}
			}
			// Runs on every call made while the flag was false, whether or not a match was found.
			this.IdnString = string.Format("{0},{1}", this.ManufacturerName, this.ModelName);
		}
	}

	/// <summary>
	/// Any negative part gives an empty string instead of a partial address.
	/// </summary>
	private static string FormatPxiStandardAddress(int interfaceNumber, int bus, int device, int function)
	{
		string retVal = string.Empty;
		if ((interfaceNumber < 0) || (bus <0) || (device < 0) || (function < 0))
		{
			retVal = string.Empty;
		}
		else
		{
			retVal = string.Format("PXI{0}::{1}-{2}.{3}::INSTR", interfaceNumber, bus, device, function);
		}
		return retVal;
	}
	/// <summary>
	/// The legacy form puts the bus number where the interface number would go and takes no
	/// interface number.
	/// </summary>
	private static string FormatPxiLegacyAddress(int bus, int device, int function)
	{
		string retVal = string.Empty;
		if ((bus < 0) || (device < 0) || (function < 0))
		{
			retVal = string.Empty;
		}
		else
		{
			retVal = string.Format("PXI{0}::{1}::{2}::INSTR", bus, device, function);
		}
		return retVal;
	}
	/// <summary>
	/// Chassis numbers must be above zero, while slot and function may be zero. For example,
	/// interface 0, chassis 1, slot 2 and function 0 give "PXI0::CHASSIS1::SLOT2::FUNC0::INSTR".
	/// </summary>
	private static string FormatPxiChassisSlotAddress(int interfaceNumber, int chassis, int slot, int function)
	{
		string retVal = string.Empty;
		if ((interfaceNumber < 0) || (chassis <= 0) || (slot < 0) || (function < 0))
		{
			retVal = string.Empty;
		}
		else
		{
			retVal = string.Format("PXI{0}::CHASSIS{1}::SLOT{2}::FUNC{3}::INSTR", interfaceNumber, chassis, slot, function);
		}
		return retVal;
	}
  }
}
