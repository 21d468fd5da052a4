/*
 * Shows a PXI chassis's slot map and its modules with unknown slots in two read-only grids. The
 * element-taking constructor keeps the chassis and creates an IocChassisController that is handed
 * this view. Through IChassisPropertiesView, slot records can be bound to the grids with the
 * write-only DataSource setters. UpdatePropertiesView sets the title and description, then asks
 * the controller to repopulate.
 */
using System;
using System.Windows.Forms;
using Agilent.TMFramework.Connectivity.Model.DerivedElements.PxiChassisMVC;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// PXI chassis panel: the slot map (slot, trigger bus segment, module) and the modules of the
    /// chassis whose slot is unknown, filled by an IocChassisController.
    /// </summary>
    public class IocChassisPxiPropertiesView : IocElementPropertiesView, IChassisPropertiesView
    {
        private System.Windows.Forms.Label m_slotMapLabel;
        private System.Windows.Forms.DataGridView m_slotMapGrid;
        private System.Windows.Forms.Label m_unknownSlotsLabel;
        private System.Windows.Forms.DataGridView m_unknownSlotsGrid;

        private IocChassisPxi m_iocChassis;
        private IocChassisController m_controller;

        /// <summary>
        /// Leaves the chassis and controller null, so UpdatePropertiesView needs the other
        /// constructor.
        /// </summary>
        public IocChassisPxiPropertiesView()
        {
            InitializeComponent();
        }

        public IocChassisPxiPropertiesView(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services)
        {
            InitializeComponent();
            // Any element that is not an IocChassisPxi leaves this null, and ChassisElement then
            // returns null.
            m_iocChassis = element as IocChassisPxi;
            // Created after InitializeComponent, so the grids exist before the controller can bind
            // data to them.
            m_controller = new IocChassisController(this, services);
        }

        #region IChassisPropertiesView
        public IocChassisPxi ChassisElement
        {
            get { return m_iocChassis; }
        }

        public SlotRecords ChassisMapDataSource
        {
            // Each assignment replaces the grid's rows; users cannot add, delete or edit them.
            set { m_slotMapGrid.DataSource = value; }
        }

        public SlotRecords UnknownSlotsDataSource
        {
            set { m_unknownSlotsGrid.DataSource = value; }
        }
        #endregion

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.m_slotMapLabel = new System.Windows.Forms.Label();
            this.m_slotMapGrid = new System.Windows.Forms.DataGridView();
            this.m_unknownSlotsLabel = new System.Windows.Forms.Label();
            this.m_unknownSlotsGrid = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.m_slotMapGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_unknownSlotsGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // m_slotMapLabel
            // 
            this.m_slotMapLabel.Location = new System.Drawing.Point(8, 124);
            this.m_slotMapLabel.Name = "m_slotMapLabel";
            this.m_slotMapLabel.Size = new System.Drawing.Size(260, 16);
            this.m_slotMapLabel.Text = "Slot map";
            // 
            // m_slotMapGrid
            // 
            this.m_slotMapGrid.AllowUserToAddRows = false;
            this.m_slotMapGrid.AllowUserToDeleteRows = false;
            this.m_slotMapGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_slotMapGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.m_slotMapGrid.Location = new System.Drawing.Point(8, 142);
            this.m_slotMapGrid.Name = "m_slotMapGrid";
            this.m_slotMapGrid.ReadOnly = true;
            this.m_slotMapGrid.RowHeadersVisible = false;
            this.m_slotMapGrid.Size = new System.Drawing.Size(404, 180);
            this.m_slotMapGrid.TabIndex = 10;
            // 
            // m_unknownSlotsLabel
            // 
            this.m_unknownSlotsLabel.Location = new System.Drawing.Point(8, 328);
            this.m_unknownSlotsLabel.Name = "m_unknownSlotsLabel";
            this.m_unknownSlotsLabel.Size = new System.Drawing.Size(260, 16);
            this.m_unknownSlotsLabel.Text = "Modules in unknown slots";
            // 
            // m_unknownSlotsGrid
            // 
            this.m_unknownSlotsGrid.AllowUserToAddRows = false;
            this.m_unknownSlotsGrid.AllowUserToDeleteRows = false;
            this.m_unknownSlotsGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_unknownSlotsGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.m_unknownSlotsGrid.Location = new System.Drawing.Point(8, 346);
            this.m_unknownSlotsGrid.Name = "m_unknownSlotsGrid";
            this.m_unknownSlotsGrid.ReadOnly = true;
            this.m_unknownSlotsGrid.RowHeadersVisible = false;
            this.m_unknownSlotsGrid.Size = new System.Drawing.Size(404, 66);
            this.m_unknownSlotsGrid.TabIndex = 11;
            // 
            // IocChassisPxiPropertiesView
            // 
            this.Controls.Add(this.m_slotMapLabel);
            this.Controls.Add(this.m_slotMapGrid);
            this.Controls.Add(this.m_unknownSlotsLabel);
            this.Controls.Add(this.m_unknownSlotsGrid);
            this.Name = "IocChassisPxiPropertiesView";
            this.Load += new System.EventHandler(this.IocChassisPxiPropertiesView_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.IocChassisPxiPropertiesView_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.m_slotMapGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_unknownSlotsGrid)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Shows the chassis title and description, then has the controller rebuild both lists.
        /// </summary>
        public override void UpdatePropertiesView()
        {
            base.UpdatePropertiesView();
            this.ViewTitle = FormatPropertyViewTitleWithDisplayName(ResMgr.GetString("ChassisPxi_ViewTitle"), m_iocChassis);
            this.ViewDescription = ResMgr.GetString("ChassisPxi_ViewDescription");
            // Runs last, after the base update and the title text are set.
            m_controller.PopulateChassisMap();
        }

        public override void ShowHelp()
        {
            ShowAceHelp(HelpConstants.ChassisPxiViewHelpLink);
        }

        private void IocChassisPxiPropertiesView_Load(object sender, EventArgs e)
        {
            ViewTitleVisible = true;
            ViewDescriptionVisible = true;
            // The Change button opens the chassis trigger dialog.
            BringChangeButtonToFront();
        }

        private void IocChassisPxiPropertiesView_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
            // Marking the event handled keeps F1 from also reaching parent controls.
            hlpevent.Handled = true;
        }
    }
}
