/*
 * Splits the explorer into a view that owns the tree and a controller that acts on it. The view
 * exposes the selected and root nodes and the calls that select, expand, update and rename nodes.
 * The controller takes the view's tree events and one Request call per node action. Because
 * IContextController extends IRemoteInterface, one controller object also serves every remote
 * operation.
 */
using System;
using System.Windows.Forms;
using Agilent.TMFramework.Connectivity.Explorer;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// The explorer's view as its controller uses it: the tree and the handlers of the context
    /// menu items that the controller builds.
    /// </summary>
    public interface IContextView
    {
        IxTreeNode SelectedIxTreeNode { get; }
        IxTreeNode PhysicalStructureRoot { get; }
        void Shutdown();
        void SetSelectedElement(IocElement element);
        void SetSelectedIxTreeNode(IxTreeNode node);
        /// <summary>
        /// Takes either a model element or a tree node. GetEquivalentValue below likewise goes from
        /// a model element to a tree node.
        /// </summary>
        void ExpandNodeView(IocElement element);
        void ExpandNodeView(IxTreeNode node);
        void UpdateNodeView(IxTreeNode node);
        void RenameIxTreeNode(IxTreeNode node);
        IxTreeNode GetEquivalentValue(IocElement element);

        /// <summary>
        /// Each handler has the EventHandler signature, so it can be attached directly to a menu
        /// item's Click event.
        /// </summary>
        void RefreshSystem_Click(object sender, EventArgs e);
        void AddInstrument_Click(object sender, EventArgs e);
        void AddInterface_Click(object sender, EventArgs e);
        void RefreshInterface_Click(object sender, EventArgs e);
        void ClearElement_Click(object sender, EventArgs e);
        void ModifyInterface_Click(object sender, EventArgs e);
        void EnableInterface_Click(object sender, EventArgs e);
        void DisableInterface_Click(object sender, EventArgs e);
        void DeleteInterface_Click(object sender, EventArgs e);
        void RenameElement_Click(object sender, EventArgs e);
        void RefreshInstrument_Click(object sender, EventArgs e);
        void ModifyInstrument_Click(object sender, EventArgs e);
        void EnableInstrument_Click(object sender, EventArgs e);
        void DisableInstrument_Click(object sender, EventArgs e);
        void DeleteInstrument_Click(object sender, EventArgs e);
        void AddVisaAlias_Click(object sender, EventArgs e);
        void InstrumentWebInterface_Click(object sender, EventArgs e);
        void UpdateDrivers_Click(object sender, EventArgs e);
        void ModifyVisaAlias_Click(object sender, EventArgs e);
        void DeleteVisaAlias_Click(object sender, EventArgs e);
    }

    /// <summary>
    /// The explorer's controller as its view uses it: tree events, the requests of the context
    /// menu items and the remote operations.
    /// </summary>
    public interface IContextController : IRemoteInterface
    {
        IocModel MasterModel { get; }
        /// <summary>
        /// Matches ContextMenuEventHandler, so it can subscribe to the event that carries a context
        /// menu about to open, and fill that menu.
        /// </summary>
        void DoContextMenuEvent(object sender, ContextMenuEventArgs e);
        /// <summary>
        /// Matches the WinForms TreeViewEventHandler signature, so it can be attached to the tree's
        /// selection events.
        /// </summary>
        void RequestSelectNodeEvent(object sender, TreeViewEventArgs e);
        /// <summary>
        /// Matches NodeLabelEditEventHandler; setting e.CancelEdit there rejects the typed label.
        /// </summary>
        void RequestRenameNodeEvent(object sender, NodeLabelEditEventArgs e);
        /// <summary>
        /// Each Request method receives the node that the action concerns as a parameter.
        /// </summary>
        void RequestClearElement(IxTreeNode node);
        void RequestRenameElement(IxTreeNode node);
        void RequestRefreshSystem(IxTreeNode node);
        void RequestAddInterface(IxTreeNode node);
        void RequestRefreshInterface(IxTreeNode node);
        void RequestModifyResource(IxTreeNode node);
        void RequestDisableElement(IxTreeNode node);
        void RequestEnableElement(IxTreeNode node);
        void RequestDeleteElement(IxTreeNode node);
        void RequestAddInstrument(IxTreeNode node);
        void RequestViewInstrumenteWebInterface(IxTreeNode node);
        void RequestRefreshInstrument(IxTreeNode node);
        void RequestAddVisaAlias(IxTreeNode node);
        void RequestModifyVisaAlias(IxTreeNode node);
        void RequestDriverUpdate(IxTreeNode node);
    }
}
