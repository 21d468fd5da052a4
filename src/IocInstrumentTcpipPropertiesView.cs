/*
 * Shows a TCPIP instrument element's properties in a Windows Forms view. UpdatePropertiesView
 * copies the element's VISA and SICL addresses and its auto-identify flag into child controls. It
 * builds a description that depends on whether the instrument is a LAN instrument and on its
 * protocol. It then shows identification either in the identification control or in a read-only
 * text box. The More and Less buttons switch DetailedView and hide or show the extra controls. The
 * web link button opens the instrument's web page by its LAN name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Agilent.TMFramework.Connectivity.LanServerDiscovery;
using Agilent.TMFramework.Connectivity.IoConfigurationModel;
using Agilent.TMFramework.Connectivity.ApplicationUtilities;

namespace Agilent.TMFramework.Connectivity
{
    public class IocInstrumentTcpipPropertiesView : IocInstrumentPropertiesView
    {   
        private System.ComponentModel.IContainer components;

        private HorizontalRuleControl m_horizontalRuleControl1;
        /// <summary>
        /// Set only by the three-argument constructor. With the parameterless constructor it stays
        /// null, yet UpdatePropertiesView and the web link handler read it.
        /// </summary>
        private IocInstrumentTcpip m_IocInstrumentTcpip;
        private InstrumentIdentificationControl m_instrumentIdentificationControl;
        private HorizontalRuleControl m_horizontalRuleControl2;
        private SiclAddressControl m_siclAddressControl;
        private AutoIdentifyControl m_autoIdentifyControl;

        private AddressCheckControl m_addressCheckControl;
        private Button m_moreButton;
        private Button m_lessButton;
        private PictureBox m_productPictureBox;
        private Button m_webLinkButton;

        private Label m_lblDescription;
        private TextBox m_tbDescription;
        private VisaAddressControl m_visaAddressControlInstr;
        private ToolTip m_toolTips;   

        #region Construction and Destruction
        /// <summary>
        /// Adds every child control to the inherited instrument properties tab and takes layout
        /// from resources. Layout is suspended for the tab, the driver tab and the view until the
        /// whole setup is done.
        /// </summary>
        private void InitializeComponent() 
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IocInstrumentTcpipPropertiesView));
            this.m_toolTips = new System.Windows.Forms.ToolTip(this.components);
            this.m_moreButton = new System.Windows.Forms.Button();
            this.m_lessButton = new System.Windows.Forms.Button();
            this.m_productPictureBox = new System.Windows.Forms.PictureBox();
            this.m_webLinkButton = new System.Windows.Forms.Button();
            this.m_horizontalRuleControl1 = new Agilent.TMFramework.Connectivity.HorizontalRuleControl();
            this.m_instrumentIdentificationControl = new Agilent.TMFramework.Connectivity.InstrumentIdentificationControl();
            this.m_horizontalRuleControl2 = new Agilent.TMFramework.Connectivity.HorizontalRuleControl();
            this.m_siclAddressControl = new Agilent.TMFramework.Connectivity.SiclAddressControl();
            this.m_autoIdentifyControl = new Agilent.TMFramework.Connectivity.AutoIdentifyControl();
            this.m_addressCheckControl = new Agilent.TMFramework.Connectivity.AddressCheckControl();
            this.m_lblDescription = new System.Windows.Forms.Label();
            this.m_tbDescription = new System.Windows.Forms.TextBox();
            this.m_visaAddressControlInstr = new Agilent.TMFramework.Connectivity.VisaAddressControl();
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
            this.m_instrumentPropertiesTab.Controls.Add(this.m_tbDescription);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_webLinkButton);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_horizontalRuleControl2);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_visaAddressControlInstr);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_productPictureBox);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_moreButton);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_lessButton);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_autoIdentifyControl);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_addressCheckControl);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_lblDescription);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_siclAddressControl);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_instrumentIdentificationControl);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_horizontalRuleControl1);
            resources.ApplyResources(this.m_instrumentPropertiesTab, "tabPage1");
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
            // m_webLinkButton
            // 
            resources.ApplyResources(this.m_webLinkButton, "m_webLinkButton");
            this.m_webLinkButton.Name = "m_webLinkButton";
            this.m_toolTips.SetToolTip(this.m_webLinkButton, resources.GetString("m_webLinkButton.ToolTip"));
            this.m_webLinkButton.Click += new System.EventHandler(this.m_webLinkButton_Click);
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
            // m_lblDescription
            // 
            resources.ApplyResources(this.m_lblDescription, "m_lblDescription");
            this.m_lblDescription.Name = "m_lblDescription";
            // 
            // m_tbDescription
            // 
            resources.ApplyResources(this.m_tbDescription, "m_tbDescription");
            this.m_tbDescription.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(215)))), ((int)(((byte)(253)))));
            this.m_tbDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_tbDescription.Name = "m_tbDescription";
            this.m_tbDescription.ReadOnly = true;
            // 
            // m_visaAddressControlInstr
            // 
            resources.ApplyResources(this.m_visaAddressControlInstr, "m_visaAddressControlInstr");
            this.m_visaAddressControlInstr.Label = "VISA address:";
            this.m_visaAddressControlInstr.Name = "m_visaAddressControlInstr";
            this.m_visaAddressControlInstr.VisaAddress = "";
            // 
            // IocInstrumentTcpipPropertiesView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "IocInstrumentTcpipPropertiesView";
            this.ViewDescription = "A LAN instrument";
            this.ViewTitle = "TCPIP Instrument Properties";
            this.Load += new System.EventHandler(this.IocInstrumentTcpipPropertiesView_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.IocInstrumentTcpipPropertiesView_HelpRequested);
            this.m_tabInstrDriver.ResumeLayout(false);
            this.m_instrumentPropertiesTab.ResumeLayout(false);
            this.m_instrumentPropertiesTab.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_productPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        
        /// <summary>
        /// Turns on detailed mode and immediately reapplies visibility, so the extra controls
        /// appear without waiting for a full refresh.
        /// </summary>
        void m_moreButton_Click(object sender, EventArgs e)
        {
            DetailedView = true;
            UpdateDetailedView();
        }

        void m_lessButton_Click(object sender, EventArgs e)
        {
            DetailedView = false;
            UpdateDetailedView();
        }

        /// <summary>
        /// Applies UpdateDetailedView once before first display, so the initial DetailedView value
        /// already decides which extra controls are visible.
        /// </summary>
        private void IocInstrumentTcpipPropertiesView_Load(object sender, System.EventArgs e)
        {
            ViewTitleVisible = true;
            ViewDescriptionVisible = true;
            BringChangeButtonToFront();
            UpdateDetailedView();
            string addressCheckToolTip = ResMgr.GetString("InstrumentTcpip_AddressCheck_Tooltip");
            m_addressCheckControl.SetTip(addressCheckToolTip);
        }

        private void IocInstrumentTcpipPropertiesView_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            ShowHelp();
            // Marking the event handled keeps the help request from also reaching parent controls.
            hlpevent.Handled = true;
        }

        private void m_webLinkButton_Click(object sender, System.EventArgs e)
        {
            // The web page is looked up by the element's LAN name, not by its VISA address.
            string lanName = m_IocInstrumentTcpip.LanName;
            IocContextController.ViewInstrumentWebPage(lanName);
        }

        public IocInstrumentTcpipPropertiesView()
        {
            InitializeComponent();
            ConfigureColors();
        }

        public IocInstrumentTcpipPropertiesView(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services)
        {
            InitializeComponent();
            // Runs after InitializeComponent, so the child controls already exist when the
            // inherited settings are initialised.
            SettingsConstants.InitializeSettings(m_settings); 
            ConfigureColors();
            
            // Throws InvalidCastException if the element is not an IocInstrumentTcpip.
            m_IocInstrumentTcpip = (IocInstrumentTcpip)element;
            // This initial description is replaced when UpdatePropertiesView runs.
            ViewDescription = ResMgr.GetString("InstrumentTcpip_ViewDescription");
            ViewDescriptionVisible = true;
        }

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

        #endregion

        #region Metods
       
        public override void UpdatePropertiesView()
        {
            base.UpdatePropertiesView();

            // Title
            string title = ResMgr.GetString("InstrumentTcpip_ViewTitle");
            title = FormatPropertyViewTitleWithDisplayName(title, m_IocInstrumentTcpip);
            ViewTitle = title;

            m_visaAddressControlInstr.VisaAddress = m_IocInstrumentTcpip.VisaAddress;
            m_visaAddressControlInstr.Visible = true;

            m_siclAddressControl.SiclAddress = m_IocInstrumentTcpip.SiclAddress;
            m_autoIdentifyControl.AutoIdentify = m_IocInstrumentTcpip.AutoIdentifyEnabled;
            // Address checking is set on at every refresh, whatever the element holds.
            m_addressCheckControl.AutoCheck = true;

            bool isLanInstr = IocInstrumentTcpip.IsLanInstr(m_IocInstrumentTcpip);
            string description = String.Empty;
            // LAN instruments get the base description, an optional protocol line and an enabled
            // web button; any other instrument gets the remote description and a disabled web
            // button.
            if(isLanInstr)
            {
                description = ResMgr.GetString("InstrumentTcpip_ViewDescription");
                string protocolDescription = String.Empty;
                if (m_IocInstrumentTcpip.IsHislip)
                {
                    protocolDescription = ResMgr.GetString("InstrumentTcpip_HislipProtocolDescription");
                }
                else if (m_IocInstrumentTcpip.IsSocket)
                {
                    protocolDescription = ResMgr.GetString("InstrumentTcpip_SocketProtocolDescription");
                }
                // For a HiSLIP instrument the result is the base description, a newline, then the
                // HiSLIP text. If the instrument is neither HiSLIP nor socket, only the base
                // description is shown.
                if (protocolDescription.Length > 0)
                {
                    description = description + "\n" +  protocolDescription;
                }
                m_webLinkButton.Enabled = true;
            }
            else
            {
                description = ResMgr.GetString("InstrumentTcpip_ViewDescriptionRemote");
                m_webLinkButton.Enabled = false;
            }
            ViewDescription = description;

            // Picks what the identification area shows. If auto-identify is on but the method is
            // neither web nor IDN, neither helper is called, so the previous identification
            // display stays as it was.
            if (m_IocInstrumentTcpip.AutoIdentifyEnabled)
            {
                if (m_IocInstrumentTcpip.IdentificationMethodIsWeb)
                {
                    m_autoIdentifyControl.WebInfo = true;
                    if (m_IocInstrumentTcpip.IdnAvailable)
                    {
                        ShowFullIdn(m_IocInstrumentTcpip.IdnString);
                    }
                    else
                    {
                        if (m_IocInstrumentTcpip.IdnAlternateAvailable)
                        {
                            string[] idnAlternateFields = m_IocInstrumentTcpip.IdnAlternate.Split(',');
                            // An alternate string with exactly three commas, such as "A,B,C,D",
                            // splits into 4 fields and goes to the structured IDN display. Any
                            // other field count is shown as free text.
                            if (idnAlternateFields.Length == 4)
                            {
                                ShowFullIdn(m_IocInstrumentTcpip.IdnAlternate);
                            }
                            else
                            {
                                ShowAltIdn(m_IocInstrumentTcpip.IdnAlternate);
                            }
                        }
                        else
                        {
                            // With no IDN and no alternate data, the text panel is shown empty
                            // rather than hidden.
                            ShowAltIdn(String.Empty);
                        }
                    }
                }
                else if (m_IocInstrumentTcpip.IdentificationMethodIsIdn)
                {
                    m_autoIdentifyControl.WebInfo = false;
                    if (m_IocInstrumentTcpip.IdnAvailable)
                    {
                        ShowFullIdn(m_IocInstrumentTcpip.IdnString);
                    }
                    else
                    {
                        // With the IDN method, the structured control is shown even when no IDN
                        // exists, just with an empty string.
                        ShowFullIdn(String.Empty);
                    }
                }
            }
            else
            {
                // When auto-identify is disabled, a resource message is shown in the text panel
                // instead of identification fields.
                string idnAlt = ResMgr.GetString("InstrumentTcpio_NoIdentificationInformation");
                ShowAltIdn(idnAlt); 
            }
        }

        /// <summary>
        /// The SICL address, second rule, auto-identify and address-check controls all follow
        /// DetailedView, after the base class has applied its own detail rules.
        /// </summary>
        public override void UpdateDetailedView()
        {
            base.UpdateDetailedView();
            m_siclAddressControl.Visible = DetailedView;
            m_horizontalRuleControl2.Visible = DetailedView;
            m_autoIdentifyControl.Visible = DetailedView;
            m_addressCheckControl.Visible = DetailedView;
        }

        public override void ShowHelp()
        {
            ShowAceHelp("TCP/IP instrument properties");
        }

        private void ConfigureColors()
        {
            // Copies the base class BackColor into this view; ShowAltIdn later reuses
            // this.BackColor for the label and text box.
            this.BackColor = base.BackColor;
        }

        /// <summary>
        /// ShowFullIdn and ShowAltIdn are opposites: each shows one identification panel and hides
        /// the other.
        /// </summary>
        void ShowFullIdn( string idn )
        {
            m_instrumentIdentificationControl.IdnString = idn;
            m_instrumentIdentificationControl.Visible = true;
            m_lblDescription.Visible = false;
            m_tbDescription.Visible = false;
        }

        void ShowAltIdn( string idn )
        {
            m_instrumentIdentificationControl.Visible = false;
            // Clears the IDN so the hidden control does not keep an earlier instrument's string.
            m_instrumentIdentificationControl.IdnString = String.Empty;
            m_lblDescription.Visible = true;
            m_lblDescription.BackColor = this.BackColor;
            m_tbDescription.Text = idn;
            m_tbDescription.BackColor = this.BackColor;
            m_tbDescription.Visible = true;
        }
        #endregion


    }
}
