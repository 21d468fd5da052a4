namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// A VXI instrument, on a VXI or a GPIB-VXI interface, addressed by its logical address
	/// ("VXI0::24::INSTR"). The resource-manager data (device class, manufacturer, model, slot and
	/// cage) is kept as given; -1 means unknown.
	/// </summary>
	public class IocInstrumentVxi : IocInstrument
	{
		private int m_logicalAddress = -1;
		private int m_deviceClass = -1;
		private int m_manufacturerId = -1;
		private int m_modelCode = -1;
		private int m_slotNumber = -1;
		private int m_cageNumber = -1;

		/// <summary>The slot number of a device reached through a MXI extender.</summary>
		public const int SlotNumberMxi = -2;

		public IocInstrumentVxi()
		{
		}

		/// <summary>
		/// Gets/Sets the logical address (0-255); setting it rebuilds the VISA and SICL addresses.
		/// </summary>
		public int LogicalAddress
		{
			get { return m_logicalAddress; }
			set
			{
				m_logicalAddress = value;
				UpdateVisaSiclAddresses();
			}
		}

		/// <summary>The VXI device class: 0 memory, 1 extended, 2 message-based, 3 register-based.</summary>
		public int DeviceClass
		{
			get { return m_deviceClass; }
			set { m_deviceClass = value; }
		}

		/// <summary>The VXI manufacturer id.</summary>
		public int ManufacturerId
		{
			get { return m_manufacturerId; }
			set { m_manufacturerId = value; }
		}

		/// <summary>The VXI model code.</summary>
		public int ModelCode
		{
			get { return m_modelCode; }
			set { m_modelCode = value; }
		}

		/// <summary>The slot number (-1 unknown, SlotNumberMxi behind a MXI extender).</summary>
		public int SlotNumber
		{
			get { return m_slotNumber; }
			set { m_slotNumber = value; }
		}

		/// <summary>The number of the cage (mainframe).</summary>
		public int CageNumber
		{
			get { return m_cageNumber; }
			set { m_cageNumber = value; }
		}

		/// <summary>The device class as text.</summary>
		public string DeviceClassString
		{
			get
			{
				switch (m_deviceClass)
				{
					case 0: return ResMgr.GetString("InstrumentVxi_DeviceClass_Memory");
					case 1: return ResMgr.GetString("InstrumentVxi_DeviceClass_Extended");
					case 2: return ResMgr.GetString("InstrumentVxi_DeviceClass_Messagebased");
					case 3: return ResMgr.GetString("InstrumentVxi_DeviceClass_Registerbased");
					default: return ResMgr.GetString("InstrumentVxi_DeviceClass_Unknown");
				}
			}
		}

		/// <summary>The manufacturer id as hexadecimal text ("" when unknown).</summary>
		public string ManufacturerIdString
		{
			get { return m_manufacturerId < 0 ? string.Empty : string.Format("0x{0:X3}", m_manufacturerId); }
		}

		/// <summary>The model code as hexadecimal text ("" when unknown).</summary>
		public string ModelCodeString
		{
			get { return m_modelCode < 0 ? string.Empty : string.Format("0x{0:X3}", m_modelCode); }
		}

		/// <summary>The slot number as text.</summary>
		public string SlotNumberString
		{
			get
			{
				if (m_slotNumber == SlotNumberMxi)
				{
					return ResMgr.GetString("InstrumentVxi_SlotNumber_MXI");
				}
				return m_slotNumber < 0 ? ResMgr.GetString("InstrumentVxi_SlotNumber_Unknown") : m_slotNumber.ToString();
			}
		}

		public override string GetDefaultAliasBase()
		{
			return ResMgr.GetString("InstrumentVxi_DefaultAliasBase");
		}

		public override bool IsIdentical(IocElement element)
		{
			IocInstrumentVxi v = element as IocInstrumentVxi;
			return base.IsIdentical(element) && v != null
				&& m_logicalAddress == v.m_logicalAddress && m_deviceClass == v.m_deviceClass
				&& m_manufacturerId == v.m_manufacturerId && m_modelCode == v.m_modelCode
				&& m_slotNumber == v.m_slotNumber && m_cageNumber == v.m_cageNumber;
		}

		public override IocElement MakeCopy()
		{
			IocInstrumentVxi copy = new IocInstrumentVxi();
			CopyData(copy);
			return copy;
		}

		/// <summary>
		/// Takes the resource-manager data the other instrument knows and this one does not.
		/// </summary>
		public override void MergeElement(IocElement element)
		{
			base.MergeElement(element);
			IocInstrumentVxi v = element as IocInstrumentVxi;
			if (v == null)
			{
				return;
			}
			if (m_deviceClass < 0) m_deviceClass = v.m_deviceClass;
			if (m_manufacturerId < 0) m_manufacturerId = v.m_manufacturerId;
			if (m_modelCode < 0) m_modelCode = v.m_modelCode;
			if (m_slotNumber == -1) m_slotNumber = v.m_slotNumber;
			if (m_cageNumber < 0) m_cageNumber = v.m_cageNumber;
		}

		public override IocElementPropertiesView CreateDefaultPropertiesView(IocModel model, ApplicationServices services)
		{
			IocElementPropertiesView view = new IocInstrumentVxiPropertiesView(this, model, services);
			view.Hide();
			return view;
		}

		public override IocElementPropertiesDialog CreateDefaultPropertiesDialog(IocModel model, ApplicationServices services)
		{
			IocElementPropertiesDialog dialog = new IocInstrumentVxiPropertiesDialog(this, model, services);
			dialog.Hide();
			dialog.UpdatePropertiesDialog();
			return dialog;
		}

		/// <summary>
		/// Reads the logical address from the VISA address.
		/// </summary>
		protected override void UpdateProperties()
		{
			base.UpdateProperties();
			VisaInfo info = new VisaInfo(m_visaAddress);
			if (!info.ParseError && info.ResourceClass == VisaResourceClass.INSTR)
			{
				m_logicalAddress = info.GetNumericParam(0, -1);
			}
		}

		/// <summary>
		/// Builds "&lt;interface&gt;::&lt;logical address&gt;::INSTR" and "&lt;sicl id&gt;,&lt;logical address&gt;".
		/// </summary>
		protected override void UpdateVisaSiclAddresses()
		{
			if (m_logicalAddress >= 0)
			{
				if (m_visaInterfaceId.Length > 0)
				{
					m_visaAddress = string.Format("{0}::{1}::INSTR", m_visaInterfaceId, m_logicalAddress);
				}
				if (m_siclInterfaceId.Length > 0)
				{
					m_siclAddress = string.Format("{0},{1}", m_siclInterfaceId, m_logicalAddress);
				}
			}
			base.UpdateVisaSiclAddresses();
		}

		protected void CopyData(IocInstrumentVxi element)
		{
			base.CopyData(element);
			element.m_logicalAddress = m_logicalAddress;
			element.m_deviceClass = m_deviceClass;
			element.m_manufacturerId = m_manufacturerId;
			element.m_modelCode = m_modelCode;
			element.m_slotNumber = m_slotNumber;
			element.m_cageNumber = m_cageNumber;
		}
	}
}
