using System;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Common layout of the controller's small dialogs: a synopsis at the top, an optional list of
    /// entries with the selected entry's description under it, and a row of buttons with Help at the
    /// left. Laid out in code (docking), so it needs no resources of its own.
    /// </summary>
    public class ListChoiceDialog : Form
    {
        protected readonly Label m_synopsis = new Label();
        protected readonly ListBox m_list = new ListBox();
        protected readonly Label m_description = new Label();
        protected readonly FlowLayoutPanel m_buttons = new FlowLayoutPanel();
        string[] m_descriptions = new string[0];
        HelpWrapper m_help;
        string m_helpKeyword;

        public ListChoiceDialog(string title, string synopsis, HelpWrapper help, string helpKeyword)
        {
            m_help = help;
            m_helpKeyword = helpKeyword;
            Text = title;
            ClientSize = new Size(460, 320);
            MinimumSize = new Size(360, 220);
            FormBorderStyle = FormBorderStyle.Sizable;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Padding = new Padding(8);

            m_synopsis.Text = synopsis;
            m_synopsis.Dock = DockStyle.Top;
            m_synopsis.Height = 48;
            m_list.Dock = DockStyle.Fill;
            m_list.IntegralHeight = false;
            m_list.SelectedIndexChanged += delegate { OnSelectionChanged(); };
            m_list.DoubleClick += delegate { if (AcceptButton != null) AcceptButton.PerformClick(); };
            m_description.Dock = DockStyle.Bottom;
            m_description.Height = 56;
            m_buttons.Dock = DockStyle.Bottom;
            m_buttons.FlowDirection = FlowDirection.RightToLeft;
            m_buttons.Height = 36;

            // Docking runs from the last control added inwards: buttons at the very bottom,
            // the description above them, the synopsis on top and the list filling the rest.
            Controls.Add(m_list);
            Controls.Add(m_description);
            Controls.Add(m_buttons);
            Controls.Add(m_synopsis);
        }

        /// <summary>Adds a button; buttons appear from the right in the order added.</summary>
        protected Button AddButton(string text, DialogResult result)
        {
            Button b = new Button();
            b.Text = text;
            b.AutoSize = true;
            b.DialogResult = result;
            m_buttons.Controls.Add(b);
            if (result == DialogResult.Cancel)
            {
                CancelButton = b;
            }
            return b;
        }

        /// <summary>Adds the Help button, which opens the help at this dialog's keyword.</summary>
        protected void AddHelpButton()
        {
            Button b = AddButton("Help", DialogResult.None);
            b.Click += delegate
            {
                if (m_help != null)
                {
                    m_help.ShowHelp(this, HelpNavigator.KeywordIndex, m_helpKeyword);
                }
            };
        }

        /// <summary>Fills the list; descriptions[i] is shown while entries[i] is selected.</summary>
        protected void SetEntries(string[] entries, string[] descriptions)
        {
            m_descriptions = descriptions;
            m_list.Items.Clear();
            m_list.Items.AddRange(entries);
            if (entries.Length > 0)
            {
                m_list.SelectedIndex = 0;
            }
            OnSelectionChanged();
        }

        /// <summary>Hides the list and its description, leaving a message dialog.</summary>
        protected void HideList()
        {
            m_list.Visible = false;
            m_description.Visible = false;
            m_synopsis.Dock = DockStyle.Fill;
            ClientSize = new Size(420, 150);
        }

        protected virtual void OnSelectionChanged()
        {
            int i = m_list.SelectedIndex;
            m_description.Text = (i >= 0 && i < m_descriptions.Length) ? m_descriptions[i] : String.Empty;
            if (AcceptButton != null)
            {
                ((Button)AcceptButton).Enabled = i >= 0;
            }
        }
    }
}
