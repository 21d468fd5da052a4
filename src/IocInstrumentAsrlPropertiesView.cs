/*
 * Shows and refreshes the properties of a serial (ASRL) instrument element inside the inherited
 * properties tab. The constructors build the controls and match the background colour. The
 * three-argument constructor keeps the element as an IocInstrumentAsrl, and UpdatePropertiesView
 * reads from it to fill the title, description, addresses, identification and flags. The More and
 * Less buttons, and the Load handler, set or reuse DetailedView and then call UpdateDetailedView,
 * which shows or hides the advanced controls. Help key requests are routed to ShowHelp and marked
 * handled.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Agilent.TMFramework.Connectivity.Client.Utility;
using System.Resources;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// ASRL instrument properties view class.
    /// </summary>
    public class IocInstrumentAsrlPropertiesView : IocInstrumentPropertiesView
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip m_toolTips;
        private InstrumentIdentificationControl m_instrumentIdentificationControl;
        private AutoIdentifyControl m_autoIdentifyControl;
        private HorizontalRuleControl horizontalRuleControl1;
        private SiclAddressControl m_siclAddressControl;
        private VisaAddressControl m_visaAddressControl;
        private System.Windows.Forms.Button m_moreButton;
        private System.Windows.Forms.Button m_lessButton;
        private HorizontalRuleControl m_horizontalRuleControl2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private AddressCheckControl m_addressCheckControl;
        /// <summary>
        /// Set only by the three-argument constructor, so UpdatePropertiesView needs an instance
        /// built that way.
        /// </summary>
        private IocInstrumentAsrl m_IocInstrumentAsrl;

        /// <summary>
        /// Creates the child controls and adds them to the inherited m_instrumentPropertiesTab. It
        /// applies localized layout from resources and wires the button, Load and HelpRequested
        /// handlers, with layout suspended until every control is configured.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IocInstrumentAsrlPropertiesView));
            this.m_toolTips = new System.Windows.Forms.ToolTip(this.components);
            this.m_moreButton = new System.Windows.Forms.Button();
            this.m_lessButton = new System.Windows.Forms.Button();
            this.m_addressCheckControl = new Agilent.TMFramework.Connectivity.AddressCheckControl();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.m_instrumentIdentificationControl = new Agilent.TMFramework.Connectivity.InstrumentIdentificationControl();
            this.m_autoIdentifyControl = new Agilent.TMFramework.Connectivity.AutoIdentifyControl();
            this.horizontalRuleControl1 = new Agilent.TMFramework.Connectivity.HorizontalRuleControl();
            this.m_horizontalRuleControl2 = new Agilent.TMFramework.Connectivity.HorizontalRuleControl();
            this.m_siclAddressControl = new Agilent.TMFramework.Connectivity.SiclAddressControl();
            this.m_visaAddressControl = new Agilent.TMFramework.Connectivity.VisaAddressControl();
            this.m_tabInstrDriver.SuspendLayout();
            this.m_instrumentPropertiesTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // m_tabInstrDriver
            // 
            resources.ApplyResources(this.m_tabInstrDriver, "m_tabInstrDriver");
            // 
            // m_instrumentPropertiesTab
            // 
            this.m_instrumentPropertiesTab.Controls.Add(this.m_lessButton);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_moreButton);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_addressCheckControl);
            this.m_instrumentPropertiesTab.Controls.Add(this.pictureBox1);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_visaAddressControl);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_autoIdentifyControl);
            this.m_instrumentPropertiesTab.Controls.Add(this.horizontalRuleControl1);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_horizontalRuleControl2);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_instrumentIdentificationControl);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_siclAddressControl);
            resources.ApplyResources(this.m_instrumentPropertiesTab, "m_instrumentPropertiesTab");
            // 
            // m_installedDriversTab
            // 
            resources.ApplyResources(this.m_installedDriversTab, "m_installedDriversTab");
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
            // m_addressCheckControl
            // 
            this.m_addressCheckControl.AutoCheck = true;
            resources.ApplyResources(this.m_addressCheckControl, "m_addressCheckControl");
            this.m_addressCheckControl.Name = "m_addressCheckControl";
            this.m_addressCheckControl.TabStop = false;
            this.m_toolTips.SetToolTip(this.m_addressCheckControl, resources.GetString("m_addressCheckControl.ToolTip"));
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.m_toolTips.SetToolTip(this.pictureBox1, resources.GetString("pictureBox1.ToolTip"));
            // 
            // m_instrumentIdentificationControl
            // 
            this.m_instrumentIdentificationControl.AlternativeIdentification = global::Agilent.TMFramework.Connectivity.Res.InterfaceVxi_AutoDiscoverTooltip;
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
            // IocInstrumentAsrlPropertiesView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "IocInstrumentAsrlPropertiesView";
            this.ViewTitle = "ASRL Properties";
            this.Load += new System.EventHandler(this.IocInstrumentAsrlPropertiesView_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.IocInstrumentAsrlPropertiesView_HelpRequested);
            this.m_tabInstrDriver.ResumeLayout(false);
            this.m_instrumentPropertiesTab.ResumeLayout(false);
            this.m_instrumentPropertiesTab.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void m_moreButton_Click(object sender, EventArgs e)
        {
            // DetailedView must be set before UpdateDetailedView, because that method reads it to
            // decide which controls to show.
            this.DetailedView = true;
            UpdateDetailedView();
        }

        private void m_lessButton_Click(object sender, EventArgs e)
        {
            this.DetailedView = false;
            UpdateDetailedView();
        }

        /// <summary>IocInstrumentAsrlPropertiesView Load Event Handler.</summary>
        /// <param name="sender">Object that raised the event.</param>
        /// <param name="e">EventArgs.</param>
        private void IocInstrumentAsrlPropertiesView_Load(object sender, EventArgs e)
        {
            this.ViewTitleVisible = true;
            this.ViewDescriptionVisible = true;
            BringChangeButtonToFront();
            // Applies the current DetailedView value once at first display, so the advanced
            // controls start hidden or shown to match it.
            UpdateDetailedView();
        }

        /// <summary>IocInstrumentAsrlPropertiesView HelpRequested Event Handler.</summary>
        /// <param name="sender">Object that raised the event.</param>
        /// <param name="hlpevent">HelpEventArgs.</param>
        private void IocInstrumentAsrlPropertiesView_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
            // Marking the event handled stops it from being passed on to parent controls after
            // this view's help is shown.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Constructs an IocInstrumentAsrlPropertiesView instance.
        /// </summary>
        public IocInstrumentAsrlPropertiesView()
        {
            InitializeComponent();
            ConfigureColors();
        }

        /// <summary>
        /// Constructs an IocInstrumentAsrlPropertiesView instance.
        /// </summary>
        /// <param name="element">IOC element being configured.</param>
        /// <param name="model">Container IOC model.</param>
        /// <param name="services">Application services.</param>
        public IocInstrumentAsrlPropertiesView(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services)
        {
            InitializeComponent();
            ConfigureColors();
            // The cast throws InvalidCastException if the element is not an IocInstrumentAsrl.
            m_IocInstrumentAsrl = (IocInstrumentAsrl)element;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
        /// Updates the IocInstrumentAsrlPropertiesView to reflect the current IOC model.
        /// </summary>
        public override void UpdatePropertiesView()
        {
            base.UpdatePropertiesView();

            // Update the view title bar
            string viewTitle = string.Empty;
            string viewTitleFormat = ResMgr.GetString("InstrumentAsrl_ViewTitle");
            // The title format string from resources is filled in with the element's display name
            // by the inherited helper.
            viewTitle = FormatPropertyViewTitleWithDisplayName(viewTitleFormat,m_IocInstrumentAsrl);
            this.ViewTitle = viewTitle;
            this.ViewDescription = ResMgr.GetString("InstrumentAsrl_ViewDescription");

            m_visaAddressControl.VisaAddress = m_IocInstrumentAsrl.VisaAddress;

            if (m_IocInstrumentAsrl.IdnAvailable == true)
            {
                m_instrumentIdentificationControl.IdnString = m_IocInstrumentAsrl.IdnString;
            }
            else
            {
                m_instrumentIdentificationControl.IdnString = string.Empty;
            }

            // The control's IdnAvailable is cleared when the instrument has no IDN or auto-identify
            // is off, and set otherwise.
            m_instrumentIdentificationControl.IdnAvailable = m_IocInstrumentAsrl.IdnAvailable && m_IocInstrumentAsrl.AutoIdentifyEnabled;

            m_siclAddressControl.SiclAddress = m_IocInstrumentAsrl.SiclAddress;
            m_autoIdentifyControl.AutoIdentify = m_IocInstrumentAsrl.AutoIdentifyEnabled;
            // The check box is ticked when the device is not defined, and cleared when it is.
            m_addressCheckControl.AutoCheck = !m_IocInstrumentAsrl.DeviceDefined;
            // Hands the designer-assigned tooltip text to the address check control so that it can
            // show it itself.
            m_addressCheckControl.SetTip(m_toolTips.GetToolTip(m_addressCheckControl));
        }

        /// <summary>
        /// Updates the detailed view.
        /// </summary>
        public override void UpdateDetailedView()
        {
            base.UpdateDetailedView();
            // These four controls appear only in detailed view. The identification and VISA
            // address controls stay visible either way.
            m_siclAddressControl.Visible = DetailedView;
            m_horizontalRuleControl2.Visible = DetailedView;
            m_autoIdentifyControl.Visible = DetailedView;
            m_addressCheckControl.Visible = DetailedView;
        }

        /// <summary>
        /// Shows the help for this view.
        /// </summary>
        public override void ShowHelp()
        {
            string helpLink = "serial instrument properties";
            ShowAceHelp(helpLink);
        }

        #region Private
        #region Create_helper_methods
        private void ConfigureColors()
        {
            // Configure several controls whose background colors need to match form background color in IOC.
            this.BackColor = base.BackColor;
        }
        #endregion
        #endregion
    }
}
