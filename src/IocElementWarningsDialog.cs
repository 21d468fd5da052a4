/*
 * Builds, in code, a fixed-size modal dialog that shows an element's failure text, or its warning
 * text otherwise, with an optional check box to clear the warning. The constructor chooses the
 * text and decides once whether clearing is offered. The caller shows the dialog and, after it
 * closes, reads ClearResource. OK and Cancel close the dialog through their DialogResult values,
 * and Help opens the help index at the warnings keyword.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Opened by the properties pane's details button: shows why the element failed, or its
    /// warning, and for a clearable warning offers to clear it. ClearResource tells the pane,
    /// after OK, that the warning is to be cleared.
    /// </summary>
    public class IocElementWarningsDialog : Form
    {
        private IocElement m_IocElement;
        private HelpWrapper m_help;
        private bool m_clearable;
        private TextBox m_reasonTextBox = new TextBox();
        private CheckBox m_clearCheckBox = new CheckBox();
        private Button m_okButton = new Button();
        private Button m_cancelButton = new Button();
        private Button m_helpButton = new Button();

        public IocElementWarningsDialog(IocElement element, HelpWrapper help)
        {
            m_IocElement = element;
            m_help = help;
            // The failure text is used only when the element has failed and has a non-empty
            // reason, so a failed element with an empty reason falls back to the warning text.
            bool failed = element.Failed && element.FailedReason.Length > 0;

            Text = String.Format(ResMgr.GetString("Element_ViewTitle"), element.DisplayName);
            m_reasonTextBox.Bounds = new Rectangle(12, 12, 376, 130);
            m_reasonTextBox.Multiline = true;
            m_reasonTextBox.ReadOnly = true;
            m_reasonTextBox.ScrollBars = ScrollBars.Vertical;
            m_reasonTextBox.Text = failed ? element.AugmentedFailedReason : element.AugmentedWarningReason;
            m_clearCheckBox.Bounds = new Rectangle(12, 150, 376, 20);
            // Every ampersand, the menu mnemonic marker, is removed from the shared menu text so
            // that it reads as a plain check box label.
            m_clearCheckBox.Text = ResMgr.GetString("MenuText_ClearWarning").Replace("&", "");
            // Clearing is offered only when no failure is shown and the element reports a
            // clearable warning. The flag is kept so that ClearResource ignores the check box
            // whenever clearing was not offered.
            m_clearable = !failed && element.Warning && element.IsWarningClearable();
            m_clearCheckBox.Visible = m_clearable;
            m_okButton.Bounds = new Rectangle(149, 180, 75, 23);
            m_okButton.Text = "OK";
            m_okButton.DialogResult = DialogResult.OK;
            m_cancelButton.Bounds = new Rectangle(231, 180, 75, 23);
            m_cancelButton.Text = "Cancel";
            m_cancelButton.DialogResult = DialogResult.Cancel;
            m_helpButton.Bounds = new Rectangle(313, 180, 75, 23);
            m_helpButton.Text = "Help";
            // With no help wrapper the button is disabled, so the click handler is not reached
            // while m_help is null.
            m_helpButton.Enabled = help != null;
            m_helpButton.Click += new EventHandler(this.m_helpButton_Click);

            ClientSize = new Size(400, 215);
            Controls.AddRange(new Control[] { m_reasonTextBox, m_clearCheckBox, m_okButton, m_cancelButton, m_helpButton });
            AcceptButton = m_okButton;
            ActiveControl = m_okButton;
            CancelButton = m_cancelButton;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>True when the user asked to clear the warning.</summary>
        public bool ClearResource
        {
            get { return m_clearable && m_clearCheckBox.Checked; }
        }

        private void m_helpButton_Click(object sender, EventArgs e)
        {
            m_help.ShowHelp(this, HelpNavigator.KeywordIndex, "Warnings");
        }
    }
}
