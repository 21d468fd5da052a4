using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Root "change properties" dialog. It has a title band (DialogTitle, DialogAction), the OK,
    /// Cancel and Help buttons, and the element, model and services the subclasses edit. OK calls
    /// UpdateIocElement and closes with DialogResult.OK; Cancel closes without touching the
    /// element. Subclasses place their own controls below the title band.
    /// </summary>
    public class IocElementPropertiesDialog : Form
    {
        protected Button buttonOK;
        protected Button buttonCancel;
        protected Button m_helpButton;
        protected ToolTip m_toolTips;
        private Label m_titleLabel;
        private Label m_actionLabel;
        private Panel m_titlePanel;
        private System.ComponentModel.IContainer components;

        protected IocElement m_IocElement;
        protected IocModel m_IocModel;
        protected ApplicationServices m_services;
        protected HelpWrapper m_help;
        private string m_helpLinkName = string.Empty;
        private int m_nextRowY = 76;

        /// <summary>
        /// Controls whose content is not valid at the moment. OK stays disabled while any is
        /// listed.
        /// </summary>
        private readonly List<Control> m_errorControls = new List<Control>();

        public event IocElementPropertiesViewEventHandler SendPropertiesDialogEvent;

        public IocElementPropertiesDialog()
        {
            InitializeComponent();
        }

        public IocElementPropertiesDialog(IocElement element, IocModel model, ApplicationServices services)
        {
            InitializeComponent();
            m_IocElement = element;
            m_IocModel = model;
            m_services = services;
            if (services != null)
                m_help = services.HelpWrapper;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_toolTips = new ToolTip(this.components);
            this.m_titlePanel = new Panel();
            this.m_titleLabel = new Label();
            this.m_actionLabel = new Label();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.m_helpButton = new Button();
            this.SuspendLayout();

            this.m_titlePanel.BackColor = Color.White;
            this.m_titlePanel.Dock = DockStyle.Top;
            this.m_titlePanel.Height = 64;
            this.m_titlePanel.Controls.Add(this.m_titleLabel);
            this.m_titlePanel.Controls.Add(this.m_actionLabel);

            this.m_titleLabel.Font = new Font(this.Font, FontStyle.Bold);
            this.m_titleLabel.Location = new Point(12, 8);
            this.m_titleLabel.Size = new Size(376, 18);
            this.m_titleLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_titleLabel.AutoEllipsis = true;
            this.m_titleLabel.UseMnemonic = false;

            this.m_actionLabel.Location = new Point(24, 28);
            this.m_actionLabel.Size = new Size(364, 32);
            this.m_actionLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_actionLabel.UseMnemonic = false;

            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Text = "OK";
            this.buttonOK.Bounds = new Rectangle(149, 227, 75, 23);
            this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);

            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Bounds = new Rectangle(231, 227, 75, 23);
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;

            this.m_helpButton.Name = "m_helpButton";
            this.m_helpButton.Text = "Help";
            this.m_helpButton.Bounds = new Rectangle(313, 227, 75, 23);
            this.m_helpButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_helpButton.Click += new EventHandler(this.m_helpButton_Click);

            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(400, 262);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.m_helpButton);
            this.Controls.Add(this.m_titlePanel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.HelpRequested += new HelpEventHandler(this.IocElementPropertiesDialog_HelpRequested);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Under Mono, scaling the dialog to its font moves a user control that scales its own
        /// contents (AutoScaleMode.Font) but keeps the unscaled size its parent's designer code gave
        /// it, which cuts off the right and bottom of those contents; such controls are sized here.
        /// </summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
            ScaleSelfScalingControls(this, factor);
        }

        private static void ScaleSelfScalingControls(Control parent, SizeF factor)
        {
            foreach (Control child in parent.Controls)
            {
                ContainerControl container = child as ContainerControl;
                if (container != null && container.AutoScaleMode == AutoScaleMode.Font)
                    container.Size = new Size((int)Math.Round(container.Width * factor.Width), (int)Math.Round(container.Height * factor.Height));
                ScaleSelfScalingControls(child, factor);
            }
        }

        #region Properties

        /// <summary>
        /// Bold text in the title band; it is also the window caption.
        /// </summary>
        public string DialogTitle
        {
            get { return m_titleLabel.Text; }
            set { m_titleLabel.Text = value; this.Text = value; }
        }

        /// <summary>
        /// The line under the title that says what the dialog changes.
        /// </summary>
        public string DialogAction
        {
            get { return m_actionLabel.Text; }
            set { m_actionLabel.Text = value; }
        }

        public bool DialogActionVisible
        {
            get { return m_actionLabel.Visible; }
            set { m_actionLabel.Visible = value; }
        }

        /// <summary>
        /// Help keyword shown by the Help button and F1.
        /// </summary>
        public string HelpLinkName
        {
            get { return m_helpLinkName; }
            set { m_helpLinkName = (value != null) ? value : string.Empty; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Fills the dialog from the element. The base sets the default title and action text.
        /// </summary>
        public virtual void UpdatePropertiesDialog()
        {
            if (m_IocElement != null && DialogTitle.Length == 0)
                DialogTitle = String.Format(ResMgr.GetString("Element_ViewTitle"), m_IocElement.DisplayName);
            if (DialogAction.Length == 0)
                DialogAction = ResMgr.GetString("Element_ViewDescription");
        }

        /// <summary>
        /// Writes the dialog's values into the element; called by OK.
        /// </summary>
        public virtual void UpdateIocElement()
        {
        }

        protected void EnableOKButton()
        {
            buttonOK.Enabled = true;
        }

        protected void DisableOKButton()
        {
            buttonOK.Enabled = false;
        }

        /// <summary>
        /// Marks a control as holding a value that is not valid, which disables OK.
        /// </summary>
        protected void AddErrorControl(Control control)
        {
            if (!m_errorControls.Contains(control))
                m_errorControls.Add(control);
            DisableOKButton();
        }

        /// <summary>
        /// Clears a control's error mark; OK comes back once no control is marked.
        /// </summary>
        protected void RemoveErrorControl(Control control)
        {
            m_errorControls.Remove(control);
            if (m_errorControls.Count == 0)
                EnableOKButton();
        }

        /// <summary>
        /// Selects the item whose text is exactly item; the selection is left alone if there is
        /// none.
        /// </summary>
        protected void SelectItemInComboBox(string item, ComboBox box)
        {
            int index = box.FindStringExact(item);
            if (index >= 0)
                box.SelectedIndex = index;
        }

        /// <summary>
        /// Sets DialogTitle from a title that may hold "{0}": FriendlyName fills it, or HashKey
        /// when FriendlyName is empty (the same rule as the properties view).
        /// </summary>
        public string FormatPropertyDialogTitleWithDisplayName(string baseTitle, IocElement element)
        {
            string title = baseTitle;
            if (baseTitle.IndexOf("{0}") >= 0)
                title = String.Format(baseTitle, element.FriendlyName.Length > 0 ? element.FriendlyName : element.HashKey);
            DialogTitle = title;
            return title;
        }

        /// <summary>
        /// Puts a control with its caption on the next free row under the title band, for
        /// dialogs laid out in code, and makes the dialog tall enough to hold it.
        /// </summary>
        protected T AddRow<T>(string caption, T control) where T : Control
        {
            Label label = new Label();
            label.Text = caption;
            label.Bounds = new Rectangle(16, m_nextRowY + 3, 140, 16);
            control.Bounds = new Rectangle(160, m_nextRowY, 224, 21);
            Controls.Add(label);
            Controls.Add(control);
            m_nextRowY += 28;
            ClientSize = new Size(ClientSize.Width, Math.Max(ClientSize.Height, m_nextRowY + 48));
            return control;
        }

        #endregion

        #region Event handlers

        private void buttonOK_Click(object sender, EventArgs e)
        {
            UpdateIocElement();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void m_helpButton_Click(object sender, EventArgs e)
        {
            if (m_help != null && m_helpLinkName.Length > 0)
                m_help.ShowHelp(this, HelpNavigator.KeywordIndex, m_helpLinkName);
        }

        private void IocElementPropertiesDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            m_helpButton_Click(sender, EventArgs.Empty);
            hlpevent.Handled = true;
        }

        #endregion
    }
}
