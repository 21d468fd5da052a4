/*
 * Edits the auto-identify setting of a USB instrument element in a properties dialog.
 * UpdatePropertiesDialog loads the element's flag into the check box, and UpdateIocElement writes
 * the check box back to the element, each after the base class does its part. On Load the dialog
 * picks a title and sets its action text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Agilent.TMFramework.Connectivity.IoConfigurationModel;
using Agilent.TMFramework.Connectivity.ApplicationUtilities;

namespace Agilent.TMFramework.Connectivity
{
    public class IocInstrumentUsbPropertiesDialog : IocInstrumentPropertiesDialog
    {
        private IocInstrumentUsb m_IocInstrumentUsb;
        private System.Windows.Forms.CheckBox m_autoIdentifyCheckBox;

        private System.ComponentModel.IContainer components;

        #region Constructor and destructor

        public IocInstrumentUsbPropertiesDialog()
        {
            InitializeComponent();
        }

        public IocInstrumentUsbPropertiesDialog(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services)
        {
            InitializeComponent();
            
            // Throws InvalidCastException if the element is not an IocInstrumentUsb.
            m_IocInstrumentUsb = (IocInstrumentUsb)element;
            HelpLinkName = "USB instrument: changing properties";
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

        /// <summary>
        /// Each SetChildIndex call moves a control to index 0, so the check box, moved last, ends
        /// up frontmost.
        /// </summary>
        private void InitializeComponent() 
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IocInstrumentUsbPropertiesDialog));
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
            // m_autoIdentifyCheckBox
            // 
            resources.ApplyResources(this.m_autoIdentifyCheckBox, "m_autoIdentifyCheckBox");
            this.m_autoIdentifyCheckBox.Name = "m_autoIdentifyCheckBox";
            this.m_toolTips.SetToolTip(this.m_autoIdentifyCheckBox, resources.GetString("m_autoIdentifyCheckBox.ToolTip"));
            // 
            // IocInstrumentUsbPropertiesDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_autoIdentifyCheckBox);
            this.DialogActionVisible = true;
            this.DialogTitle = "";
            this.Name = "IocInstrumentUsbPropertiesDialog";
            this.Load += new System.EventHandler(this.IocInstrumentUsbPropertiesDialog_Load);
            this.Controls.SetChildIndex(this.m_helpButton, 0);
            this.Controls.SetChildIndex(this.buttonOK, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.m_autoIdentifyCheckBox, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Methods

        public override void UpdatePropertiesDialog()
        {
            base.UpdatePropertiesDialog();

            m_autoIdentifyCheckBox.Checked = m_IocInstrumentUsb.AutoIdentifyEnabled;
        }

        public override void UpdateIocElement()
        {
            base.UpdateIocElement();

            // This is the only element field the dialog itself changes; the base call handles the
            // rest.
            m_IocInstrumentUsb.AutoIdentifyEnabled = m_autoIdentifyCheckBox.Checked;
        }
        #endregion

        private void IocInstrumentUsbPropertiesDialog_Load(object sender, EventArgs e)
        {
            string title = String.Empty;
            // The model-specific title is used only when auto-identify is on and a model number is
            // known. With auto-identify off, or with an empty model number, the generic title is
            // used.
            if ((m_IocInstrumentUsb.AutoIdentifyEnabled) && (m_IocInstrumentUsb.IdnModelNumber.Length > 0))
            {
                title = ResMgr.GetString("InstrumentUsb_ViewTitle_Model");
            }
            else
            {
                title = ResMgr.GetString("InstrumentUsb_ViewTitle");
            }
            FormatPropertyDialogTitleWithDisplayName(title, m_IocInstrumentUsb);
            DialogAction = ResMgr.GetString("InstrumentUsb_DialogSynopsis");
        }
    }
}
