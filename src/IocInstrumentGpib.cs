using System;

namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// A GPIB instrument, addressed by a primary address (0-30) and an optional secondary address
	/// (-1 = none): VISA "GPIB0::5[::2]::INSTR", SICL "gpib0,5[,2]".
	/// </summary>
	public class IocInstrumentGpib : IocInstrument
	{
		private int m_primaryAddress = -1;
		private int m_secondaryAddress = -1;

		public IocInstrumentGpib()
		{
		}

		/// <summary>
		/// Gets/Sets the primary address; setting it rebuilds the VISA and SICL addresses.
		/// </summary>
		public int PrimaryAddress
		{
			get { return m_primaryAddress; }
			set
			{
				m_primaryAddress = value;
				UpdateVisaSiclAddresses();
			}
		}

		/// <summary>
		/// Gets/Sets the secondary address (-1 = none); setting it rebuilds the VISA and SICL addresses.
		/// </summary>
		public int SecondaryAddress
		{
			get { return m_secondaryAddress; }
			set
			{
				m_secondaryAddress = value;
				UpdateVisaSiclAddresses();
			}
		}

		public override string GetDefaultAliasBase()
		{
			return ResMgr.GetString("InstrumentGpib_DefaultAliasBase");
		}

		public override IocElement MakeCopy()
		{
			IocInstrumentGpib copy = new IocInstrumentGpib();
			CopyData(copy);
			return copy;
		}

		public override IocElementPropertiesView CreateDefaultPropertiesView(IocModel model, ApplicationServices services)
		{
			IocElementPropertiesView view = new IocInstrumentGpibPropertiesView(this, model, services);
			view.Hide();
			return view;
		}

		public override IocElementPropertiesDialog CreateDefaultPropertiesDialog(IocModel model, ApplicationServices services)
		{
			IocElementPropertiesDialog dialog = new IocInstrumentGpibPropertiesDialog(this, model, services);
			dialog.Hide();
			dialog.UpdatePropertiesDialog();
			return dialog;
		}

		/// <summary>
		/// Reads the primary and secondary addresses from the VISA address.
		/// </summary>
		protected override void UpdateProperties()
		{
			base.UpdateProperties();
			VisaInfo info = new VisaInfo(m_visaAddress);
			if (!info.ParseError && info.ResourceClass == VisaResourceClass.INSTR)
			{
				m_primaryAddress = info.GetNumericParam(0, -1);
				m_secondaryAddress = info.GetNumericParam(1, -1);
			}
		}

		/// <summary>
		/// Builds the VISA and SICL addresses from the interface ids and the GPIB addresses.
		/// </summary>
		protected override void UpdateVisaSiclAddresses()
		{
			if (m_primaryAddress >= 0)
			{
				string address = m_primaryAddress.ToString();
				if (m_secondaryAddress >= 0)
				{
					address += "::" + m_secondaryAddress;
				}
				if (m_visaInterfaceId.Length > 0)
				{
					m_visaAddress = string.Format("{0}::{1}::INSTR", m_visaInterfaceId, address);
				}
				if (m_siclInterfaceId.Length > 0)
				{
					m_siclAddress = string.Format("{0},{1}", m_siclInterfaceId, address.Replace("::", ","));
				}
			}
			base.UpdateVisaSiclAddresses();
		}

		protected void CopyData(IocInstrumentGpib element)
		{
			base.CopyData(element);
			element.m_primaryAddress = m_primaryAddress;
			element.m_secondaryAddress = m_secondaryAddress;
		}
	}
}
