using System;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// The GPIB 488 options the Show488Options event asks for: whether this program's 488 library
    /// is the installed gpib-32 library. OK switches the library through the IO service
    /// (IocUtility.RenameGpib32Dll, and the 32-bit copy on a 64-bit system) and records the state.
    /// </summary>
    public class Gpib488OptionsDialog : ListChoiceDialog
    {
        CheckBox m_enabled = new CheckBox();

        public Gpib488OptionsDialog(ApplicationServices services)
            : base("GPIB 488 Options",
                   "Programs written for the 488 programming interface (gpib-32) use the library selected here.",
                   services.HelpWrapper, HelpConstants.Agilent488PropertiesDialogHelpLink)
        {
            HideList();
            m_synopsis.Dock = DockStyle.Top;
            m_enabled.Text = "Use this program's 488 library for GPIB";
            m_enabled.Dock = DockStyle.Fill;
            m_enabled.Checked = IocUtility.Agilent488EnableState;
            Controls.Add(m_enabled);
            Controls.SetChildIndex(m_enabled, 0);
            ClientSize = new Size(420, 170);

            Button ok = AddButton("OK", DialogResult.None);
            ok.Click += delegate { if (Apply()) DialogResult = DialogResult.OK; };
            AcceptButton = ok;
            AddButton("Cancel", DialogResult.Cancel);
            AddHelpButton();
        }

        /// <summary>Switches the library when the choice changed; false (with a message) on failure.</summary>
        bool Apply()
        {
            bool wanted = m_enabled.Checked;
            if (wanted == IocUtility.Agilent488EnableState)
            {
                return true;
            }
            int state = wanted ? 1 : 0;
            bool done = IocUtility.RenameGpib32Dll(state);
            if (done && IocUtility.IsRunning64Bit)
            {
                done = IocUtility.RenameGpib32SysWow64Dll(state);
            }
            if (!done)
            {
                MessageBox.Show(this, "The 488 library could not be switched.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            IocUtility.Agilent488EnableState = wanted;
            return true;
        }
    }
}
