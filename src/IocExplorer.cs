/*
 * A Windows Forms user control that shows the I/O configuration model as a tree. It turns tree
 * selections, label edits, context-menu choices and properties-view requests into changes on the
 * single IocModel held in m_masterModel. Most changes are wrapped in UndoBegin/UndoEnd. Undo
 * entries come from two places: direct UndoRecordAction calls, and model element events routed
 * through ReceiveIocElementEvent. Changes are then persisted through the discovery manager
 * (SaveAll, SaveResource, DeleteModel) and redrawn in the tree. Anything the host must act on,
 * such as refreshing the properties view or status, showing the reboot dialog or displaying a
 * context menu, is raised as SendIocExplorerEvent or SendContextMenuEvent rather than handled
 * here.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using Ivi.ConfigServer.Interop;
using Agilent.TMFramework.Connectivity.Model.DerivedElements;
namespace Agilent.TMFramework.Connectivity
{
	public class IocExplorer : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Owns the rename timer, which InitializeComponent creates with this container, so
		/// disposing the container in Dispose also disposes the timer.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		protected ApplicationServices m_services = null;
		protected HelpWrapper m_help = null;
		protected SettingsManager m_settings = null;
		/// <summary>
		/// Every undo helper below checks this for null and then does nothing, so edits still apply
		/// and save when the services supply no undo stack.
		/// </summary>
		protected UndoStack m_undo = null;

		/// <summary>
		/// Performs discovery, configuration and all persistence; the model itself is only edited
		/// in memory here and written out through this object.
		/// </summary>
		private IocDiscoveryManager m_discoveryManager = null;
		/// <summary>
		/// The one live model every operation edits; DeleteElement and GetSubmodel hand back
		/// detached submodels that are either saved, removed from storage or merged back with
		/// MergeSubmodel.
		/// </summary>
		private IocModel m_masterModel = null;
		/// <summary>
		/// Guards the long discovery and configuration runs. It is read and set only inside
		/// lock(this), and a run that finds it set returns without doing anything. Because
		/// lock(this) is reentrant for the thread that holds it, this flag, not the lock, is what
		/// stops a nested call made on the same thread.
		/// </summary>
		private bool m_refreshBusy = false;
		/// <summary>
		/// Only ShowRebootDialog assigns this, and only to true, so once the dialog has been shown
		/// IsRebootDialogNeeded returns false for the rest of this control's life.
		/// </summary>
		private bool m_rebootDialogAlreadyShown = false;

		/// <summary>
		/// When true, UndoRecordAction and UndoRecordIocElementEvent drop everything.
		/// UndoPerformAction raises it while replaying so that the model changes made by the replay
		/// are not recorded as new undo entries. UndoBegin lowers it again.
		/// </summary>
		private bool m_undoRecordingDisabled = false;
		/// <summary>
		/// While true, recorded non-select actions carry a select flag of false, so undoing them
		/// does not move the tree selection; UndoSelect entries always select. UndoBegin sets it
		/// from its argument and UndoEnd clears it.
		/// </summary>
		private bool m_undoSelectDisabled = false;
        /// <summary>
        /// Acts as a one-shot: ReceiveRenameNodeEvent enables it and the tick handler disables it
        /// before doing its work, so one refresh runs per rename.
        /// </summary>
        private System.Windows.Forms.Timer m_renameNodeTimer;
		/// <summary>
		/// The visible tree; it is subscribed to the model's element events in the constructor so
		/// it redraws as elements change.
		/// </summary>
		private IxTreeView m_ixTreeView;

		/// <summary>
		/// Builds only the designer controls; every member that touches m_masterModel,
		/// m_discoveryManager, m_settings or the tree-view event wiring needs the
		/// ApplicationServices constructor instead.
		/// </summary>
		public IocExplorer()
		{
			InitializeComponent();
		}

		public IocExplorer(ApplicationServices services)
		{
			// Must run first, because m_ixTreeView and m_renameNodeTimer are created here and are
			// subscribed to further down.
			InitializeComponent();

			m_services = services;
			m_help = services.HelpWrapper;
			m_settings = services.SettingsManager;
			m_undo = services.UndoStack;

			// Register persistent settings
			SettingsConstants.InitializeSettings(m_settings);

			// Restore view persistent state
			String state = m_settings.UserSettings.GetValue("IoConfiguration.PropertiesViewDetailedViewEnabled");
			// Convert.ToBoolean turns a null string into false and parses "True"/"False"
			// case-insensitively, so an unset value starts with the detailed view off. The
			// property is static, so the value is shared by every properties view.
			IocElementPropertiesView.DetailedViewPersistentState = Convert.ToBoolean(state);

			// Initialize model
			m_masterModel = new IocModel();
			// The model starts empty here; nothing in the constructor discovers or loads elements,
			// so they arrive through the discovery calls below.
			m_discoveryManager = new IocDiscoveryManager(services);

			// Respond to discovery events
			m_masterModel.SendIocElementEvent += new IocElementEventHandler(ReceiveIocElementEvent);
			// Multicast handlers run in subscription order, so each element event is turned into
			// an undo record by ReceiveIocElementEvent before the tree view reacts to it.
			m_masterModel.SendIocElementEvent += new IocElementEventHandler(m_ixTreeView.ReceiveIocElementEvent);
            // Selection, label-edit and context-menu requests from the tree all come back to
            // handlers in this class, which apply them to the model and then notify the host.
            m_ixTreeView.SendSelectNodeEvent += ReceiveSelectNodeEvent;
            m_ixTreeView.SendRenameNodeEvent += ReceiveRenameNodeEvent;
			m_ixTreeView.SendContextMenuEvent += new ContextMenuEventHandler(ReceiveContextMenuEvent);

			// Setup rename node timer
			// This is necesssary because of bug in treeview where 
			// selection is int the wrong spot after rename.
			m_renameNodeTimer.Interval = 5;
			// With the interval of 5 ms set above, the tick runs shortly after the rename handler
			// returns and the tree has finished its own label processing.
			m_renameNodeTimer.Tick += new EventHandler(ReceiveRenameNodeTimerTick);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not from a finalizer,
			// as is usual for the disposing pattern.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.m_renameNodeTimer = new System.Windows.Forms.Timer(this.components);
            this.m_ixTreeView = new Agilent.TMFramework.Connectivity.IxTreeView();
            this.m_controlContextMenu = new System.Windows.Forms.ContextMenu();
            this.SuspendLayout();
            // 
            // m_ixTreeView
            // 
            this.m_ixTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ixTreeView.Location = new System.Drawing.Point(0, 0);
            this.m_ixTreeView.Name = "m_ixTreeView";
            this.m_ixTreeView.TabIndex = 0;
            // 
            // IocExplorer
            // 
            this.Controls.Add(this.m_ixTreeView);
            this.Name = "IocExplorer";
            this.ResumeLayout(false);

		}
		#endregion

		#region Class Properies

		/// <summary>
		/// Returns the live model itself, not a copy, so callers see and can change the same
		/// elements this control edits.
		/// </summary>
		public IocModel ConfigurationModel
		{
			get {return m_masterModel;}
		}

		/// <summary>
		/// The root node holds the system element; DeleteResource refuses to delete it, and full
		/// refreshes redraw and expand from it.
		/// </summary>
		public IxTreeNode RootIxTreeNode
		{
			get {return m_ixTreeView.RootIxTreeNode;}
		}

		public IxTreeNode SelectedIxTreeNode
		{
			get {return m_ixTreeView.SelectedIxTreeNode;}
		}

		public IocElement SelectedIocElement
		{
			get {return m_ixTreeView.SelectedIxTreeNode.IocElement;}
		}

		#region Methods for testing purposes

		/// <summary>
		/// Each of these four properties reads and writes the discovery manager's flag of the same
		/// name; nothing in this class consults them directly.
		/// </summary>
		public bool IoLibDiscoveryEnabled
		{
			get {return m_discoveryManager.IoLibDiscoveryEnabled;}
			set {m_discoveryManager.IoLibDiscoveryEnabled = value;}
		}

		public bool VisaDiscoveryEnabled
		{
			get {return m_discoveryManager.VisaDiscoveryEnabled;}
			set {m_discoveryManager.VisaDiscoveryEnabled = value;}
		}

		public bool DebugDiscoveryEnabled
		{
			get {return m_discoveryManager.DebugDiscoveryEnabled;}
			set {m_discoveryManager.DebugDiscoveryEnabled = value;}
		}

		public bool IviDiscoveryEnabled
		{
			get {return m_discoveryManager.IviDiscoveryEnabled;}
			set {m_discoveryManager.IviDiscoveryEnabled = value;}
		}

		#endregion

		#endregion

		#region Class Methods

		public void SetSelectedIxTreeNode(IxTreeNode node)
		{
			m_ixTreeView.SetSelectedIxTreeNode(node);
		}

		/// <summary>
		/// Reports the model's NewResources flag as-is; nothing in this class sets or clears it.
		/// </summary>
		public bool IsSaveNeeded()
		{
			return m_masterModel.NewResources;
		}

		/// <summary>
		/// Scans every interface in the model and stops at the first VXI-over-FireWire resource; an
		/// empty model returns false.
		/// </summary>
		public bool IsVxiPresent()
		{
			foreach (IocInterface iocInterface in m_masterModel.GetInterfaces()) 
			{
				if (iocInterface.IsVxiFirewireResource()) 
				{
					return true;
				}
			}
			return false;
		}

		public bool IsRemoteIoServerRunning()
		{
			return IocUtility.LanServerRunning();
		}

		/// <summary>
		/// Only TCPIP instrument nodes have a web page; any other element type, or a node without
		/// an element, is ignored without a message.
		/// </summary>
		public void ShowWebPageForNode(IxTreeNode node)
		{
			IocElement element = node.IocElement;
			if (element == null) return;
			IocInstrumentTcpip inst = element as IocInstrumentTcpip;
			if (inst == null) return;
			String host = inst.HostName;
			ViewInstrumentWebPage(host);
		}

		public static void ViewInstrumentWebPage(String host)
		{
			host = host.Trim();
			if (host.Length == 0) return;
			String url = "http://" + host;
			Uri uri = null;
			try 
			{
				uri = new Uri(url);
			} 
			catch (UriFormatException e) 
			{
				IoLog.Error(String.Format("Instrument web page URL was invalid: {0}\n{1}",url, e.Message), "InstrumentWebPage");
				return;
			}
			if (uri == null) return;
			// Uri.ToString returns the normalized form, for example with a trailing slash added
			// when the path is empty, so the string that is started can differ slightly from the
			// one that was built.
			String s = uri.ToString();
			ProcessStartInfo pi = new ProcessStartInfo(s);
			Process.Start(pi);
		}

		public bool IsRebootActionNeeded()
		{
			return IocUtility.RebootRequired;
		}

		/// <summary>
		/// True only while a reboot is pending and this control has not yet shown the reboot
		/// dialog; callers use it to decide whether to raise ShowRebootDialog.
		/// </summary>
		public bool IsRebootDialogNeeded()
		{
			return IsRebootActionNeeded() && ! m_rebootDialogAlreadyShown;
		}

		/// <summary>
		/// Call this before the control goes away: it writes the detailed-view flag as
		/// "True"/"False", which the constructor reads back with Convert.ToBoolean, and then shuts
		/// down the discovery manager.
		/// </summary>
		public void Shutdown()
		{
			// Save properties view persistent detailed view state
			m_settings.UserSettings.SetValue("IoConfiguration.PropertiesViewDetailedViewEnabled", 
				IocElementPropertiesView.DetailedViewPersistentState.ToString());

			// Cleanup references
			m_discoveryManager.Shutdown();
		}

		public void SaveAll()
		{
			// Persists the whole model; the per-element SaveResource writes only one element's
			// submodel.
			m_discoveryManager.SaveModel(m_masterModel);
		}

		public void WriteConfigurationFile(String fileName)
		{
			// Writes the model to the named file through a static helper and does not touch the
			// saved configuration or the undo stack.
			IocDiscoveryManager.WriteConfigurationFile(m_masterModel, fileName);
		}

		public void SaveResource(IxTreeNode node)
		{
			if (node == null) return;
			if (node.IocElement == null) return;
			SaveResource(node.IocElement);
		}

		/// <summary>
		/// >------THIS IOCELEMENT CAN BE A CHILD-------
        /// >------THIS METHOD ASSUMES THE IOCELEMENT IS IN THE MODEL AND REPLACES THE OLD VERSION-----
		/// </summary>
		public void SaveResource(IocElement element)
		{
			if (element == null) return;
			// Only the submodel returned for the element is handed to SaveModel, so a single edit
			// avoids rewriting every element the way SaveAll does.
			IocModel toSaveModel = m_masterModel.GetSubmodel(element);
            m_discoveryManager.SaveModel(toSaveModel);
		}

		/// <summary>
		/// Runs a full configuration pass with progress reporting. The steps are: start IO Control,
		/// open an undo group with the current selection recorded, configure, save everything,
		/// close the group, then redraw from the root, expand it and select it. The finally block
		/// resets m_refreshBusy even if one of these steps throws.
		/// </summary>
		public void ConfigureAll(IProgressDialog progressDialog)
		{
			lock(this)
			{
				if (m_refreshBusy == true) return;
				m_refreshBusy = true;
				try
				{
					// IO Control is launched first, if it is not running, so that it is up before
					// configuration starts.
					StartIoControlSilently();
					UndoBegin(true);
					// Recording the selected element first means that undoing the whole group
					// returns the tree selection to it.
					UndoRecordAction(IxUndoActionType.UndoSelect, m_ixTreeView.SelectedIxTreeNode.IocElement);
					m_discoveryManager.ConfigureAll(m_masterModel, true, progressDialog);
					SaveAll();
					UndoEnd();
					m_ixTreeView.UpdateIxTreeView(m_ixTreeView.RootIxTreeNode);
					m_ixTreeView.ExpandResource(m_ixTreeView.RootIxTreeNode.IocElement);
					m_ixTreeView.SetSelectedIxTreeNode(m_ixTreeView.RootIxTreeNode);
				}
				finally
				{
					m_refreshBusy = false;
				}
			}
		}

		/// <summary>
		/// Same sequence as the IProgressDialog overload but with a title and description for the
		/// discovery manager. At the end it asks the host to refresh the properties view instead of
		/// selecting the root node.
		/// </summary>
		public void ConfigureAll(String title, String description)
		{
			lock(this)
			{
				if (m_refreshBusy == true) return;
				m_refreshBusy = true;
				StartIoControlSilently();
				UndoBegin(true);
				UndoRecordAction(IxUndoActionType.UndoSelect, m_ixTreeView.SelectedIxTreeNode.IocElement);
				m_discoveryManager.ConfigureAll(m_masterModel, true, title, description);
				SaveAll();
				UndoEnd();
				m_ixTreeView.UpdateIxTreeView(m_ixTreeView.RootIxTreeNode);
				m_ixTreeView.ExpandResource(m_ixTreeView.RootIxTreeNode.IocElement);
				OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.UpdatePropertiesView, null));
				m_refreshBusy = false;
			}
		}

		/// <summary>
		/// Rediscovers the whole model starting from a node that must carry an element. The null
		/// checks come before the busy check, so a bad node never sets the flag. The properties
		/// view is refreshed only when that node is the current selection.
		/// </summary>
		public void DiscoverAll(IxTreeNode currentNode, String title, String description)
		{
			lock(this)
			{
				if (currentNode == null) return;
				if (currentNode.IocElement == null) return;
				if (m_refreshBusy == true) return;
				m_refreshBusy = true;
				StartIoControlSilently();
				UndoBegin(true);
				UndoRecordAction(IxUndoActionType.UndoSelect, currentNode.IocElement);
				// The UndoReboot payload captures IocUtility.RebootRequired as it is now, before
				// discovery can change it, so undoing the group puts the pending-reboot state back
				// to this value.
				UndoRecordAction(IxUndoActionType.UndoReboot, currentNode.IocElement);
				m_discoveryManager.DiscoverAll(m_masterModel, true, title, description);
				SaveAll();
				UndoEnd();
				m_ixTreeView.UpdateIxTreeView(m_ixTreeView.RootIxTreeNode);
				m_ixTreeView.ExpandResource(m_ixTreeView.RootIxTreeNode.IocElement);
				if (currentNode == m_ixTreeView.SelectedIxTreeNode) 
				{
					OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.UpdatePropertiesView, null));
				}
				if (IsRebootDialogNeeded()) 
				{
					// The event argument is false here, while the edit methods below pass true;
					// ShowRebootDialog only offers its undo path when the value it receives is
					// true.
					OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.ShowRebootDialog, false));
				}
				m_refreshBusy = false;
			}
		}

		/// <summary>
		/// Rediscovers one node inside its own undo group and redraws only that node's subtree. The
		/// reboot dialog is considered only when the node is an interface.
		/// </summary>
		public void DiscoverResource(IxTreeNode node, String title, String description)
		{
			lock(this)
			{
				if (node == null) return;
				if (m_refreshBusy == true) return;
				m_refreshBusy = true;
				StartIoControlSilently();
				UndoBegin(true);
				UndoRecordAction(IxUndoActionType.UndoSelect, node.IocElement);
				UndoRecordAction(IxUndoActionType.UndoReboot, node.IocElement);
				// testForBusy is false because this method has already set m_refreshBusy; passing
				// true would make the nested call see the flag and return without discovering.
				DiscoverElementWithNoUndo(node.IocElement, title, description, false);
				UndoEnd();
				m_ixTreeView.UpdateIxTreeNode(node);
				m_ixTreeView.ExpandResource(node.IocElement);
				if (node == m_ixTreeView.SelectedIxTreeNode) 
				{
					OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.UpdatePropertiesView, null));
				}
				if (node.IocElement is IocInterface && IsRebootDialogNeeded()) 
				{
					OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.ShowRebootDialog, false));
				}
				m_refreshBusy = false;
			}
		}

		/// <summary>
		/// Opens no undo group of its own; element events raised by the discovery are still
		/// recorded, into whatever group the caller has open. With testForBusy true it takes and
		/// releases m_refreshBusy itself. With false it leaves the flag to the caller.
		/// </summary>
		public void DiscoverElementWithNoUndo(IocElement element, String title, String description, bool testForBusy)
		{
			lock(this)
			{
				if (element == null) return;
				if (testForBusy) 
				{
					if (m_refreshBusy == true) return;
					m_refreshBusy = true;
				}
				StartIoControlSilently();
				IocElement elementToDiscover = element;
				// A VISA alias is not discovered on its own: its parent device, found by
				// ParentHashKey, is discovered instead. If no parent is found, the error is logged
				// and the alias itself is passed on.
				if (elementToDiscover is IocVisaAlias) 
				{
					if (m_masterModel.ContainsEquivalent(elementToDiscover.ParentHashKey, IocElementType.Device)) 
					{
						IocElement parent = m_masterModel.FindElement(elementToDiscover.ParentHashKey, IocElementType.Device);
						if (parent != null) 
						{
							elementToDiscover = parent;
						} 
						else 
						{
							IoLog.Error(String.Format("Could not find parent {0} for IocVisaAlias element {1}", 
								elementToDiscover.ParentHashKey, elementToDiscover.HashKey), "InstrumentExplorerController.DiscoverElementWithNoUndo");
						}
					} 
					else 
					{
						IoLog.Error(String.Format("Could not find parent {0} for IocVisaAlias element {1}", 
							elementToDiscover.ParentHashKey, elementToDiscover.HashKey), "InstrumentExplorerController.DiscoverElementWithNoUndo");
					}
				}
				m_discoveryManager.DiscoverElement(elementToDiscover, m_masterModel, true, title, description);
				// Discovery results are persisted at once with a full save, so callers that only
				// need the in-memory change still end up with it stored.
				SaveAll();
				if (testForBusy) 
				{
					m_refreshBusy = false;
				}
			}
		}

		/// <summary>
		/// Only starts the label edit in the tree; the new name is applied later in
		/// ReceiveRenameNodeEvent, when the edit finishes.
		/// </summary>
		public void RenameResource(IxTreeNode node)
		{
			if (node == null) return;
			if (node.IocElement == null) return;
			m_ixTreeView.RenameIxTreeNode(node);
		}

		/// <summary>
		/// Clears a node's warning when the element allows it; otherwise it only shows a modal
		/// dialog explaining that the warning cannot be cleared. On the clear path an instrument
		/// with an available IDN and a non-empty model number gets that model number as its
		/// friendly name. The element is then saved, rediscovered, redrawn and, if it is selected,
		/// reselected.
		/// </summary>
		public void ClearResource(IxTreeNode node)
		{
			if (node == null) return;
			if (node.IocElement == null) return;
			IocElement element = node.IocElement;
			IocElement previousStateOfElement = element.MakeCopy();

			if (element.IsWarningClearable()) 
			{
				// Set friendly name to idn
				if (element is IocInstrument) 
				{
					IocInstrument instrument = element as IocInstrument;
					if (instrument.IdnAvailable && instrument.IdnModelNumber != System.String.Empty)
					{
						instrument.FriendlyName = instrument.IdnModelNumber;
					}
				}

				element.Warning = false;
				SaveResource(element);
				// Rediscovery runs after the save and takes the busy flag itself, so while a full
				// discovery holds the flag the clear is saved but the rediscovery is skipped.
				DiscoverElementWithNoUndo(element, null, null, true);
				element.OnElementUpdateEvent(element);
				m_ixTreeView.UpdateIxTreeNode(node);
				if (node == m_ixTreeView.SelectedIxTreeNode) 
				{
					// Re-raising the tree's select event runs ReceiveSelectNodeEvent again, which
					// posts UpdateSelectedNode so the host redraws the properties of the cleared
					// element.
					m_ixTreeView.OnSelectNodeEvent(this, new TreeViewEventArgs(node, TreeViewAction.Unknown));
				}
			} 
			else 
			{
				UnclearableWarningsDialog dialog = new UnclearableWarningsDialog(this.m_services);
				dialog.StartPosition = FormStartPosition.CenterParent;
				dialog.ShowDialog();
			}
		}
		
		/// <summary>
		/// Marks the node's element as ignored: it records the pre-change copy as an UndoModify,
		/// sets Disabled, saves just this element and raises an update event with the old state.
		/// The host then updates the properties view if the node is selected, or the status bar
		/// otherwise.
		/// </summary>
		public void DisableResource(IxTreeNode node)
		{
			if (node == null) return;
			if (node.IocElement == null) return;
			IocElement element = node.IocElement;
			IocElement previousStateOfElement = element.MakeCopy();
			UndoRecordAction(IxUndoActionType.UndoModify, previousStateOfElement);
			element.Disabled = true;
			SaveResource(element);
			// The pre-change copy is passed so that listeners, including the undo recorder,
			// receive the state from before Disabled was set.
			element.OnElementUpdateEvent(previousStateOfElement);
			IxTreeNode selectedIxTree = m_ixTreeView.SelectedIxTreeNode;

			if (node == selectedIxTree) 
			{
				OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.UpdatePropertiesView, null));
			} 
			else 
			{
				OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.UpdateExplorerStatus, null));
			}
		}

		/// <summary>
		/// Reverses DisableResource inside one undo group, then rediscovers the element.
		/// Rediscovery only comes after Disabled is cleared and saved, so discovery sees the
		/// element as active. The element is expanded and redrawn before the group closes.
		/// </summary>
		public void EnableResource(IxTreeNode node)
		{
			if (node == null) return;
			if (node.IocElement == null) return;
			IocElement element = node.IocElement;
			IocElement previousStateOfElement = element.MakeCopy();

			UndoBegin(true);
			// Assumes a selected node exists: its element is recorded so undoing the group
			// restores the selection.
			UndoRecordAction(IxUndoActionType.UndoSelect, m_ixTreeView.SelectedIxTreeNode.IocElement);
			UndoRecordAction(IxUndoActionType.UndoModify, previousStateOfElement);
			element.Disabled = false;                        
			SaveResource(element);
			element.OnElementUpdateEvent(previousStateOfElement);
			DiscoverElementWithNoUndo(element, null, null, true);
			m_ixTreeView.ExpandResource(element);
			m_ixTreeView.UpdateIxTreeView(node);
			SaveResource(element);
			UndoEnd();

			IxTreeNode selectedIxTree = m_ixTreeView.SelectedIxTreeNode;
			if (node == selectedIxTree) 
			{
			    OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.UpdatePropertiesView, null));
			} 
			else 
			{
			    OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.UpdateExplorerStatus, null));
			}
		}

		/// <summary>
		/// Edits an element through its default properties dialog, which works on the live element;
		/// the copy taken first is the baseline for every comparison below. A cancelled dialog
		/// returns at once. If the edit changed the element's key into one that already exists in
		/// the model, the old copy is put back and the edit is refused. Otherwise the change is
		/// applied inside one undo group, and any element that is not an alias and is not disabled
		/// is rediscovered.
		/// </summary>
		public void ModifyResource(IxTreeNode node)
		{
			if (node == null) return;
			if (node.IocElement == null) return;
			IocElement element = node.IocElement;
			IocElement previousStateOfElement = element.MakeCopy();
			m_ixTreeView.SetSelectedIxTreeNode(element);
			IocElementPropertiesDialog dialog = element.CreateDefaultPropertiesDialog(m_masterModel, m_services);
			dialog.StartPosition = FormStartPosition.CenterParent;
			DialogResult result = dialog.ShowDialog();

			// User canceled dialog
			if (result != DialogResult.OK) return;

			// User changed key element properties, but resulted in equivalent element
			if (element.HashKey != previousStateOfElement.HashKey && m_masterModel.ContainsEquivalent(element)) 
			{
				// Restores the pre-dialog copy in the model so the refused key change leaves
				// nothing behind. Devices and aliases get a warning box; other types are only
				// logged. No undo group is opened on this path.
				m_masterModel.ReplaceElement(previousStateOfElement);
                
                // A Duplicate instrument has been added with same address or name as existing
                if (element is IocDevice) 
                {
                    String title = ResMgr.GetString("DialogTitle_ConnectionExpert");
                    String message = ResMgr.GetString("DialogMessage_DuplicateInstrument");
                    // The localized message is a format string with {0} filled by the element's
                    // display name.
                    message = String.Format(message, element.DisplayName);
                    System.Windows.Forms.MessageBox.Show(message, title,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                else if (element is IocVisaAlias) 
                {
                    String title = ResMgr.GetString("DialogTitle_ConnectionExpert");
                    String message = ResMgr.GetString("DialogMessage_DuplicateInstrument");
                    message = String.Format(message, element.DisplayName);
                    System.Windows.Forms.MessageBox.Show(message, title,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                else 
                {
                    IoLog.Error(String.Format("A duplicate of {0} = '{1}' was created.", element.PrimaryElementType.ToString(), element.DisplayName), "InstrumentExplorerController.ModifyResource");
                    return;
                }
			}

			// Otherwise continue with valid dialog property changes
			UndoBegin(true);
			// Both records hold the pre-dialog copy: the select entry restores the element and the
			// selection, and the reboot entry restores the pending-reboot flag as it stands before
			// this edit.
			UndoRecordAction(IxUndoActionType.UndoSelect, previousStateOfElement);
			UndoRecordAction(IxUndoActionType.UndoReboot, previousStateOfElement);
			element.New = false;
			element.Warning = false;
			// When nothing differs from the copy, the final else only raises the update event and
			// saves this element. When something differs, the path depends on the type and on
			// whether a key field (interface ids, device address, alias name) changed, because a
			// key change needs the stored entries removed and rewritten rather than saved in
			// place.
			if (! element.IsIdentical(previousStateOfElement)) 
			{
				if (element is IocInterface) 
				{
					IocInterface interfaceCopy = (IocInterface) element;
					IocInterface previousStateInterface = (IocInterface) previousStateOfElement;
					if (interfaceCopy.VisaInterfaceId != previousStateInterface.VisaInterfaceId || 
						interfaceCopy.SiclInterfaceId != previousStateInterface.SiclInterfaceId) 
					{
						// These two variables receive the ids entered in the dialog; the element
						// is then set back to its previous ids so it matches what is stored before
						// the delete.
						String oldVisaInterfaceId = interfaceCopy.VisaInterfaceId;
						String oldSiclInterfaceId = interfaceCopy.SiclInterfaceId;
						interfaceCopy.VisaInterfaceId = previousStateInterface.VisaInterfaceId;
						interfaceCopy.SiclInterfaceId = previousStateInterface.SiclInterfaceId;
						// With the previous ids restored, the model entry is replaced and then
						// deleted together with its subtree. The aliases and devices in the
						// returned submodel are removed from storage one by one.
						m_masterModel.ReplaceElement(previousStateInterface, false);
						IocModel changedInterfaceModel = m_masterModel.DeleteElement(interfaceCopy);
						foreach (IocElement toDelete in changedInterfaceModel.GetVisaAliases()) 
						{
							m_discoveryManager.DeleteElement(toDelete);
						}
						foreach (IocElement toDelete in changedInterfaceModel.GetDevices()) 
						{
							m_discoveryManager.DeleteElement(toDelete);
						}
						changedInterfaceModel.ReplaceElement(interfaceCopy, false);
						// Only ids that actually differ are pushed through. For example, if the
						// VISA id went from GPIB0 to GPIB1, oldVisaInterfaceId holds GPIB1 and the
						// element holds GPIB0, so the VISA update runs with GPIB1. An unchanged
						// SICL id skips its branch.
						if (interfaceCopy.VisaInterfaceId != oldVisaInterfaceId) 
						{
							changedInterfaceModel.UpdateVisaInterfaceIdAndChildren(interfaceCopy, oldVisaInterfaceId);
						}
						if (interfaceCopy.SiclInterfaceId != oldSiclInterfaceId) 
						{
							changedInterfaceModel.UpdateSiclInterfaceIdAndChildren(interfaceCopy, oldSiclInterfaceId);
						}
						// The renamed subtree is merged back, dependent interfaces are updated
						// from the previous state, and the whole model is saved because entries
						// outside this interface may have changed.
						m_masterModel.MergeSubmodel(changedInterfaceModel);
						m_masterModel.UpdateDependentInterfaces(interfaceCopy, previousStateInterface);
						SaveAll();
					} 
					else 
					{
						element.OnElementUpdateEvent(previousStateOfElement);
						SaveResource(element);
					}
				} 
				else if (element is IocDevice) 
				{
					IocDevice deviceCopy = (IocDevice) element;
					IocDevice previousStateDevice = (IocDevice) previousStateOfElement;
					// Same pattern for a changed device address. The entered address is held aside
					// and the element is restored to the stored address. The device's submodel is
					// deleted from the model and from storage. The submodel is then given the
					// entered address, merged back and saved in full.
					if (deviceCopy.VisaAddress != previousStateDevice.VisaAddress) 
					{
						String oldVisaAddress = deviceCopy.VisaAddress;
						deviceCopy.VisaAddress = previousStateDevice.VisaAddress;
						m_masterModel.ReplaceElement(previousStateDevice, false);
						IocModel changedDeviceModel = m_masterModel.DeleteElement(deviceCopy);
						m_discoveryManager.DeleteModel(changedDeviceModel);
						changedDeviceModel.ReplaceElement(deviceCopy, false);
						changedDeviceModel.UpdateVisaAddress(deviceCopy, oldVisaAddress);
						m_masterModel.MergeSubmodel(changedDeviceModel);
						SaveAll();
					} 
					else 
					{
						element.OnElementUpdateEvent(previousStateOfElement);
						SaveResource(element);
					}
				} 
				else if (element is IocVisaAlias) 
				{
					IocVisaAlias aliasCopy = (IocVisaAlias) element;
					IocVisaAlias previousStateAlias = (IocVisaAlias) previousStateOfElement;
					// Same pattern for a renamed alias, except that there is no ReplaceElement
					// before the delete and no ReplaceElement on the detached submodel before
					// UpdateVisaAlias.
					if (aliasCopy.VisaAlias != previousStateAlias.VisaAlias) 
					{
						String oldVisaAlias = aliasCopy.VisaAlias;
						aliasCopy.VisaAlias = previousStateAlias.VisaAlias;                        
						IocModel changedAliasModel = m_masterModel.DeleteElement(aliasCopy);
						m_discoveryManager.DeleteModel(changedAliasModel);
						changedAliasModel.UpdateVisaAlias(aliasCopy, oldVisaAlias);
						m_masterModel.MergeSubmodel(changedAliasModel);
						SaveAll();
					}
					else 
					{
						element.OnElementUpdateEvent(previousStateOfElement);
						SaveResource(element);
					}
				} 
				else 
				{
					element.OnElementUpdateEvent(previousStateOfElement);
					SaveResource(element);
				}
			} 
			else 
			{
				element.OnElementUpdateEvent(previousStateOfElement);
				SaveResource(element);
			}

			// Aliases are not rediscovered, and disabled elements are not either, so only active
			// interfaces, devices and the system are refreshed after an edit.
			if (! (element is IocVisaAlias) && ! element.Disabled) 
			{
				DiscoverElementWithNoUndo(element, null, null, true);
				m_ixTreeView.ExpandResource(element);
				m_ixTreeView.UpdateIxTreeNode(node);
			}
			UndoEnd();
			// The reboot prompt is offered with an undo button only for interface edits, since
			// those are the edits this class checks the reboot flag for.
			if (node.IocElement is IocInterface && IsRebootDialogNeeded()) 
			{
				OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.ShowRebootDialog, true));
			}
		}

		/// <summary>
		/// GPIB-only variant of ModifyResource using the 488 properties dialog.
		/// UpdatePropertiesDialog fills the dialog from the element first. The dialog's values are
		/// written back by UpdateAgt488Properties only after OK, inside the undo group, and a
		/// cancel returns before the group is opened.
		/// </summary>
		public void Modify488InterfaceResource(IxTreeNode node)
		{
			if (node == null) return;
			if (node.IocElement == null) return;
			IocInterfaceGpib iocInterfaceGpib = node.IocElement as IocInterfaceGpib;
			if (iocInterfaceGpib == null) return;
			IocElement previousStateOfElement = iocInterfaceGpib.MakeCopy();
			m_ixTreeView.SetSelectedIxTreeNode(iocInterfaceGpib);
			Agt488PropertiesDialog iocPropertyDialog = new Agt488PropertiesDialog(iocInterfaceGpib, m_services.HelpWrapper);
			iocPropertyDialog.UpdatePropertiesDialog();
			iocPropertyDialog.StartPosition = FormStartPosition.CenterParent;
			DialogResult result = iocPropertyDialog.ShowDialog();

			// User canceled dialog
			if (result != DialogResult.OK) return;

			// Otherwise continue with valid dialog property changes
			UndoBegin(true);
			UndoRecordAction(IxUndoActionType.UndoSelect, previousStateOfElement);
			UndoRecordAction(IxUndoActionType.UndoReboot, previousStateOfElement);
			iocInterfaceGpib.New = false;
			iocInterfaceGpib.Warning = false;
			iocPropertyDialog.UpdateAgt488Properties();
			iocInterfaceGpib.OnElementUpdateEvent(previousStateOfElement);
			SaveResource(iocInterfaceGpib);
			// A disabled interface is saved but not rediscovered, so its tree node is left as it
			// is.
			if (! iocInterfaceGpib.Disabled) 
			{
				DiscoverElementWithNoUndo(iocInterfaceGpib, null, null, true);
				m_ixTreeView.ExpandResource(iocInterfaceGpib);
				m_ixTreeView.UpdateIxTreeNode(node);
			}
			UndoEnd();
			if (IsRebootDialogNeeded()) 
			{
				OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.ShowRebootDialog, true));
			}
		}

		/// <summary>
		/// Deletes an interface only when no other interface depends on it. Only a null result from
		/// GetDependentInterfaces counts as having no dependents; any array, even an empty one,
		/// opens the dependency dialog and deletes nothing.
		/// </summary>
		public void DeleteInterface(IxTreeNode node)
		{
			if (node == null) return;
			if (node.IocElement == null || !(node.IocElement is IocInterface)) return;
			IocInterface element = (IocInterface) node.IocElement;

			IocInterface[] dependents = m_masterModel.GetDependentInterfaces(element);
			if (dependents != null) 
			{
				InterfaceDependenciesDialog dependenciesDialog = new InterfaceDependenciesDialog(element, dependents, this.m_services);
				dependenciesDialog.StartPosition = FormStartPosition.CenterParent;
				dependenciesDialog.ShowDialog();
				return;
			} 
			else 
			{                
				UndoBegin(true);
				UndoRecordAction(IxUndoActionType.UndoSelect, element);
				// DeleteElement removes the interface and its subtree from the model and returns
				// them as a submodel, which DeleteModel then removes from storage.
				IocModel deleteModel = m_masterModel.DeleteElement(element);
				m_discoveryManager.DeleteModel(deleteModel);
				UndoEnd();		
				OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.UpdateExplorerStatus, null));	
				if (IsRebootDialogNeeded()) 
				{
				    OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.ShowRebootDialog, true));
				}
			}			
		}
		
		/// <summary>
		/// Deletes a device or alias in one undo group. The root node can never be deleted, and
		/// interfaces are routed to DeleteInterface so the dependency check still applies.
		/// </summary>
		public void DeleteResource(IxTreeNode node)
		{
			if (node == null) return;
			if (node.IocElement == null) return;
			if (node == m_ixTreeView.RootIxTreeNode) return;
			IocElement element = node.IocElement;
			if (element is IocInterface) 
			{
				DeleteInterface(node);
				return;
			}

			UndoBegin(true);
			UndoRecordAction(IxUndoActionType.UndoSelect, element);
			IocModel deleteModel = m_masterModel.DeleteElement(element);
			m_discoveryManager.DeleteModel(deleteModel);
			UndoEnd();		
			OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.UpdateExplorerStatus, null));	
		}
		
		/// <summary>
		/// Adds an interface in three modal steps: pick a type, pick an instance when there is more
		/// than one, then edit the new interface's properties. A cancel at any step discards the
		/// new interface without touching the model.
		/// </summary>
		public void AddInterface()
		{
			// Determine which interface instances are available to use
			// and allow the user to choose interface type (GPIB, SICL-TCPIP, VXI, etc)	
			IocInterfaceTypeSelection[] availableInterfaceTypes = m_discoveryManager.GetAvailableInterfaceTypes();
			AddInterfaceDialog selectTypeDialog = new AddInterfaceDialog(availableInterfaceTypes, m_services);
			selectTypeDialog.StartPosition = FormStartPosition.CenterParent;
			DialogResult result = selectTypeDialog.ShowDialog();
			
			// User canceled dialog
			if (result != DialogResult.OK) return;
			IocInterfaceTypeSelection selectedInterfaceType = selectTypeDialog.SelectedInterfaceType;
			IocInterfaceInstanceSelection[] availableInterfaceInstances = m_discoveryManager.GetAvailableInterfaceInstances(selectedInterfaceType);
			IocInterfaceInstanceSelection selectedInterfaceInstance = availableInterfaceInstances[0];

			// Determine interface instance to add, let user choose if needed
			if (availableInterfaceInstances.Length > 1) 
			{
				InterfaceInstancesDialog instancesDialog = new InterfaceInstancesDialog(availableInterfaceInstances, this.m_services);
				instancesDialog.StartPosition = FormStartPosition.CenterParent;
				DialogResult inResult = instancesDialog.ShowDialog();
				// Only Cancel aborts here; any other result goes on with the dialog's
				// SelectedInstance.
				if (inResult == DialogResult.Cancel) return;
				selectedInterfaceInstance = instancesDialog.SelectedInstance;
			}
			
			// Create the new interface element for the selection
			IocInterface iocInterface = m_discoveryManager.NewInterface(selectedInterfaceInstance);
			// The interface is created by the user here, so it is not flagged New.
			iocInterface.New = false;
			// Let the user change this created interface element's properties
			IocInterfacePropertiesDialog iocElementPropertiesDialog = (IocInterfacePropertiesDialog) iocInterface.CreateDefaultPropertiesDialog(m_masterModel, m_services);
			iocElementPropertiesDialog.StartPosition = FormStartPosition.CenterParent;
			DialogResult dialogResult = iocElementPropertiesDialog.ShowDialog();

			// User canceled dialog, discard newly created interface
			if (dialogResult != DialogResult.OK) return;
			// The equivalence check runs after the properties dialog, because that dialog is where
			// the user sets the key fields. A duplicate is only logged and the user sees no
			// message.
			if (! m_masterModel.ContainsEquivalent(iocInterface)) 
			{
				UndoBegin(true);
				UndoRecordAction(IxUndoActionType.UndoSelect, m_ixTreeView.SelectedIxTreeNode.IocElement);
				m_masterModel.AddElement(iocInterface);
				SaveResource(iocInterface);
				DiscoverElementWithNoUndo(iocInterface, null, null, true);
				// Expanding and then selecting the new element makes its discovered children
				// visible before the selection is recorded in the undo group.
				m_ixTreeView.ExpandResource(iocInterface);            
				m_ixTreeView.SetSelectedIxTreeNode(iocInterface);
				UndoEnd();
				if (IsRebootDialogNeeded()) 
				{
					OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.ShowRebootDialog, true));
				}
			} 
			else 
			{
				IoLog.Error(String.Format("A duplicate of interface '{0}' was created.", iocInterface.VisaInterfaceId), "InstrumentExplorerController.AddInterface");
			}
		}

		/// <summary>
		/// Adds an instrument to an interface the user picks in AddInstrumentDialog, starting from
		/// the context node. The new instrument is only created while the interface has room: with
		/// a capacity of 3 and 3 direct child devices, 3 &lt; 3 is false, so only an error is
		/// logged.
		/// </summary>
		public void AddInstrument(IxTreeNode node)
		{
			if (node == null) return;
			if (node.IocElement == null) return;
			// Determine which interface instances are available to use
			AddInstrumentDialog instrumentInterfaceDialog = new AddInstrumentDialog(node.IocElement, m_masterModel, this.m_services);
			instrumentInterfaceDialog.StartPosition = FormStartPosition.CenterParent;    
			// Let the user chose the interface
			DialogResult result = instrumentInterfaceDialog.ShowDialog();

			// User canceled dialog
			if (result != DialogResult.OK) return;
			IocInterface chosenInterface = instrumentInterfaceDialog.SelectedInterface;
			if (chosenInterface == null) return;

			// Check if we can add any more devices (GPIB hard-stop)
			int deviceCapacity = chosenInterface.DeviceCapacity;
			int numberOfInstruments = m_masterModel.NumberDirectChildrenDevicesOnInterface(chosenInterface);
			if (numberOfInstruments < deviceCapacity) 
			{
				IocInstrument iocInstrument = chosenInterface.NewInstrument();
				iocInstrument.New = false;
				IocElementPropertiesDialog iocElementPropertiesDialog = iocInstrument.CreateDefaultPropertiesDialog(m_masterModel, m_services);
				iocElementPropertiesDialog.StartPosition = FormStartPosition.CenterParent;
				DialogResult dialogResult = iocElementPropertiesDialog.ShowDialog();
				if (dialogResult != DialogResult.OK) return;
                
				// As with interfaces, the duplicate check runs after the properties dialog; here a
				// duplicate gets a warning box and nothing is added.
				if (! m_masterModel.ContainsEquivalent(iocInstrument)) 
				{
					UndoBegin(true);
					UndoRecordAction(IxUndoActionType.UndoSelect, m_ixTreeView.SelectedIxTreeNode.IocElement.MakeCopy());
					m_masterModel.AddElement(iocInstrument);
					SaveResource(iocInstrument);
					DiscoverElementWithNoUndo(iocInstrument, null, null, true);
					m_ixTreeView.ExpandResource(iocInstrument);            
					m_ixTreeView.SetSelectedIxTreeNode(iocInstrument);
					UndoEnd();
				} 
                else 
                {
					// A Duplicate instrument has been added with same address or name as existing
					String title = ResMgr.GetString("DialogTitle_ConnectionExpert");
					String message = ResMgr.GetString("DialogMessage_DuplicateInstrument");
                    message = String.Format(message, iocInstrument.DisplayName);
					System.Windows.Forms.MessageBox.Show(message, title,
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			} 
            else 
            {
				IoLog.Error(String.Format("The maximum number of devices ({0}) has been exceeded for {1}", deviceCapacity, chosenInterface.VisaInterfaceId), "InstrumentExplorerContoller.AddInstrumnet");
			}
		}

		/// <summary>
		/// Adds a VISA alias under a device. The default alias base is made unique against the
		/// model before the dialog opens, so the dialog starts with a name that is not taken. A
		/// name the user types that collides is still caught by ContainsEquivalent afterwards.
		/// Aliases are not rediscovered after being added.
		/// </summary>
		public void AddVisaAlias(IxTreeNode node)
		{
			if (node == null) return;
			if (!(node.IocElement is IocDevice)) return;
			IocDevice device = (IocDevice) node.IocElement;
			IocVisaAlias alias = device.NewVisaAlias();
			String aliasBase = device.GetDefaultAliasBase();
			aliasBase = m_masterModel.MakeVisaAliasUniqueForUseByModel(aliasBase);
			alias.VisaAlias = aliasBase;
			alias.New = false;            
			
			// Let the user change create visa alias's property
			IocElementPropertiesDialog iocElementPropertiesDialog = alias.CreateDefaultPropertiesDialog(m_masterModel, m_services);
			iocElementPropertiesDialog.StartPosition = FormStartPosition.CenterParent;
			DialogResult result = iocElementPropertiesDialog.ShowDialog();

			// User canceled dialog
			if (result != DialogResult.OK) return;
			if (! m_masterModel.ContainsEquivalent(alias)) 
			{
				UndoBegin(true);
				UndoRecordAction(IxUndoActionType.UndoSelect, m_ixTreeView.SelectedIxTreeNode.IocElement);
				m_masterModel.AddElement(alias);
				SaveResource(alias);
				m_ixTreeView.SetSelectedIxTreeNode(alias);
				UndoEnd();
			} 
			else 
			{
				String title = ResMgr.GetString("DialogTitle_ConnectionExpert");
				String message = ResMgr.GetString("DialogMessage_DuplicateVisaAlias");
				message = String.Format(message, alias.DisplayName);
				System.Windows.Forms.MessageBox.Show(message, title,
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Edits the remote IO server settings. The copy is the baseline and the dialog edits the
		/// original. Settings are written only after OK and only if something changed. A running
		/// server is then stopped, given 200 ms and started again. Nothing happens when the
		/// discovery manager returns no configuration.
		/// </summary>
		public void ConfigureRemoteIoServer()
		{
			IocInterface originalIocInterface = m_discoveryManager.GetRemoteIoServerConfiguration();
			if (originalIocInterface != null) 
			{
				IocInterface iocInterface = (IocInterface) originalIocInterface.MakeCopy();
				// Let the user change this interface element's properties
				IocInterfacePropertiesDialog iocElementPropertiesDialog = (IocInterfacePropertiesDialog) originalIocInterface.CreateDefaultPropertiesDialog(m_masterModel, m_services);
				iocElementPropertiesDialog.StartPosition = FormStartPosition.CenterParent;
				DialogResult result = iocElementPropertiesDialog.ShowDialog();

				// User canceled dialog
				if (result != DialogResult.OK) return;
				if (! originalIocInterface.IsIdentical(iocInterface)) 
				{
					m_discoveryManager.SetRemoteIoServerConfiguration(originalIocInterface);
					if (IsRemoteIoServerRunning()) 
					{
						StopRemoteIoServer();
						Thread.Sleep(200);
						StartRemoteIoServer();
					}
				} 
			}
		}

		/// <summary>
		/// Builds the executable path from the registry BaseDir value (empty by default) plus the
		/// bin subfolder. If reading the registry throws, s stays null, and File.Exists returns
		/// false for null, so nothing is started. A failure to start is logged, not thrown.
		/// </summary>
		public void StartRemoteIoServer()
		{
			using (IoRegistry registry = new IoRegistry()) 
			{
				String s = null;
				try 
				{
					s = registry.GetValue("BaseDir", String.Empty) + "\\bin\\siclland.exe";
				} 
				catch (Exception e) 
				{
					IoLog.Error(e.ToString(), "InstrumentExplorerController.StartRemoteIoServer");
				}
				if (File.Exists(s)) 
				{
					try
					{
						Process.Start(s);
					}
					catch (Exception f)
					{
						IoLog.Error(f.ToString(), "InstrumentExplorerControlller.StartRemoteIoServer");                        
					}
				}
			}
		}

		/// <summary>
		/// Acts on the first process with that name only. CloseMainWindow only asks it to close and
		/// does not wait, and Process.Close releases this object's handle without ending the
		/// process.
		/// </summary>
		public void StopRemoteIoServer()
		{
			Process[] processes = Process.GetProcessesByName("siclland");
			if (processes.Length > 0) 
			{
				processes[0].CloseMainWindow();
				processes[0].Close();
			}
		}

		/// <summary>
		/// Copies the LAN server's running state into the model's RemotelyShared flag and redraws
		/// the whole tree; UndoPerformAction calls this after every replay.
		/// </summary>
		public void UpdateRemotelySharedState()
		{
			bool remotelyShared = IocUtility.LanServerRunning();

			// Set explorer tree root remotely shared state
			m_masterModel.RemotelyShared = remotelyShared;
			m_ixTreeView.UpdateIxTreeView();
		}

		/// <summary>
		/// Launches IO Control with "-q" only when it is not already running. Failures are logged
		/// and swallowed, so the discovery that follows still runs.
		/// </summary>
		public void StartIoControlSilently()
		{
			if (! IocUtility.IoControlRunning()) 
			{
				try 
				{
					Process.Start(IoPaths.IoControl, "-q");
				} 
				catch (Exception e) 
				{
					IoLog.Error("Failed to start the IO Control", "InstrumentExplorerController.StartIoControlSilently");
                    IoLog.Error(e.ToString(), "InstrumentExplorerController.StartIoControlSilently");
				}
			}
		}

		/// <summary>
		/// Shows the reboot prompt modally and always marks it as shown, whatever the result. When
		/// the undo button is offered and the user picks Cancel, the last undo group is undone and
		/// the result becomes No. For example, Cancel with undoButton true returns No, and Cancel
		/// with undoButton false returns Cancel.
		/// </summary>
		public DialogResult ShowRebootDialog(bool undoButton)
		{
			RebootRequiredDialog dlg = new RebootRequiredDialog(undoButton, m_services);
			dlg.StartPosition = FormStartPosition.CenterParent;
			DialogResult result = dlg.ShowDialog();
			m_rebootDialogAlreadyShown = true;
			if (undoButton && result == DialogResult.Cancel) 
			{
				m_undo.Undo();
				result = DialogResult.No;
			}
			return result;
		}

		#endregion

		#region Internal Event Handler Methods

		/// <summary>
		/// Dispatches properties-view requests. It always acts on the tree's selected node, not on
		/// anything in the sender. After a modify, the same node is selected again so the view
		/// redraws from the edited element.
		/// </summary>
		public void ReceiveIocElementPropertiesViewEvent(Object sender, IocElementPropertiesViewEventArgs e)
		{
			if (sender == null || e == null) return;
			if (e.EventType == IocElementPropertiesViewEventType.Modify) 
			{
				ModifyResource(m_ixTreeView.SelectedIxTreeNode);
				SetSelectedIxTreeNode(m_ixTreeView.SelectedIxTreeNode);
			} 
			else if (e.EventType == IocElementPropertiesViewEventType.Modify488Properties) 
			{
				Modify488InterfaceResource(m_ixTreeView.SelectedIxTreeNode);
				SetSelectedIxTreeNode(m_ixTreeView.SelectedIxTreeNode);
			} 
			else if (e.EventType == IocElementPropertiesViewEventType.ClearWarning) 
			{
				ClearResource(m_ixTreeView.SelectedIxTreeNode);
			} 
			else 
			{
				IoLog.Error(String.Format("Unrecognized event {0} of type {1}", e.GetType().ToString(), e.EventType.ToString()), "IocExplorer.ReceiveIocElementPropertiesViewEvent");
			}
		}

		/// <summary>
		/// Only events raised by an IocModel that carry both the element and its previous state
		/// become undo records; events from other senders are logged as unrecognized.
		/// </summary>
		public void ReceiveIocElementEvent(Object sender, IocElementEventArgs e)
		{
			if (sender == null || e == null) return;
			if (e.Element == null) return;
			if (e.PreviousStateOfElement == null) return;

			if (sender is IocModel) 
			{
				UndoRecordIocElementEvent(e);
			} 
			else 
			{
				IoLog.Error(String.Format("Unrecognized sender of type {0}", sender.GetType().ToString()), "InstrumentExplorerController.ReceiveIocElementEvent");
			}
		}

		/// <summary>
		/// Rebuilds the menu items in place according to the element type (system, interface,
		/// device or alias) and leaves the menu unchanged for any other type. The event is
		/// forwarded to the host in every case, including when the sender is not a tree node.
		/// </summary>
		public void ReceiveContextMenuEvent(Object sender, ContextMenuEventArgs e)
		{
			if (sender == null || e == null) return;
			if (e.ContextMenu == null) return;
			if (sender is IxTreeNode) 
			{
				IxTreeNode node = (IxTreeNode) sender;
				if (node.IocElement != null) 
				{
					IocElement selectedElement = node.IocElement;                    
					ContextMenu menu = e.ContextMenu;
					if (selectedElement is IocSystem) 
					{
						menu = CreateContextMenuForSystemNode(menu, selectedElement);
					} 
					else if (selectedElement is IocInterface) 
					{
						menu = CreateContextMenuForInterfaceNode(menu, selectedElement);
					} 
					else if (selectedElement is IocDevice) 
					{
						menu = CreateContextMenuForInstrumentNode(menu, selectedElement);
					} 
					else if (selectedElement is IocVisaAlias) 
					{
						menu = CreateContextMenuForVisaAliasNode(menu, selectedElement);
					} 
				}
			}
			OnContextMenuEvent(sender, e);
		}

		/// <summary>
		/// Selecting an element shown as New clears that flag, saves it and redraws the node, so an
		/// element shows as New only until its first selection. The host is then told which node is
		/// selected.
		/// </summary>
		private void ReceiveSelectNodeEvent(Object sender, TreeViewEventArgs e)
		{
			if (sender == null || e == null) return;
			if (e.Node == null) return;
			if (! (e.Node is IxTreeNode)) return;
			if (((IxTreeNode) e.Node).IocElement == null) return;
			
			IxTreeNode selectedNode = (IxTreeNode) e.Node;
			IocElement selectedElement = selectedNode.IocElement;

			// Reset NEW flag if selected
			if (selectedElement.DisplayState == IocElementDisplayState.New)
			{
				selectedElement.New = false;
				SaveResource(selectedElement);
				m_ixTreeView.UpdateIxTreeNode(selectedNode);
			}

			// Notify controller                            
			OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.UpdateSelectedNode, selectedNode));
		}

		/// <summary>
		/// Applies a finished label edit as the element's friendly name. A null or empty label
		/// cancels the edit; WinForms reports a null Label when the user cancelled the edit.
		/// </summary>
		private void ReceiveRenameNodeEvent(Object sender, NodeLabelEditEventArgs e)
		{       
			if (sender == null) return;
			if (! (sender is IxTreeView)) return;
			if (e == null) return;
			if (! (e.Node is IxTreeNode)) return;
			IxTreeNode selectedNode = (IxTreeNode) e.Node;
			if (selectedNode.IocElement == null) return;
			IocElement selectedElement = selectedNode.IocElement;

			String newLabel = e.Label;

			if (newLabel == null || newLabel == String.Empty) 
			{
				e.CancelEdit = true;
			} 
			else 
			{
				// User only changed label to the long version. no need to save this abreviated version for the friendly name
				if (selectedElement is IocSystem) 
				{
					IocSystem system = (IocSystem) selectedElement;
					if (newLabel == system.SystemName) 
					{
						newLabel = String.Empty;
					}
				} 
				else if (selectedElement is IocInterface) 
				{
					IocInterface iface = (IocInterface) selectedElement;
					if (newLabel == iface.VisaInterfaceId) 
					{
						newLabel = String.Empty;
					}
				} 
				else if (selectedElement is IocDevice) 
				{
					IocDevice device = (IocDevice) selectedElement;
					if (newLabel == device.VisaAddress) 
					{
						newLabel = String.Empty;
					}
				}
                
				// The copy is taken before the assignment so the check below and the undo record
				// both see the old friendly name.
				IocElement oldElement = selectedElement.MakeCopy();
                IocElement renamedElement = selectedElement;
				renamedElement.FriendlyName = newLabel;

                // check if changed anything
                if (renamedElement.FriendlyName != oldElement.FriendlyName) {
         
                    // Aliases are saved through the same delete, storage removal, UpdateVisaAlias
                    // and merge sequence as ModifyResource's alias branch, followed by a full
                    // save, rather than through a single SaveElement.
                    if (renamedElement is IocVisaAlias) 
                    {
                        IocVisaAlias renamedVisaAlias = (IocVisaAlias) renamedElement;
                        IocVisaAlias oldVisaAlias = (IocVisaAlias) oldElement;
                        UndoBegin(true);
                        UndoRecordAction(IxUndoActionType.UndoSelect, oldElement);
                        String oldVisaAliasName = renamedVisaAlias.VisaAlias;
                        renamedVisaAlias.VisaAlias = oldVisaAlias.VisaAlias;
                        IocModel changedAliasModel = m_masterModel.DeleteElement(renamedVisaAlias);
                        m_discoveryManager.DeleteModel(changedAliasModel);
                        changedAliasModel.UpdateVisaAlias(renamedVisaAlias, oldVisaAliasName);
                        m_masterModel.MergeSubmodel(changedAliasModel);
                        SaveAll();
                        UndoEnd();
                    }
                    else 
                    {
                        UndoBegin(true);
                        UndoRecordAction(IxUndoActionType.UndoSelect, oldElement);
                        renamedElement.OnElementUpdateEvent(oldElement);
                        m_discoveryManager.SaveElement(renamedElement);
                        UndoEnd();
                    }
                    m_ixTreeView.SetSelectedIxTreeNode(renamedElement);
                }
			}
			// Commits the edit, then hands the node refresh and status update to the timer so they
			// run on a later tick, after this handler has returned.
			selectedNode.EndEdit(false);
			m_renameNodeTimer.Enabled = true;
		}

        private void ReceiveRenameNodeTimerTick(Object sender, EventArgs e) 
        {
            // Disabled first, so the timer fires only once per rename.
            m_renameNodeTimer.Enabled=false;
            m_ixTreeView.UpdateIxTreeNode(m_ixTreeView.SelectedIxTreeNode);
            OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.UpdateExplorerStatus, null));
        }

        #endregion

        #region Send Events

		/// <summary>
		/// The host subscribes here to receive selection, properties-view, status and reboot-dialog
		/// requests.
		/// </summary>
		public event IocExplorerEventHandler SendIocExplorerEvent;
		/// <summary>
		/// With no subscriber the event is dropped.
		/// </summary>
		private void OnIocExplorerEvent(object sender, IocExplorerEventArgs e)
		{
			if (SendIocExplorerEvent != null) 
			{
				SendIocExplorerEvent(sender, e);
			}
		}

		public event ContextMenuEventHandler SendContextMenuEvent;
		private void OnContextMenuEvent(object sender, ContextMenuEventArgs e)
		{
			if (SendContextMenuEvent != null) 
			{
				SendContextMenuEvent(sender, e);
			}
		}

		#endregion

		#region Explorer Context Menu

		/// <summary>
		/// Each menu handler works on the node that was right-clicked (ContextIxTreeNode), which
		/// need not be the selected node; most check the element type again before acting.
		/// </summary>
		public void RenameElement_Click(Object sender, EventArgs e)
		{
			if (m_ixTreeView.ContextIxTreeNode != null) 
			{
				RenameResource(m_ixTreeView.ContextIxTreeNode);
			}
		}

		public void ClearElement_Click(Object sender, EventArgs e)
		{
			if (m_ixTreeView.ContextIxTreeNode != null) 
			{
				ClearResource(m_ixTreeView.ContextIxTreeNode);
			}
		}

		public void RefreshSystem_Click(Object sender, EventArgs e)
		{
			if (m_ixTreeView.ContextIxTreeNode != null && m_ixTreeView.ContextIxTreeNode.IocElement is IocSystem) 
			{
				DiscoverAll(m_ixTreeView.ContextIxTreeNode, null, null);
				// Setting the current selection again after the run makes the tree and properties
				// view pick up the refreshed element.
				SetSelectedIxTreeNode(m_ixTreeView.SelectedIxTreeNode);
			}
		}

		public void ModifySystem_Click(Object sender, EventArgs e)
		{
			if (m_ixTreeView.ContextIxTreeNode != null && m_ixTreeView.ContextIxTreeNode.IocElement is IocSystem) 
			{
				ModifyResource(m_ixTreeView.ContextIxTreeNode);
				SetSelectedIxTreeNode(m_ixTreeView.SelectedIxTreeNode);
			}
		}

		public void AddInterface_Click(Object sender, EventArgs e)
		{
			if (m_ixTreeView.ContextIxTreeNode != null) 
			{
				AddInterface();
			}
		}

		public void RefreshInterface_Click(Object sender, EventArgs e)
		{
			if (m_ixTreeView.ContextIxTreeNode != null && m_ixTreeView.ContextIxTreeNode.IocElement is IocInterface) 
			{
				DiscoverResource(m_ixTreeView.ContextIxTreeNode, null, null);
				SetSelectedIxTreeNode(m_ixTreeView.SelectedIxTreeNode);
			}
		}

		public void ModifyInterface_Click(Object sender, EventArgs e)
		{
			if (m_ixTreeView.ContextIxTreeNode != null && m_ixTreeView.ContextIxTreeNode.IocElement is IocInterface) 
			{
				ModifyResource(m_ixTreeView.ContextIxTreeNode);
				SetSelectedIxTreeNode(m_ixTreeView.SelectedIxTreeNode);
			}
		}

		public void DisableInterface_Click(Object sender, EventArgs e)
		{
			if (m_ixTreeView.ContextIxTreeNode != null && m_ixTreeView.ContextIxTreeNode.IocElement is IocInterface) 
			{
				DisableResource(m_ixTreeView.ContextIxTreeNode);
			}
		}

		public void EnableInterface_Click(Object sender, EventArgs e)
		{
			if (m_ixTreeView.ContextIxTreeNode != null && m_ixTreeView.ContextIxTreeNode.IocElement is IocInterface) 
			{
				EnableResource(m_ixTreeView.ContextIxTreeNode); 
			}
		}

		public void DeleteInterface_Click(Object sender, EventArgs e)
		{
			if (m_ixTreeView.ContextIxTreeNode != null && m_ixTreeView.ContextIxTreeNode.IocElement is IocInterface) 
			{
				DeleteInterface(m_ixTreeView.ContextIxTreeNode);
			}
		}

		public void AddInstrument_Click(Object sender, EventArgs e)
		{
			if (m_ixTreeView.ContextIxTreeNode != null) 
			{
				AddInstrument(m_ixTreeView.ContextIxTreeNode);
			}
		}

		/// <summary>
		/// The length check runs before trimming; ViewInstrumentWebPage trims again, so a host of
		/// only spaces passes this check but opens nothing.
		/// </summary>
		public void InstrumentWebInterface_Click(Object sender, EventArgs e)
		{
			if (m_ixTreeView.ContextIxTreeNode.IocElement == null) return;
			IocInstrumentTcpip inst = m_ixTreeView.ContextIxTreeNode.IocElement as IocInstrumentTcpip;
			if (inst == null) return;
			String host = inst.HostName;
			if (host.Length == 0) return;
			ViewInstrumentWebPage(host);
		}

		public void RefreshInstrument_Click(Object sender, EventArgs e)
		{
			if (m_ixTreeView.ContextIxTreeNode != null) 
			{
				// Refreshing an alias is allowed here because DiscoverElementWithNoUndo redirects
				// it to the parent device.
				if (m_ixTreeView.ContextIxTreeNode.IocElement is IocDevice || m_ixTreeView.ContextIxTreeNode.IocElement is IocVisaAlias) 
				{
					DiscoverResource(m_ixTreeView.ContextIxTreeNode, null, null);
					SetSelectedIxTreeNode(m_ixTreeView.SelectedIxTreeNode);
				}
			}
		}

		public void ModifyInstrument_Click(Object sender, EventArgs e)
		{
			if (m_ixTreeView.ContextIxTreeNode != null && m_ixTreeView.ContextIxTreeNode.IocElement is IocDevice) 
			{
				ModifyResource(m_ixTreeView.ContextIxTreeNode);
				SetSelectedIxTreeNode(m_ixTreeView.SelectedIxTreeNode);
			}
		}

		public void DisableInstrument_Click(Object sender, EventArgs e)
		{
			if (m_ixTreeView.ContextIxTreeNode != null && m_ixTreeView.ContextIxTreeNode.IocElement is IocDevice) 
			{
				DisableResource(m_ixTreeView.ContextIxTreeNode);
			}
		}

		public void EnableInstrument_Click(Object sender, EventArgs e)
		{
			if (m_ixTreeView.ContextIxTreeNode != null && m_ixTreeView.ContextIxTreeNode.IocElement is IocDevice) 
			{
				EnableResource(m_ixTreeView.ContextIxTreeNode);
			}
		}

		public void DeleteInstrument_Click(Object sender, EventArgs e)
		{
			if (m_ixTreeView.ContextIxTreeNode != null && m_ixTreeView.ContextIxTreeNode.IocElement is IocDevice) 
			{
				DeleteResource(m_ixTreeView.ContextIxTreeNode);
			}
		}

		public void AddVisaAlias_Click(Object sender, EventArgs e)
		{
			if (m_ixTreeView.ContextIxTreeNode != null && m_ixTreeView.ContextIxTreeNode.IocElement is IocDevice) 
			{
				AddVisaAlias(m_ixTreeView.ContextIxTreeNode);
			}
		}

		public void ModifyVisaAlias_Click(Object sender, EventArgs e)
		{
			if (m_ixTreeView.ContextIxTreeNode != null && m_ixTreeView.ContextIxTreeNode.IocElement is IocVisaAlias) 
			{
				ModifyResource(m_ixTreeView.ContextIxTreeNode);
				SetSelectedIxTreeNode(m_ixTreeView.SelectedIxTreeNode);
			}
		}

		public void DeleteVisaAlias_Click(Object sender, EventArgs e)
		{
			if (m_ixTreeView.ContextIxTreeNode != null && m_ixTreeView.ContextIxTreeNode.IocElement is IocVisaAlias) 
			{
				DeleteResource(m_ixTreeView.ContextIxTreeNode);
			}
		}

		private ContextMenu m_controlContextMenu;

		/// <summary>
		/// Clears the menu passed in and refills it; the system menu offers discover all, add
		/// instrument and add interface.
		/// </summary>
		private ContextMenu CreateContextMenuForSystemNode(ContextMenu ctxtMenu, IocElement iocElement)
		{
			ctxtMenu.MenuItems.Clear();

			// Create discover this system / node
			String buttonLabel = String.Empty;
			MenuItem aMenuItem = null;

			buttonLabel = ResMgr.GetString("MenuText_DiscoverAll");
			aMenuItem = new MenuItem(buttonLabel,new EventHandler(RefreshSystem_Click));
			ctxtMenu.MenuItems.Add(aMenuItem);

			buttonLabel = ResMgr.GetString("MenuText_AddInstrument");
			aMenuItem = new MenuItem(buttonLabel, new EventHandler(AddInstrument_Click));
			ctxtMenu.MenuItems.Add(aMenuItem);

			buttonLabel = ResMgr.GetString("MenuText_AddInterface");
			aMenuItem = new MenuItem(buttonLabel,new EventHandler(AddInterface_Click));
			ctxtMenu.MenuItems.Add(aMenuItem);
            

			return ctxtMenu;
		}

		private ContextMenu CreateContextMenuForInterfaceNode(ContextMenu ctxtMenu, IocElement iocElement)
		{
			ctxtMenu.MenuItems.Clear();

			String buttonLabel = String.Empty;
			MenuItem aMenuItem = null;

			// Create discover this interface node
			buttonLabel = ResMgr.GetString("MenuText_RefreshThisInterface");
			aMenuItem = new MenuItem(buttonLabel, new EventHandler(RefreshInterface_Click));
			ctxtMenu.MenuItems.Add(aMenuItem);

			// Create warning clear button
			if (iocElement.Warning && ! iocElement.Failed) 
			{
				buttonLabel = ResMgr.GetString("MenuText_ClearWarning");
				aMenuItem = new MenuItem(buttonLabel, new EventHandler(ClearElement_Click));
				ctxtMenu.MenuItems.Add(aMenuItem);
			}

			// Create modify this interface node
			buttonLabel = ResMgr.GetString("MenuText_ChangeProperties");
			aMenuItem = new MenuItem(buttonLabel, new EventHandler(ModifyInterface_Click));
			ctxtMenu.MenuItems.Add(aMenuItem);

			// Create enable/disable this interface node
			if (iocElement.Disabled) 
			{
				buttonLabel = ResMgr.GetString("MenuText_StopIgnoring");
				aMenuItem = new MenuItem(buttonLabel, new EventHandler(EnableInterface_Click));
				ctxtMenu.MenuItems.Add(aMenuItem);
			} 
			else 
			{
				buttonLabel = ResMgr.GetString("MenuText_Ignore");
				aMenuItem = new MenuItem(buttonLabel, new EventHandler(DisableInterface_Click));
				ctxtMenu.MenuItems.Add(aMenuItem);
			}

			// Create rename this node button
			buttonLabel = ResMgr.GetString("MenuText_ChangeLabel");
			aMenuItem = new MenuItem(buttonLabel, new EventHandler(RenameElement_Click));
			ctxtMenu.MenuItems.Add(aMenuItem);

			// Create delete this interface node
			buttonLabel = ResMgr.GetString("MenuText_Delete");
			aMenuItem = new MenuItem(buttonLabel, new EventHandler(DeleteInterface_Click));
			ctxtMenu.MenuItems.Add(aMenuItem);

			// Create Separator
			buttonLabel = ResMgr.GetString("MenuText_Separator");
			// An item with no click handler, labelled from resources.
			aMenuItem = new MenuItem(buttonLabel);
			ctxtMenu.MenuItems.Add(aMenuItem);

			buttonLabel = ResMgr.GetString("MenuText_AddInstrument");
			aMenuItem = new MenuItem(buttonLabel, new EventHandler(AddInstrument_Click));
			ctxtMenu.MenuItems.Add(aMenuItem);

			return ctxtMenu;
		}


		/// <summary>
		/// Like the interface menu, but with an add VISA alias item and, for TCPIP instruments
		/// only, a web interface item at the end.
		/// </summary>
		private ContextMenu CreateContextMenuForInstrumentNode(ContextMenu ctxtMenu, IocElement iocElement)
		{
			ctxtMenu.MenuItems.Clear();

			String buttonLabel = String.Empty;
			MenuItem aMenuItem = null;

			// Create discover this instrument node
			buttonLabel = ResMgr.GetString("MenuText_RefreshThisInstrument");
			aMenuItem = new MenuItem(buttonLabel, new EventHandler(RefreshInstrument_Click));
			ctxtMenu.MenuItems.Add(aMenuItem);

			// Create warning clear button
			if (iocElement.Warning && ! iocElement.Failed) 
			{
				buttonLabel = ResMgr.GetString("MenuText_ClearWarning");
				aMenuItem = new MenuItem(buttonLabel, new EventHandler(ClearElement_Click));
				ctxtMenu.MenuItems.Add(aMenuItem);
			}

			// Create modify this instrument node
			buttonLabel = ResMgr.GetString("MenuText_ChangeProperties");
			aMenuItem = new MenuItem(buttonLabel, new EventHandler(ModifyInstrument_Click));
			ctxtMenu.MenuItems.Add(aMenuItem);

			// Create enable/disable this instrument node
			if (iocElement.Disabled) 
			{
				buttonLabel = ResMgr.GetString("MenuText_StopIgnoring");
				aMenuItem = new MenuItem(buttonLabel, new EventHandler(EnableInstrument_Click));
				ctxtMenu.MenuItems.Add(aMenuItem);
			} 
			else 
			{
				buttonLabel = ResMgr.GetString("MenuText_Ignore");
				aMenuItem = new MenuItem(buttonLabel, new EventHandler(DisableInstrument_Click));
				ctxtMenu.MenuItems.Add(aMenuItem);
			}

			// Create add alias button
			buttonLabel = ResMgr.GetString("MenuText_AddVisaAlias");
			aMenuItem = new MenuItem(buttonLabel, new EventHandler(AddVisaAlias_Click));
			ctxtMenu.MenuItems.Add(aMenuItem);

			// Create rename this node
			buttonLabel = ResMgr.GetString("MenuText_ChangeLabel");
			aMenuItem = new MenuItem(buttonLabel, new EventHandler(RenameElement_Click));
			ctxtMenu.MenuItems.Add(aMenuItem);

			// Create delete this instrument node
			buttonLabel = ResMgr.GetString("MenuText_Delete");
			aMenuItem = new MenuItem(buttonLabel, new EventHandler(DeleteInstrument_Click));
			ctxtMenu.MenuItems.Add(aMenuItem);

			// Create Separator
			buttonLabel = ResMgr.GetString("MenuText_Separator");
			aMenuItem = new MenuItem(buttonLabel);
			ctxtMenu.MenuItems.Add(aMenuItem);

			buttonLabel = ResMgr.GetString("MenuText_AddInstrument");
			aMenuItem = new MenuItem(buttonLabel, new EventHandler(AddInstrument_Click));
			ctxtMenu.MenuItems.Add(aMenuItem);

			if (iocElement is IocInstrumentTcpip) 
			{
				buttonLabel = ResMgr.GetString("AccessWebInterface_Click");
				aMenuItem = new MenuItem(buttonLabel, new EventHandler(InstrumentWebInterface_Click));
				ctxtMenu.MenuItems.Add(aMenuItem);
			}

			return ctxtMenu;
		}

		/// <summary>
		/// Alias nodes get only refresh, modify, delete and add instrument; there is no rename,
		/// clear-warning or ignore item.
		/// </summary>
		private ContextMenu CreateContextMenuForVisaAliasNode(ContextMenu ctxtMenu, IocElement iocElement)
		{
			ctxtMenu.MenuItems.Clear();

			String buttonLabel = String.Empty;
			MenuItem aMenuItem = null;

			// Create discover this instrument node
			buttonLabel = ResMgr.GetString("MenuText_RefreshThisInstrument");
			aMenuItem = new MenuItem(buttonLabel, new EventHandler(RefreshInstrument_Click));
			ctxtMenu.MenuItems.Add(aMenuItem);

			// Create modify this instrument node
			buttonLabel = ResMgr.GetString("MenuText_ChangeProperties");
			aMenuItem = new MenuItem(buttonLabel, new EventHandler(ModifyVisaAlias_Click));
			ctxtMenu.MenuItems.Add(aMenuItem);

			// Create delete this instrument node
			buttonLabel = ResMgr.GetString("MenuText_Delete");
			aMenuItem = new MenuItem(buttonLabel, new EventHandler(DeleteVisaAlias_Click));
			ctxtMenu.MenuItems.Add(aMenuItem);

			// Create Separator
			buttonLabel = ResMgr.GetString("MenuText_Separator");
			aMenuItem = new MenuItem(buttonLabel);
			ctxtMenu.MenuItems.Add(aMenuItem);

			buttonLabel = ResMgr.GetString("MenuText_AddInstrument");
			aMenuItem = new MenuItem(buttonLabel, new EventHandler(AddInstrument_Click));
			ctxtMenu.MenuItems.Add(aMenuItem);

			return ctxtMenu;
		}

        #endregion

		#region Undo Controls

		/// <summary>
		/// Opens an undo group. It also turns recording back on, and it sets whether non-select
		/// entries in this group move the selection. Every caller in this class passes true.
		/// </summary>
		private void UndoBegin(bool selectDisabled)
		{
			if (m_undo == null) return;
			m_undoRecordingDisabled = false;
			m_undoSelectDisabled = selectDisabled;
			m_undo.RecordUndoBegin();
		}

		/// <summary>
		/// Closes the group; the recording-disabled flag is left as it is.
		/// </summary>
		private void UndoEnd()
		{
			if (m_undo == null) return;
			m_undo.RecordUndoEnd();
			m_undoSelectDisabled = false;
		}

		private void UndoClear()
		{
			if (m_undo == null) return;
			m_undo.Clear();
		}
	
		private void UndoSuspend()
		{
			m_undoRecordingDisabled = true;
		}

		private void UndoResume()
		{
			m_undoRecordingDisabled = false;
		}

		/// <summary>
		/// Records one action whose payload holds a copy of the element and the reboot flag at this
		/// moment, so later edits to the live element do not change what undo restores. Inside
		/// UndoBegin(true), an UndoModify gets select false and an UndoSelect gets select true.
		/// Unknown action types and suspended recording record nothing.
		/// </summary>
		private void UndoRecordAction(IxUndoActionType action, IocElement element)
		{
			if (m_undo == null) return;
			if (action == IxUndoActionType.UndoUnknown) return;
			if (m_undoRecordingDisabled) return;

			UndoActionType actionType = UndoActionType.Action;
			UndoActionHandler handler = new UndoActionHandler(UndoPerformAction);
			bool rebootRequired = IocUtility.RebootRequired;
			bool selectFlag = ! m_undoSelectDisabled;

			// Select action always gets recorded
			if (action == IxUndoActionType.UndoSelect) 
			{
				selectFlag = true;
			}

			// Create action with undo payload
			IxUndoPayload payload = new IxUndoPayload(action, selectFlag, rebootRequired, element.MakeCopy());
			UndoAction aUndoAction = new UndoAction(actionType, payload, handler);

			m_undo.RecordUndoAction(aUndoAction);
		}

		/// <summary>
		/// Maps model element events to undo actions: an add becomes UndoAdd, an update, modify or
		/// replace becomes UndoModify, and a delete becomes UndoDelete. Each uses the event's
		/// previous state, and any other type is logged.
		/// </summary>
		private void UndoRecordIocElementEvent(IocElementEventArgs e)
		{
			if (m_undoRecordingDisabled) return;
			switch (e.EventType)
			{
				case IocElementEventType.AddElement:
					UndoRecordAction(IxUndoActionType.UndoAdd, e.PreviousStateOfElement);
					break;
				case IocElementEventType.UpdateElement:
				case IocElementEventType.ModifyElement:
				case IocElementEventType.ReplaceElement:
					UndoRecordAction(IxUndoActionType.UndoModify, e.PreviousStateOfElement);
					break;
				case IocElementEventType.DeleteElement:
					UndoRecordAction(IxUndoActionType.UndoDelete, e.PreviousStateOfElement);
					break;
				default:
					IoLog.Error(String.Format("Unrecognized IocElementEventType {0}", e.EventType.ToString()), "InstrumentExplorerController.UndoRecordIocElementEvent");
					break;
			}
		}

		/// <summary>
		/// Replays one recorded action with recording switched off, so the model changes it makes
		/// are not recorded again. The earlier recording state is put back at the end. An undone
		/// add is removed from model and storage only if the element is still present. An undone
		/// delete is added back and saved. A modify or select replaces the stored element with the
		/// copy. A reboot entry restores the pending-reboot flag and refreshes the status bar.
		/// </summary>
		private void UndoPerformAction(Object payload)
		{
			if (payload == null) return;
			if (! (payload is IxUndoPayload)) return;
			bool previousState = m_undoRecordingDisabled;
			m_undoRecordingDisabled = true;
			IxUndoPayload pl = (IxUndoPayload) payload;
			IxUndoActionType action = pl.Action;
			IocElement element = pl.Element;
			bool select = pl.Select;
			bool reboot = pl.Reboot;
			if (element == null) return;
			switch (action)
			{
				case IxUndoActionType.UndoAdd:
					if (m_masterModel.ContainsEquivalent(element))
					{
						m_masterModel.DeleteElement(element);
						m_discoveryManager.DeleteElement(element);
					} 
					else 
					{
						IoLog.Error(String.Format("Model doesnot contain element {0} of type {1}", element.HashKey, element.GetType().ToString()), "InstrumentExplorerController.UndoPerformAction");
					}
					break;
				case IxUndoActionType.UndoDelete:
					m_masterModel.AddElement(element);
					m_discoveryManager.SaveElement(element);
					if (select) 
					{
						m_ixTreeView.SetSelectedIxTreeNode(element);
					}
					break;
				case IxUndoActionType.UndoModify:
					if (m_masterModel.ContainsEquivalent(element))
					{
						m_masterModel.ReplaceElement(element);
						m_discoveryManager.SaveElement(element);
						if (select) 
						{
							m_ixTreeView.SetSelectedIxTreeNode(element);
						}
					} 
					else 
					{
						IoLog.Error(String.Format("Model doesnot contain element {0} of type {1}", element.HashKey, element.GetType().ToString()), "InstrumentExplorerController.UndoPerformAction");
					}
					break;
				case IxUndoActionType.UndoSelect:
					if (m_masterModel.ContainsEquivalent(element))
					{
						m_masterModel.ReplaceElement(element);
						m_discoveryManager.SaveElement(element);
						// Unlike UndoModify, an UndoSelect entry always moves the selection,
						// whatever its select flag says.
						m_ixTreeView.SetSelectedIxTreeNode(element);
					} 
					else 
					{
						IoLog.Error(String.Format("Model doesnot contain element {0} of type {1}", element.HashKey, element.GetType().ToString()), "InstrumentExplorerController.UndoPerformAction");
					}
					break;
				case IxUndoActionType.UndoReboot:
					IocUtility.RebootRequired = reboot;
					OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.UpdateExplorerStatus, null));
					break;
				default:
					IoLog.Error(String.Format("Unrecognized IxUndoActionType {0}", action.ToString()), "InstrumentExplorerController.UndoPerformAction");
					break;
			}
			// Every replay ends with a full tree redraw through this call, which also refreshes
			// the remotely-shared flag.
			UpdateRemotelySharedState();
			m_undoRecordingDisabled = previousState;
		}

        #endregion
	}
}
