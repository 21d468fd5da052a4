using System;
using System.Linq;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Shown instead of deleting an interface that other interfaces depend on (for example a
    /// GPIB-VXI interface on a GPIB interface): names the interface and lists its dependents.
    /// </summary>
    public class InterfaceDependenciesDialog : ListChoiceDialog
    {
        public InterfaceDependenciesDialog(IocInterface intf, IocInterface[] dependents, ApplicationServices services)
            : base("Interface Dependencies",
                   String.Format("{0} cannot be deleted, because the interfaces below depend on it. Delete them first.", intf.DisplayName),
                   services.HelpWrapper, HelpConstants.InterfaceDependenciesDialogHelpLink)
        {
            AcceptButton = AddButton("OK", DialogResult.OK);
            AddHelpButton();
            SetEntries(dependents.Select(d => d.DisplayName).ToArray(), new string[0]);
            m_description.Visible = false;
        }
    }
}
