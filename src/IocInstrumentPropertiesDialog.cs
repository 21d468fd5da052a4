/*
 * Provides the instrument property dialogs: a generic one that only edits the auto-identify
 * setting, and a LAN one that edits host, device name or socket port, and auto-identify. Both
 * build their rows with the base dialog's AddRow. UpdatePropertiesDialog loads the controls from
 * the element and UpdateIocElement writes them back, and each override calls the base first so
 * inherited fields are handled before its own. The LAN dialog revalidates on every edit and marks
 * bad fields through AddErrorControl and RemoveErrorControl.
 */
using System;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Root of the instrument dialogs. Shown as is for an instrument without a dialog of its own
    /// (serial, RSIB, PXI, ...), where it offers the auto-identify setting.
    /// </summary>
    public class IocInstrumentPropertiesDialog : IocDevicePropertiesDialog
    {
        protected IocInstrument m_IocInstrument;
        private CheckBox m_autoIdentify;

        /// <summary>
        /// This constructor leaves m_IocInstrument and m_autoIdentify null, so the auto-identify
        /// steps in the update methods are skipped.
        /// </summary>
        public IocInstrumentPropertiesDialog()
        {
        }

        public IocInstrumentPropertiesDialog(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services)
        {
            m_IocInstrument = (IocInstrument)element;
            // The exact-type test keeps subclasses such as the LAN dialog, which add their own
            // identification row, from also getting this one; in those subclasses m_autoIdentify
            // stays null.
            if (GetType() == typeof(IocInstrumentPropertiesDialog))
            {
                HelpLinkName = "Instrument: changing properties";
                m_autoIdentify = AddRow("Identification:", new CheckBox());
                m_autoIdentify.Text = "Identify automatically";
            }
        }

        public override void UpdatePropertiesDialog()
        {
            base.UpdatePropertiesDialog();
            // A null check box means a subclass owns the title and the identification field, so
            // only the generic dialog sets them here.
            if (m_autoIdentify != null)
            {
                FormatPropertyDialogTitleWithDisplayName(ResMgr.GetString("Element_ViewTitle"), m_IocInstrument);
                m_autoIdentify.Checked = m_IocInstrument.AutoIdentifyEnabled;
            }
        }

        public override void UpdateIocElement()
        {
            base.UpdateIocElement();
            if (m_autoIdentify != null)
                m_IocInstrument.AutoIdentifyEnabled = m_autoIdentify.Checked;
        }
    }

    /// <summary>
    /// LAN instrument dialog: host name or IP address, and either a LAN device name (inst0,
    /// hislip0, ...) or a socket port. OK stays disabled while the host is empty, the device name
    /// is not a valid remote name, or the port is not a number from 0 to 65535.
    /// </summary>
    public class IocInstrumentTcpipPropertiesDialog : IocInstrumentPropertiesDialog
    {
        private IocInstrumentTcpip m_IocInstrumentTcpip;
        private TextBox m_hostTextBox;
        private CheckBox m_socketCheckBox;
        private TextBox m_deviceNameTextBox;
        private TextBox m_portTextBox;
        private CheckBox m_autoIdentifyCheckBox;

        public IocInstrumentTcpipPropertiesDialog(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services)
        {
            m_IocInstrumentTcpip = (IocInstrumentTcpip)element;
            HelpLinkName = "LAN instrument: changing properties";
            m_hostTextBox = AddRow("Host name or IP address:", new TextBox());
            m_socketCheckBox = AddRow("Connection:", new CheckBox());
            m_socketCheckBox.Text = "Use a socket connection";
            m_deviceNameTextBox = AddRow("Remote device name:", new TextBox());
            m_portTextBox = AddRow("Socket port:", new TextBox());
            m_autoIdentifyCheckBox = AddRow("Identification:", new CheckBox());
            m_autoIdentifyCheckBox.Text = "Identify automatically";
            m_socketCheckBox.Name = "m_socketCheckBox";
            m_portTextBox.Name = "m_portTextBox";
            m_hostTextBox.TextChanged += new EventHandler(this.ValidateEntries);
            m_socketCheckBox.CheckedChanged += new EventHandler(this.ValidateEntries);
            m_deviceNameTextBox.TextChanged += new EventHandler(this.ValidateEntries);
            m_portTextBox.TextChanged += new EventHandler(this.ValidateEntries);
        }

        public override void UpdatePropertiesDialog()
        {
            base.UpdatePropertiesDialog();
            FormatPropertyDialogTitleWithDisplayName(ResMgr.GetString("InstrumentTcpip_ViewTitle"), m_IocInstrumentTcpip);
            DialogAction = ResMgr.GetString("InstrumentTcpip_ViewDescription");
            m_hostTextBox.Text = m_IocInstrumentTcpip.LanName;
            // In socket mode the device name box shows the default LAN device name, so unticking
            // socket mode starts from that name instead of an empty box.
            m_deviceNameTextBox.Text = m_IocInstrumentTcpip.IsSocket ? IocInstrumentTcpip.sDefaultLanDeviceName : m_IocInstrumentTcpip.LanDeviceName;
            m_portTextBox.Text = m_IocInstrumentTcpip.IsSocket ? m_IocInstrumentTcpip.PortNumber.ToString() : string.Empty;
            m_socketCheckBox.Checked = m_IocInstrumentTcpip.IsSocket;
            m_autoIdentifyCheckBox.Checked = m_IocInstrumentTcpip.AutoIdentifyEnabled;
            // Validation runs once after loading so the enabled states and error marks match the
            // loaded values before any edit.
            ValidateEntries(this, EventArgs.Empty);
        }

        public override void UpdateIocElement()
        {
            base.UpdateIocElement();
            string host = m_hostTextBox.Text.Trim();
            // Int32.Parse depends on ValidateEntries having accepted the same trimmed port text;
            // text that is not a number would throw FormatException here.
            if (m_socketCheckBox.Checked)
                m_IocInstrumentTcpip.UpdateVisaSiclAddressForSocket(Int32.Parse(m_portTextBox.Text.Trim()), host);
            else
                m_IocInstrumentTcpip.UpdateVisaSiclAddressForRemote(m_deviceNameTextBox.Text.Trim(), host);
            m_IocInstrumentTcpip.AutoIdentifyEnabled = m_autoIdentifyCheckBox.Checked;
        }

        /// <summary>
        /// Enables only the field for the chosen mode and marks errors: a host that is empty or
        /// contains a space, an invalid device name in remote mode, and a port in socket mode that
        /// is not numeric or lies outside sPortNumberMin..sPortNumberMax. The field for the other
        /// mode always has its mark removed. Example: socket ticked and port "70000" parses but
        /// exceeds the maximum, so the port box is marked.
        /// </summary>
        private void ValidateEntries(object sender, EventArgs e)
        {
            bool socket = m_socketCheckBox.Checked;
            m_deviceNameTextBox.Enabled = !socket;
            m_portTextBox.Enabled = socket;
            int port;
            SetError(m_hostTextBox, m_hostTextBox.Text.Trim().Length == 0 || m_hostTextBox.Text.Trim().IndexOf(' ') >= 0);
            SetError(m_deviceNameTextBox, !socket && !IocInstrumentTcpip.ValidateRemoteName(m_deviceNameTextBox.Text.Trim()));
            SetError(m_portTextBox, socket && !(Int32.TryParse(m_portTextBox.Text.Trim(), out port)
                && port >= IocInstrumentTcpip.sPortNumberMin && port <= IocInstrumentTcpip.sPortNumberMax));
        }

        /// <summary>
        /// Every validation pass either adds or removes each mark, so a field that is corrected
        /// loses its mark on the next edit.
        /// </summary>
        private void SetError(Control control, bool error)
        {
            if (error)
                AddErrorControl(control);
            else
                RemoveErrorControl(control);
        }
    }
}
