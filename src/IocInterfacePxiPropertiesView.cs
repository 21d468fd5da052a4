/*
 * A properties view for a PXI interface. It shows the interface's VISA name in a borderless
 * read-only text box, along with an auto-discover control and More/Less buttons that set the
 * shared DetailedView flag. On load it hides the inherited Change button. The title uses the
 * friendly name or hash key, and the description depends on whether the interface is pxi0. F1
 * opens the fixed PXI help topic through the base help wrapper.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Agilent.TMFramework.Connectivity.ApplicationUtilities.ValidatedTextBoxes;

namespace Agilent.TMFramework.Connectivity
{
    public class IocInterfacePxiPropertiesView : IocInterfacePropertiesView
    {
        private System.Windows.Forms.Button m_lessButton;
        private System.Windows.Forms.Button m_moreButton;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pictureBox1;
        private AutoDiscoverControl m_autoDiscoverControl;
        private System.Windows.Forms.ToolTip m_toolTips;
        private System.Windows.Forms.TextBox m_visaNameTextBox;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label m_visaNameLabel;

        protected IocInterfacePxi m_iocInterfacePxi;

        public IocInterfacePxiPropertiesView()
        {
            InitializeComponent();
        }

        public IocInterfacePxiPropertiesView(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services)
        {
            InitializeComponent();

            // Becomes null when the element is not an IocInterfacePxi. UpdatePropertiesView reads
            // it without a check, so callers must pass a PXI interface.
            m_iocInterfacePxi = element as IocInterfacePxi;

            // This runs after InitializeComponent, because it needs the text box created there.
            ConfigureColors();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IocInterfacePxiPropertiesView));
            this.m_toolTips = new System.Windows.Forms.ToolTip(this.components);
            this.m_lessButton = new System.Windows.Forms.Button();
            this.m_moreButton = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.m_visaNameTextBox = new System.Windows.Forms.TextBox();
            this.m_visaNameLabel = new System.Windows.Forms.Label();
            this.m_autoDiscoverControl = new AutoDiscoverControl();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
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
            // m_moreButton
            // 
            resources.ApplyResources(this.m_moreButton, "m_moreButton");
            this.m_moreButton.BackColor = System.Drawing.SystemColors.Control;
            this.m_moreButton.Name = "m_moreButton";
            this.m_toolTips.SetToolTip(this.m_moreButton, resources.GetString("m_moreButton.ToolTip"));
            this.m_moreButton.UseVisualStyleBackColor = false;
            this.m_moreButton.Click += new System.EventHandler(this.m_moreButton_Click);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.m_toolTips.SetToolTip(this.pictureBox1, resources.GetString("pictureBox1.ToolTip"));
            // 
            // m_visaNameTextBox
            // 
            this.m_visaNameTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.m_visaNameTextBox, "m_visaNameTextBox");
            this.m_visaNameTextBox.Name = "m_visaNameTextBox";
            this.m_visaNameTextBox.ReadOnly = true;
            this.m_visaNameTextBox.TabStop = false;
            this.m_toolTips.SetToolTip(this.m_visaNameTextBox, resources.GetString("m_visaNameTextBox.ToolTip"));
            // 
            // m_visaNameLabel
            // 
            this.m_visaNameLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.m_visaNameLabel, "m_visaNameLabel");
            this.m_visaNameLabel.Name = "m_visaNameLabel";
            this.m_toolTips.SetToolTip(this.m_visaNameLabel, resources.GetString("m_visaNameLabel.ToolTip"));
            // 
            // m_autoDiscoverControl
            // 
            this.m_autoDiscoverControl.AutoDiscover = true;
            resources.ApplyResources(this.m_autoDiscoverControl, "m_autoDiscoverControl");
            this.m_autoDiscoverControl.Name = "m_autoDiscoverControl";
            this.m_autoDiscoverControl.TabStop = false;
            // 
            // pictureBox2
            // 
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // IocInterfacePxiPropertiesView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.m_visaNameTextBox);
            this.Controls.Add(this.m_visaNameLabel);
            this.Controls.Add(this.m_autoDiscoverControl);
            this.Controls.Add(this.m_moreButton);
            this.Controls.Add(this.m_lessButton);
            this.Controls.Add(this.pictureBox1);
            this.Name = "IocInterfacePxiPropertiesView";
            this.Load += new System.EventHandler(this.IocInterfacePxiPropertiesView_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.IocInterfacePxiPropertiesView_HelpRequested);
            this.Controls.SetChildIndex(this.pictureBox1, 0);
            this.Controls.SetChildIndex(this.m_lessButton, 0);
            this.Controls.SetChildIndex(this.m_moreButton, 0);
            this.Controls.SetChildIndex(this.m_autoDiscoverControl, 0);
            this.Controls.SetChildIndex(this.m_visaNameLabel, 0);
            this.Controls.SetChildIndex(this.m_visaNameTextBox, 0);
            this.Controls.SetChildIndex(this.pictureBox2, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        public override void UpdatePropertiesView()
        {
            base.UpdatePropertiesView();

            string title = Agilent.TMFramework.Connectivity.ResMgr.GetString("InterfacePxi_ViewTitle");
            // Unlike the base classes, which use DisplayName, this title fills {0} with the
            // friendly name, or with the hash key when the friendly name is empty.
            title = FormatPropertyViewTitleWithDisplayName(title, m_iocInterfacePxi);
            this.ViewTitle = title;

            string description = string.Empty;
            // Case-insensitive comparison: "PXI0" and "pxi0" both get the default-interface
            // description, while "PXI1" gets the general one. VisaInterfaceId must be non-null.
            if (m_iocInterfacePxi.VisaInterfaceId.ToLowerInvariant() == "pxi0")
                description = Agilent.TMFramework.Connectivity.ResMgr.GetString("InterfacePxi_ViewDescriptionDefault");
            else
                description = Agilent.TMFramework.Connectivity.ResMgr.GetString("InterfacePxi_ViewDescription");
            this.ViewDescription = description;

            // hook in the values from the element
            m_visaNameTextBox.Text = m_iocInterfacePxi.VisaInterfaceId;
        }

        /// <summary>
        /// Empty, and does not call the base. The More and Less buttons change the shared flag, but
        /// this view shows the same controls for either value.
        /// </summary>
        public override void UpdateDetailedView()
        {
        }

        public override void ShowHelp()
        {
            string topic = "PXI interface properties";
            ShowAceHelp(topic);
        }

        #region Event Procedures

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

        /// <summary>
        /// The Load event runs once, when the control is first shown. This is where the inherited
        /// Change button is hidden for PXI interfaces.
        /// </summary>
        private void IocInterfacePxiPropertiesView_Load(object sender, EventArgs e)
        {
            // take away the Change button
            ViewTitleVisible = true;
            ViewDescriptionVisible = true;
            ChangePropertiesVisible = false;

            UpdateDetailedView();
        }

        #endregion

        /// <summary>
        /// Gives the borderless read-only text box the control's background colour, so the VISA
        /// name reads like a label.
        /// </summary>
        private void ConfigureColors()
        {
            BackColor = base.BackColor;
            m_visaNameTextBox.BackColor = base.BackColor;
        }

        private void IocInterfacePxiPropertiesView_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
            // Marking the event handled stops the help request from also reaching parent controls.
            hlpevent.Handled = true;
        }
    }
}
