/*
 * Change-properties dialogs for interfaces: a base dialog with three id rows, and subclasses that
 * set their own help topic or add rows of their own. The sequence is fixed. The constructor adds
 * the rows and takes read-only from the element. UpdatePropertiesDialog sets the title, refreshes
 * the base, fills the boxes and validates them. UpdateIocElement applies the base and writes the
 * trimmed text back. Validation is recorded only by adding or removing error controls on the base
 * dialog. Subclasses call the base first in both update methods, so the id rows are filled and
 * written before their own rows.
 */
using System;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Change-properties dialog of an interface: its VISA and SICL interface ids and its logical
    /// unit. OK stays disabled while the VISA id is empty or the logical unit is not a number from
    /// 0 to 32767. A read-only interface (PXI) shows its values without letting them change.
    /// </summary>
    public class IocInterfacePropertiesDialog : IocElementPropertiesDialog
    {
        /// <summary>
        /// Holds the same object as the element given to the base constructor, cast once so the
        /// update methods and subclasses can reach interface members.
        /// </summary>
        protected IocInterface m_IocInterface;
        private TextBox m_visaIdTextBox;
        private TextBox m_siclIdTextBox;
        private TextBox m_luTextBox;

        /// <summary>
        /// Leaves the boxes and m_IocInterface null, so the update methods need an instance built
        /// with the other constructor.
        /// </summary>
        public IocInterfacePropertiesDialog()
        {
        }

        public IocInterfacePropertiesDialog(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services)
        {
            // The cast throws InvalidCastException for an element that is not an IocInterface.
            m_IocInterface = (IocInterface)element;
            HelpLinkName = "Interface: changing properties";
            m_visaIdTextBox = AddRow("VISA interface ID:", new TextBox());
            m_siclIdTextBox = AddRow("SICL interface ID:", new TextBox());
            m_luTextBox = AddRow("Logical unit:", new TextBox());
            // IsReadOnly is read once, here, so a later change on the element does not reach these
            // boxes.
            foreach (TextBox box in new TextBox[] { m_visaIdTextBox, m_siclIdTextBox, m_luTextBox })
                box.ReadOnly = element.IsReadOnly;
            // Only the VISA id and the logical unit are checked, and the SICL id may stay empty;
            // ValidateIds tells the two checked boxes apart by sender.
            m_visaIdTextBox.TextChanged += new EventHandler(this.ValidateIds);
            m_luTextBox.TextChanged += new EventHandler(this.ValidateIds);
        }

        public override void UpdatePropertiesDialog()
        {
            DialogTitle = String.Format(ResMgr.GetString("Interface_ViewTitle"), m_IocInterface.DisplayName);
            DialogAction = ResMgr.GetString("Interface_ViewDescription");
            base.UpdatePropertiesDialog();
            m_visaIdTextBox.Text = m_IocInterface.VisaInterfaceId;
            m_siclIdTextBox.Text = m_IocInterface.SiclInterfaceId;
            m_luTextBox.Text = m_IocInterface.LogicalUnit;
            // Called directly because assigning a box the text it already holds raises no
            // TextChanged, so an empty id or a bad unit would otherwise go unmarked.
            ValidateIds(m_visaIdTextBox, EventArgs.Empty);
            ValidateIds(m_luTextBox, EventArgs.Empty);
        }

        public override void UpdateIocElement()
        {
            base.UpdateIocElement();
            // On a read-only interface nothing is written back, although base.UpdateIocElement has
            // already run.
            if (m_IocInterface.IsReadOnly)
                return;
            // The values are trimmed the same way ValidateIds trims them, so the value checked is
            // the value stored.
            m_IocInterface.VisaInterfaceId = m_visaIdTextBox.Text.Trim();
            m_IocInterface.SiclInterfaceId = m_siclIdTextBox.Text.Trim();
            m_IocInterface.LogicalUnit = m_luTextBox.Text.Trim();
        }

        private void ValidateIds(object sender, EventArgs e)
        {
            int lu;
            // For example, "  12 " trims to "12" and passes, while "-1", "40000" and "abc" fail,
            // since the upper bound is short.MaxValue (32767). Any other sender, here the VISA id
            // box, only needs text that is not blank.
            bool valid = (sender == m_luTextBox)
                ? Int32.TryParse(m_luTextBox.Text.Trim(), out lu) && lu >= 0 && lu <= short.MaxValue
                : ((TextBox)sender).Text.Trim().Length > 0;
            if (valid)
                RemoveErrorControl((Control)sender);
            else
                AddErrorControl((Control)sender);
        }
    }

    /// <summary>PXI interface: the ids are shown read-only (IocInterfacePxi.IsReadOnly).</summary>
    public class IocInterfacePxiPropertiesDialog : IocInterfacePropertiesDialog
    {
        public IocInterfacePxiPropertiesDialog(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services)
        {
            HelpLinkName = "PXI interface properties";
        }
    }

    /// <summary>LAN (TCPIP) interface.</summary>
    public class IocInterfaceTcpipPropertiesDialog : IocInterfacePropertiesDialog
    {
        public IocInterfaceTcpipPropertiesDialog(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services)
        {
            HelpLinkName = "LAN interface: changing properties";
        }
    }

    /// <summary>VXI interface.</summary>
    public class IocInterfaceVxiPropertiesDialog : IocInterfacePropertiesDialog
    {
        public IocInterfaceVxiPropertiesDialog(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services)
        {
            HelpLinkName = "VXI interface: changing properties";
        }
    }

    /// <summary>USB interface, with what happens when a device is plugged in.</summary>
    public class IocInterfaceUsbPropertiesDialog : IocInterfacePropertiesDialog
    {
        /// <summary>
        /// The element again, typed as USB so the plug-in setting can be reached; the cast throws
        /// for any other element.
        /// </summary>
        private IocInterfaceUsb m_IocInterfaceUsb;
        private ComboBox m_popupComboBox;

        public IocInterfaceUsbPropertiesDialog(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services)
        {
            m_IocInterfaceUsb = (IocInterfaceUsb)element;
            HelpLinkName = "USB interface: changing properties";
            m_popupComboBox = AddRow("Show dialog on plug-in:", new ComboBox());
            m_popupComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            // The items are the enum's member names, so the current value is selected by its
            // ToString and a selection parses back with Enum.Parse.
            m_popupComboBox.Items.AddRange(Enum.GetNames(typeof(UsbPopupOnPlugEventType)));
        }

        public override void UpdatePropertiesDialog()
        {
            base.UpdatePropertiesDialog();
            SelectItemInComboBox(m_IocInterfaceUsb.PopupOnPlugEvent.ToString(), m_popupComboBox);
        }

        public override void UpdateIocElement()
        {
            base.UpdateIocElement();
            // With nothing selected, the plug-in setting is left as it was.
            if (m_popupComboBox.SelectedItem != null)
                m_IocInterfaceUsb.PopupOnPlugEvent = (UsbPopupOnPlugEventType)Enum.Parse(typeof(UsbPopupOnPlugEventType), (string)m_popupComboBox.SelectedItem);
        }
    }

    /// <summary>GPIB-VXI interface, with the command module it goes through.</summary>
    public class IocInterfaceVxiGpibPropertiesDialog : IocInterfacePropertiesDialog
    {
        private IocInterfaceVxiGpib m_IocInterfaceVxiGpib;
        private TextBox m_cmdModInterfaceTextBox;
        private TextBox m_cmdModAddressTextBox;

        public IocInterfaceVxiGpibPropertiesDialog(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services)
        {
            m_IocInterfaceVxiGpib = (IocInterfaceVxiGpib)element;
            HelpLinkName = "GPIB-VXI interface: changing properties";
            m_cmdModInterfaceTextBox = AddRow("Command module:", new TextBox());
            m_cmdModAddressTextBox = AddRow("Module address:", new TextBox());
        }

        public override void UpdatePropertiesDialog()
        {
            base.UpdatePropertiesDialog();
            m_cmdModInterfaceTextBox.Text = m_IocInterfaceVxiGpib.CmdModInterface;
            m_cmdModAddressTextBox.Text = m_IocInterfaceVxiGpib.CmdModPrimaryAddress;
        }

        public override void UpdateIocElement()
        {
            base.UpdateIocElement();
            // Unlike the id rows, these two values are written back without validation and without
            // the IsReadOnly check, because that check returns only from the base method.
            m_IocInterfaceVxiGpib.CmdModInterface = m_cmdModInterfaceTextBox.Text.Trim();
            m_IocInterfaceVxiGpib.CmdModPrimaryAddress = m_cmdModAddressTextBox.Text.Trim();
        }
    }
}
