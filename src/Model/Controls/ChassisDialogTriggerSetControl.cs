/*
 * Reuses three radio buttons for two uses: TriggerReservation shows two choices for a bus segment
 * and TriggerRouting shows three for a bridge. Both go through ShowChoices, which sets each
 * button's visibility, text, enabled state and check. The m_updating flag keeps those programmatic
 * check changes from touching the Set button, while a check by the user enables Set when that
 * choice is enabled. Set raises SelectionMade with the index of the checked visible button, which
 * is the choice's position in the current list.
 */
using System;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity.Model.Controls
{
    /// <summary>
    /// The choices for the selected trigger bus segment (reserve, release) or bridge (route left,
    /// route right, remove), a message about them and a Set button that reports the chosen index.
    /// Only the choices the chassis allows are enabled; picking one enables Set.
    /// </summary>
    public class ChassisDialogTriggerSetControl : UserControl
    {
        public delegate void SelectionMadeDelegate(object sender, int selectionIndex);

        /// <summary>
        /// Raised by Set with the index of the chosen option.
        /// </summary>
        public event SelectionMadeDelegate SelectionMade;

        private System.Windows.Forms.Label m_messageLabel;
        private System.Windows.Forms.RadioButton[] m_choices;
        private System.Windows.Forms.Button m_setButton;
        /// <summary>
        /// True only while ShowChoices changes the buttons.
        /// </summary>
        private bool m_updating;

        public ChassisDialogTriggerSetControl()
        {
            InitializeComponent();
        }

        public string Message
        {
            get { return m_messageLabel.Text; }
            set { m_messageLabel.Text = value; }
        }

        public bool SetButtonEnabled
        {
            get { return m_setButton.Enabled; }
            set { m_setButton.Enabled = value; }
        }

        /// <summary>
        /// Offers reserve (0) and release (1) for a bus segment, the change from its current state
        /// preselected. A segment in a route cannot be reserved.
        /// </summary>
        public void TriggerReservation(bool isReserved, bool isInRoute, bool buttonEnabled, string message, bool possibleReserve, bool possibleUnreserve)
        {
            // A reserved segment has release (1) preselected and a free one has reserve (0). A
            // segment in a route gets reserve disabled whatever possibleReserve says.
            ShowChoices(new string[] { "Reserve", "Release reservation" },
                new bool[] { possibleReserve && !isInRoute, possibleUnreserve }, isReserved ? 1 : 0);
            Message = message;
            SetButtonEnabled = buttonEnabled;
        }

        /// <summary>
        /// Offers route left (0), route right (1) and remove (2) for a bridge, the direction of its
        /// static route checked.
        /// </summary>
        public void TriggerRouting(TriggerRouteStates state, bool buttonEnabled, string message, bool possibleLeft, bool possibleRight, bool possibleRemove)
        {
            // States other than the four listed leave every choice unchecked.
            int current = -1;
            if (state == TriggerRouteStates.StaticRouteLeft || state == TriggerRouteStates.BothLeft)
            {
                current = 0;
            }
            else if (state == TriggerRouteStates.StaticRouteRight || state == TriggerRouteStates.BothRight)
            {
                current = 1;
            }
            ShowChoices(new string[] { "Route left", "Route right", "Remove route" },
                new bool[] { possibleLeft, possibleRight, possibleRemove }, current);
            Message = message;
            SetButtonEnabled = buttonEnabled;
        }

        private void ShowChoices(string[] texts, bool[] possible, int check)
        {
            m_updating = true;
            for (int i = 0; i < m_choices.Length; i++)
            {
                m_choices[i].Visible = i < texts.Length;
                m_choices[i].Text = i < texts.Length ? texts[i] : string.Empty;
                // possible needs at least as many entries as texts; buttons past the texts are
                // hidden and disabled.
                m_choices[i].Enabled = i < texts.Length && possible[i];
                // A check of -1 clears every button, so Set raises nothing until the user picks
                // one.
                m_choices[i].Checked = i == check;
            }
            m_updating = false;
        }

        private void choice_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton choice = (RadioButton)sender;
            if (!m_updating && choice.Checked)
            {
                // Set follows whether the picked choice is enabled.
                SetButtonEnabled = choice.Enabled;
            }
        }

        private void m_setButton_Click(object sender, EventArgs e)
        {
            // With no visible button checked, no event is raised.
            int index = Array.FindIndex(m_choices, delegate(RadioButton r) { return r.Visible && r.Checked; });
            if (index >= 0 && SelectionMade != null)
            {
                SelectionMade(this, index);
            }
        }

        private void InitializeComponent()
        {
            this.m_messageLabel = new System.Windows.Forms.Label();
            this.m_setButton = new System.Windows.Forms.Button();
            this.m_choices = new System.Windows.Forms.RadioButton[3];
            this.SuspendLayout();
            // 
            // m_messageLabel
            // 
            this.m_messageLabel.Location = new System.Drawing.Point(8, 8);
            this.m_messageLabel.Name = "m_messageLabel";
            this.m_messageLabel.Size = new System.Drawing.Size(360, 32);
            // 
            // m_choices
            // 
            for (int i = 0; i < this.m_choices.Length; i++)
            {
                this.m_choices[i] = new System.Windows.Forms.RadioButton();
                this.m_choices[i].Location = new System.Drawing.Point(8, 44 + 24 * i);
                this.m_choices[i].Name = "m_choice" + i;
                this.m_choices[i].Size = new System.Drawing.Size(240, 20);
                this.m_choices[i].TabIndex = i;
                this.m_choices[i].Visible = false;
                this.m_choices[i].CheckedChanged += new System.EventHandler(this.choice_CheckedChanged);
                this.Controls.Add(this.m_choices[i]);
            }
            // 
            // m_setButton
            // 
            this.m_setButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_setButton.Location = new System.Drawing.Point(290, 118);
            this.m_setButton.Name = "m_setButton";
            this.m_setButton.Size = new System.Drawing.Size(75, 23);
            this.m_setButton.TabIndex = 3;
            this.m_setButton.Text = "Set";
            this.m_setButton.Click += new System.EventHandler(this.m_setButton_Click);
            // 
            // ChassisDialogTriggerSetControl
            // 
            this.Controls.Add(this.m_messageLabel);
            this.Controls.Add(this.m_setButton);
            this.Name = "ChassisDialogTriggerSetControl";
            this.Size = new System.Drawing.Size(378, 152);
            this.ResumeLayout(false);
        }
    }
}
