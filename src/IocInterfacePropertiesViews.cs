/*
 * Read-only side panels for interfaces: a base panel adds three labelled rows and refreshes them
 * from the interface, and the subclasses reuse it. The GPIB panel adds a button that raises a view
 * event, and the GPIB-VXI panel adds a fourth row. Each UpdatePropertiesView calls the base first
 * and then fills its own rows from m_IocInterface.
 */
namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// An interface panel with the id rows the interface panels share: VISA and SICL interface ids
    /// and logical unit.
    /// </summary>
    public class IocInterfaceIdPropertiesView : IocInterfacePropertiesView
    {
        private readonly PropertyRowControl m_visaId;
        private readonly PropertyRowControl m_siclId;
        private readonly PropertyRowControl m_lu;

        public IocInterfaceIdPropertiesView(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services)
        {
            // The last argument is the row index, 0 to 2 here; the GPIB-VXI panel continues at 3.
            m_visaId = PropertyRowControl.AddTo(this, "VISA interface ID:", 0);
            m_siclId = PropertyRowControl.AddTo(this, "SICL interface ID:", 1);
            m_lu = PropertyRowControl.AddTo(this, "Logical unit:", 2);
        }

        public override void UpdatePropertiesView()
        {
            base.UpdatePropertiesView();
            m_visaId.Value = m_IocInterface.VisaInterfaceId;
            m_siclId.Value = m_IocInterface.SiclInterfaceId;
            m_lu.Value = m_IocInterface.LogicalUnit;
        }
    }

    /// <summary>GPIB interface panel, from which its 488 properties are changed.</summary>
    public class IocInterfaceGpibPropertiesView : IocInterfaceIdPropertiesView
    {
        public IocInterfaceGpibPropertiesView(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services)
        {
            System.Windows.Forms.Button properties488 = new System.Windows.Forms.Button();
            properties488.Text = "488 Properties...";
            properties488.AutoSize = true;
            // The vertical position works out to 124 + 3 * 22 = 190.
            properties488.Location = new System.Drawing.Point(8, 124 + 3 * 22);
            // The button changes nothing itself; it only raises a Modify488Properties event
            // through OnPropertiesViewEvent for whatever handles this view's events.
            properties488.Click += delegate { OnPropertiesViewEvent(new IocElementPropertiesViewEventArgs(IocElementPropertiesViewEventType.Modify488Properties)); };
            Controls.Add(properties488);
        }
    }

    /// <summary>LAN (TCPIP) interface panel.</summary>
    public class IocInterfaceTcpipPropertiesView : IocInterfaceIdPropertiesView
    {
        public IocInterfaceTcpipPropertiesView(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services) { }
    }

    /// <summary>USB interface panel.</summary>
    public class IocInterfaceUsbPropertiesView : IocInterfaceIdPropertiesView
    {
        public IocInterfaceUsbPropertiesView(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services) { }
    }

    /// <summary>VXI interface panel.</summary>
    public class IocInterfaceVxiPropertiesView : IocInterfaceIdPropertiesView
    {
        public IocInterfaceVxiPropertiesView(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services) { }
    }

    /// <summary>GPIB-VXI interface panel, with its command module.</summary>
    public class IocInterfaceVxiGpibPropertiesView : IocInterfaceIdPropertiesView
    {
        private PropertyRowControl m_cmdModule;

        public IocInterfaceVxiGpibPropertiesView(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services)
        {
            m_cmdModule = PropertyRowControl.AddTo(this, "Command module:", 3);
        }

        public override void UpdatePropertiesView()
        {
            base.UpdatePropertiesView();
            // The cast throws if this panel was built for an interface that is not an
            // IocInterfaceVxiGpib.
            IocInterfaceVxiGpib vxiGpib = (IocInterfaceVxiGpib)m_IocInterface;
            // Both values share one row, joined by a space: interface "GPIB0" and address "9" show
            // as "GPIB0 9", and an empty address leaves a trailing space.
            m_cmdModule.Value = vxiGpib.CmdModInterface + " " + vxiGpib.CmdModPrimaryAddress;
        }
    }
}
