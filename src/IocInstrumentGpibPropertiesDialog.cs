/*
 * Lets the user edit a GPIB instrument's primary and secondary addresses and its ignore and
 * auto-identify flags. UpdatePropertiesDialog copies the element into the controls. It fills the
 * primary list with addresses 0–30 that are still free on the parent interface, then the secondary
 * list for the chosen primary. UpdateIocElement parses the selections and writes them back.
 * Changing the primary refills the secondaries, tries to keep the earlier secondary choice and
 * enables OK. A primary address of -1 marks an instrument that has no address yet: the title shows
 * the "new" text and OK stays disabled until the primary selection changes.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Agilent.TMFramework.Connectivity.Client.Utility;
using System.Resources;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Summary description of IocInstrumentGpibPropertiesDialog.
    /// </summary>
    public class IocInstrumentGpibPropertiesDialog : IocInstrumentPropertiesDialog
    {
        /// <summary>
        /// Set only by the three-argument constructor. It stays null otherwise, and every method
        /// below dereferences it.
        /// </summary>
        IocInstrumentGpib m_IocInstrumentGpib = null;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label m_primaryAddressLabel;
        private System.Windows.Forms.Label m_secondaryAddressLabel;
        private System.Windows.Forms.ComboBox m_primaryAddressComboBox;
        private System.Windows.Forms.CheckBox m_ignoreCheckBox;
        private System.Windows.Forms.CheckBox m_autoIdentifyCheckBox;
        private System.Windows.Forms.ComboBox m_secondaryAddressComboBox;

        #region Visual_Designer_Methods
        /// <summary>IocInstrumentGpibPropertiesDialog constructor.</summary>
        public IocInstrumentGpibPropertiesDialog()
        {
            InitializeComponent();
        }

        /// <summary>IocInstrumentGpibPropertiesDialog constructor.</summary>
        /// <param name="element">IocElement element</param>
        /// <param name="model">IocModel instance</param>
        /// <param name="services">ApplicationServices instance</param>
        public IocInstrumentGpibPropertiesDialog(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services)
        {
            InitializeComponent();
            m_IocInstrumentGpib = (IocInstrumentGpib)element;
            // Topic name the inherited help button uses for this dialog.
            this.HelpLinkName = "GPIB instrument: changing properties";
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows_Form_Designer_generated_code
        /// <summary>
        /// Both combo boxes are DropDownList, so the user can pick only listed items;
        /// UpdateIocElement relies on this when it parses them as integers. Each SetChildIndex(…,
        /// 0) moves that control to the front, so the last one called ends up frontmost.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IocInstrumentGpibPropertiesDialog));
            this.m_primaryAddressLabel = new System.Windows.Forms.Label();
            this.m_secondaryAddressLabel = new System.Windows.Forms.Label();
            this.m_primaryAddressComboBox = new System.Windows.Forms.ComboBox();
            this.m_secondaryAddressComboBox = new System.Windows.Forms.ComboBox();
            this.m_ignoreCheckBox = new System.Windows.Forms.CheckBox();
            this.m_autoIdentifyCheckBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.m_toolTips.SetToolTip(this.buttonOK, resources.GetString("buttonOK.ToolTip"));
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.m_toolTips.SetToolTip(this.buttonCancel, resources.GetString("buttonCancel.ToolTip"));
            // 
            // m_helpButton
            // 
            resources.ApplyResources(this.m_helpButton, "m_helpButton");
            this.m_toolTips.SetToolTip(this.m_helpButton, resources.GetString("m_helpButton.ToolTip"));
            // 
            // m_primaryAddressLabel
            // 
            resources.ApplyResources(this.m_primaryAddressLabel, "m_primaryAddressLabel");
            this.m_primaryAddressLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_primaryAddressLabel.Name = "m_primaryAddressLabel";
            this.m_toolTips.SetToolTip(this.m_primaryAddressLabel, resources.GetString("m_primaryAddressLabel.ToolTip"));
            // 
            // m_secondaryAddressLabel
            // 
            resources.ApplyResources(this.m_secondaryAddressLabel, "m_secondaryAddressLabel");
            this.m_secondaryAddressLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_secondaryAddressLabel.Name = "m_secondaryAddressLabel";
            this.m_toolTips.SetToolTip(this.m_secondaryAddressLabel, resources.GetString("m_secondaryAddressLabel.ToolTip"));
            // 
            // m_primaryAddressComboBox
            // 
            resources.ApplyResources(this.m_primaryAddressComboBox, "m_primaryAddressComboBox");
            this.m_primaryAddressComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_primaryAddressComboBox.Name = "m_primaryAddressComboBox";
            this.m_toolTips.SetToolTip(this.m_primaryAddressComboBox, resources.GetString("m_primaryAddressComboBox.ToolTip"));
            this.m_primaryAddressComboBox.SelectedIndexChanged += new System.EventHandler(this.m_primaryAddressComboBox_SelectedIndexChanged);
            // 
            // m_secondaryAddressComboBox
            // 
            resources.ApplyResources(this.m_secondaryAddressComboBox, "m_secondaryAddressComboBox");
            this.m_secondaryAddressComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_secondaryAddressComboBox.Name = "m_secondaryAddressComboBox";
            this.m_toolTips.SetToolTip(this.m_secondaryAddressComboBox, resources.GetString("m_secondaryAddressComboBox.ToolTip"));
            // 
            // m_ignoreCheckBox
            // 
            resources.ApplyResources(this.m_ignoreCheckBox, "m_ignoreCheckBox");
            this.m_ignoreCheckBox.Name = "m_ignoreCheckBox";
            this.m_toolTips.SetToolTip(this.m_ignoreCheckBox, resources.GetString("m_ignoreCheckBox.ToolTip"));
            // 
            // m_autoIdentifyCheckBox
            // 
            resources.ApplyResources(this.m_autoIdentifyCheckBox, "m_autoIdentifyCheckBox");
            this.m_autoIdentifyCheckBox.Name = "m_autoIdentifyCheckBox";
            this.m_toolTips.SetToolTip(this.m_autoIdentifyCheckBox, resources.GetString("m_autoIdentifyCheckBox.ToolTip"));
            // 
            // IocInstrumentGpibPropertiesDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_autoIdentifyCheckBox);
            this.Controls.Add(this.m_ignoreCheckBox);
            this.Controls.Add(this.m_primaryAddressComboBox);
            this.Controls.Add(this.m_secondaryAddressLabel);
            this.Controls.Add(this.m_primaryAddressLabel);
            this.Controls.Add(this.m_secondaryAddressComboBox);
            this.DialogActionVisible = true;
            this.DialogTitle = "";
            this.Name = "IocInstrumentGpibPropertiesDialog";
            this.Load += new System.EventHandler(this.IocInstrumentGpibPropertiesDialog_Load);
            this.Controls.SetChildIndex(this.m_helpButton, 0);
            this.Controls.SetChildIndex(this.buttonOK, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.m_secondaryAddressComboBox, 0);
            this.Controls.SetChildIndex(this.m_primaryAddressLabel, 0);
            this.Controls.SetChildIndex(this.m_secondaryAddressLabel, 0);
            this.Controls.SetChildIndex(this.m_primaryAddressComboBox, 0);
            this.Controls.SetChildIndex(this.m_ignoreCheckBox, 0);
            this.Controls.SetChildIndex(this.m_autoIdentifyCheckBox, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
        #region Control_Event_Handler_Methods

        #region IocInstrumentGpibPropertiesDlg_Load
        /// <summary>IocInstrumentGpibPropertiesDlg Load Event Handler.</summary>
        /// <param name="sender">Object that raised the event.</param>
        /// <param name="e">EventArgs.</param>
        private void IocInstrumentGpibPropertiesDialog_Load(object sender, System.EventArgs e)
        {
            string dialogTitle = string.Empty;
            string dialogTitleFormat = ResMgr.GetString("InstrumentGpib_ViewTitle");
            // Chooses the title. With no friendly name, an unassigned primary (-1) gives the "new"
            // title, and any other primary formats the title with DisplayName. With a friendly
            // name, the inherited helper formats it.
            if (m_IocInstrumentGpib.FriendlyName.Length == 0)
            {
                if (m_IocInstrumentGpib.PrimaryAddress == -1)
                {
                    dialogTitle = ResMgr.GetString("InstrumentGpib_ViewTitle_New");
                }
                else
                {
                    dialogTitle = String.Format(dialogTitleFormat, m_IocInstrumentGpib.DisplayName);
                }
                this.DialogTitle = dialogTitle;
            }
            else
            {
                this.FormatPropertyDialogTitleWithDisplayName(dialogTitleFormat,m_IocInstrumentGpib);
            }

            // Synopsis text shown in the dialog's action area.
            this.DialogAction = ResMgr.GetString("InstrumentGpib_DialogSynopsis");
        }
        #endregion
        #endregion
        #region Public_Methods
        /// <summary>
        /// Updates the IocInstrumentGpibPropertiesDialog to reflect the current IOC model.
        /// </summary>
        public override void UpdatePropertiesDialog()
        {
            base.UpdatePropertiesDialog();

            // Now specifics for GPIB instrument
            m_ignoreCheckBox.Checked = !m_IocInstrumentGpib.DeviceDefined;
            // Auto-identify is copied straight across, while the ignore box above is the inverse
            // of DeviceDefined.
            m_autoIdentifyCheckBox.Checked = m_IocInstrumentGpib.AutoIdentifyEnabled;
            string primaryAddressString;
            primaryAddressString = m_IocInstrumentGpib.PrimaryAddress.ToString();
            // The current primary is passed as text, so that it stays in the list even though it
            // is already assigned. An unassigned primary becomes "-1", which matches none of the
            // items 0–30.
            FillAvailablePrimaryAddresses(primaryAddressString);
            if (m_IocInstrumentGpib.PrimaryAddress == -1)
            {
                // OK is enabled again only by m_primaryAddressComboBox_SelectedIndexChanged, so a
                // new instrument cannot be saved until a primary is picked.
                DisableOKButton();
            }
            int secondaryAddress = m_IocInstrumentGpib.SecondaryAddress;
            // A secondary address of -1 means none.
            FillAvailableSecondaryAddresses(m_IocInstrumentGpib.PrimaryAddress, secondaryAddress);
        }

        /// <summary>
        /// Updates the IocElement to reflect the properties from this dialog.
        /// </summary>
        public override void UpdateIocElement()
        {
            base.UpdateIocElement();
            // Update our specific added properties
            m_IocInstrumentGpib.DeviceDefined = !m_ignoreCheckBox.Checked;
            m_IocInstrumentGpib.AutoIdentifyEnabled = m_autoIdentifyCheckBox.Checked;
            // Convert the ComboBox text strings to int for GPIB Addresses
            string newPrimaryAddressString = m_primaryAddressComboBox.SelectedItem.ToString();
            // Needs a primary selected; SelectedItem is null otherwise and ToString throws. Items
            // are always decimal strings, so Int32.Parse succeeds on them.
            int newPrimaryAddress = Int32.Parse(newPrimaryAddressString);
            m_IocInstrumentGpib.PrimaryAddress = newPrimaryAddress;

            string newSecondaryAddressString = m_secondaryAddressComboBox.SelectedItem.ToString();
            string noneString = ResMgr.GetString("InstrumentGpib_NoneString");
            // The localized "none" entry is the only non-numeric item, and it maps back to -1.
            if (newSecondaryAddressString == noneString)
            {
                m_IocInstrumentGpib.SecondaryAddress = -1;
            }
            else
            {
                int newSecondaryAddress = Int32.Parse(newSecondaryAddressString);
                m_IocInstrumentGpib.SecondaryAddress = newSecondaryAddress;
            }
        }

        #endregion

        #region Private_Methods
        /// <summary>
        /// Rebuilds the primary list. The selection is always kept. A free address is added unless
        /// it equals the parent interface's bus address. A used address is added only if 1 to 30
        /// secondaries on it are taken. For example, primary 5 with secondaries 0 and 3 in use
        /// gives a count of 2, which is below 31, so 5 is listed. Primary 7, used by an instrument
        /// with no secondaries, gives a count of 0 and is left out.
        /// </summary>
        private void FillAvailablePrimaryAddresses(string selection)
        {
            // Fill primary address combo box with pick list of available addresses
            m_primaryAddressComboBox.Items.Clear();

            // Retrieve hashtable of GPIB primary addresses already assigned
            Hashtable usedPrimaries = IocModelUtility.GetGpibPrimaryAddressesAlreadyAssigned(m_IocModel, m_IocInstrumentGpib.ParentHashKey);

            // Primary address assigned to (busAddress of) the GPIB interface being selected
            // is not a good choice here.
            int selectedInterfacesPrimaryAddress = -1;
            // Only a GPIB interface parent supplies a bus address to exclude. For any other parent
            // the value stays -1, which matches no candidate.
            IocElement parentElement = m_IocModel.FindElement(m_IocInstrumentGpib.ParentHashKey);
            if (parentElement is IocInterfaceGpib)
            {
                IocInterfaceGpib iocInterfaceGpib = (IocInterfaceGpib)parentElement;
                selectedInterfacesPrimaryAddress = iocInterfaceGpib.BusAddress;
            }

            //Add unassigned addresses to the combo box
            const int startNumber = 0;
            const int stopNumber = 30;

            // Candidates run 0 through 30 inclusive, 31 values, compared as strings against the
            // hashtable keys and the selection.
            for (int i = startNumber; i <= stopNumber; i++)
            {

                string primaryAddressString = i.ToString();
                if (primaryAddressString == selection)
                {
                    m_primaryAddressComboBox.Items.Add(primaryAddressString);
                    continue;
                }
                if (!usedPrimaries.ContainsKey(primaryAddressString))
                {
                    if (i != selectedInterfacesPrimaryAddress)
                    {
                        // Add only if not reserved as the primary address of the GPIB interface we are sitting on.
                        m_primaryAddressComboBox.Items.Add(primaryAddressString);
                    }
                    continue;
                }
                // Else this primary has secondary assignments.
                // Now determine if it has any available secondaries.
                Hashtable primarysSecondaries = IocModelUtility.GetGpibSecondaryAddressesAlreadyAssignedForPrimary(m_IocModel, m_IocInstrumentGpib.ParentHashKey, i);
                int usedSecondariesCount = primarysSecondaries.Count;
                if (usedSecondariesCount != 0)
                {
                    int secondaryAddressCount = 31;
                    if (usedSecondariesCount < secondaryAddressCount)
                    {
                        m_primaryAddressComboBox.Items.Add(primaryAddressString);
                    }
                }
            }
            // With an empty selection, nothing is selected in the primary list.
            if (selection.Length == 0)
            {
                return;
            }

            // It's ok for security vulnerabilty warning because
            // it's only the control and there is no Data there.
            SelectItemInComboBox(selection, m_primaryAddressComboBox);
        }

        /// <summary>
        /// Rebuilds the secondary list for a primary. A negative primary uses an empty table, so
        /// all of 0–30 plus "none" appear. "None" is added first when no secondary on the primary
        /// is taken, or when exactly one is taken and the instrument has a secondary. An address is
        /// listed if it is free or equals the instrument's own secondary. For example, when primary
        /// 4 has only secondary 2 used and that is this instrument's, the list is none, 0–30 and
        /// "2" is selected.
        /// </summary>
        private void FillAvailableSecondaryAddresses(int primary, int secondary)
        {
            // Fill secondary address combo box with pick list of available addresses
            // based on the current selection in the primary combo box.
            m_secondaryAddressComboBox.Items.Clear();

            Hashtable secondaryAddressesAlreadyUsed = null;
            if (primary >= 0)
            {
                secondaryAddressesAlreadyUsed = IocModelUtility.GetGpibSecondaryAddressesAlreadyAssignedForPrimary(m_IocModel, m_IocInstrumentGpib.ParentHashKey, primary);
            }
            else
            {
                secondaryAddressesAlreadyUsed = new Hashtable();
            }

            string noneString;
            if (secondaryAddressesAlreadyUsed.Count == 0)
            {
                noneString = ResMgr.GetString("InstrumentGpib_NoneString");
                m_secondaryAddressComboBox.Items.Add(noneString);
                if (secondary == -1)
                {
                    if (m_secondaryAddressComboBox.Items.Count > 0)
                    {
                        // Selects "none" as soon as it is added when the instrument has no
                        // secondary; the final selection step below selects it again.
                        m_secondaryAddressComboBox.SelectedIndex = 0;
                    }
                }

            }
            else if (secondaryAddressesAlreadyUsed.Count == 1 && secondary >= 0)
            {
                // Special case when user selects a new primary that already uses
                // secondary addresses (not navigating to initial item without primary != -1)
                noneString = ResMgr.GetString("InstrumentGpib_NoneString");
                m_secondaryAddressComboBox.Items.Add(noneString);
            }

            //Add unassigned addresses to the combo box
            const int startNumber = 0;
            const int stopNumber = 30;

            for (int i = startNumber; i <= stopNumber; i++)
            {
                string secondaryAddressString = i.ToString();
                // Add this address if unassigned or if it is the assigned one for this instrument.
                if (i == secondary)
                {
                    m_secondaryAddressComboBox.Items.Add(secondaryAddressString);
                }
                else if (!secondaryAddressesAlreadyUsed.ContainsKey(secondaryAddressString))
                {
                    m_secondaryAddressComboBox.Items.Add(secondaryAddressString);
                }
            }

            // Select the address in the selection if there is one
            if (m_secondaryAddressComboBox.Items.Count == 0)
            {
                // Nothing to select; nothing available; just return
                return;
            }
            // A real secondary is selected by its text; otherwise index 0 is picked, which is
            // "none" when present or the lowest free address.
            if (secondary != -1)
            {
                // It's ok for security vulnerabilty warning because
                // it's only the control and there is no Data there.
                SelectItemInComboBox(secondary.ToString(), m_secondaryAddressComboBox);
            }
            else
            {
                m_secondaryAddressComboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Returns early while the secondary list is still empty, such as when the primary list is
        /// filled before the secondary list ever has been. Without that check, OK would be enabled
        /// during initial population.
        /// </summary>
        private void m_primaryAddressComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Prevent the OK button from ever being enabled by this process if there aren't
            // any secondaryAddressComboBox items yet.
            if (m_secondaryAddressComboBox.Items.Count <= 0)
            {
                return;
            }

            string currentPrimaryAddressString = m_primaryAddressComboBox.SelectedItem.ToString();
            // Items are always decimal strings 0–30, so the parse cannot fail on a listed value.
            int currentPrimaryAddress = Int32.Parse(currentPrimaryAddressString);

            // Read before the refill below, because that refill clears the items and the current
            // selection with them.
            string currentSecondaryAddressString = m_secondaryAddressComboBox.SelectedItem.ToString();
            string noneString = ResMgr.GetString("InstrumentGpib_NoneString");
            int currentSecondaryAddress;
            if (currentSecondaryAddressString == noneString)
            {
                currentSecondaryAddress = -1;
            }
            else
            {
                currentSecondaryAddress = Int32.Parse(currentSecondaryAddressString);
            }

            // Re-fill the secondary address selections based on the new primary address.
            FillAvailableSecondaryAddresses(currentPrimaryAddress, currentPrimaryAddress == m_IocInstrumentGpib.PrimaryAddress ? m_IocInstrumentGpib.SecondaryAddress : -1);

            // Try to reselect the secondary address previously selected.
            if (currentSecondaryAddress != -1)
            {
                // It's ok for security vulnerabilty warning because
                // it's only the control and there is no Data there.
                int newSelectedIndex = m_secondaryAddressComboBox.FindStringExact(currentSecondaryAddress.ToString());
                // FindStringExact returns -1 when the earlier secondary is taken on the new
                // primary. The selection made by FillAvailableSecondaryAddresses then stands; for
                // example, moving from secondary 5 to a primary where 5 is used leaves index 0.
                if (newSelectedIndex >= 0)
                {
                    m_secondaryAddressComboBox.SelectedIndex = newSelectedIndex;
                }
            }
            // else first item already selected by FillAvailableSecondaryAddresses.
            EnableOKButton();
        }
        #endregion
    }
}
