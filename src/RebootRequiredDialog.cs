using System;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Tells that a change takes effect only after the computer restarts. OK: restart now; No:
    /// restart later. With the undo button, Cancel asks the caller to undo the change instead.
    /// </summary>
    public class RebootRequiredDialog : ListChoiceDialog
    {
        public RebootRequiredDialog(bool undoButton, ApplicationServices services)
            : base("Restart Required",
                   "The change takes effect only after the computer is restarted. Restart now?",
                   services.HelpWrapper, HelpConstants.RebootRequiredDialogHelpLink)
        {
            AcceptButton = AddButton("Restart Now", DialogResult.OK);
            Button later = AddButton("Restart Later", DialogResult.No);
            if (undoButton)
            {
                AddButton("Undo Change", DialogResult.Cancel);
            }
            else
            {
                CancelButton = later;
            }
            AddHelpButton();
            HideList();
        }
    }
}
