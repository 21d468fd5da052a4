namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// The id rows shared by the interface panels: VISA and SICL interface ids and logical unit.
    /// </summary>
    internal sealed class InterfaceIdRows
    {
        private readonly PropertyRowControl m_visaId;
        private readonly PropertyRowControl m_siclId;
        private readonly PropertyRowControl m_lu;

        public InterfaceIdRows(IocElementPropertiesView view)
        {
            m_visaId = PropertyRowControl.AddTo(view, "VISA interface ID:", 0);
            m_siclId = PropertyRowControl.AddTo(view, "SICL interface ID:", 1);
            m_lu = PropertyRowControl.AddTo(view, "Logical unit:", 2);
        }

        public void Show(IocInterface element)
        {
            m_visaId.Value = element.VisaInterfaceId;
            m_siclId.Value = element.SiclInterfaceId;
            m_lu.Value = element.LogicalUnit;
        }
    }

    /// <summary>LAN (TCPIP) interface panel.</summary>
    public class IocInterfaceTcpipPropertiesView : IocInterfacePropertiesView
    {
        private InterfaceIdRows m_rows;

        public IocInterfaceTcpipPropertiesView(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services)
        {
            m_rows = new InterfaceIdRows(this);
        }

        public override void UpdatePropertiesView()
        {
            base.UpdatePropertiesView();
            m_rows.Show(m_IocInterface);
        }
    }

    /// <summary>USB interface panel.</summary>
    public class IocInterfaceUsbPropertiesView : IocInterfacePropertiesView
    {
        private InterfaceIdRows m_rows;

        public IocInterfaceUsbPropertiesView(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services)
        {
            m_rows = new InterfaceIdRows(this);
        }

        public override void UpdatePropertiesView()
        {
            base.UpdatePropertiesView();
            m_rows.Show(m_IocInterface);
        }
    }

    /// <summary>VXI interface panel.</summary>
    public class IocInterfaceVxiPropertiesView : IocInterfacePropertiesView
    {
        private InterfaceIdRows m_rows;

        public IocInterfaceVxiPropertiesView(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services)
        {
            m_rows = new InterfaceIdRows(this);
        }

        public override void UpdatePropertiesView()
        {
            base.UpdatePropertiesView();
            m_rows.Show(m_IocInterface);
        }
    }

    /// <summary>GPIB-VXI interface panel, with its command module.</summary>
    public class IocInterfaceVxiGpibPropertiesView : IocInterfacePropertiesView
    {
        private InterfaceIdRows m_rows;
        private PropertyRowControl m_cmdModule;

        public IocInterfaceVxiGpibPropertiesView(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services)
        {
            m_rows = new InterfaceIdRows(this);
            m_cmdModule = PropertyRowControl.AddTo(this, "Command module:", 3);
        }

        public override void UpdatePropertiesView()
        {
            base.UpdatePropertiesView();
            m_rows.Show(m_IocInterface);
            IocInterfaceVxiGpib vxiGpib = (IocInterfaceVxiGpib)m_IocInterface;
            m_cmdModule.Value = vxiGpib.CmdModInterface + " " + vxiGpib.CmdModPrimaryAddress;
        }
    }
}
