/*
 * Shows and edits a VISA alias. The panel places a VISA address control and a SICL address control
 * one and two rows below the alias row. The dialog fills an editable combo box with the model's
 * device addresses and checks the name and the address on every text change. On OK it writes the
 * name back. It writes the address only when the text differs, and then also sets the SICL address
 * from the matching device, or empty if there is none.
 */
using System;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// VISA alias panel: the alias name and the addresses it stands for.
    /// </summary>
    public class IocVisaAliasPropertiesView : IocElementPropertiesView
    {
        private IocVisaAlias m_IocVisaAlias;
        private PropertyRowControl m_aliasRow;
        private VisaAddressControl m_visaAddressControl;
        private SiclAddressControl m_siclAddressControl;

        public IocVisaAliasPropertiesView(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services)
        {
            m_IocVisaAlias = (IocVisaAlias)element;
            m_aliasRow = PropertyRowControl.AddTo(this, "VISA alias:", 0);
            m_visaAddressControl = new VisaAddressControl();
            // Both address controls take their bounds from the alias row, shifted 22 down per row,
            // and share its anchor so they resize with it.
            m_visaAddressControl.Bounds = m_aliasRow.Bounds;
            m_visaAddressControl.Top += 22;
            m_siclAddressControl = new SiclAddressControl();
            m_siclAddressControl.Bounds = m_visaAddressControl.Bounds;
            m_siclAddressControl.Top += 22;
            m_visaAddressControl.Anchor = m_siclAddressControl.Anchor = m_aliasRow.Anchor;
            Controls.Add(m_visaAddressControl);
            Controls.Add(m_siclAddressControl);
        }

        public override void UpdatePropertiesView()
        {
            base.UpdatePropertiesView();
            m_aliasRow.Value = m_IocVisaAlias.VisaAlias;
            m_visaAddressControl.VisaAddress = m_IocVisaAlias.VisaAddress;
            m_siclAddressControl.SiclAddress = m_IocVisaAlias.SiclAddress;
        }
    }

    /// <summary>
    /// Change-properties dialog of a VISA alias: its name and the VISA address it stands for,
    /// picked from the model's devices or typed. OK stays disabled while the name is empty or
    /// holds spaces or "::", or the address is empty.
    /// </summary>
    public class IocVisaAliasPropertiesDialog : IocElementPropertiesDialog
    {
        private IocVisaAlias m_IocVisaAlias;
        private TextBox m_aliasTextBox;
        private ComboBox m_addressComboBox;

        public IocVisaAliasPropertiesDialog(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services)
        {
            m_IocVisaAlias = (IocVisaAlias)element;
            HelpLinkName = "VISA alias: changing properties";
            m_aliasTextBox = AddRow("VISA alias:", new TextBox());
            m_addressComboBox = AddRow("VISA address:", new ComboBox());
            m_aliasTextBox.Name = "m_aliasTextBox";
            m_addressComboBox.Name = "m_addressComboBox";
            m_aliasTextBox.TextChanged += new EventHandler(this.ValidateEntries);
            m_addressComboBox.TextChanged += new EventHandler(this.ValidateEntries);
        }

        public override void UpdatePropertiesDialog()
        {
            base.UpdatePropertiesDialog();
            // The list is cleared first so repeated updates do not pile up entries. Empty
            // addresses are skipped, and Contains keeps two devices at the same address to one
            // entry.
            m_addressComboBox.Items.Clear();
            foreach (IocElement device in m_IocModel.GetDevices())
            {
                // The cast throws if GetDevices yields an element that is not an IocDevice.
                string address = ((IocDevice)device).VisaAddress;
                if (address.Length > 0 && !m_addressComboBox.Items.Contains(address))
                    m_addressComboBox.Items.Add(address);
            }
            m_aliasTextBox.Text = m_IocVisaAlias.VisaAlias;
            m_addressComboBox.Text = m_IocVisaAlias.VisaAddress;
            // Called directly because setting unchanged text raises no TextChanged.
            // ValidateEntries ignores its sender and checks both controls.
            ValidateEntries(this, EventArgs.Empty);
        }

        public override void UpdateIocElement()
        {
            base.UpdateIocElement();
            string address = m_addressComboBox.Text.Trim();
            m_IocVisaAlias.VisaAlias = m_aliasTextBox.Text.Trim();
            // The comparison is case-sensitive on the trimmed text. An unchanged address keeps the
            // alias's current SICL address, while any edit, even a change of case alone, takes
            // this branch.
            if (address != m_IocVisaAlias.VisaAddress)
            {
                m_IocVisaAlias.VisaAddress = address;
                // The model is searched by the upper-case address. If no element is found, or the
                // one found is not an IocDevice, the SICL address is cleared.
                IocDevice device = m_IocModel.FindElement(address.ToUpperInvariant()) as IocDevice;
                m_IocVisaAlias.SiclAddress = (device != null) ? device.SiclAddress : string.Empty;
            }
        }

        private void ValidateEntries(object sender, EventArgs e)
        {
            string alias = m_aliasTextBox.Text.Trim();
            // After trimming, "scope1" passes, while "my scope" (inner space) and "GPIB0::9" fail.
            // Only the space character is checked, not other whitespace.
            if (alias.Length == 0 || alias.IndexOf(' ') >= 0 || alias.IndexOf("::") >= 0)
                AddErrorControl(m_aliasTextBox);
            else
                RemoveErrorControl(m_aliasTextBox);
            // The address only has to be non-blank, and typed text need not match any listed
            // device.
            if (m_addressComboBox.Text.Trim().Length == 0)
                AddErrorControl(m_addressComboBox);
            else
                RemoveErrorControl(m_addressComboBox);
        }
    }
}
