/*
 * Shows the properties of an RSIB instrument in a WinForms view, built on the shared instrument
 * properties view. The constructor casts the given element to the instrument model.
 * UpdatePropertiesView copies model values into the child controls. UpdateDetailedView shows or
 * hides the detail controls from the inherited DetailedView flag, which the More and Less buttons
 * set and which Load applies once when the view first appears.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity
{
    public class IocInstrumentRsibPropertiesView : IocInstrumentPropertiesView
    {
        #region Private members

        /// <summary>
        /// Owns the tooltip component, so disposing this container in Dispose also releases the
        /// tooltip.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label m_hostNameLabel;
        private System.Windows.Forms.Label m_ipAddressLabel;
        private System.Windows.Forms.TextBox m_hostNameTextBox;
        private VisaAddressControl m_visaAddressControl;
        private HorizontalRuleControl m_horizontalRuleControl1;
        private InstrumentIdentificationControl m_instrumentIdentificationControl;
        private HorizontalRuleControl m_horizontalRuleControl2;
        private SiclAddressControl m_siclAddressControl;
        private AutoIdentifyControl m_autoIdentifyControl;
        private AddressCheckControl m_addressCheckControl;
        private System.Windows.Forms.Button m_moreButton;
        private System.Windows.Forms.Button m_lessButton;        
        private System.Windows.Forms.PictureBox m_productPictureBox;
        private System.Windows.Forms.ToolTip m_toolTips;

        // Model.
        private IocInstrumentRsib m_IocInstrumentRsib;

        #endregion // Private members

        #region Constructors

        /// <summary>
        /// Runs InitializeComponent before ConfigureColors because ConfigureColors reads
        /// m_hostNameTextBox, which is still null until InitializeComponent creates it.
        /// </summary>
        public IocInstrumentRsibPropertiesView()
        {
            // Called by Visual Studio form designer. Not used.
            InitializeComponent();
            ConfigureColors();
        }

        /// <summary>
        /// The element must be an IocInstrumentRsib, or the cast below throws InvalidCastException.
        /// The same order as the designer constructor is kept for the same reason.
        /// </summary>
        public IocInstrumentRsibPropertiesView(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services)
        {
            InitializeComponent();
            SettingsConstants.InitializeSettings(m_settings);
            ConfigureColors();

            // Set references to model items
            m_IocInstrumentRsib = (IocInstrumentRsib)element;

            // set the description text box
            ViewDescription = ResMgr.GetString("InstrumentRsib_ViewDescription");
            ViewDescriptionVisible = true;
        }

        #endregion // Constructors

        #region Windows Form Designer generated code

        ///<summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        ///</summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IocInstrumentRsibPropertiesView));
            this.m_hostNameLabel = new System.Windows.Forms.Label();
            this.m_ipAddressLabel = new System.Windows.Forms.Label();
            this.m_hostNameTextBox = new System.Windows.Forms.TextBox();
            this.m_toolTips = new System.Windows.Forms.ToolTip(this.components);
            this.m_moreButton = new System.Windows.Forms.Button();
            this.m_lessButton = new System.Windows.Forms.Button();
            this.m_productPictureBox = new System.Windows.Forms.PictureBox();
            this.m_visaAddressControl = new VisaAddressControl();
            this.m_horizontalRuleControl1 = new HorizontalRuleControl();
            this.m_instrumentIdentificationControl = new InstrumentIdentificationControl();
            this.m_horizontalRuleControl2 = new HorizontalRuleControl();
            this.m_siclAddressControl = new SiclAddressControl();
            this.m_autoIdentifyControl = new AutoIdentifyControl();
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
            this.m_instrumentPropertiesTab.Controls.Add(this.m_productPictureBox);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_autoIdentifyControl);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_horizontalRuleControl2);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_siclAddressControl);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_visaAddressControl);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_addressCheckControl);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_hostNameTextBox);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_hostNameLabel);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_ipAddressLabel);
            resources.ApplyResources(this.m_instrumentPropertiesTab, "m_instrumentPropertiesTab");
            // 
            // m_installedDriversTab
            // 
            resources.ApplyResources(this.m_installedDriversTab, "m_installedDriversTab");
            // 
            // m_hostNameLabel
            // 
            resources.ApplyResources(this.m_hostNameLabel, "m_hostNameLabel");
            this.m_hostNameLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_hostNameLabel.Name = "m_hostNameLabel";
            this.m_toolTips.SetToolTip(this.m_hostNameLabel, resources.GetString("m_hostNameLabel.ToolTip"));
            // 
            // m_ipAddressLabel
            // 
            resources.ApplyResources(this.m_ipAddressLabel, "m_ipAddressLabel");
            this.m_ipAddressLabel.Name = "m_ipAddressLabel";
            this.m_toolTips.SetToolTip(this.m_ipAddressLabel, resources.GetString("m_ipAddressLabel.ToolTip"));
            // 
            // m_hostNameTextBox
            // 
            resources.ApplyResources(this.m_hostNameTextBox, "m_hostNameTextBox");
            this.m_hostNameTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_hostNameTextBox.Name = "m_hostNameTextBox";
            this.m_hostNameTextBox.ReadOnly = true;
            this.m_hostNameTextBox.TabStop = false;
            this.m_toolTips.SetToolTip(this.m_hostNameTextBox, resources.GetString("m_hostNameTextBox.ToolTip"));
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
            this.m_instrumentIdentificationControl.AlternativeIdentification = Res.InterfaceVxi_AutoDiscoverTooltip;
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
            // m_siclAddressControl
            // 
            resources.ApplyResources(this.m_siclAddressControl, "m_siclAddressControl");
            this.m_siclAddressControl.Name = "m_siclAddressControl";
            this.m_siclAddressControl.SiclAddress = "";
            this.m_siclAddressControl.SiclLabel = "SICL address:";
            this.m_siclAddressControl.TabStop = false;
            // 
            // m_autoIdentifyControl
            // 
            this.m_autoIdentifyControl.AutoIdentify = true;
            resources.ApplyResources(this.m_autoIdentifyControl, "m_autoIdentifyControl");
            this.m_autoIdentifyControl.Name = "m_autoIdentifyControl";
            this.m_autoIdentifyControl.TabStop = false;
            this.m_autoIdentifyControl.WebInfo = false;
            // 
            // m_addressCheckControl
            // 
            this.m_addressCheckControl.AutoCheck = true;
            resources.ApplyResources(this.m_addressCheckControl, "m_addressCheckControl");
            this.m_addressCheckControl.Name = "m_addressCheckControl";
            this.m_addressCheckControl.TabStop = false;
            // 
            // IocInstrumentRsibPropertiesView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_instrumentIdentificationControl);
            this.Controls.Add(this.m_moreButton);
            this.Controls.Add(this.m_lessButton);
            this.Controls.Add(this.m_horizontalRuleControl1);
            this.Name = "IocInstrumentRsibPropertiesView";
            this.ViewDescription = "A Tcpip instrument";
            this.ViewTitle = "RSIB Instrument Properties";
            this.Load += new System.EventHandler(this.IocInstrumentRsibPropertiesView_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.IocInstrumentRsibPropertiesView_HelpRequested);
            this.Controls.SetChildIndex(this.m_horizontalRuleControl1, 0);
            this.Controls.SetChildIndex(this.m_lessButton, 0);
            this.Controls.SetChildIndex(this.m_moreButton, 0);
            this.Controls.SetChildIndex(this.m_tabInstrDriver, 0);
            this.Controls.SetChildIndex(this.m_instrumentIdentificationControl, 0);
            this.m_tabInstrDriver.ResumeLayout(false);
            this.m_instrumentPropertiesTab.ResumeLayout(false);
            this.m_instrumentPropertiesTab.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_productPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Eventhandling

        /// <summary>
        /// Both buttons only flip the flag and then reapply visibility, so UpdateDetailedView is
        /// the only place that decides which controls show.
        /// </summary>
        private void m_moreButton_Click(object sender, EventArgs e)
        {
            this.DetailedView = true;
            UpdateDetailedView();
        }

        private void m_lessButton_Click(object sender, EventArgs e)
        {
            this.DetailedView = false;
            UpdateDetailedView();
        }

        /// <summary>
        /// m_ipAddressLabel is hidden first, but UpdateDetailedView then sets it to DetailedView,
        /// so its final state follows the flag.
        /// </summary>
        private void IocInstrumentRsibPropertiesView_Load(object sender, EventArgs e)
        {
            this.ViewTitleVisible = true;
            m_ipAddressLabel.Visible = false;
            BringChangeButtonToFront();
            UpdateDetailedView();
        }

        /// <summary>
        /// Marking the event handled stops WinForms from passing the help request up to parent
        /// controls.
        /// </summary>
        private void IocInstrumentRsibPropertiesView_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
            hlpevent.Handled = true;
        }

        #endregion

        #region Public Members

        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, not when called from a
            // finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Calls the base first, then overwrites the title and controls from the model, so calling
        /// it again after a model change refreshes the whole view.
        /// </summary>
        public override void UpdatePropertiesView()
        {
            base.UpdatePropertiesView();

            string viewTitle = ResMgr.GetString("InstrumentRsib_ViewTitle");
            viewTitle = FormatPropertyViewTitleWithDisplayName(viewTitle, m_IocInstrumentRsib);
            this.ViewTitle = viewTitle;

            m_visaAddressControl.VisaAddress = m_IocInstrumentRsib.VisaAddress;

            // Clears the IDN text when none is available, so text from an earlier refresh does not
            // linger.
            if (m_IocInstrumentRsib.IdnAvailable)
            {
                m_instrumentIdentificationControl.IdnString = m_IocInstrumentRsib.IdnString;
            }
            else
            {
                m_instrumentIdentificationControl.IdnString = String.Empty;
            }
            m_instrumentIdentificationControl.IdnAvailable = m_IocInstrumentRsib.IdnAvailable;

            m_siclAddressControl.SiclAddress = m_IocInstrumentRsib.SiclAddress;
            m_autoIdentifyControl.AutoIdentify = m_IocInstrumentRsib.AutoIdentifyEnabled;
            // AutoCheck is the inverse of DeviceDefined: a defined device gives AutoCheck false,
            // and an undefined one gives true.
            m_addressCheckControl.AutoCheck = !m_IocInstrumentRsib.DeviceDefined; ;
            m_hostNameTextBox.Text = m_IocInstrumentRsib.HostName;
        }

        /// <summary>
        /// Toggles seven controls together after the base update; the IP and host name fields
        /// appear only in detailed mode.
        /// </summary>
        public override void UpdateDetailedView()
        {
            base.UpdateDetailedView();

            m_siclAddressControl.Visible = DetailedView;
            m_horizontalRuleControl2.Visible = DetailedView;
            m_autoIdentifyControl.Visible = DetailedView;
            m_addressCheckControl.Visible = DetailedView;

            m_ipAddressLabel.Visible = DetailedView;
            m_hostNameLabel.Visible = DetailedView;
            m_hostNameTextBox.Visible = DetailedView;
        }

        public override void ShowHelp()
        {
            string helpTitle = "RSIB instrument properties";
            ShowAceHelp(helpTitle);
        }

        #endregion // Public Members

        #region Private methods

        /// <summary>
        /// Gives the view and the borderless, read-only host name box the base background color, so
        /// the box reads like a label.
        /// </summary>
        private void ConfigureColors()
        {
            this.BackColor = base.BackColor;
            this.m_hostNameTextBox.BackColor = base.BackColor;
        }

        #endregion // Private methods
    }
}
