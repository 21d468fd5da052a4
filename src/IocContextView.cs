/*
 * Hosts the connection tree in a Windows Forms user control and also serves as the object behind
 * the remote interface. The services constructor builds the tree, loads a saved flag for the
 * properties view, routes the tree's select, rename and context-menu events to private handlers,
 * and creates the tree controller. Setting ContextController connects the master model's element
 * events to the tree controller. Remote calls, tree events and menu clicks are all passed to that
 * context controller, so it must be set before any of them run. Shutdown writes the
 * properties-view flag back to user settings.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.ServiceModel;
using System.Collections.Generic;
using Agilent.TMFramework.Connectivity.Explorer;
using Agilent.TMFramework.Connectivity.Explorer.TreeMVC;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// With a single instance context, one object serves every remote call. With single
    /// concurrency, calls reach it one at a time.
    /// </summary>
    [ServiceBehavior(
        InstanceContextMode = InstanceContextMode.Single,
        ConcurrencyMode = ConcurrencyMode.Single)]
    public class IocContextView : System.Windows.Forms.UserControl, IRemoteInterface, IContextView
    {
        #region Control Fields

        /// <summary>
        /// Created with the components container, so disposing components in Dispose disposes this
        /// timer too.
        /// </summary>
        private System.Windows.Forms.Timer m_renameNodeTimer;
        private IxTreeView m_ixTreeView;
        private System.Windows.Forms.ContextMenu m_controlContextMenu;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Assigned only in the services constructor. After the parameterless constructor it stays
        /// null, so the ContextController setter and the selection, lookup and expand methods need
        /// the services constructor.
        /// </summary>
        IxTreeController m_treeController;

        #endregion // Control Fields

        protected ApplicationServices m_services;
        protected HelpWrapper m_help;
        protected SettingsManager m_settings;
        protected UndoStack m_undo;

        #region Constructors

        /// <summary>
        /// Builds the tree and docks it to fill the control. SuspendLayout and ResumeLayout(false)
        /// put off layout until the tree has been added.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            m_renameNodeTimer = new System.Windows.Forms.Timer(components);
            m_ixTreeView = new IxTreeView();
            m_controlContextMenu = new ContextMenu();
            this.SuspendLayout();

            //Tree
            m_ixTreeView.Dock = DockStyle.Fill;
            m_ixTreeView.Location = new System.Drawing.Point(0, 0);
            m_ixTreeView.Name = "m_ixTreeView";
            m_ixTreeView.TabIndex = 0;
            this.Controls.Add(m_ixTreeView);
            this.Name = "IocExplorer";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Only builds the child controls. No services are stored, no tree events are routed and no
        /// tree controller is created.
        /// </summary>
        public IocContextView()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        public IocContextView(ApplicationServices services)
        {
            InitializeComponent();

            m_services = services;
            m_help = services.HelpWrapper;
            m_settings = services.SettingsManager;
            m_undo = services.UndoStack;

            // Runs before the user setting below is read.
            SettingsConstants.InitializeSettings(m_settings);

            String mode = m_settings.UserSettings.GetValue("IoConfiguration.PropertiesViewDetailedViewEnabled");
            // Convert.ToBoolean returns false for a null string and parses "True" or "False"
            // without regard to case. Any other text throws FormatException. Shutdown stores the
            // value with bool.ToString, which this read accepts.
            IocElementPropertiesView.DetailedViewPersistentState = Convert.ToBoolean(mode);

            // The handlers forward to m_contextController, so the tree must not raise these events
            // before ContextController is set.
            m_ixTreeView.SendSelectNodeEvent += new TreeViewEventHandler(ReceiveSelectNodeEvent);
            m_ixTreeView.SendRenameNodeEvent += new NodeLabelEditEventHandler(ReceiveRenameNodeEvent);
            m_ixTreeView.SendContextMenuEvent += new ContextMenuEventHandler(ReceiveContextMenuEvent);

            // The tree controller wraps the same tree view. Its model holds the node dictionary
            // that GetEquivalentValue reads.
            m_treeController = new IxTreeController(m_ixTreeView);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Delegate equality compares target and method, so a new delegate here removes the
                // one added in the constructor. If none was added, the removal does nothing.
                m_ixTreeView.SendSelectNodeEvent -= new TreeViewEventHandler(ReceiveSelectNodeEvent);
                m_ixTreeView.SendRenameNodeEvent -= new NodeLabelEditEventHandler(ReceiveRenameNodeEvent);
                m_ixTreeView.SendContextMenuEvent -= new ContextMenuEventHandler(ReceiveContextMenuEvent);
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base control also disposes its child controls, the tree view among them.
            base.Dispose(disposing);
        }
        #endregion

        #region Instance Properties
        IContextController m_contextController;
        public IContextController ContextController
        {
            get
            {
                return m_contextController;
            }
            set
            {
                // A null value throws on the next line after the field has already been set. Each
                // assignment adds one more subscription, so setting the same controller twice
                // sends each element event to the tree controller twice.
                this.m_contextController = value;
                value.MasterModel.SendIocElementEvent += new IocElementEventHandler(m_treeController.ReceiveIocElementEvent);
            }
        }

        public IocModel MasterModel
        {
            get
            {
                // Returns null until a context controller is assigned.
                if (m_contextController == null)
                {
                    return null;
                }
                return m_contextController.MasterModel;
            }
        }

        public IxTreeNode PhysicalStructureRoot
        {
            get
            {
                return m_ixTreeView.PhysicalStructureRoot;
            }
        }

        public IxTreeNode SelectedIxTreeNode
        {
            get
            {
                return m_ixTreeView.SelectedIxTreeNode;
            }
        }
        public IocElement SelectedIocElement
        {
            get
            {
                // Requires a selected tree node; with no selection this throws
                // NullReferenceException.
                return m_ixTreeView.SelectedIxTreeNode.IocElement;
            }
        }
        #endregion // Instance Properties
        #region Instance Methods

        public void SetSelectedIxTreeNode(IxTreeNode node)
        {
            m_treeController.SetSelectedIxTreeNode(node);
        }

        public void SetSelectedElement(IocElement element)
        {
            // Selects by element, and the tree controller finds the matching node.
            m_treeController.SetSelectedIxTreeNode(element);
        }

        public IxTreeNode GetEquivalentValue(IocElement element)
        {
            // Finds the tree node mapped to the element in the tree controller's node dictionary.
            return m_treeController.Model.NodeDictionary.GetEquivalentValue(element);
        }

        public void Shutdown()
        {
            // Writes "True" or "False", which the services constructor reads back on the next
            // start.
            m_settings.UserSettings.SetValue("IoConfiguration.PropertiesViewDetailedViewEnabled",
                IocElementPropertiesView.DetailedViewPersistentState.ToString());
        }

        public void RenameIxTreeNode(IxTreeNode node)
        {
            // A null node, or a node with no element behind it, is ignored and no label edit
            // starts.
            if (node == null)
            {
                return;
            }
            if (node.IocElement == null)
            {
                return;
            }

            m_ixTreeView.RenameIxTreeNode(node);
        }
        #endregion // Instance Methods
        #region Remoting Methods

        #region IRemoteInterface Implementation

        public List<String> DeleteInterfaceRemote(String interfaceId)
        {
            // Each remote method hands its arguments to the context controller unchanged and
            // returns the controller's result.
            return m_contextController.DeleteInterfaceRemote(interfaceId);
        }

        public List<String> DeleteResourceRemote(string visaId)
        {
            return m_contextController.DeleteResourceRemote(visaId);
        }

        public void AddInterfaceRemote(string interfaceId, List<PropertyPair> properties)
        {
            m_contextController.AddInterfaceRemote(interfaceId, properties);
        }

        public void AddInstrumentRemote(string interfaceId, string visaAddress, List<PropertyPair> properties)
        {
            m_contextController.AddInstrumentRemote(interfaceId, visaAddress, properties);
        }

        public StatusList GetInterfacesRemote()
        {
            return m_contextController.GetInterfacesRemote();
        }

        public StatusList GetDevicesRemote()
        {
            return m_contextController.GetDevicesRemote();
        }

        public List<PropertyPair> GetPropertiesRemote(String visaId)
        {
            return m_contextController.GetPropertiesRemote(visaId); 
        }

        public void SetPropertiesRemote(String visaId, List<PropertyPair> properties)
        {
            m_contextController.SetPropertiesRemote(visaId, properties);
        }

        public void RefreshRemote(String visaId)
        {
            m_contextController.RefreshRemote(visaId);
        }

        public void ExitConnectionExpert()
        {
            m_contextController.ExitConnectionExpert();
        }

        #endregion //IRemoteInterface Implementation

        #endregion // Remoting Methods
        #region Event Handlers

        public void ReceiveContextMenuEvent(object sender, ContextMenuEventArgs e)
        {
            // Public, while the select and rename handlers below are private; all three only
            // forward to the context controller.
            m_contextController.DoContextMenuEvent(sender, e);
        }

        private void ReceiveSelectNodeEvent(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            m_contextController.RequestSelectNodeEvent(sender, e);
        }

        private void ReceiveRenameNodeEvent(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
        {
            m_contextController.RequestRenameNodeEvent(sender, e);
        }

        public void RenameElement_Click(object sender, System.EventArgs e)
        {
            // Only this click handler checks the context node for null. The others pass it on as
            // it is, and the controller decides what to do with null.
            if (m_ixTreeView.ContextIxTreeNode != null)
            {
                m_contextController.RequestRenameElement(m_ixTreeView.ContextIxTreeNode);
            }
        }

        public void ClearElement_Click(object sender, System.EventArgs e)
        {
            m_contextController.RequestClearElement(m_ixTreeView.ContextIxTreeNode);
        }

        public void RefreshSystem_Click(object sender, System.EventArgs e)
        {
            // Refresh always starts at the physical-structure root, not at the node the menu was
            // opened on.
            IxTreeNode node = m_ixTreeView.PhysicalStructureRoot;
            m_contextController.RequestRefreshSystem(node);
        }

        public void AddInterface_Click(object sender, System.EventArgs e)
        {
            IxTreeNode node = m_ixTreeView.ContextIxTreeNode;
            m_contextController.RequestAddInterface(node);
        }

        public void RefreshInterface_Click(object sender, System.EventArgs e)
        {
            IxTreeNode node = m_ixTreeView.ContextIxTreeNode;
            m_contextController.RequestRefreshInterface(node);
        }

        public void UpdateNodeView(IxTreeNode node)
        {
            // The node argument is not used; the whole tree view is updated.
            m_treeController.UpdateIxTreeView();
        }

        public void ExpandNodeView(IxTreeNode node)
        {
            // Expands by the node's element, so a null node throws NullReferenceException here.
            m_treeController.ExpandResource(node.IocElement);
        }

        public void ExpandNodeView(IocElement element)
        {
            m_treeController.ExpandResource(element);
        }

        public void ModifyInterface_Click(object sender, System.EventArgs e)
        {
            IxTreeNode node = m_ixTreeView.ContextIxTreeNode;
            // Interfaces and instruments share one modify request; disable, enable and delete are
            // shared in the same way.
            m_contextController.RequestModifyResource(node);
        }

        public void DisableInterface_Click(object sender, System.EventArgs e)
        {
            IxTreeNode node = m_ixTreeView.ContextIxTreeNode;

            m_contextController.RequestDisableElement(node);
        }

        public void EnableInterface_Click(object sender, System.EventArgs e)
        {
            IxTreeNode node = m_ixTreeView.ContextIxTreeNode;

            m_contextController.RequestEnableElement(node);
        }

        public void DeleteInterface_Click(object sender, System.EventArgs e)
        {
            IxTreeNode node = m_ixTreeView.ContextIxTreeNode;
            m_contextController.RequestDeleteElement(node);
        }

        public void AddInstrument_Click(object sender, System.EventArgs e)
        {
            m_contextController.RequestAddInstrument(m_ixTreeView.ContextIxTreeNode);
        }

        public void InstrumentWebInterface_Click(object sender, System.EventArgs e)
        {
            IxTreeNode node = m_ixTreeView.ContextIxTreeNode;
            m_contextController.RequestViewInstrumenteWebInterface(node);
        }

        public void RefreshInstrument_Click(object sender, System.EventArgs e)
        {
            IxTreeNode node = m_ixTreeView.ContextIxTreeNode;
            m_contextController.RequestRefreshInstrument(node);
        }

        public void ModifyInstrument_Click(object sender, System.EventArgs e)
        {
            IxTreeNode node = m_ixTreeView.ContextIxTreeNode;
            m_contextController.RequestModifyResource(node);
        }

        public void DisableInstrument_Click(object sender, System.EventArgs e)
        {
            IxTreeNode node = m_ixTreeView.ContextIxTreeNode;
            m_contextController.RequestDisableElement(node);
        }

        public void EnableInstrument_Click(object sender, System.EventArgs e)
        {
            IxTreeNode node = m_ixTreeView.ContextIxTreeNode;
            m_contextController.RequestEnableElement(node);
        }

        public void DeleteInstrument_Click(object sender, System.EventArgs e)
        {
            IxTreeNode node = m_ixTreeView.ContextIxTreeNode;
            m_contextController.RequestDeleteElement(node);
        }

        public void AddVisaAlias_Click(object sender, System.EventArgs e)
        {
            IxTreeNode node = m_ixTreeView.ContextIxTreeNode;
            m_contextController.RequestAddVisaAlias(node);
        }

        public void ModifyVisaAlias_Click(object sender, System.EventArgs e)
        {
            IxTreeNode node = m_ixTreeView.ContextIxTreeNode;
            m_contextController.RequestModifyVisaAlias(node);
        }

        public void DeleteVisaAlias_Click(object sender, System.EventArgs e)
        {
            IxTreeNode node = m_ixTreeView.ContextIxTreeNode;
            // Deleting an alias uses the same delete request as interfaces and instruments.
            m_contextController.RequestDeleteElement(node);
        }

        public void UpdateDrivers_Click(object sender, System.EventArgs e)
        {
            IxTreeNode node = m_ixTreeView.ContextIxTreeNode;
            m_contextController.RequestDriverUpdate(node);
        }
        #endregion // class Event Handlers
    }
}
