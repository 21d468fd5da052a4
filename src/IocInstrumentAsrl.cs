/*
 * Models a serial-port instrument that differs from the base instrument only in its alias base
 * text, its copy type and its properties view; MakeCopy fills the copy through the inherited
 * instrument CopyData.
 */
namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// An instrument on a serial port ("ASRL1::INSTR").
	/// </summary>
	public class IocInstrumentAsrl : IocInstrument
	{
		public IocInstrumentAsrl()
		{
		}

		public override string GetDefaultAliasBase()
		{
			return ResMgr.GetString("InstrumentAsrl_DefaultAliasBase");
		}

		public override IocElement MakeCopy()
		{
			IocInstrumentAsrl copy = new IocInstrumentAsrl();
			CopyData(copy);
			return copy;
		}

		public override IocElementPropertiesView CreateDefaultPropertiesView(IocModel model, ApplicationServices services)
		{
			IocElementPropertiesView view = new IocInstrumentAsrlPropertiesView(this, model, services);
			view.Hide();
			return view;
		}
	}
}
