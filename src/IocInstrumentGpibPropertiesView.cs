/*
 * Shows and edits the properties of a GPIB instrument element in WinForms. InitializeComponent
 * builds read-only primary and secondary address fields, SICL and VISA address, identification,
 * auto-identify and address-check controls on an inherited tab, plus More and Less buttons.
 * UpdatePropertiesView copies the element's values into these controls. The buttons set the
 * inherited DetailedView flag and call UpdateDetailedView, which shows or hides the advanced
 * controls. The parameterless constructor leaves the element field null, so loading the view or
 * updating it needs the three-argument constructor.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Agilent.TMFramework.Connectivity.ApplicationUtilities;
using Ivi.ConfigServer.Interop;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// This is the default property view for GPIB instruments.
    /// </summary>
    public class IocInstrumentGpibPropertiesView : IocInstrumentPropertiesView
    {
        #region Data members

        /// <summary>
        /// Owns the tooltip component created in InitializeComponent; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Controls

        private System.Windows.Forms.Label m_primaryAddressLabel;
        private System.Windows.Forms.Label m_secondaryAddressLabel;
        private System.Windows.Forms.TextBox m_primaryAddressTextBox;
        private System.Windows.Forms.ToolTip m_toolTips;
        private InstrumentIdentificationControl m_instrumentIdentificationControl;
        private AutoIdentifyControl m_autoIdentifyControl;
        private HorizontalRuleControl horizontalRuleControl1;
        private SiclAddressControl m_siclAddressControl;
        private VisaAddressControl m_visaAddressControl;
        private System.Windows.Forms.Button m_moreButton;
        private System.Windows.Forms.Button m_lessButton;
        private HorizontalRuleControl m_horizontalRuleControl2;
        private AddressCheckControl m_addressCheckControl;
        private PictureBox m_productPictureBox;
        private TextBox m_secondaryAddressTextBox;

        #endregion

        /// <summary>
        /// Set only by the three-argument constructor. UpdatePropertiesView, UpdateDetailedView and
        /// the secondary-address helper all dereference it.
        /// </summary>
        private IocInstrumentGpib m_IocInstrumentGpib;

        #endregion
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IocInstrumentGpibPropertiesView));
            this.m_primaryAddressLabel = new System.Windows.Forms.Label();
            this.m_secondaryAddressLabel = new System.Windows.Forms.Label();
            this.m_primaryAddressTextBox = new System.Windows.Forms.TextBox();
            this.m_secondaryAddressTextBox = new System.Windows.Forms.TextBox();
            this.m_toolTips = new System.Windows.Forms.ToolTip(this.components);
            this.m_moreButton = new System.Windows.Forms.Button();
            this.m_lessButton = new System.Windows.Forms.Button();
            this.m_productPictureBox = new System.Windows.Forms.PictureBox();
            this.m_instrumentIdentificationControl = new InstrumentIdentificationControl();
            this.m_autoIdentifyControl = new AutoIdentifyControl();
            this.horizontalRuleControl1 = new HorizontalRuleControl();
            this.m_horizontalRuleControl2 = new HorizontalRuleControl();
            this.m_siclAddressControl = new SiclAddressControl();
            this.m_visaAddressControl = new VisaAddressControl();
            this.m_addressCheckControl = new AddressCheckControl();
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
            this.m_instrumentPropertiesTab.Controls.Add(this.m_addressCheckControl);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_productPictureBox);
            this.m_instrumentPropertiesTab.Controls.Add(this.horizontalRuleControl1);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_visaAddressControl);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_autoIdentifyControl);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_horizontalRuleControl2);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_instrumentIdentificationControl);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_siclAddressControl);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_primaryAddressLabel);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_secondaryAddressTextBox);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_secondaryAddressLabel);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_primaryAddressTextBox);
            resources.ApplyResources(this.m_instrumentPropertiesTab, "tabPage1");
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
            // m_primaryAddressTextBox
            // 
            this.m_primaryAddressTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.m_primaryAddressTextBox, "m_primaryAddressTextBox");
            this.m_primaryAddressTextBox.Name = "m_primaryAddressTextBox";
            this.m_primaryAddressTextBox.ReadOnly = true;
            this.m_primaryAddressTextBox.TabStop = false;
            this.m_toolTips.SetToolTip(this.m_primaryAddressTextBox, resources.GetString("m_primaryAddressTextBox.ToolTip"));
            // 
            // m_secondaryAddressTextBox
            // 
            this.m_secondaryAddressTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.m_secondaryAddressTextBox, "m_secondaryAddressTextBox");
            this.m_secondaryAddressTextBox.Name = "m_secondaryAddressTextBox";
            this.m_secondaryAddressTextBox.ReadOnly = true;
            this.m_secondaryAddressTextBox.TabStop = false;
            this.m_toolTips.SetToolTip(this.m_secondaryAddressTextBox, resources.GetString("m_secondaryAddressTextBox.ToolTip"));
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
            // m_lessButton
            // 
            resources.ApplyResources(this.m_lessButton, "m_lessButton");
            this.m_lessButton.BackColor = System.Drawing.SystemColors.Control;
            this.m_lessButton.Name = "m_lessButton";
            this.m_toolTips.SetToolTip(this.m_lessButton, resources.GetString("m_lessButton.ToolTip"));
            this.m_lessButton.UseVisualStyleBackColor = false;
            this.m_lessButton.Click += new System.EventHandler(this.m_lessButton_Click);
            // 
            // m_productPictureBox
            // 
            resources.ApplyResources(this.m_productPictureBox, "m_productPictureBox");
            this.m_productPictureBox.Name = "m_productPictureBox";
            this.m_productPictureBox.TabStop = false;
            this.m_toolTips.SetToolTip(this.m_productPictureBox, resources.GetString("m_productPictureBox.ToolTip"));
            // 
            // m_instrumentIdentificationControl
            // 
            this.m_instrumentIdentificationControl.AlternativeIdentification = Res.Element_TextForIcon_None;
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
            // m_autoIdentifyControl
            // 
            this.m_autoIdentifyControl.AutoIdentify = true;
            resources.ApplyResources(this.m_autoIdentifyControl, "m_autoIdentifyControl");
            this.m_autoIdentifyControl.Name = "m_autoIdentifyControl";
            this.m_autoIdentifyControl.TabStop = false;
            this.m_autoIdentifyControl.WebInfo = false;
            // 
            // horizontalRuleControl1
            // 
            resources.ApplyResources(this.horizontalRuleControl1, "horizontalRuleControl1");
            this.horizontalRuleControl1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(215)))), ((int)(((byte)(253)))));
            this.horizontalRuleControl1.Name = "horizontalRuleControl1";
            this.horizontalRuleControl1.TabStop = false;
            // 
            // m_horizontalRuleControl2
            // 
            resources.ApplyResources(this.m_horizontalRuleControl2, "m_horizontalRuleControl2");
            this.m_horizontalRuleControl2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(215)))), ((int)(((byte)(253)))));
            this.m_horizontalRuleControl2.Name = "m_horizontalRuleControl2";
            this.m_horizontalRuleControl2.TabStop = false;
            // 
            // m_siclAddressControl
            // 
            resources.ApplyResources(this.m_siclAddressControl, "m_siclAddressControl");
            this.m_siclAddressControl.Name = "m_siclAddressControl";
            this.m_siclAddressControl.SiclAddress = "";
            this.m_siclAddressControl.SiclLabel = "SICL address:";
            this.m_siclAddressControl.TabStop = false;
            // 
            // m_visaAddressControl
            // 
            resources.ApplyResources(this.m_visaAddressControl, "m_visaAddressControl");
            this.m_visaAddressControl.Label = "VISA address:";
            this.m_visaAddressControl.Name = "m_visaAddressControl";
            this.m_visaAddressControl.TabStop = false;
            this.m_visaAddressControl.VisaAddress = "";
            // 
            // m_addressCheckControl
            // 
            this.m_addressCheckControl.AutoCheck = true;
            resources.ApplyResources(this.m_addressCheckControl, "m_addressCheckControl");
            this.m_addressCheckControl.Name = "m_addressCheckControl";
            this.m_addressCheckControl.TabStop = false;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_moreButton);
            this.Controls.Add(this.m_lessButton);
            this.Name = "IocInstrumentGpibPropertiesView";
            this.ViewDescription = "A GPIB instrument";
            this.ViewTitle = "GPIB Instrument Properties";
            this.Load += new System.EventHandler(this.IocInstrumentGpibPropertiesView_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.IocInstrumentGpibPropertiesView_HelpRequested);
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
        /// Switches to the detailed view, then re-applies visibility, since setting the flag alone
        /// does not show or hide any controls.
        /// </summary>
        private void m_moreButton_Click(object sender, EventArgs e)
        {
            this.DetailedView = true;
            UpdateDetailedView();
        }

        /// <summary>
        /// Mirror of the More handler: clears the flag and hides the advanced controls again.
        /// </summary>
        private void m_lessButton_Click(object sender, EventArgs e)
        {
            this.DetailedView = false;
            UpdateDetailedView();
        }

        #region Construction/Destruction

        /// <summary>
        /// No argument constructor is required for all visual studio designers.
        /// </summary>
        public IocInstrumentGpibPropertiesView()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because the labels and text boxes it recolours are
            // created there.
            ConfigureColors();
        }

        /// <summary>
        /// General constructor for IocInstrumentGpibPropertiesView.  The IocElement
        /// model and ApplicationServices are required inputs
        /// </summary>
        public IocInstrumentGpibPropertiesView(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services)
        {

            InitializeComponent();
            ConfigureColors();
            // The cast throws InvalidCastException if the element is not an IocInstrumentGpib.
            m_IocInstrumentGpib = (IocInstrumentGpib)element ;
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is null until InitializeComponent runs, which is why it is checked before
            // disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region PropertiesView overrides

        /// <summary>
        /// Update the UI repesenentation of the model data.
        /// </summary>
        public override void UpdatePropertiesView()
        {
            base.UpdatePropertiesView();

            this.ViewDescription = ResMgr.GetString("InstrumentGpib_ViewDescription");
            string viewTitle = string.Empty ;
            if (m_IocInstrumentGpib.PrimaryAddress == -1)
            {
                // This is the work in progress case.
                viewTitle = ResMgr.GetString("InstrumentGpib_ViewTitle_New");
            }
            else
            {
                // The base helper fills this format string with the element's display name to
                // build the title.
                string FormatString = ResMgr.GetString("InstrumentGpib_ViewTitle");
                viewTitle = FormatPropertyViewTitleWithDisplayName(FormatString, m_IocInstrumentGpib);
            }
            this.ViewTitle = viewTitle;

            m_visaAddressControl.VisaAddress = m_IocInstrumentGpib.VisaAddress;
            if (m_IocInstrumentGpib.IdnAvailable)
            {
                m_instrumentIdentificationControl.IdnString = m_IocInstrumentGpib.IdnString;
            }
            else
            {
                m_instrumentIdentificationControl.IdnString = string.Empty;
            }

            m_primaryAddressTextBox.Text = m_IocInstrumentGpib.PrimaryAddress.ToString();
            // A negative secondary address still produces text here, for example "-1", but
            // UpdateDetailedViewOfSecondaryAddress hides that row.
            m_secondaryAddressTextBox.Text = m_IocInstrumentGpib.SecondaryAddress.ToString() ;
            m_siclAddressControl.SiclAddress = m_IocInstrumentGpib.SiclAddress;
            m_autoIdentifyControl.AutoIdentify = m_IocInstrumentGpib.AutoIdentifyEnabled;
            // Automatic address checking is on only when the element is not device-defined.
            m_addressCheckControl.AutoCheck = m_IocInstrumentGpib.DeviceDefined ? false : true;

            // Identification is marked unavailable when the element has no IDN string or
            // auto-identify is off, and available otherwise.
            m_instrumentIdentificationControl.IdnAvailable = m_IocInstrumentGpib.IdnAvailable && m_IocInstrumentGpib.AutoIdentifyEnabled;
        }

        /// <summary>
        /// Use this when updating the detailed view change.
        /// </summary>
        public override void UpdateDetailedView()
        {
            base.UpdateDetailedView();


            // Each advanced control follows the single DetailedView flag, so the More and Less
            // buttons fully determine their visibility.
            m_primaryAddressLabel.Visible = this.DetailedView;
            m_primaryAddressTextBox.Visible = this.DetailedView;
            // Secondary address visibility also depends on the element's value, so it is handled
            // separately from the plain flag-driven controls.
            UpdateDetailedViewOfSecondaryAddress() ;
            m_siclAddressControl.Visible = this.DetailedView;
            m_horizontalRuleControl2.Visible = this.DetailedView;
            m_autoIdentifyControl.Visible = this.DetailedView;
            m_addressCheckControl.Visible = this.DetailedView;
        }

        /// <summary>
        /// Launches the context-sensitive help.
        /// </summary>
        public override void ShowHelp()
        {
            ShowAceHelp("GPIB instrument properties");
        }

        #endregion
        #region Private methods

        /// <summary>
        /// This method configures the background colors of the UI objects
        /// </summary>
        private void ConfigureColors()
        {
            this.BackColor = base.BackColor;
            m_primaryAddressLabel.BackColor = base.BackColor;
            m_secondaryAddressLabel.BackColor = base.BackColor;
            m_primaryAddressTextBox.BackColor = base.BackColor;
            m_secondaryAddressTextBox.BackColor = base.BackColor;

        }

        /// <summary>
        /// A negative secondary address hides both the label and the box whatever DetailedView is.
        /// For example, -1 hides them, while 5 shows "5" only in the detailed view. The text is
        /// refreshed here, so it is also correct after the element changes.
        /// </summary>
        private void UpdateDetailedViewOfSecondaryAddress()
        {            
            if (m_IocInstrumentGpib.SecondaryAddress < 0)
            {
                m_secondaryAddressTextBox.Visible = false ;
                m_secondaryAddressLabel.Visible = false ;
                return ;
            }
            m_secondaryAddressTextBox.Text = m_IocInstrumentGpib.SecondaryAddress.ToString() ;
            m_secondaryAddressTextBox.Visible = this.DetailedView;
            m_secondaryAddressLabel.Visible = this.DetailedView;
        }
        #endregion
        /// <summary>
        /// Runs once the view is first shown. It makes the title and description visible, raises
        /// the inherited change button above the other controls, and applies the starting
        /// DetailedView state.
        /// </summary>
        private void IocInstrumentGpibPropertiesView_Load(object sender, EventArgs e)
        {
            this.ViewDescriptionVisible = true;
            this.ViewTitleVisible = true;
            BringChangeButtonToFront();
            UpdateDetailedView();
        }

        private void IocInstrumentGpibPropertiesView_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
            // Marking the event handled stops the help request from also being passed on to parent
            // controls.
            hlpevent.Handled = true;
        }

    }
}
