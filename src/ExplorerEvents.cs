using System;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// What the explorer asks of its host (the main window) through
    /// IocContextController.SendIocExplorerEvent; the payload is the tree node concerned, a bool
    /// (ShowRebootDialog: whether the dialog offers undo) or null.
    /// </summary>
    public enum IocExplorerEventType
    {
        UpdatePropertiesView,
        UpdateExplorerStatus,
        UpdateSelectedNode,
        ShowRebootDialog,
        RefreshAll,
        RefreshInterface,
        RefreshInstrument,
        RenameResource,
        ClearResource,
        AddInterface,
        AddInstrument,
        ModifyInterface,
        ModifyInstrument,
        ModifyVisaAlias,
        DisableInterface,
        EnableInterface,
        DeleteElement,
        AddVisaAlias,
        InstrumentWebInterface,
        ShowDriverUpdateDialog,
        Show488Options,
        ApplicationExitSilent
    }

    public delegate void IocExplorerEventHandler(object sender, IocExplorerEventArgs e);

    /// <summary>
    /// Requests that a properties view or dialog sends to the explorer.
    /// </summary>
    public enum IocElementPropertiesViewEventType
    {
        Modify,
        /// <summary>The properties view's own name for Modify.</summary>
        ModifyProperties = Modify,
        Modify488Properties,
        Modify488Options,
        ClearWarning,
        ShowInstrumentWebPage,
        RefreshInstrument
    }

    public delegate void IocElementPropertiesViewEventHandler(object sender, IocElementPropertiesViewEventArgs e);

    /// <summary>
    /// Carries the context menu that is about to open, so that handlers can fill it.
    /// </summary>
    public class ContextMenuEventArgs : EventArgs
    {
        private readonly ContextMenu m_contextMenu;

        public ContextMenuEventArgs(ContextMenu contextMenu)
        {
            m_contextMenu = contextMenu;
        }

        public ContextMenu ContextMenu { get { return m_contextMenu; } }
    }

    public delegate void ContextMenuEventHandler(object sender, ContextMenuEventArgs e);
}
