namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// A GPIB interface. BusAddress is the interface's own primary address on the bus (21 unless
	/// configured otherwise), which no instrument on it may use.
	/// </summary>
	public class IocInterfaceGpib : IocInterface
	{
		/// <summary>The usual primary address of a GPIB controller.</summary>
		public const int DefaultBusAddress = 21;

		private int m_busAddress = DefaultBusAddress;

		/// <summary>Primary addresses 0 to 30, less the interface's own.</summary>
		public const int DeviceCapacityGpib = 30;

		public IocInterfaceGpib()
		{
			VisaInterfaceType = VisaInterfaceType.GPIB;
			DeviceCapacity = DeviceCapacityGpib;
		}

		/// <summary>
		/// Gets/Sets the interface's own primary address.
		/// </summary>
		public int BusAddress
		{
			get { return m_busAddress; }
			set { m_busAddress = value; }
		}

		public override bool IsIdentical(IocElement element)
		{
			IocInterfaceGpib g = element as IocInterfaceGpib;
			return base.IsIdentical(element) && g != null && m_busAddress == g.m_busAddress;
		}

		public override IocElement MakeCopy()
		{
			IocInterfaceGpib copy = new IocInterfaceGpib();
			CopyData(copy);
			return copy;
		}

		public override IocInstrument NewInstrument()
		{
			return (IocInstrument)InitializeNewDevice(new IocInstrumentGpib());
		}

		public override IocElementPropertiesView CreateDefaultPropertiesView(IocModel model, ApplicationServices services)
		{
			IocElementPropertiesView view = new IocInterfaceGpibPropertiesView(this, model, services);
			view.Hide();
			return view;
		}

		protected void CopyData(IocInterfaceGpib element)
		{
			base.CopyData(element);
			element.m_busAddress = m_busAddress;
		}
	}
}
