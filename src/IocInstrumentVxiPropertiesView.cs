/*
 * Shows a VXI instrument's properties in a content pane view. The element constructor keeps the
 * instrument, and UpdatePropertiesView copies its addresses, resource info, identification and
 * auto-identify state into the controls. UpdateDetailedView shows or hides the advanced controls
 * from the DetailedView flag. The More and Less buttons and the Load handler call it. Each
 * constructor must run InitializeComponent before ConfigureColors, because the colors are set on
 * controls it creates.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Content pane property view for Vxi instrument IO property.
    /// </summary>
    public partial class IocInstrumentVxiPropertiesView : IocInstrumentPropertiesView
    {
        /// <summary>
        /// Set only by the element constructor. With the parameterless constructor it stays null,
        /// so UpdatePropertiesView needs an instance built with an element.
        /// </summary>
        private IocInstrumentVxi m_iocInstrumentVxi;

        #region Constructors

        /// <summary>
        /// Constructor used by .NET.
        /// </summary>
        public IocInstrumentVxiPropertiesView()
        {
            InitializeComponent();
            ConfigureColors();
        }

        /// <summary>
        /// Constructor - used in <see cref="IocElement.GetPropertiesView"/>.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="model"></param>
        /// <param name="services"></param>
        public IocInstrumentVxiPropertiesView(IocElement element,
                                              IocModel model,
                                              ApplicationServices services) :
            base(element, model, services)
        {
            InitializeComponent();
            SettingsConstants.InitializeSettings(m_settings);
            ConfigureColors();

            // The cast throws if the element is not an IocInstrumentVxi.
            m_iocInstrumentVxi = (IocInstrumentVxi)element;

            // Set the default descriptive text.
            this.ViewDescription = ResMgr.GetString("InstrumentVxi_ViewDescription");
            this.ViewDescriptionVisible = true;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Interface to IocElement

        /// <summary>
        /// Call this to set up the properties view.
        /// </summary>
        public override void UpdatePropertiesView()
        {
            base.UpdatePropertiesView();
            this.ViewDescription = ResMgr.GetString("InstrumentVxi_ViewDescription");

            string viewTitle = ResMgr.GetString("InstrumentVxi_ViewTitle");
            viewTitle = FormatPropertyViewTitleWithDisplayName(viewTitle, m_iocInstrumentVxi);
            this.ViewTitle = viewTitle;

            m_visaAddressControl.VisaAddress = m_iocInstrumentVxi.VisaAddress;
            string resourceInfoString = ResMgr.GetString("InstrumentVxi_DeviceResourceInfoLabel");
            string deviceClassStr = m_iocInstrumentVxi.DeviceClassString;
            // Puts the device class text into the localized label template. Where it appears
            // depends on the template's placeholders.
            string resourceInfoStringRes = string.Format(resourceInfoString,deviceClassStr);
            m_resourceInfoLabel.Text = resourceInfoStringRes;
            m_manufacturerTextBox.Text = m_iocInstrumentVxi.ManufacturerIdString;
            m_slotNumberTextBox.Text = m_iocInstrumentVxi.SlotNumberString;
            m_modelTextBox.Text = m_iocInstrumentVxi.ModelCodeString;
            // Unlike the fields above, the cage number comes in as a value and is turned into text
            // here.
            m_cageNumberTextBox.Text = m_iocInstrumentVxi.CageNumber.ToString();

            // The IDN string is cleared when none is available, so text from an earlier instrument
            // does not stay on screen.
            if (m_iocInstrumentVxi.IdnAvailable)
            {
                m_instrumentIdentificationControl.IdnString = m_iocInstrumentVxi.IdnString;
            }
            else
            {
                m_instrumentIdentificationControl.IdnString = String.Empty;
            }

            // The control shows identification only when both flags are true. For example, with an
            // IDN available but auto-identify off, the flag is false even though the string was
            // set above.
            m_instrumentIdentificationControl.IdnAvailable = m_iocInstrumentVxi.IdnAvailable && m_iocInstrumentVxi.AutoIdentifyEnabled;

            m_siclAddressControl.SiclAddress = m_iocInstrumentVxi.SiclAddress;
            m_logicalAddressControl.LogicalAddress = m_iocInstrumentVxi.LogicalAddress;
            m_autoIdentifyControl.AutoIdentify = m_iocInstrumentVxi.AutoIdentifyEnabled;
        }

        /// <summary>
        /// Update the visibilty of controls in detailed view.
        /// </summary>
        public override void UpdateDetailedView()
        {
            base.UpdateDetailedView();
            // All four advanced controls follow one flag, so they appear and disappear together.
            // The Less button sits on the properties tab, and the More button sits on the view
            // itself.
            m_siclAddressControl.Visible = DetailedView;
            m_autoIdentifyControl.Visible = DetailedView;
            m_logicalAddressControl.Visible = DetailedView;
            horizontalRuleControl2.Visible = DetailedView;
        }

        /// <summary>
        /// Show help
        /// </summary>
        public override void ShowHelp()
        {
            string helpKeyword = "VXI instrument properties";
            this.ShowAceHelp(helpKeyword);
        }
        #endregion

        /// <summary>
        /// Configure the control colors.
        /// </summary>
        private void ConfigureColors()
        {
            // The read-only text boxes take the same background as the view, so together with
            // their borderless style they read as plain text.
            this.BackColor = base.BackColor;
            m_manufacturerTextBox.BackColor = base.BackColor;
            m_slotNumberTextBox.BackColor = base.BackColor;
            m_modelTextBox.BackColor = base.BackColor;
            m_cageNumberTextBox.BackColor = base.BackColor;
        }
        #endregion
    }
}
