using System;
using System.Linq;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Lets the user pick which instance (board) of the chosen interface type to add.
    /// </summary>
    public class InterfaceInstancesDialog : ListChoiceDialog
    {
        IocInterfaceInstanceSelection[] m_instances;

        public InterfaceInstancesDialog(IocInterfaceInstanceSelection[] instances, ApplicationServices services)
            : base("Select an Interface", "More than one interface of this type is available. Select the one to add.",
                   services.HelpWrapper, HelpConstants.InterfaceInstancesDialogHelpLink)
        {
            m_instances = instances ?? new IocInterfaceInstanceSelection[0];
            AcceptButton = AddButton("OK", DialogResult.OK);
            AddButton("Cancel", DialogResult.Cancel);
            AddHelpButton();
            SetEntries(m_instances.Select(i => i.SelectionEntry).ToArray(), m_instances.Select(i => i.DescriptionText).ToArray());
        }

        /// <summary>The selected instance, or null when none is selected.</summary>
        public IocInterfaceInstanceSelection SelectedInstance
        {
            get { return m_list.SelectedIndex >= 0 ? m_instances[m_list.SelectedIndex] : null; }
        }
    }
}
