using System;

namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// A non-interface element reached through a VISA address (an instrument, a chassis or a
	/// hidden resource such as an INTFC). Its HashKey is its VISA address, so aliases, whose
	/// ParentHashKey is that address, hang below it.
	/// </summary>
	public class IocDevice : IocElement
	{
		/// <summary>The VISA address, e.g. "GPIB0::5::INSTR".</summary>
		protected string m_visaAddress = string.Empty;
		/// <summary>The SICL address, e.g. "gpib0,5".</summary>
		protected string m_siclAddress = string.Empty;
		/// <summary>The VISA id of the interface, e.g. "GPIB0".</summary>
		protected string m_visaInterfaceId = string.Empty;
		/// <summary>The SICL id of the interface, e.g. "gpib0".</summary>
		protected string m_siclInterfaceId = string.Empty;

		private string m_intfSection = string.Empty;
		private bool m_parentIsDisabled;
		private bool m_deviceDefined;

		public IocDevice()
		{
		}

		#region Properties
		/// <summary>
		/// Gets/Sets the VISA address. Setting it parses the address (UpdateProperties), then
		/// rebuilds the addresses and the HashKey (UpdateVisaSiclAddresses).
		/// </summary>
		public string VisaAddress
		{
			get { return m_visaAddress; }
			set
			{
				m_visaAddress = (value != null) ? value : string.Empty;
				UpdateProperties();
				UpdateVisaSiclAddresses();
			}
		}

		/// <summary>
		/// Gets/Sets the SICL address.
		/// </summary>
		public string SiclAddress
		{
			get { return m_siclAddress; }
			set { m_siclAddress = (value != null) ? value : string.Empty; }
		}

		/// <summary>
		/// Gets/Sets the VISA id of the interface. Setting it moves the VISA address to that
		/// interface ("GPIB0::5::INSTR" becomes "GPIB1::5::INSTR").
		/// </summary>
		public string VisaInterfaceId
		{
			get { return m_visaInterfaceId; }
			set
			{
				m_visaInterfaceId = (value != null) ? value : string.Empty;
				int end = m_visaAddress.IndexOf("::", StringComparison.Ordinal);
				if (end > 0 && m_visaInterfaceId.Length > 0)
				{
					m_visaAddress = m_visaInterfaceId + m_visaAddress.Substring(end);
				}
				UpdateVisaSiclAddresses();
			}
		}

		/// <summary>
		/// Gets/Sets the SICL id of the interface. Setting it moves the SICL address to that
		/// interface ("gpib0,5" becomes "hpib7,5").
		/// </summary>
		public string SiclInterfaceId
		{
			get { return m_siclInterfaceId; }
			set
			{
				string old = m_siclInterfaceId;
				m_siclInterfaceId = (value != null) ? value : string.Empty;
				if (old.Length > 0 && m_siclAddress.StartsWith(old, StringComparison.OrdinalIgnoreCase))
				{
					m_siclAddress = m_siclInterfaceId + m_siclAddress.Substring(old.Length);
				}
				UpdateVisaSiclAddresses();
			}
		}

		/// <summary>
		/// Gets/Sets the registry section (INTFn) of the interface the device is on.
		/// </summary>
		public string IntfSection
		{
			get { return m_intfSection; }
			set { m_intfSection = (value != null) ? value : string.Empty; }
		}

		/// <summary>
		/// True when the interface the device is on is disabled (ignored).
		/// </summary>
		public bool ParentIsDisabled
		{
			get { return m_parentIsDisabled; }
			set { m_parentIsDisabled = value; }
		}

		/// <summary>
		/// True when the device was defined by the user (statically) rather than found.
		/// </summary>
		public virtual bool DeviceDefined
		{
			get { return m_deviceDefined; }
			set { m_deviceDefined = value; }
		}

		/// <summary>
		/// A device of a disabled interface shows ParentDisabled unless it is disabled itself.
		/// </summary>
		public override IocElementDisplayState DisplayState
		{
			get
			{
				if (!Disabled && m_parentIsDisabled)
				{
					return IocElementDisplayState.ParentDisabled;
				}
				return base.DisplayState;
			}
		}

		public override IocElementType PrimaryElementType
		{
			get { return IocElementType.Device; }
		}

		/// <summary>
		/// The name followed by the VISA address, e.g. "Bench meter (GPIB0::5::INSTR)".
		/// </summary>
		public override string DisplayName
		{
			get { return FormatDisplayName(FriendlyName, m_visaAddress); }
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// The base of the alias names made for this device ("&lt;base&gt;1", "&lt;base&gt;2", ...).
		/// </summary>
		public virtual string GetDefaultAliasBase()
		{
			return ResMgr.GetString("Device_DefaultAliasBase");
		}

		/// <summary>
		/// Returns a new (unnamed) VISA alias of this device.
		/// </summary>
		public IocVisaAlias NewVisaAlias()
		{
			IocVisaAlias alias = new IocVisaAlias();
			alias.VisaAddress = m_visaAddress;
			alias.SiclAddress = m_siclAddress;
			return alias;
		}

		/// <summary>
		/// The parent is the interface whose HashKey the device names, or the interface with the
		/// device's VISA interface id.
		/// </summary>
		public override bool IsMyParent(IocElement element)
		{
			IocInterface intf = element as IocInterface;
			if (intf == null)
			{
				return false;
			}
			return (ParentHashKey.Length > 0 && intf.HashKey == ParentHashKey)
				|| (m_visaInterfaceId.Length > 0 && string.Equals(intf.VisaInterfaceId, m_visaInterfaceId, StringComparison.OrdinalIgnoreCase));
		}

		public override bool IsIdentical(IocElement element)
		{
			IocDevice d = element as IocDevice;
			return base.IsIdentical(element) && d != null
				&& m_visaAddress == d.m_visaAddress
				&& m_siclAddress == d.m_siclAddress
				&& m_visaInterfaceId == d.m_visaInterfaceId
				&& m_siclInterfaceId == d.m_siclInterfaceId
				&& m_intfSection == d.m_intfSection
				&& m_deviceDefined == d.m_deviceDefined;
		}

		public override IocElement MakeCopy()
		{
			IocDevice copy = new IocDevice();
			CopyData(copy);
			return copy;
		}

		/// <summary>
		/// Takes the other device's addresses and ids where this one has none, and its registry
		/// section and static definition.
		/// </summary>
		public override void MergeElement(IocElement element)
		{
			base.MergeElement(element);
			IocDevice d = element as IocDevice;
			if (d == null)
			{
				return;
			}
			if (m_siclAddress.Length == 0) m_siclAddress = d.m_siclAddress;
			if (m_visaInterfaceId.Length == 0) m_visaInterfaceId = d.m_visaInterfaceId;
			if (m_siclInterfaceId.Length == 0) m_siclInterfaceId = d.m_siclInterfaceId;
			if (m_intfSection.Length == 0) m_intfSection = d.m_intfSection;
			m_deviceDefined |= d.m_deviceDefined;
		}

		public override IocElementPropertiesDialog CreateDefaultPropertiesDialog(IocModel model, ApplicationServices services)
		{
			IocElementPropertiesDialog dialog = new IocDevicePropertiesDialog(this, model, services);
			dialog.Hide();
			dialog.UpdatePropertiesDialog();
			return dialog;
		}

		public override string DumpString()
		{
			return base.DumpString() +
				"\nIocDevice:\n" +
				"   VisaAddress = " + m_visaAddress + "\n" +
				"   SiclAddress = " + m_siclAddress + "\n" +
				"   VisaInterfaceId = " + m_visaInterfaceId + "\n" +
				"   SiclInterfaceId = " + m_siclInterfaceId + "\n" +
				"   IntfSection = " + m_intfSection + "\n";
		}
		#endregion

		#region Protected Methods
		/// <summary>
		/// Takes the interface id from the VISA address. Derived classes also read their own
		/// parameters.
		/// </summary>
		protected virtual void UpdateProperties()
		{
			VisaInfo info = new VisaInfo(m_visaAddress);
			if (!info.ParseError)
			{
				m_visaInterfaceId = info.VisaInterfaceId;
			}
		}

		/// <summary>
		/// Rebuilds the addresses from the properties; derived classes build theirs and call this
		/// last. Here the HashKey becomes the VISA address (the GUID key stays while there is none).
		/// </summary>
		protected virtual void UpdateVisaSiclAddresses()
		{
			if (m_visaAddress.Length > 0)
			{
				HashKey = m_visaAddress;
			}
		}

		/// <summary>
		/// Copies the data of this device into another.
		/// </summary>
		protected void CopyData(IocDevice element)
		{
			base.CopyData(element);
			element.m_visaAddress = m_visaAddress;
			element.m_siclAddress = m_siclAddress;
			element.m_visaInterfaceId = m_visaInterfaceId;
			element.m_siclInterfaceId = m_siclInterfaceId;
			element.m_intfSection = m_intfSection;
			element.m_parentIsDisabled = m_parentIsDisabled;
			element.m_deviceDefined = m_deviceDefined;
		}
		#endregion
	}
}
