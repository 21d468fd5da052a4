using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Content pane property view for Vxi instrument IO property.
    /// </summary>
    public partial class IocInstrumentVxiPropertiesView
    {
        // Required designer variable.
        private System.ComponentModel.IContainer components = null;
        private HorizontalRuleControl horizontalRuleControl1;
        private VisaAddressControl m_visaAddressControl;
        private InstrumentIdentificationControl m_instrumentIdentificationControl;
        private SiclAddressControl m_siclAddressControl;
        private AutoIdentifyControl m_autoIdentifyControl;
        private LogicalAddressControl1 m_logicalAddressControl;
        private Button m_moreButton;
        private Button m_lessButton;
        private HorizontalRuleControl horizontalRuleControl3;
        private HorizontalRuleControl horizontalRuleControl2;
        private Label m_resourceInfoLabel;
        private Label m_manufactureLabel;
        private Label m_slotNumberLabel;
        private Label m_cageNumberLabel;
        private Label m_modelLabel;
        private TextBox m_manufacturerTextBox;
        private TextBox m_slotNumberTextBox;
        private TextBox m_modelTextBox;
        private TextBox m_cageNumberTextBox;
        private PictureBox m_pictureBox;

        private ToolTip m_toolTips;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                         new System.ComponentModel.ComponentResourceManager(
                                                typeof(IocInstrumentVxiPropertiesView));
            this.m_toolTips = new System.Windows.Forms.ToolTip(this.components);
            this.m_moreButton = new System.Windows.Forms.Button();
            this.m_lessButton = new System.Windows.Forms.Button();
            this.m_pictureBox = new System.Windows.Forms.PictureBox();
            this.m_visaAddressControl = new VisaAddressControl();
            this.horizontalRuleControl1 = new HorizontalRuleControl();
            this.m_instrumentIdentificationControl = new InstrumentIdentificationControl();
            this.horizontalRuleControl3 = new HorizontalRuleControl();
            this.m_siclAddressControl = new SiclAddressControl();
            this.m_autoIdentifyControl = new AutoIdentifyControl();
            this.m_logicalAddressControl = new LogicalAddressControl1();
            this.horizontalRuleControl2 = new HorizontalRuleControl();
            this.m_resourceInfoLabel = new System.Windows.Forms.Label();
            this.m_manufactureLabel = new System.Windows.Forms.Label();
            this.m_slotNumberLabel = new System.Windows.Forms.Label();
            this.m_cageNumberLabel = new System.Windows.Forms.Label();
            this.m_modelLabel = new System.Windows.Forms.Label();
            this.m_manufacturerTextBox = new System.Windows.Forms.TextBox();
            this.m_slotNumberTextBox = new System.Windows.Forms.TextBox();
            this.m_modelTextBox = new System.Windows.Forms.TextBox();
            this.m_cageNumberTextBox = new System.Windows.Forms.TextBox();
            this.m_tabInstrDriver.SuspendLayout();
            this.m_instrumentPropertiesTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // m_tabInstrDriver
            // 
            resources.ApplyResources(this.m_tabInstrDriver, "m_tabInstrDriver");
            this.m_instrumentPropertiesTab.Controls.Add(this.m_lessButton);
            this.m_instrumentPropertiesTab.Controls.Add(this.horizontalRuleControl2);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_slotNumberTextBox);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_pictureBox);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_manufacturerTextBox);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_autoIdentifyControl);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_cageNumberTextBox);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_logicalAddressControl);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_modelTextBox);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_cageNumberLabel);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_siclAddressControl);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_modelLabel);
            this.m_instrumentPropertiesTab.Controls.Add(this.horizontalRuleControl3);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_slotNumberLabel);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_instrumentIdentificationControl);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_manufactureLabel);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_resourceInfoLabel);
            this.m_instrumentPropertiesTab.Controls.Add(this.m_visaAddressControl);
            this.m_instrumentPropertiesTab.Controls.Add(this.horizontalRuleControl1);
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
            // m_pictureBox
            // 
            resources.ApplyResources(this.m_pictureBox, "m_pictureBox");
            this.m_pictureBox.Name = "m_pictureBox";
            this.m_pictureBox.TabStop = false;
            this.m_toolTips.SetToolTip(this.m_pictureBox, resources.GetString("m_pictureBox.ToolTip"));
            // 
            // m_visaAddressControl
            // 
            resources.ApplyResources(this.m_visaAddressControl, "m_visaAddressControl");
            this.m_visaAddressControl.Label = "VISA address:";
            this.m_visaAddressControl.Name = "m_visaAddressControl";
            this.m_visaAddressControl.TabStop = false;
            this.m_visaAddressControl.VisaAddress = "";
            // 
            //  horizontalRuleControl1
            // 
            resources.ApplyResources(this.horizontalRuleControl1, "horizontalRuleControl1");
            this.horizontalRuleControl1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(215)))), ((int)(((byte)(253)))));
            this.horizontalRuleControl1.Name = "horizontalRuleControl1";
            this.horizontalRuleControl1.TabStop = false;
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
            // horizontalRuleControl3
            // 
            resources.ApplyResources(this.horizontalRuleControl3, "horizontalRuleControl3");
            this.horizontalRuleControl3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(215)))), ((int)(((byte)(253)))));
            this.horizontalRuleControl3.Name = "horizontalRuleControl3";
            this.horizontalRuleControl3.TabStop = false;
            // 
            //  m_siclAddressControl
            // 
            resources.ApplyResources(this.m_siclAddressControl, "m_siclAddressControl");
            this.m_siclAddressControl.Name = "m_siclAddressControl";
            this.m_siclAddressControl.SiclAddress = "";
            this.m_siclAddressControl.SiclLabel = "SICL address:";
            this.m_siclAddressControl.TabStop = false;
            // 
            //  m_autoIdentifyControl
            // 
            this.m_autoIdentifyControl.AutoIdentify = true;
            resources.ApplyResources(this.m_autoIdentifyControl, "m_autoIdentifyControl");
            this.m_autoIdentifyControl.Name = "m_autoIdentifyControl";
            this.m_autoIdentifyControl.TabStop = false;
            this.m_autoIdentifyControl.WebInfo = false;
            // 
            //  m_logicalAddressControl
            // 
            resources.ApplyResources(this.m_logicalAddressControl, "m_logicalAddressControl");
            this.m_logicalAddressControl.Name = "m_logicalAddressControl";
            this.m_logicalAddressControl.TabStop = false;
            // 
            //  horizontalRuleControl2
            // 
            resources.ApplyResources(this.horizontalRuleControl2, "horizontalRuleControl2");
            this.horizontalRuleControl2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(215)))), ((int)(((byte)(253)))));
            this.horizontalRuleControl2.Name = "horizontalRuleControl2";
            this.horizontalRuleControl2.TabStop = false;
            // 
            // m_resourceInfoLabel
            // 
            resources.ApplyResources(this.m_resourceInfoLabel, "m_resourceInfoLabel");
            this.m_resourceInfoLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_resourceInfoLabel.Name = "m_resourceInfoLabel";
            // 
            // m_manufactureLabel
            // 
            resources.ApplyResources(this.m_manufactureLabel, "m_manufactureLabel");
            this.m_manufactureLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_manufactureLabel.Name = "m_manufactureLabel";
            // 
            // m_slotNumberLabel
            // 
            resources.ApplyResources(this.m_slotNumberLabel, "m_slotNumberLabel");
            this.m_slotNumberLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_slotNumberLabel.Name = "m_slotNumberLabel";
            // 
            // m_cageNumberLabel
            // 
            resources.ApplyResources(this.m_cageNumberLabel, "m_cageNumberLabel");
            this.m_cageNumberLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_cageNumberLabel.Name = "m_cageNumberLabel";
            // 
            // m_modelLabel
            // 
            resources.ApplyResources(this.m_modelLabel, "m_modelLabel");
            this.m_modelLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_modelLabel.Name = "m_modelLabel";
            // 
            // m_manufacturerTextBox
            // 
            resources.ApplyResources(this.m_manufacturerTextBox, "m_manufacturerTextBox");
            this.m_manufacturerTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_manufacturerTextBox.Name = "m_manufacturerTextBox";
            this.m_manufacturerTextBox.ReadOnly = true;
            this.m_manufacturerTextBox.TabStop = false;
            // 
            // m_slotNumberTextBox
            // 
            resources.ApplyResources(this.m_slotNumberTextBox, "m_slotNumberTextBox");
            this.m_slotNumberTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_slotNumberTextBox.Name = "m_slotNumberTextBox";
            this.m_slotNumberTextBox.ReadOnly = true;
            this.m_slotNumberTextBox.TabStop = false;
            // 
            // m_modelTextBox
            // 
            resources.ApplyResources(this.m_modelTextBox, "m_modelTextBox");
            this.m_modelTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_modelTextBox.Name = "m_modelTextBox";
            this.m_modelTextBox.ReadOnly = true;
            this.m_modelTextBox.TabStop = false;
            // 
            // m_cageNumberTextBox
            // 
            resources.ApplyResources(this.m_cageNumberTextBox, "m_cageNumberTextBox");
            this.m_cageNumberTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_cageNumberTextBox.Name = "m_cageNumberTextBox";
            this.m_cageNumberTextBox.ReadOnly = true;
            this.m_cageNumberTextBox.TabStop = false;
            // 
            // IocInstrumentVxiPropertiesView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_moreButton);
            this.Name = "IocInstrumentVxiPropertiesView";
            this.ViewTitle = "VXI Instrument Properties";
            this.Load += new System.EventHandler(this.IocInstrumentVxiPropertiesView_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.IocInstrumentVxiPropertiesView_HelpRequested);
            this.Controls.SetChildIndex(this.m_tabInstrDriver, 0);
            this.Controls.SetChildIndex(this.m_moreButton, 0);  
            this.m_tabInstrDriver.ResumeLayout(false);
            this.m_instrumentPropertiesTab.ResumeLayout(false);
            this.m_instrumentPropertiesTab.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void m_moreButton_Click(object sender, EventArgs e)
        {
            DetailedView = true;
            UpdateDetailedView();
        }

        private void m_lessButton_Click(object sender, EventArgs e)
        {
            DetailedView = false;
            UpdateDetailedView();
        }

        private void IocInstrumentVxiPropertiesView_Load(object sender, EventArgs e)
        {
            ViewTitleVisible = true;
            UpdateDetailedView();

        }

        private void IocInstrumentVxiPropertiesView_HelpRequested(
            object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
            hlpevent.Handled = true;
        }
    }
}
