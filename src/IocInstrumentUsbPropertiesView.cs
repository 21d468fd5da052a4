/*
 * Shows and edits the properties of one USB-connected instrument element in a WinForms view built
 * on IocInstrumentPropertiesView. InitializeComponent builds the designer layout, and the element
 * constructor keeps the element cast to IocInstrumentUsb. UpdatePropertiesView then copies the
 * element's addresses, IDN data, auto-identify flag, matching VISA alias and driver vendor into
 * the child controls. The More and Less buttons flip DetailedView and call UpdateDetailedView,
 * which shows or hides the advanced controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.ServiceModel.Description;
using System.ServiceModel;
using System.Text;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.Serialization;
using Agilent.TMFramework.Connectivity;
using System.ServiceModel.Channels;
using System.Net.NetworkInformation;
using Agilent.TMFramework.ApplicationUtilities;
using Agilent.TMFramework.Connectivity.Settings;
using Agilent.TMFramework.Connectivity.LanServerDiscovery;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Configuration tool of instruments connected by usb.
    /// </summary>
    public class IocInstrumentUsbPropertiesView : IocInstrumentPropertiesView
    {
        private IContainer components;
        private System.Windows.Forms.Label m_preferredVisaAddressLabel;
        private System.Windows.Forms.TextBox m_preferredVisaAddressTextBox;
        private System.Windows.Forms.Button m_lessButton;
        private System.Windows.Forms.ToolTip m_toolTips;
        private VisaAddressControl m_visaAddressControl;
        private InstrumentIdentificationControl m_instrumentIdentificationControl;
        private AutoIdentifyControl m_autoIdentifyControl;
        private HorizontalRuleControl m_horizontalRuleControl1;
        private HorizontalRuleControl m_horizontalRuleControl2;
        private PictureBox m_productPictureBox;
        private SiclAddressControl m_siclAddressControl;
        private TextBox m_driverVendorTextBox;
        private Label m_driverVendorLabel;
        private AddressCheckControl m_addressCheckControl;
        private Button m_vistaUsbHelp;
        private Button m_moreButton;

        /// <summary>
        /// Set only by the element constructor and read by UpdatePropertiesView, so views made with
        /// the parameterless constructor leave it null and must not be asked to update their
        /// properties.
        /// </summary>
        private IocInstrumentUsb m_IocInstrumentUsb;

        /// <summary>
        /// Initializes the view.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IocInstrumentUsbPropertiesView));
            this.m_preferredVisaAddressLabel = new System.Windows.Forms.Label();
            this.m_preferredVisaAddressTextBox = new System.Windows.Forms.TextBox();
            this.m_toolTips = new System.Windows.Forms.ToolTip(this.components);
            this.m_lessButton = new System.Windows.Forms.Button();
            this.m_moreButton = new System.Windows.Forms.Button();
            this.m_productPictureBox = new System.Windows.Forms.PictureBox();
            this.m_driverVendorTextBox = new System.Windows.Forms.TextBox();
            this.m_driverVendorLabel = new System.Windows.Forms.Label();
            this.m_addressCheckControl = new Agilent.TMFramework.Connectivity.AddressCheckControl();
            this.m_vistaUsbHelp = new System.Windows.Forms.Button();
            this.m_visaAddressControl = new Agilent.TMFramework.Connectivity.VisaAddressControl();
            this.m_horizontalRuleControl1 = new Agilent.TMFramework.Connectivity.HorizontalRuleControl();
            this.m_instrumentIdentificationControl = new Agilent.TMFramework.Connectivity.InstrumentIdentificationControl();
            this.m_horizontalRuleControl2 = new Agilent.TMFramework.Connectivity.HorizontalRuleControl();
            this.m_autoIdentifyControl = new Agilent.TMFramework.Connectivity.AutoIdentifyControl();
            this.m_siclAddressControl = new Agilent.TMFramework.Connectivity.SiclAddressControl();
            this.m_tabInstrDriver.SuspendLayout();
            this.m_instrumentPropertiesTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_productPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // m_tabInstrDriver
            // 
            resources.ApplyResources(this.m_tabInstrDriver, "m_tabInstrDriver");
            // 
            // m_instrumentPropertiesTab
            // 
            this.m_instrumentPropertiesTab.Controls.Add(this.m_horizontalRuleControl1);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_horizontalRuleControl2);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_preferredVisaAddressTextBox);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_addressCheckControl);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_preferredVisaAddressLabel);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_vistaUsbHelp);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_driverVendorTextBox);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_productPictureBox);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_instrumentIdentificationControl);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_driverVendorLabel);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_visaAddressControl);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_siclAddressControl);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_autoIdentifyControl);
            resources.ApplyResources(this.m_instrumentPropertiesTab, "tabPage1");
            // 
            // m_preferredVisaAddressLabel
            // 
            resources.ApplyResources(this.m_preferredVisaAddressLabel, "m_preferredVisaAddressLabel");
            this.m_preferredVisaAddressLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_preferredVisaAddressLabel.Name = "m_preferredVisaAddressLabel";
            this.m_toolTips.SetToolTip(this.m_preferredVisaAddressLabel, resources.GetString("m_preferredVisaAddressLabel.ToolTip"));
            // 
            // m_preferredVisaAddressTextBox
            // 
            resources.ApplyResources(this.m_preferredVisaAddressTextBox, "m_preferredVisaAddressTextBox");
            this.m_preferredVisaAddressTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.m_preferredVisaAddressTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_preferredVisaAddressTextBox.Name = "m_preferredVisaAddressTextBox";
            this.m_preferredVisaAddressTextBox.ReadOnly = true;
            this.m_preferredVisaAddressTextBox.TabStop = false;
            this.m_toolTips.SetToolTip(this.m_preferredVisaAddressTextBox, resources.GetString("m_preferredVisaAddressTextBox.ToolTip"));
            // 
            // m_lessButton
            // 
            resources.ApplyResources(this.m_lessButton, "m_lessButton");
            this.m_lessButton.BackColor = System.Drawing.SystemColors.Control;
            this.m_lessButton.Name = "m_lessButton";
            this.m_toolTips.SetToolTip(this.m_lessButton, resources.GetString("m_lessButton.ToolTip"));
            this.m_lessButton.UseVisualStyleBackColor = false;
            this.m_lessButton.Click += new System.EventHandler(this.m_lessButton_Click);
            // 
            // m_moreButton
            // 
            resources.ApplyResources(this.m_moreButton, "m_moreButton");
            this.m_moreButton.BackColor = System.Drawing.SystemColors.Control;
            this.m_moreButton.Name = "m_moreButton";
            this.m_toolTips.SetToolTip(this.m_moreButton, resources.GetString("m_moreButton.ToolTip"));
            this.m_moreButton.UseVisualStyleBackColor = false;
            this.m_moreButton.Click += new System.EventHandler(this.m_moreButton_Click);
            // 
            // m_productPictureBox
            // 
            resources.ApplyResources(this.m_productPictureBox, "m_productPictureBox");
            this.m_productPictureBox.Name = "m_productPictureBox";
            this.m_productPictureBox.TabStop = false;
            this.m_toolTips.SetToolTip(this.m_productPictureBox, resources.GetString("m_productPictureBox.ToolTip"));
            // 
            // m_driverVendorTextBox
            // 
            resources.ApplyResources(this.m_driverVendorTextBox, "m_driverVendorTextBox");
            this.m_driverVendorTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_driverVendorTextBox.Name = "m_driverVendorTextBox";
            this.m_driverVendorTextBox.ReadOnly = true;
            this.m_driverVendorTextBox.TabStop = false;
            this.m_toolTips.SetToolTip(this.m_driverVendorTextBox, resources.GetString("m_driverVendorTextBox.ToolTip"));
            this.m_driverVendorTextBox.TextChanged += new System.EventHandler(this.m_driverVendorTextBox_TextChanged);
            // 
            // m_driverVendorLabel
            // 
            resources.ApplyResources(this.m_driverVendorLabel, "m_driverVendorLabel");
            this.m_driverVendorLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_driverVendorLabel.Name = "m_driverVendorLabel";
            this.m_toolTips.SetToolTip(this.m_driverVendorLabel, resources.GetString("m_driverVendorLabel.ToolTip"));
            // 
            // m_addressCheckControl
            // 
            this.m_addressCheckControl.AutoCheck = true;
            resources.ApplyResources(this.m_addressCheckControl, "m_addressCheckControl");
            this.m_addressCheckControl.Name = "m_addressCheckControl";
            this.m_addressCheckControl.TabStop = false;
            this.m_toolTips.SetToolTip(this.m_addressCheckControl, resources.GetString("m_addressCheckControl.ToolTip"));
            // 
            // m_vistaUsbHelp
            // 
            resources.ApplyResources(this.m_vistaUsbHelp, "m_vistaUsbHelp");
            this.m_vistaUsbHelp.Name = "m_vistaUsbHelp";
            this.m_toolTips.SetToolTip(this.m_vistaUsbHelp, resources.GetString("m_vistaUsbHelp.ToolTip"));
            this.m_vistaUsbHelp.UseVisualStyleBackColor = true;
            this.m_vistaUsbHelp.Click += new System.EventHandler(this.m_vistaUsbHelp_Click);
            // 
            // m_visaAddressControl
            // 
            resources.ApplyResources(this.m_visaAddressControl, "m_visaAddressControl");
            this.m_visaAddressControl.Label = "VISA address:";
            this.m_visaAddressControl.Name = "m_visaAddressControl";
            this.m_visaAddressControl.TabStop = false;
            this.m_visaAddressControl.VisaAddress = "";
            // 
            // m_horizontalRuleControl1
            // 
            resources.ApplyResources(this.m_horizontalRuleControl1, "m_horizontalRuleControl1");
            this.m_horizontalRuleControl1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(215)))), ((int)(((byte)(253)))));
            this.m_horizontalRuleControl1.Name = "m_horizontalRuleControl1";
            this.m_horizontalRuleControl1.TabStop = false;
            // 
            // m_instrumentIdentificationControl
            // 
            this.m_instrumentIdentificationControl.AlternativeIdentification = Agilent.TMFramework.Connectivity.Res.Element_TextForIcon_None;
            this.m_instrumentIdentificationControl.AlternativeIdentificationAvailable = false;
            resources.ApplyResources(this.m_instrumentIdentificationControl, "m_instrumentIdentificationControl");
            this.m_instrumentIdentificationControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(215)))), ((int)(((byte)(253)))));
            this.m_instrumentIdentificationControl.FirmwareRevision = "";
            this.m_instrumentIdentificationControl.IdnAvailable = true;
            this.m_instrumentIdentificationControl.IdnString = "";
            this.m_instrumentIdentificationControl.Manufacturer = "";
            this.m_instrumentIdentificationControl.ModelCode = "";
            this.m_instrumentIdentificationControl.Name = "m_instrumentIdentificationControl";
            this.m_instrumentIdentificationControl.SerialNumber = "";
            this.m_instrumentIdentificationControl.TabStop = false;
            // 
            // m_horizontalRuleControl2
            // 
            resources.ApplyResources(this.m_horizontalRuleControl2, "m_horizontalRuleControl2");
            this.m_horizontalRuleControl2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(215)))), ((int)(((byte)(253)))));
            this.m_horizontalRuleControl2.Name = "m_horizontalRuleControl2";
            this.m_horizontalRuleControl2.TabStop = false;
            // 
            // m_autoIdentifyControl
            // 
            this.m_autoIdentifyControl.AutoIdentify = true;
            resources.ApplyResources(this.m_autoIdentifyControl, "m_autoIdentifyControl");
            this.m_autoIdentifyControl.Name = "m_autoIdentifyControl";
            this.m_autoIdentifyControl.TabStop = false;
            this.m_autoIdentifyControl.WebInfo = false;
            // 
            // m_siclAddressControl
            // 
            resources.ApplyResources(this.m_siclAddressControl, "m_siclAddressControl");
            this.m_siclAddressControl.Name = "m_siclAddressControl";
            this.m_siclAddressControl.SiclAddress = "";
            this.m_siclAddressControl.SiclLabel = "SICL address:";
            this.m_siclAddressControl.TabStop = false;
            // 
            // IocInstrumentUsbPropertiesView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_moreButton);
            this.Controls.Add(this.m_lessButton);
            this.Name = "IocInstrumentUsbPropertiesView";
            this.ViewTitle = "USB Instrument Properties";
            this.Load += new System.EventHandler(this.IocInstrumentUsbPropertiesView_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.IocInstrumentUsbPropertiesView_HelpRequested);
            this.Controls.SetChildIndex(this.m_tabInstrDriver, 0);
            this.Controls.SetChildIndex(this.m_lessButton, 0);
            this.Controls.SetChildIndex(this.m_moreButton, 0);
            this.m_tabInstrDriver.ResumeLayout(false);
            this.m_instrumentPropertiesTab.ResumeLayout(false);
            this.m_instrumentPropertiesTab.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_productPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Sets the flag before refreshing because UpdateDetailedView reads DetailedView to decide
        /// each control's visibility; Less below mirrors this with false.
        /// </summary>
        private void m_moreButton_Click(object sender, System.EventArgs e)
        {
            DetailedView = true;
            UpdateDetailedView();
        }

        private void m_lessButton_Click(object sender, System.EventArgs e)
        {
            DetailedView = false;
            UpdateDetailedView();
        }

        /// <summary>
        /// Runs when the view first loads, so the visibility of detailed controls matches the
        /// current DetailedView before the user clicks More or Less.
        /// </summary>
        private void IocInstrumentUsbPropertiesView_Load(object sender, System.EventArgs e)
        {
            // Up the visibility of view description and title
            ViewDescriptionVisible = true;
            ViewTitleVisible = true;
            BringChangeButtonToFront();
            UpdateDetailedView();
        }

        private void IocInstrumentUsbPropertiesView_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
            // Marking the event handled keeps WinForms from passing the help request on to parent
            // controls, so only this view's help topic opens.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IocInstrumentUsbPropertiesView"/> class.
        /// </summary>
        public IocInstrumentUsbPropertiesView()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the colors it sets replace the designer's colors,
            // such as the Control background given to the alias text box.
            ConfigureColors();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IocInstrumentUsbPropertiesView"/> class.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="model">The model.</param>
        /// <param name="services">The services.</param>
        public IocInstrumentUsbPropertiesView(IocElement element, IocModel model,ApplicationServices services)
            : base(element, model, services)
        {
            InitializeComponent();
            SettingsConstants.InitializeSettings(m_settings);
            ConfigureColors();
            // The cast throws InvalidCastException if the element passed in is not an
            // IocInstrumentUsb, so the view cannot be built for another element type.
            m_IocInstrumentUsb = (IocInstrumentUsb)element;
        }

        protected override void Dispose(bool disposing)
        {
            // Only the ToolTip was created inside components, so this disposes the tooltips; the
            // child controls are disposed through the base class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Updates the properties.
        /// </summary>
        public override void UpdatePropertiesView()
        {
            // The base update runs first; everything after it fills this type's own controls from
            // the USB element.
            base.UpdatePropertiesView();

            string viewDescription = ResMgr.GetString("InstrumentUsb_ViewDescription");
            this.ViewDescription = viewDescription;

            string viewTitleFormat;
            // The model-specific title format is used only when auto-identify is on and a model
            // number was read; for example, auto-identify on with an empty IdnModelNumber falls
            // back to the generic title.
            if (m_IocInstrumentUsb.AutoIdentifyEnabled == true && m_IocInstrumentUsb.IdnModelNumber.Length > 0)
            {
                viewTitleFormat = ResMgr.GetString("InstrumentUsb_ViewTitle_Model");
            }
            else
            {
                viewTitleFormat = ResMgr.GetString("InstrumentUsb_ViewTitle");
            }
            ViewTitle = FormatPropertyViewTitleWithDisplayName(viewTitleFormat, this.m_IocInstrumentUsb);

            //VISA Alias
            IocElement[] allAliases = m_IocModel.GetVisaAliases();
            // Linear scan of all VISA aliases; the first alias whose address equals the
            // instrument's wins, and if none match the text box keeps whatever text it already
            // had.
            for (int i = 0; i < allAliases.Length; i++)
            {
                IocVisaAlias alias = (IocVisaAlias)allAliases[i];
                if (alias.VisaAddress == m_IocInstrumentUsb.VisaAddress)
                {
                    
                    m_preferredVisaAddressTextBox.Text = alias.VisaAlias;
                    break;
                }
            }

            //SICLAddress
            m_siclAddressControl.SiclAddress = m_IocInstrumentUsb.SiclAddress;

            //VISAAddress
            m_visaAddressControl.VisaAddress = m_IocInstrumentUsb.VisaAddress;

            // IDNstring
            if (m_IocInstrumentUsb.IdnAvailable == true)
            {
                m_instrumentIdentificationControl.IdnString = m_IocInstrumentUsb.IdnString;
            }
            else
            {
                // Clears any earlier IDN text so a stale identification is not shown when the
                // element reports none.
                m_instrumentIdentificationControl.IdnString = string.Empty;
            }

            // Both a missing IDN and disabled auto-identify mark it unavailable; otherwise it is
            // available.
            m_instrumentIdentificationControl.IdnAvailable = m_IocInstrumentUsb.IdnAvailable && m_IocInstrumentUsb.AutoIdentifyEnabled;

            //VisaVerifier
            m_addressCheckControl.AutoCheck = false;
            // The address check control gets the tooltip text that the designer assigned to it
            // through the shared ToolTip.
            m_addressCheckControl.SetTip(m_toolTips.GetToolTip(m_addressCheckControl));

            //AutoIdentify
            m_autoIdentifyControl.AutoIdentify = m_IocInstrumentUsb.AutoIdentifyEnabled;

            // The driver vendor box shows the element's KernelMfgName as read-only text.
            m_driverVendorTextBox.Text = m_IocInstrumentUsb.KernelMfgName;

            // This depends only on the running OS's major version and not on the instrument.
            m_vistaUsbHelp.Visible = ShouldShowDriverHelp();

            // These run last so the tooltips are set after the text boxes have been filled.
            SetVisaAliasToolTip();
            SetDriverVendorToolTip();
        }

        /// <summary>
        /// Updates the detailed view.
        /// </summary>
        public override void UpdateDetailedView()
        {
            base.UpdateDetailedView();

            // Only these controls follow DetailedView here; the alias row, identification control
            // and picture are not changed by this override.
            m_visaAddressControl.Visible = DetailedView;
            m_siclAddressControl.Visible = DetailedView;
            m_horizontalRuleControl2.Visible = DetailedView;
            m_autoIdentifyControl.Visible = DetailedView;
            m_addressCheckControl.Visible = DetailedView;
            m_driverVendorLabel.Visible = DetailedView;
            m_driverVendorTextBox.Visible = DetailedView;
        }

        public override void ShowHelp()
        {
            ShowAceHelp("USB instrument properties");
        }

        private bool ShouldShowDriverHelp()
        {
            int majorVersion = Environment.OSVersion.Version.Major;
            return majorVersion == 6 || majorVersion == 7;
        }

        private void ConfigureColors()
        {
            BackColor = base.BackColor;

            m_preferredVisaAddressLabel.BackColor = base.BackColor;
            m_preferredVisaAddressTextBox.BackColor = base.BackColor;
            m_driverVendorTextBox.BackColor = base.BackColor;
            m_autoIdentifyControl.BackColor = base.BackColor;
        }

        private void SetDriverVendorToolTip()
        {
            string tipVendorLabel = m_toolTips.GetToolTip(m_driverVendorLabel);
            // Copies the label's tooltip text onto the read-only vendor text box through the base
            // UpdateTooltip helper; SetVisaAliasToolTip below does the same for the alias row.
            UpdateTooltip(m_driverVendorTextBox, tipVendorLabel, m_toolTips);
        }

        private void SetVisaAliasToolTip()
        {
            string tipVisaAlias = m_toolTips.GetToolTip(m_preferredVisaAddressLabel);
            UpdateTooltip(m_preferredVisaAddressTextBox, tipVisaAlias, m_toolTips);
        }

        private void m_vistaUsbHelp_Click(object sender, EventArgs e)
        {
            // Opens the troubleshooting help file at the keyword index entry for the USB driver
            // topic instead of the view's own help topic.
            m_help.ShowHelp(this, IoPaths.TroubleshootingHelpFile, HelpNavigator.KeywordIndex, "Vista USB Driver Incompatibility");
        }

        private void m_driverVendorTextBox_TextChanged(object sender, EventArgs e)
        {

        }
    }
}
