using System;
using System.Text;
using System.Xml.XPath;
using System.Windows.Forms;
using System.Data;

namespace Agilent.TMFramework.Connectivity
{
    ///<summary> 
    /// VXI instrument dialog where the user can enable or disable auto-identification of the instrument.
    ///</summary>
    public partial class IocInstrumentVxiPropertiesDialog : IocInstrumentPropertiesDialog
    {
        private IocInstrumentVxi m_iocInstrumentVxi;
        
        #region Constructors

        /// <summary>
        /// Constructor used by .NET.
        /// </summary>
        public IocInstrumentVxiPropertiesDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor. Use this when creating the form.
        /// </summary>
        /// <param name="element">The instance of the underlying <see cref="IocElement"/>.</param>
        /// <param name="model">The <see cref="IocModel"/> containing the IO configuration.</param>
        /// <param name="services">The <see cref="ApplicationServices"/> used by the plug-in.</param>
        public IocInstrumentVxiPropertiesDialog(IocElement element,
                                             IocModel model,
                                             ApplicationServices services) :
            base(element, model, services)
        {
            InitializeComponent();
            // Throws InvalidCastException unless the element is an IocInstrumentVxi. Only this
            // constructor sets the field; after the parameterless one it stays null.
            m_iocInstrumentVxi = (IocInstrumentVxi)element;
            HelpLinkName = "VXI instrument: changing properties";
        }

        #endregion

        
        #region Methods
        
        #region Overrides - IocInstrumentPropertiesDialog

        /// <summary>
        /// Sets up the properties dialog page with the content of the underlying element.
        /// </summary>
        public override void UpdatePropertiesDialog()
        {
            base.UpdatePropertiesDialog();

            // This is set before the Enabled check, so a disabled box still shows the stored
            // value.
            m_autoIdentifyCheckBox.Checked = m_iocInstrumentVxi.AutoIdentifyEnabled;

            int deviceClass = m_iocInstrumentVxi.DeviceClass; 
            // Only device class 2 lets the user change auto-identify. Every other class gets a
            // disabled box.
            if (deviceClass == 2)
            {
                m_autoIdentifyCheckBox.Enabled = true;
            }
            else
            {
                m_autoIdentifyCheckBox.Enabled = false;
            }
        }

        /// <summary>
        /// Applies the changes to the underlying <see cref="IocElement"/>.
        /// </summary>
        public override void UpdateIocElement()
        {
            base.UpdateIocElement();
            // This is written even when the box is disabled. The box then holds the value loaded
            // in UpdatePropertiesDialog, so the setting stays as it was.
            m_iocInstrumentVxi.AutoIdentifyEnabled = m_autoIdentifyCheckBox.Checked;
        }

        #endregion

        #endregion

        #region Events

        private void IocInstrumentVxiPropertiesDialog_Load(object sender, EventArgs e)
        {
            string viewTitle = ResMgr.GetString("InstrumentVxi_ViewTitle");
            FormatPropertyDialogTitleWithDisplayName(viewTitle, m_iocInstrumentVxi);

            DialogAction = ResMgr.GetString("InstrumentVxi_DialogSynopsis");
        }

        #endregion

    }
}
