using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Asked when an instrument is added from the system node: lists the model's interfaces with
    /// whether an instrument can be added to each by hand. OK is possible only on an interface that
    /// can take one.
    /// </summary>
    public class AddInstrumentDialog : ListChoiceDialog
    {
        List<IocInterface> m_interfaces = new List<IocInterface>();
        List<bool> m_available = new List<bool>();

        public AddInstrumentDialog(IocElement element, IocModel model, ApplicationServices services)
            : base(ResMgr.GetString("AddInstrumentDialog_Title"), ResMgr.GetString("AddInstrumentDialog_Synopsis"),
                   services.HelpWrapper, HelpConstants.AddInstrumentDialogHelpLink)
        {
            AcceptButton = AddButton("OK", DialogResult.OK);
            AddButton("Cancel", DialogResult.Cancel);
            AddHelpButton();
            List<string> entries = new List<string>();
            List<string> descriptions = new List<string>();
            foreach (IocElement e in model.GetInterfaces())
            {
                IocInterface intf = e as IocInterface;
                if (intf == null)
                {
                    continue;
                }
                string state = InterfaceState(intf, model);
                string shortText = ResMgr.GetString("AddInstrumentDialog_" + state + "Short");
                if (state == "InterfaceAvailable" && intf is IocInterfaceTcpip)
                {
                    shortText = ResMgr.GetString(intf.IsRemoteInterface ? "AddInstrumentDialog_AddRemoteLanInstrument" : "AddInstrumentDialog_AddLanInstrument");
                }
                m_interfaces.Add(intf);
                m_available.Add(state == "InterfaceAvailable");
                entries.Add(intf.DisplayName + "  -  " + shortText);
                descriptions.Add(ResMgr.GetString("AddInstrumentDialog_" + state + "Long"));
            }
            SetEntries(entries.ToArray(), descriptions.ToArray());
        }

        /// <summary>The selected interface, or null when none is selected.</summary>
        public IocInterface SelectedInterface
        {
            get { return m_list.SelectedIndex >= 0 ? m_interfaces[m_list.SelectedIndex] : null; }
        }

        /// <summary>
        /// The resource-key stem of an interface's state, by the rules the controller applies
        /// before adding: a disabled interface takes none, USB instruments come only from
        /// discovery, PXI takes no manual adds, and an interface full to its device capacity takes
        /// no more.
        /// </summary>
        static string InterfaceState(IocInterface intf, IocModel model)
        {
            if (intf.Disabled)
            {
                return "InvalidInterfaceState";
            }
            if (intf is IocInterfaceUsb || intf.IsPxi)
            {
                return "InterfaceNoManualAdd";
            }
            if (IocModelUtility.NumberDirectChildrenDevicesOnInterface(model, intf) >= intf.DeviceCapacity)
            {
                return "InterfaceMaxed";
            }
            return "InterfaceAvailable";
        }

        protected override void OnSelectionChanged()
        {
            base.OnSelectionChanged();
            int i = m_list.SelectedIndex;
            ((Button)AcceptButton).Enabled = i >= 0 && m_available[i];
        }
    }
}
