namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// A PXI chassis ("PXI0::1::BACKPLANE") below its PXI interface, as the PXI resource manager
	/// reports it. The PXI modules in it hang below it; its dialog sets trigger reservations and
	/// routes.
	/// </summary>
	public class IocChassisPxi : IocDevice
	{
		private ModInstChassisInfoStruct m_chassisInfo;

		public IocChassisPxi()
		{
		}

		/// <summary>
		/// The chassis as the PXI resource library reports it: number, slots and trigger bus
		/// segments.
		/// </summary>
		public ModInstChassisInfoStruct ChassisInfo
		{
			get { return m_chassisInfo; }
			set { m_chassisInfo = value; }
		}

		public int ChassisNumber
		{
			get { return m_chassisInfo.chassisNumber; }
		}

		public override bool IsPxi
		{
			get { return true; }
		}

		public override bool IsIdentical(IocElement element)
		{
			IocChassisPxi chassis = element as IocChassisPxi;
			return base.IsIdentical(element) && chassis != null && m_chassisInfo.Equals(chassis.m_chassisInfo);
		}

		public override IocElement MakeCopy()
		{
			IocChassisPxi copy = new IocChassisPxi();
			CopyData(copy);
			copy.m_chassisInfo = m_chassisInfo;
			return copy;
		}

		/// <summary>
		/// The chassis data always comes from the element found last.
		/// </summary>
		public override void MergeElement(IocElement element)
		{
			base.MergeElement(element);
			IocChassisPxi chassis = element as IocChassisPxi;
			if (chassis != null)
			{
				m_chassisInfo = chassis.m_chassisInfo;
			}
		}

		public override IocElementPropertiesView CreateDefaultPropertiesView(IocModel model, ApplicationServices services)
		{
			IocElementPropertiesView view = new IocChassisPxiPropertiesView(this, model, services);
			view.Hide();
			return view;
		}

		public override IocElementPropertiesDialog CreateDefaultPropertiesDialog(IocModel model, ApplicationServices services)
		{
			IocElementPropertiesDialog dialog = new IocChassisPxiPropertiesDialog(this, model, services);
			dialog.Hide();
			dialog.UpdatePropertiesDialog();
			return dialog;
		}
	}
}
