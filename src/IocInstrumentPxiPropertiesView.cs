/*
 * Shows the properties of a PXI instrument element as a read-only Windows Forms view. The view
 * lists the manufacturer, model, PCI bus, device and function numbers, chassis and slot, and up to
 * three VISA addresses. The three-argument constructor stores the element as an IocInstrumentPxi.
 * UpdatePropertiesView copies the element's values into the text boxes. The Load handler sets
 * visibility, and the More and Less buttons switch DetailedView and call UpdateDetailedView again.
 * Negative numeric values are shown as a localized "unknown" string instead of the number.
 */
using System;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// This class is used to view and edit the properties for an IocInstrumentPxi object.
	/// Note that once a Connection Expert model has been built, most of the properties
	/// should not be edited because this will invalidate the auto-generated resources such
	/// as resource definitions.
	/// </summary>
	public class IocInstrumentPxiPropertiesView : IocInstrumentPropertiesView
	{
		#region Component Designer generated code

		/// <summary>
		/// required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private Button			m_lessButton;
		private ToolTip			m_toolTips;
		private HorizontalRuleControl m_horizontalRuleControl1;
		private HorizontalRuleControl m_horizontalRuleControl2;
		private TextBox			m_modelTextBox;
		private Label			m_manufacturerLabel;
		private Label			m_modelLabel;
		private Label			m_busNumberLabel;
		private Label			m_chassisLabel;
		private Label			m_slotLabel;
		private Label			m_functionLabel;
		private TextBox			m_busNumberTextBox;
		private TextBox			m_chassisTextBox;
		private TextBox			m_slotTextBox;
		private TextBox			m_functionTextBox;
		private Label m_deviceLabel;
		private TextBox m_deviceTextBox;
		private Label m_function2Label;
		private TextBox m_function2TextBox;
		private TextBox m_manufacturerTextBox;
		private Label m_lblAgilentDevice;
		private Label lblManualOverride;
		private TextBox tb_VisaAlt2;
		private TextBox tb_VisaAlt1;
		private Label label1;
		private TextBox tb_visaAddress;
		private Label label2;
		private Button m_moreButton;
        /// <summary>
        /// The same object the base class receives as its element, held with its concrete type so
        /// PXI-specific properties can be read. Only the three-argument constructor sets it, and
        /// the Load handler and UpdatePropertiesView read it.
        /// </summary>
        private IocInstrumentPxi  m_IocInstrumentPxi;

		/// <summary>
		/// Builds every child control, applies layout and tooltip text from the class resources,
		/// and places the controls on the base class's m_instrumentPropertiesTab. It also wires the
		/// button, Load and HelpRequested handlers.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IocInstrumentPxiPropertiesView));
			this.m_toolTips = new System.Windows.Forms.ToolTip(this.components);
			this.m_lessButton = new System.Windows.Forms.Button();
			this.m_moreButton = new System.Windows.Forms.Button();
			this.m_modelTextBox = new System.Windows.Forms.TextBox();
			this.m_manufacturerLabel = new System.Windows.Forms.Label();
			this.m_modelLabel = new System.Windows.Forms.Label();
			this.m_busNumberLabel = new System.Windows.Forms.Label();
			this.m_chassisLabel = new System.Windows.Forms.Label();
			this.m_slotLabel = new System.Windows.Forms.Label();
			this.m_functionLabel = new System.Windows.Forms.Label();
			this.m_busNumberTextBox = new System.Windows.Forms.TextBox();
			this.m_chassisTextBox = new System.Windows.Forms.TextBox();
			this.m_slotTextBox = new System.Windows.Forms.TextBox();
			this.m_functionTextBox = new System.Windows.Forms.TextBox();
			this.m_deviceLabel = new System.Windows.Forms.Label();
			this.m_deviceTextBox = new System.Windows.Forms.TextBox();
			this.m_function2Label = new System.Windows.Forms.Label();
			this.m_function2TextBox = new System.Windows.Forms.TextBox();
			this.m_manufacturerTextBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.tb_VisaAlt1 = new System.Windows.Forms.TextBox();
			this.tb_VisaAlt2 = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tb_visaAddress = new System.Windows.Forms.TextBox();
			this.m_horizontalRuleControl1 = new Agilent.TMFramework.Connectivity.HorizontalRuleControl();
			this.m_horizontalRuleControl2 = new Agilent.TMFramework.Connectivity.HorizontalRuleControl();
			this.m_lblAgilentDevice = new System.Windows.Forms.Label();
			this.lblManualOverride = new System.Windows.Forms.Label();
			this.m_tabInstrDriver.SuspendLayout();
			this.m_instrumentPropertiesTab.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_tabInstrDriver
			// 
			resources.ApplyResources(this.m_tabInstrDriver, "m_tabInstrDriver");
			// 
			// m_instrumentPropertiesTab
			// 
			this.m_instrumentPropertiesTab.Controls.Add(this.tb_visaAddress);
			this.m_instrumentPropertiesTab.Controls.Add(this.label2);
			this.m_instrumentPropertiesTab.Controls.Add(this.tb_VisaAlt2);
			this.m_instrumentPropertiesTab.Controls.Add(this.tb_VisaAlt1);
			this.m_instrumentPropertiesTab.Controls.Add(this.label1);
			this.m_instrumentPropertiesTab.Controls.Add(this.m_lblAgilentDevice);
			this.m_instrumentPropertiesTab.Controls.Add(this.m_lessButton);
			this.m_instrumentPropertiesTab.Controls.Add(this.m_moreButton);
			this.m_instrumentPropertiesTab.Controls.Add(this.m_horizontalRuleControl1);
			this.m_instrumentPropertiesTab.Controls.Add(this.m_manufacturerTextBox);
			this.m_instrumentPropertiesTab.Controls.Add(this.m_modelLabel);
			this.m_instrumentPropertiesTab.Controls.Add(this.m_chassisTextBox);
			this.m_instrumentPropertiesTab.Controls.Add(this.m_manufacturerLabel);
			this.m_instrumentPropertiesTab.Controls.Add(this.m_function2TextBox);
			this.m_instrumentPropertiesTab.Controls.Add(this.m_modelTextBox);
			this.m_instrumentPropertiesTab.Controls.Add(this.m_busNumberLabel);
			this.m_instrumentPropertiesTab.Controls.Add(this.m_function2Label);
			this.m_instrumentPropertiesTab.Controls.Add(this.m_horizontalRuleControl2);
			this.m_instrumentPropertiesTab.Controls.Add(this.m_chassisLabel);
			this.m_instrumentPropertiesTab.Controls.Add(this.m_deviceTextBox);
			this.m_instrumentPropertiesTab.Controls.Add(this.m_slotLabel);
			this.m_instrumentPropertiesTab.Controls.Add(this.m_deviceLabel);
			this.m_instrumentPropertiesTab.Controls.Add(this.m_functionLabel);
			this.m_instrumentPropertiesTab.Controls.Add(this.m_functionTextBox);
			this.m_instrumentPropertiesTab.Controls.Add(this.m_busNumberTextBox);
			this.m_instrumentPropertiesTab.Controls.Add(this.m_slotTextBox);
			resources.ApplyResources(this.m_instrumentPropertiesTab, "m_instrumentPropertiesTab");
			// 
			// m_installedDriversTab
			// 
			resources.ApplyResources(this.m_installedDriversTab, "m_installedDriversTab");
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
			// m_modelTextBox
			// 
			resources.ApplyResources(this.m_modelTextBox, "m_modelTextBox");
			this.m_modelTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_modelTextBox.Name = "m_modelTextBox";
			this.m_modelTextBox.ReadOnly = true;
			this.m_toolTips.SetToolTip(this.m_modelTextBox, resources.GetString("m_modelTextBox.ToolTip"));
			// 
			// m_manufacturerLabel
			// 
			resources.ApplyResources(this.m_manufacturerLabel, "m_manufacturerLabel");
			this.m_manufacturerLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_manufacturerLabel.Name = "m_manufacturerLabel";
			this.m_toolTips.SetToolTip(this.m_manufacturerLabel, resources.GetString("m_manufacturerLabel.ToolTip"));
			// 
			// m_modelLabel
			// 
			resources.ApplyResources(this.m_modelLabel, "m_modelLabel");
			this.m_modelLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_modelLabel.Name = "m_modelLabel";
			this.m_toolTips.SetToolTip(this.m_modelLabel, resources.GetString("m_modelLabel.ToolTip"));
			// 
			// m_busNumberLabel
			// 
			resources.ApplyResources(this.m_busNumberLabel, "m_busNumberLabel");
			this.m_busNumberLabel.Name = "m_busNumberLabel";
			this.m_toolTips.SetToolTip(this.m_busNumberLabel, resources.GetString("m_busNumberLabel.ToolTip"));
			// 
			// m_chassisLabel
			// 
			resources.ApplyResources(this.m_chassisLabel, "m_chassisLabel");
			this.m_chassisLabel.Name = "m_chassisLabel";
			this.m_toolTips.SetToolTip(this.m_chassisLabel, resources.GetString("m_chassisLabel.ToolTip"));
			// 
			// m_slotLabel
			// 
			resources.ApplyResources(this.m_slotLabel, "m_slotLabel");
			this.m_slotLabel.Name = "m_slotLabel";
			this.m_toolTips.SetToolTip(this.m_slotLabel, resources.GetString("m_slotLabel.ToolTip"));
			// 
			// m_functionLabel
			// 
			resources.ApplyResources(this.m_functionLabel, "m_functionLabel");
			this.m_functionLabel.Name = "m_functionLabel";
			this.m_toolTips.SetToolTip(this.m_functionLabel, resources.GetString("m_functionLabel.ToolTip"));
			// 
			// m_busNumberTextBox
			// 
			this.m_busNumberTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.m_busNumberTextBox, "m_busNumberTextBox");
			this.m_busNumberTextBox.Name = "m_busNumberTextBox";
			this.m_busNumberTextBox.ReadOnly = true;
			this.m_toolTips.SetToolTip(this.m_busNumberTextBox, resources.GetString("m_busNumberTextBox.ToolTip"));
			// 
			// m_chassisTextBox
			// 
			this.m_chassisTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.m_chassisTextBox, "m_chassisTextBox");
			this.m_chassisTextBox.Name = "m_chassisTextBox";
			this.m_chassisTextBox.ReadOnly = true;
			this.m_toolTips.SetToolTip(this.m_chassisTextBox, resources.GetString("m_chassisTextBox.ToolTip"));
			// 
			// m_slotTextBox
			// 
			this.m_slotTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.m_slotTextBox, "m_slotTextBox");
			this.m_slotTextBox.Name = "m_slotTextBox";
			this.m_slotTextBox.ReadOnly = true;
			this.m_toolTips.SetToolTip(this.m_slotTextBox, resources.GetString("m_slotTextBox.ToolTip"));
			// 
			// m_functionTextBox
			// 
			this.m_functionTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.m_functionTextBox, "m_functionTextBox");
			this.m_functionTextBox.Name = "m_functionTextBox";
			this.m_functionTextBox.ReadOnly = true;
			this.m_toolTips.SetToolTip(this.m_functionTextBox, resources.GetString("m_functionTextBox.ToolTip"));
			// 
			// m_deviceLabel
			// 
			resources.ApplyResources(this.m_deviceLabel, "m_deviceLabel");
			this.m_deviceLabel.Name = "m_deviceLabel";
			this.m_toolTips.SetToolTip(this.m_deviceLabel, resources.GetString("m_deviceLabel.ToolTip"));
			// 
			// m_deviceTextBox
			// 
			this.m_deviceTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.m_deviceTextBox, "m_deviceTextBox");
			this.m_deviceTextBox.Name = "m_deviceTextBox";
			this.m_deviceTextBox.ReadOnly = true;
			this.m_toolTips.SetToolTip(this.m_deviceTextBox, resources.GetString("m_deviceTextBox.ToolTip"));
			// 
			// m_function2Label
			// 
			resources.ApplyResources(this.m_function2Label, "m_function2Label");
			this.m_function2Label.Name = "m_function2Label";
			this.m_toolTips.SetToolTip(this.m_function2Label, resources.GetString("m_function2Label.ToolTip"));
			// 
			// m_function2TextBox
			// 
			this.m_function2TextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.m_function2TextBox, "m_function2TextBox");
			this.m_function2TextBox.Name = "m_function2TextBox";
			this.m_function2TextBox.ReadOnly = true;
			this.m_toolTips.SetToolTip(this.m_function2TextBox, resources.GetString("m_function2TextBox.ToolTip"));
			// 
			// m_manufacturerTextBox
			// 
			resources.ApplyResources(this.m_manufacturerTextBox, "m_manufacturerTextBox");
			this.m_manufacturerTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_manufacturerTextBox.Name = "m_manufacturerTextBox";
			this.m_manufacturerTextBox.ReadOnly = true;
			this.m_toolTips.SetToolTip(this.m_manufacturerTextBox, resources.GetString("m_manufacturerTextBox.ToolTip"));
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			this.m_toolTips.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
			// 
			// tb_VisaAlt1
			// 
			resources.ApplyResources(this.tb_VisaAlt1, "tb_VisaAlt1");
			this.tb_VisaAlt1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tb_VisaAlt1.Name = "tb_VisaAlt1";
			this.tb_VisaAlt1.ReadOnly = true;
			this.m_toolTips.SetToolTip(this.tb_VisaAlt1, resources.GetString("tb_VisaAlt1.ToolTip"));
			// 
			// tb_VisaAlt2
			// 
			resources.ApplyResources(this.tb_VisaAlt2, "tb_VisaAlt2");
			this.tb_VisaAlt2.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tb_VisaAlt2.Name = "tb_VisaAlt2";
			this.tb_VisaAlt2.ReadOnly = true;
			this.m_toolTips.SetToolTip(this.tb_VisaAlt2, resources.GetString("tb_VisaAlt2.ToolTip"));
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			this.m_toolTips.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
			// 
			// tb_visaAddress
			// 
			resources.ApplyResources(this.tb_visaAddress, "tb_visaAddress");
			this.tb_visaAddress.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tb_visaAddress.Name = "tb_visaAddress";
			this.tb_visaAddress.ReadOnly = true;
			this.m_toolTips.SetToolTip(this.tb_visaAddress, resources.GetString("tb_visaAddress.ToolTip"));
			// 
			// m_horizontalRuleControl1
			// 
			resources.ApplyResources(this.m_horizontalRuleControl1, "m_horizontalRuleControl1");
			this.m_horizontalRuleControl1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(215)))), ((int)(((byte)(253)))));
			this.m_horizontalRuleControl1.Name = "m_horizontalRuleControl1";
			this.m_horizontalRuleControl1.TabStop = false;
			// 
			// m_horizontalRuleControl2
			// 
			resources.ApplyResources(this.m_horizontalRuleControl2, "m_horizontalRuleControl2");
			this.m_horizontalRuleControl2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(215)))), ((int)(((byte)(253)))));
			this.m_horizontalRuleControl2.Name = "m_horizontalRuleControl2";
			this.m_horizontalRuleControl2.TabStop = false;
			// 
			// m_lblAgilentDevice
			// 
			resources.ApplyResources(this.m_lblAgilentDevice, "m_lblAgilentDevice");
			this.m_lblAgilentDevice.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_lblAgilentDevice.Name = "m_lblAgilentDevice";
			// 
			// lblManualOverride
			// 
			resources.ApplyResources(this.lblManualOverride, "lblManualOverride");
			this.lblManualOverride.Name = "lblManualOverride";
			// 
			// IocInstrumentPxiPropertiesView
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lblManualOverride);
			this.Name = "IocInstrumentPxiPropertiesView";
			this.ViewTitle = "PXI Instrument Properties";
			this.Load += new System.EventHandler(this.IocInstrumentPxiPropertiesView_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.IocInstrumentPxiPropertiesView_HelpRequested);
			this.Controls.SetChildIndex(this.m_tabInstrDriver, 0);
			this.Controls.SetChildIndex(this.lblManualOverride, 0);
			this.m_tabInstrDriver.ResumeLayout(false);
			this.m_instrumentPropertiesTab.ResumeLayout(false);
			this.m_instrumentPropertiesTab.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}


        /// <summary>
        /// The flag is set before UpdateDetailedView runs because that method reads DetailedView to
        /// decide what to show.
        /// </summary>
        private void m_moreButton_Click(object sender, System.EventArgs e)
        {
            DetailedView = true;
            UpdateDetailedView();
        }


        /// <summary>
        /// Mirrors the More handler: the flag is cleared first so the refresh that follows hides
        /// the detailed parts.
        /// </summary>
        private void m_lessButton_Click(object sender, System.EventArgs e)
        {
            DetailedView = false;
            UpdateDetailedView();
        }

        /// <summary>
        /// Configures the header areas and the Agilent-driver notice once, when the view first
        /// loads.
        /// </summary>
        private void IocInstrumentPxiPropertiesView_Load(object sender, System.EventArgs e)
        {
            ViewDescriptionVisible = true;
            ViewTitleVisible = true;
            ChangePropertiesVisible = false;

            // The notice label appears only for instruments that require Agilent VISA, and its
            // text then comes from resources.
            if (!m_IocInstrumentPxi.IsAgilentVisaRequired)
            {
                m_lblAgilentDevice.Visible = false;
            }
            else
            {
                m_lblAgilentDevice.Text = ResMgr.GetString("InstrumentPxi_AgilentDriverRequired");
                m_lblAgilentDevice.Visible = true;
            }

            // Applies the current DetailedView value so the second rule matches the mode from the
            // first display.
            UpdateDetailedView();
        }

        private void IocInstrumentPxiPropertiesView_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
            // Marking the event handled stops Windows Forms from passing the help request on to
            // parent controls.
            hlpevent.Handled = true;
        }

		#endregion
	

        /// <summary>
        /// Intended for use only by the designer. This version of the PropertyView cannot be constructed without
        /// an IocInstrumentPxi object.
        /// </summary>
        public IocInstrumentPxiPropertiesView() 
        {
            // Required designer method.
            InitializeComponent();
            // Colors for .Net 2.0
            ConfigureColors();
        }

        /// <summary>
        /// This is a required constructor for all PropertyView classes. Build time errors 
        /// will occur if this constructor is unavailable.
        /// </summary>
        public IocInstrumentPxiPropertiesView(Agilent.TMFramework.Connectivity.IocElement element,
                                            Agilent.TMFramework.Connectivity.IocModel model,
                                            Agilent.TMFramework.Connectivity.ApplicationServices  services)
            : base(element, model, services)
        {
            // Required designer method.
            InitializeComponent();
            // Configure settings
            SettingsConstants.InitializeSettings(m_settings);
            // Colors for .Net 2.0
            ConfigureColors();

            // Cast the element to the correct type, since the base class only knows about the IocElement.
            m_IocInstrumentPxi = (IocInstrumentPxi) element;
        }

        /// <summary>
        /// This override cleans up the components variable.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // When disposing is true, only the components container (which owns the tooltip) is
            // released here, and the base class then frees the rest.
            if( disposing )
            {
                if (components != null)
                    components.Dispose();
                }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Refreshes every displayed value from the element, after the base class has refreshed its
        /// own controls.
        /// </summary>
        public override void UpdatePropertiesView()
        {
            // Be sure base class updates its controls
            base.UpdatePropertiesView();

            // Update the view description
            ViewDescription = ResMgr.GetString("InstrumentPxi_ViewDescription");

            // Update our view title
            String formatString;
            // An element with auto-identify enabled gets the model-based title format, and any
            // other element gets the plain one. Both formats are filled from the element's display
            // name.
            if (m_IocInstrumentPxi.AutoIdentifyEnabled)
            {
                formatString = ResMgr.GetString("InstrumentPxi_ViewTitle_Model");
            }
            else
            {
                formatString = ResMgr.GetString("InstrumentPxi_ViewTitle");
            }
            ViewTitle = FormatPropertyViewTitleWithDisplayName(formatString, m_IocInstrumentPxi);
                            
            m_IocModel.GetVisaAliases();

            // update the contained controls.
            tb_visaAddress.Text = m_IocInstrumentPxi.VisaAddress;
            tb_VisaAlt1.Text = m_IocInstrumentPxi.AlternateVisaAddress;
            // With no chassis/slot address the third box is hidden and its previous text is left
            // in place.
            if (String.IsNullOrEmpty(m_IocInstrumentPxi.ChassisSlotVisaAddress))
            {
                tb_VisaAlt2.Visible = false;
            }
            else
            {
                tb_VisaAlt2.Text = m_IocInstrumentPxi.ChassisSlotVisaAddress;
                tb_VisaAlt2.Visible = true;
            }
            
            m_manufacturerTextBox.Text = m_IocInstrumentPxi.ManufacturerName;
            m_modelTextBox.Text = m_IocInstrumentPxi.ModelName;
            // Each numeric field goes through FormatNumericSetting, so a bus number of 3 shows as
            // "3" while -1 shows the unknown-value text.
            m_busNumberTextBox.Text = FormatNumericSetting(m_IocInstrumentPxi.PciBusNumber);
            m_deviceTextBox.Text = FormatNumericSetting(m_IocInstrumentPxi.DeviceNumber);
            m_functionTextBox.Text = FormatNumericSetting(m_IocInstrumentPxi.PciFunctionNumber);

            m_chassisTextBox.Text = FormatNumericSetting(m_IocInstrumentPxi.ChassisNumber);
            m_slotTextBox.Text = FormatNumericSetting(m_IocInstrumentPxi.SlotNumber);

            // The second function box shows the same PciFunctionNumber as m_functionTextBox.
            m_function2TextBox.Text = FormatNumericSetting(m_IocInstrumentPxi.PciFunctionNumber);

            SetVisaAliasToolTip();

            // Lastly, we may need to indicate if the instrument driver is not installed.
            //
            if (!m_IocInstrumentPxi.IsDriverInstalled)
            {
                // A missing driver takes precedence: this message wins even if the instrument is
                // also manually configured or simulated.
                lblManualOverride.Text = ResMgr.GetString("InstrumentPxi_NoDriver");
                lblManualOverride.Visible = true;
            }
            else if (m_IocInstrumentPxi.IsManuallyConfigured)
            {
                lblManualOverride.Text = ResMgr.GetString("InstrumentPxi_ManuallyEnteredDevice");
            }
            else if (m_IocInstrumentPxi.IsSimulated)
            {
                lblManualOverride.Text = ResMgr.GetString("InstrumentPxi_SimulatedDevice");
            }
            else
            {
                lblManualOverride.Visible = false;
            }
        }

        public override void UpdateDetailedView()
        {
            base.UpdateDetailedView();
            // The second horizontal rule follows DetailedView, shown in detailed mode and hidden
            // otherwise.
            m_horizontalRuleControl2.Visible = this.DetailedView;

        } // end of UpdateDetailedView

        public override void ShowHelp()
        {
            // The topic name is passed to ShowAceHelp as a relative help location, not as a URL.
            String RelativeHelpUrl = "PXI instrument properties";
            ShowAceHelp(RelativeHelpUrl);
        }
        
        //
        // Gives the view and its read-only text boxes the base view's background color.
        //
        private void ConfigureColors()
        {
            // Both constructors call this after InitializeComponent, since it needs the text boxes
            // to exist. The borderless read-only boxes then blend into the view's background.
            this.BackColor = base.BackColor;
            m_busNumberTextBox.BackColor = this.BackColor;
            m_chassisTextBox.BackColor = this.BackColor;
            m_deviceTextBox.BackColor = this.BackColor;
            m_function2TextBox.BackColor = this.BackColor;
            m_functionTextBox.BackColor = this.BackColor;
            m_manufacturerTextBox.BackColor = this.BackColor;
            m_modelTextBox.BackColor = this.BackColor;
            m_slotTextBox.BackColor = this.BackColor;
            tb_visaAddress.BackColor = this.BackColor;
            tb_VisaAlt1.BackColor = this.BackColor;
            tb_VisaAlt2.BackColor = this.BackColor;
        }

        private void SetVisaAliasToolTip()
        {
        }

        private string FormatNumericSetting(int setting)
        {
            // Zero counts as a valid value: 0 gives "0", and only negative settings give the
            // unknown-value resource string.
            if (setting >= 0)
            {
                return setting.ToString();
            }
            else
            {
                return ResMgr.GetString("InstrumentPxi_UnknownValue");
            }
        }


    }
}
