/*
 * A properties dialog for a device element, built on the shared element properties dialog. The
 * three-argument constructor passes the element, model and services to the base, then lays out the
 * inherited OK, Cancel and help buttons from localized resources and keeps the element typed as a
 * device. Both update overrides defer entirely to the base, so loading the dialog and writing
 * values back behave as the base dialog does.
 */
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// This is the class that implements the root element properties view.
    /// </summary>
    public class IocDevicePropertiesDialog : IocElementPropertiesDialog 
    {
        private System.ComponentModel.IContainer components;

        #region Public methods

        public IocDevicePropertiesDialog()
        {
            InitializeComponent();
        }

        public IocDevicePropertiesDialog(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services)
        {
            InitializeComponent();
            // The cast throws InvalidCastException when the element is not an IocDevice, so
            // callers must pass a device element to this constructor.
            m_IocDevice = (IocDevice)element;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion

        #region Private methods
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IocDevicePropertiesDialog));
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
            // IocDevicePropertiesDialog
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.DialogActionVisible = true;
            this.DialogTitle = "Device Properties";
            this.Name = "IocDevicePropertiesDialog";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private IocDevice m_IocDevice;
        #endregion
        #endregion

        #region Public override methods

        public override void UpdatePropertiesDialog()
        {
            base.UpdatePropertiesDialog();
        }

        public override void UpdateIocElement()
        {
            base.UpdateIocElement();
        }
        #endregion
    }
}
