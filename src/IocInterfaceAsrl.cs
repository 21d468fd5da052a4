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
			return (IocInstrument)InitializeNewDevice(new IocInstrumentAsrl());
		}
	}
}
