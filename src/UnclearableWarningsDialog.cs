using System;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Shown when Clear Warning is asked for on an element whose warning cannot be cleared, because
    /// its cause is still there.
    /// </summary>
    public class UnclearableWarningsDialog : ListChoiceDialog
    {
        public UnclearableWarningsDialog(ApplicationServices services)
            : base("Warning Not Cleared",
                   "This warning cannot be cleared, because the condition that caused it still exists. Correct the condition, then refresh.",
                   services.HelpWrapper, HelpConstants.UnclearableWarningsDialogHelpLink)
        {
            AcceptButton = AddButton("OK", DialogResult.OK);
            AddHelpButton();
            HideList();
        }
    }
}
