using System;
using System.Linq;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Lets the user pick the type of interface to add, from the types the configuration agents
    /// offer. OK is possible only with a type selected.
    /// </summary>
    public class AddInterfaceDialog : ListChoiceDialog
    {
        IocInterfaceTypeSelection[] m_types;

        public AddInterfaceDialog(IocInterfaceTypeSelection[] types, ApplicationServices services)
            : base(ResMgr.GetString("AddInterfaceDialog_Title"), "Select the type of interface to add.",
                   services.HelpWrapper, HelpConstants.AddInterfaceDialogHelpLink)
        {
            m_types = types ?? new IocInterfaceTypeSelection[0];
            AcceptButton = AddButton("OK", DialogResult.OK);
            AddButton("Cancel", DialogResult.Cancel);
            AddHelpButton();
            SetEntries(m_types.Select(t => t.SelectionEntry).ToArray(), m_types.Select(t => t.DescriptionText).ToArray());
        }

        /// <summary>The selected interface type, or null when none is selected.</summary>
        public IocInterfaceTypeSelection SelectedInterfaceType
        {
            get { return m_list.SelectedIndex >= 0 ? m_types[m_list.SelectedIndex] : null; }
        }
    }
}
