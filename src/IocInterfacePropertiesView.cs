/*
 * An interface-level properties view. It adds interface identifiers (VISA name, SICL name, LU) and
 * expanded and auto-detect flags as plain properties that no control here displays. After the base
 * update fills the status, icon and details button, it replaces the title and description with
 * interface-specific resource strings formatted with the interface's display name. Subclasses
 * build further on this view.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity
{
    public class IocInterfacePropertiesView : IocElementPropertiesView
    {
        /// <summary>
        /// This class's own tooltip and container, separate from the base class's private fields of
        /// the same names. Dispose here releases only this container and leaves the base container
        /// to base.Dispose.
        /// </summary>
        private System.Windows.Forms.ToolTip m_toolTips;
        private System.ComponentModel.IContainer components;

        #region Protected members

        protected IocInterface m_IocInterface;
        protected bool m_autoDetect;
        protected bool m_expanded;

        /// <summary>
        /// The identifiers start as empty strings, so the getters return a non-null value until a
        /// caller assigns null.
        /// </summary>
        protected string m_visaName = string.Empty;
        protected string m_siclName = string.Empty;
        protected string m_lu = string.Empty;

        #endregion

        #region Properties

        public string VisaInterfaceId
        {
            get { return m_visaName; }
            set { m_visaName = value; }
        }

        public string SiclInterfaceId
        {
            get { return m_siclName; }
            set { m_siclName = value; }
        }

        public string LU
        {
            get { return m_lu; }
            set { m_lu = value; }
        }

        public bool Expanded
        {
            get { return m_expanded; }
            set { m_expanded = value; }
        }

        public bool AutoDetect
        {
            get { return m_autoDetect; }
            set { m_autoDetect = value; }
        }

        #endregion

        public IocInterfacePropertiesView()
        {
            InitializeComponent();
        }

        public IocInterfacePropertiesView(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services)
        {
            InitializeComponent();
            
            // The cast throws InvalidCastException when the element is not an IocInterface.
            m_IocInterface = (IocInterface)element;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IocInterfacePropertiesView));
            this.m_toolTips = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // IocInterfacePropertiesView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "IocInterfacePropertiesView";
            this.ViewDescriptionVisible = true;
            this.ViewStatusVisible = true;
            this.ViewTitle = "Interface Properties";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// The base runs first and calls UpdateDetailedView before the title and description below
        /// are overwritten. Any override of that hook therefore sees the element-level title, not
        /// the interface title.
        /// </summary>
        public override void UpdatePropertiesView()
        {
            base.UpdatePropertiesView();

            string title = Agilent.TMFramework.Connectivity.ResMgr.GetString("Interface_ViewTitle");
            title = String.Format(title, this.m_IocInterface.DisplayName);
            this.ViewTitle = title;
            ViewTitleVisible = true;
            
            this.ViewDescription = Agilent.TMFramework.Connectivity.ResMgr.GetString("Interface_ViewDescription");
            ViewDescriptionVisible = true;
        }

        public override void UpdateDetailedView()
        {
            base.UpdateDetailedView();
        }
    }
}
