/*
 * Serial interface element. The constructor marks it as ASRL, MakeCopy fills a new instance
 * through the inherited CopyData, NewInstrument builds the port's single instrument with addresses
 * taken from the interface ids, and the panel is the shared id panel.
 */
namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// A serial (ASRL) interface; it holds one instrument.
	/// </summary>
	public class IocInterfaceAsrl : IocInterface
	{
		public IocInterfaceAsrl()
		{
			VisaInterfaceType = VisaInterfaceType.ASRL;
		}

		public override bool IsIdentical(IocElement element)
		{
			return base.IsIdentical(element) && element is IocInterfaceAsrl;
		}

		public override IocElement MakeCopy()
		{
			IocInterfaceAsrl copy = new IocInterfaceAsrl();
			CopyData(copy);
			return copy;
		}

		public override IocInstrument NewInstrument()
		{
			// The port's one instrument: "ASRL1::INSTR", "COM1,488" in SICL.
			IocInstrument instrument = (IocInstrument)InitializeNewDevice(new IocInstrumentAsrl());
			// Both addresses are assigned after InitializeNewDevice returns, and each is built
			// from the interface id as it stands at this call.
			instrument.VisaAddress = VisaInterfaceId + "::INSTR";
			instrument.SiclAddress = SiclInterfaceId + ",488";
			return instrument;
		}

		public override IocElementPropertiesView CreateDefaultPropertiesView(IocModel model, ApplicationServices services)
		{
			IocElementPropertiesView view = new IocInterfaceIdPropertiesView(this, model, services);
			view.Hide();
			return view;
		}
	}
}
