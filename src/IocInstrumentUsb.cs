namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// A USB instrument: "USB0::&lt;manufacturer id&gt;::&lt;model code&gt;::&lt;serial number&gt;[::&lt;interface
	/// number&gt;]::INSTR".
	/// </summary>
	public class IocInstrumentUsb : IocInstrument
	{
		private int m_manufacturerId = -1;
		private int m_modelCode = -1;
		private string m_serialNumber = string.Empty;
		private int m_interfaceNumber;

		public IocInstrumentUsb()
		{
		}

		/// <summary>The USB manufacturer (vendor) id.</summary>
		public int ManufacturerId
		{
			get { return m_manufacturerId; }
			set { m_manufacturerId = value; }
		}

		/// <summary>The USB model (product) code.</summary>
		public int ModelCode
		{
			get { return m_modelCode; }
			set { m_modelCode = value; }
		}

		/// <summary>The serial number.</summary>
		public string SerialNumber
		{
			get { return m_serialNumber; }
			set { m_serialNumber = (value != null) ? value : string.Empty; }
		}

		/// <summary>The USB interface number.</summary>
		public int InterfaceNumber
		{
			get { return m_interfaceNumber; }
			set { m_interfaceNumber = value; }
		}

		/// <summary>
		/// The manufacturer of the USB driver, as the interface the instrument is on reports it.
		/// </summary>
		public string KernelMfgName
		{
			get
			{
				IocInterfaceUsb usb = new IocInterfaceUsb();
				usb.SiclInterfaceId = SiclInterfaceId;
				return usb.KernelMfgName;
			}
		}

		public override string GetDefaultAliasBase()
		{
			return ResMgr.GetString("InstrumentUsb_DefaultAliasBase");
		}

		public override bool IsIdentical(IocElement element)
		{
			IocInstrumentUsb u = element as IocInstrumentUsb;
			return base.IsIdentical(element) && u != null
				&& m_manufacturerId == u.m_manufacturerId && m_modelCode == u.m_modelCode
				&& m_serialNumber == u.m_serialNumber && m_interfaceNumber == u.m_interfaceNumber;
		}

		public override IocElement MakeCopy()
		{
			IocInstrumentUsb copy = new IocInstrumentUsb();
			CopyData(copy);
			return copy;
		}

		public override IocElementPropertiesView CreateDefaultPropertiesView(IocModel model, ApplicationServices services)
		{
			IocElementPropertiesView view = new IocInstrumentUsbPropertiesView(this, model, services);
			view.Hide();
			return view;
		}

		public override IocElementPropertiesDialog CreateDefaultPropertiesDialog(IocModel model, ApplicationServices services)
		{
			IocElementPropertiesDialog dialog = new IocInstrumentUsbPropertiesDialog(this, model, services);
			dialog.Hide();
			dialog.UpdatePropertiesDialog();
			return dialog;
		}

		/// <summary>
		/// Reads the ids, serial number and interface number from the VISA address.
		/// </summary>
		protected override void UpdateProperties()
		{
			base.UpdateProperties();
			VisaInfo info = new VisaInfo(m_visaAddress);
			if (!info.ParseError && info.ParamArray.Length >= 3)
			{
				m_manufacturerId = info.GetNumericParam(0, -1);
				m_modelCode = info.GetNumericParam(1, -1);
				m_serialNumber = info.GetStringParam(2, string.Empty);
				m_interfaceNumber = info.GetNumericParam(3, 0);
			}
		}

		/// <summary>
		/// Builds the SICL address from the interface's SICL id, the ids, the serial number and the
		/// interface number: "usb0[&lt;manufacturer id&gt;::&lt;model code&gt;::&lt;serial number&gt;::&lt;interface number&gt;]".
		/// </summary>
		protected override void UpdateVisaSiclAddresses()
		{
			if (m_siclInterfaceId.Length > 0 && m_serialNumber.Length > 0)
			{
				m_siclAddress = string.Format("{0}[{1}::{2}::{3}::{4}]", m_siclInterfaceId, m_manufacturerId, m_modelCode, m_serialNumber, m_interfaceNumber);
			}
			base.UpdateVisaSiclAddresses();
		}

		protected void CopyData(IocInstrumentUsb element)
		{
			base.CopyData(element);
			element.m_manufacturerId = m_manufacturerId;
			element.m_modelCode = m_modelCode;
			element.m_serialNumber = m_serialNumber;
			element.m_interfaceNumber = m_interfaceNumber;
		}
	}
}
