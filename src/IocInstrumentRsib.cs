namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// An instrument reached through the RSIB protocol over the LAN ("RSIB::host::INSTR" or
	/// "TCPIP0::host::INSTR" on an RSIB interface). HostName is the first address parameter.
	/// </summary>
	public class IocInstrumentRsib : IocInstrument
	{
		public IocInstrumentRsib()
		{
		}

		public override string GetDefaultAliasBase()
		{
			return ResMgr.GetString("InstrumentRsib_DefaultAliasBase");
		}

		public override IocElement MakeCopy()
		{
			IocInstrumentRsib copy = new IocInstrumentRsib();
			CopyData(copy);
			return copy;
		}

		public override IocElementPropertiesView CreateDefaultPropertiesView(IocModel model, ApplicationServices services)
		{
			IocElementPropertiesView view = new IocInstrumentRsibPropertiesView(this, model, services);
			view.Hide();
			return view;
		}

		/// <summary>
		/// Takes the host name from the VISA address.
		/// </summary>
		protected override void UpdateProperties()
		{
			base.UpdateProperties();
			VisaInfo info = new VisaInfo(m_visaAddress);
			if (!info.ParseError && info.ParamArray.Length > 0)
			{
				HostName = info.ParamArray[0];
			}
		}
	}
}
