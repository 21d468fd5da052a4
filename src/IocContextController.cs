using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Agilent.TMFramework.Connectivity.LanServerDiscovery;
using Agilent.TMFramework.Connectivity.IOLibrary.Interop;
using Agilent.TMFramework.Connectivity.Model;
using Agilent.TMFramework.Connectivity.Model.DerivedElements;
using Agilent.TMFramework.Connectivity.IOLibrary;
using Agilent.TMFramework.ApplicationUtilities.ComponentModel;
using Agilent.TMFramework.Connectivity.Explorer;
using Agilent.TMFramework.Connectivity.Explorer.Dialogs;
using Agilent.TMFramework.Connectivity.ClassHandler.DataContracts;

using Unity;
using System.Linq;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Defines the controller for the GUI.  This class provides handlers for all events
    /// that can effect this GUI.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class IocContextController : IContextController, Explorer.IRemoteInterface, IDisposable
    {
        #region PRIVATE_DATA_MEMBERS

        private ApplicationServices m_services;

        private UndoStack m_undo;
        private IContextView m_view;

        private IocDiscoveryManager m_discoveryManager;
        private IocModel m_masterModel;

        private bool m_refreshBusy;
        private object m_discoveryLock;
        private bool m_rebootDialogAlreadyShown;
        private bool m_undoRecordingDisabled;
        private bool m_undoSelectDisabled;

        #endregion

        #region PUBLIC_EVENTS

        public event IocExplorerEventHandler SendIocExplorerEvent;
        public event ContextMenuEventHandler SendContextMenuEvent;

        #endregion

        #region PUBLIC_METHODS

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="view">view</param>
        /// <param name="services">services</param>
        public IocContextController(IContextView view, ApplicationServices services)
        {
            m_discoveryLock = new object();

            m_services = services;
            m_undo = services.UndoStack;
            m_view = view;

            m_discoveryManager = new IocDiscoveryManager(services);
            m_masterModel = new IocModel();
            m_masterModel.SendIocElementEvent += ReceiveIocElementEvent;
         }
        public void Dispose()
        {
            Dispose(true);
        }
        /// <summary>
        /// Dispose of this object, in particular unsubscribe from event handlers that
        /// that this object registers on other objects that have longer lifespans
        /// </summary>
        /// <param name="disposing">True of called from Dispose() method else called from destructor.
        /// Allows to avoid calling Dispose() on unmanaged disposable objects from the destructor</param>
        protected void Dispose(bool disposing)
        {
            // Only the model subscription is released; the model lives longer than this
            // controller.
            if (disposing)
            {
                if (m_masterModel != null)
                {
                    m_masterModel.SendIocElementEvent -= ReceiveIocElementEvent;
                }
            }
        }

        /// <summary>
        /// The model must only be changed by this controller from this point on.
        /// </summary>
        public IocModel MasterModel { get { return m_masterModel; } }

        /// <summary>
        /// Gets the ixTreeNode currently selected in the view
        /// </summary>
        public IxTreeNode SelectedIxTreeNode { get { return m_view.SelectedIxTreeNode; } }

        /// <summary>
        /// Activate/Deactivate IO Library discovery.  True = Activated, False = Deactivated
        /// </summary>
        public bool IoLibDiscoveryEnabled
        {
            get { return m_discoveryManager.IoLibDiscoveryEnabled; }
            set { m_discoveryManager.IoLibDiscoveryEnabled = value; }
        }

        /// <summary>
        /// Activate/Deactivate VISA discovery.  True = Activated, False = Deactivated
        /// </summary>
        public bool VisaDiscoveryEnabled
        {
            get { return m_discoveryManager.VisaDiscoveryEnabled; }
            set { m_discoveryManager.VisaDiscoveryEnabled = value; }
        }

        /// <summary>
        /// Activate/Deactivate Debug discovery.  True = Activated, False = Deactivated
        /// </summary>
        public bool DebugDiscoveryEnabled
        {
            get { return m_discoveryManager.DebugDiscoveryEnabled; }
            set { m_discoveryManager.DebugDiscoveryEnabled = value; }
        }

        /// <summary>
        /// Activate/Deactivate IVI discovery.  True = Activated, False = Deactivated
        /// </summary>
        public bool IviDiscoveryEnabled
        {
            get { return m_discoveryManager.IviDiscoveryEnabled; }
            set { m_discoveryManager.IviDiscoveryEnabled = value; }
        }

        /// <summary>
        /// Check to see if there are unsaved changes to save.
        /// </summary>
        /// <returns>true if unsaved changes, false otherwise</returns>
        public bool IsSaveNeeded()
        {
            return m_masterModel.NewResources;
        }

        /// <summary>
        /// Check to see if VXI interfaces are in the model
        /// </summary>
        /// <returns></returns>
        public bool IsVxiPresent()
        {
            // Every interface in the model is cast, so GetInterfaces must only yield interfaces.
            foreach (IocElement element in m_masterModel.GetInterfaces())
            {
                IocInterface intfc = (IocInterface)element;
                if (intfc.IsVxiFirewireResource())
                {
                    /// <summary>
                    /// There is a VXI/PXI interface present.
                    /// </summary>
                    return true;
                }
            }
          return false;
        }

        /// <summary>
        /// Check to see if IO Server is running.
        /// </summary>
        /// <returns></returns>
        public bool IsRemoteIoServerRunning()
        {
            return IocUtility.LanServerRunning();
        }

        /// <summary>
        /// Launch the web page
        /// </summary>
        /// <param name="node"></param>
        public void ShowWebPageForNode(IxTreeNode node)
        {
            IocElement element = node.IocElement;
            if (element == null)
            {
                return;
            }
            IocInstrumentTcpip tcpipResource = element as IocInstrumentTcpip;
            if (tcpipResource == null)
            {
                return;
            }
            ViewInstrumentWebPage(tcpipResource.LanName);
        }

        /// <summary>
        /// Launch the web page
        /// </summary>
        /// <param name="host">host - a host name or an IP address or
        ///  a string which can be converted to a syntactically valid URL</param>
        public static void ViewInstrumentWebPage(string host)
        {
            // A null host throws here; callers pass the instrument's LAN name.
            host = host.Trim();  //remove spaces
            if (host.Length == 0)
            {
                return;
            }

            // A scheme is prefixed so that a bare host or address forms an absolute URL.
            string candidateUrl = "http://" + host;
            Uri outputUri = null;

            try
            {
                outputUri = new Uri(candidateUrl);
            }
            catch (UriFormatException e)
            {
                IoLog.Error(string.Format("Instrument web page URL was invalid: {0}\n{1}", candidateUrl, e.Message), "InstrumentWebPage");
            }
            if (outputUri == null)
            {
                return;
            }
            string url = outputUri.ToString();

            try
            {
                ProcessStartInfo info = new ProcessStartInfo(url);
                // Starting the URL opens it in the shell's default handler, normally the browser.
                Process.Start(info);
            }
            catch (Exception e)
            {
                IoLog.Error(string.Format("Error starting web page on instrument at {0}\n{1}", candidateUrl, e.Message), "InstrumentWebPage");
            }
        }

        /// <summary>
        /// Check to see if a reboot is necessary before connections will be available.
        /// The VXIplugin&Play system driver requires a fresh copy of the IO Library in
        /// order to find resources in the config.ini file.
        /// </summary>
        /// <returns></returns>
        public bool IsRebootActionNeeded()
        {
            return IocUtility.RebootRequired;
        }

        /// <summary>
        /// Check to see if a reboot dialog is necessary before connections will be available.
        /// The VXIplugin&Play system driver requires a fresh copy of the IO Library in
        /// order to find resources in the config.ini file.
        /// This call does NOT display the dialog.
        /// </summary>
        /// <returns></returns>
        public bool IsRebootDialogNeeded()
        {
            // True only while a reboot is pending and the dialog has not yet been shown in this
            // run.
            return (IsRebootActionNeeded() && !m_rebootDialogAlreadyShown);
        }

        /// <summary>
        /// Shutdown the discovery engine, free any resources, unsubscribe from any events.
        /// </summary>
        public void Shutdown()
        {
            m_discoveryManager.Shutdown();
            m_view.Shutdown();
        }

        /// <summary>
        /// Save all changes in the model thus far.  This means write it to the config file.
        /// </summary>
        public void SaveAll()
        {
            m_discoveryManager.SaveModel(m_masterModel);
        }

        /// <summary>
        /// Write the configuration file in IOLibrary format for use by the remote server
        /// </summary>
        /// <param name="fileName"></param>
        public void WriteConfigurationFile(string fileName)
        {
            IocDiscoveryManager.WriteConfigurationFile(m_masterModel, fileName);
        }


        /// <summary>
        /// Save this particular resource only.
        /// </summary>
        /// <param name="node"></param>
        public void SaveResource(IxTreeNode node)
        {
            if (node == null)
            {
                return;
            }
            if (node.IocElement == null)
            {
                return;
            }
            SaveResource(node.IocElement);
        }
        /// <summary>
        /// Save this particular resource only.  The model will be updated as
        /// sensibly as possible given the type of resource.  eg. if we save an
        /// instrument, all of its sub elements will be saved as well.
        /// </summary>
        /// <param name="element"></param>
        public void SaveResource(IocElement element)
        {
            if (element == null)
            {
                return;
            }
            // Saving one element saves its submodel, so an instrument is saved with its aliases.
            IocModel subModel = m_masterModel.GetSubmodel(element);
            m_discoveryManager.SaveModel(subModel);
        }

        /// <summary>
        /// Start up the IO Control - will only do this if it is not already running.
        /// </summary>
        public void StartIoControlSilently()
        {
            if (!IocUtility.IoControlRunning())
            {
                try
                {
                    // The "-q" argument starts the control quietly; failures are logged and
                    // otherwise ignored.
                    Process.Start(IoPaths.IoControl, "-q");
                }
                catch (Exception e)
                {
                    IoLog.Error("Failed to start the IO Control", "InstrumentExplorerController.StartIoControlSilently");
                    IoLog.Error(e.ToString(), "InstrumentExplorerController.StartIoControlSilently");
                }
            }
        }

        #endregion

        #region PRIVATE_METHODS

        #region Undo Activities

        /// <summary>
        /// Turn on the Undo feature now.
        /// </summary>
        /// <param name="selectDisabled">Whether to suppress inclusion of an IxUndoActionType.UndoSelect event inside this composite action</param>
        private void UndoBegin(bool selectDisabled)
        {
            if (m_undo == null)
            {
                return;
            }
            m_undoRecordingDisabled = false;
            m_undoSelectDisabled = selectDisabled;
            m_undo.RecordUndoBegin();
        }
        /// <summary>
        /// Turn off the Undo feature now.
        /// </summary>
        private void UndoEnd()
        {
            if (m_undo == null)
            {
                return;
            }
            m_undo.RecordUndoEnd();
            m_undoSelectDisabled = false;
       }
        /// <summary>
        /// Clear the undo buffer without performing any undo operations.
        /// Happens when undo is turned off, for example.
        /// </summary>
        private void UndoClear()
        {
            if (m_undo == null)
            {
                return;
            }
            m_undo.Clear();
        }
        /// <summary>
        /// Suspend the recording of undo actions.  This is necessary inside the
        /// code for undo operations, or else the undo operations would be recorded.
        /// </summary>
        private void UndoSuspend()
        {
            m_undoRecordingDisabled = true;
        }
        /// <summary>
        /// Allow the recording of undo actions again.
        /// </summary>
        private void UndoResume()
        {
            m_undoRecordingDisabled = false;
        }

        /// <summary>
        /// This record the undo action.  Since everything is nicely encapsulated
        /// in undo actions and payloads, this makes it easy.
        /// </summary>
        /// <param name="action"></param>
        /// <param name="element"></param>
        private void UndoRecordAction(IxUndoActionType action, IocElement element)
        {
            if (m_undo == null)
            {
                return;
            }
            // Unknown actions are never recorded.
            if (action == IxUndoActionType.UndoUnknown)
            {
                return;
            }
            if (m_undoRecordingDisabled)
            {
                return;
            }

            UndoActionType type = UndoActionType.View;
            UndoActionHandler handler = UndoPerformAction;

            // The current reboot flag is captured with every entry so an UndoReboot replay can set
            // IocUtility.RebootRequired back to the value it had when the operation began.
            bool reboot = IocUtility.RebootRequired;
            // Changes made between UndoBegin(true) and UndoEnd carry Select = false, so replaying
            // them does not move the tree selection; only the explicit UndoSelect entry recorded
            // at the start of each operation does that.
            bool select = !m_undoSelectDisabled; //by default we put in UndoSelect events when we make changes
            // An UndoSelect entry always selects on replay, whatever the current composite's
            // setting, because selecting is its only purpose.
            if (action == IxUndoActionType.UndoSelect)
            {
                select = true;
            }
            // The element is copied at record time so later edits to the live element cannot
            // change what the undo entry restores.
            IxUndoPayload payload = new IxUndoPayload(action, select, reboot, element.MakeCopy());

            UndoAction ua = new UndoAction(type, payload, handler);
            m_undo.RecordUndoAction(ua);
        }
        /// <summary>
        /// Generally you will always want to record the previous state of the element.
        /// </summary>
        /// <param name="e"></param>
        private void UndoRecordIocElementEvent(IocElementEventArgs e)
        {
            if (m_undoRecordingDisabled)
            {
                return;
            }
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
                    IoLog.Error(string.Format("Unrecognized IocElementEventType {0}", e.EventType.ToString()), "InstrumentExplorerController.UndoRecordIocElementEvent");
                    break;
            }
        }
        /// <summary>
        /// All operations via the undo action and payload.  It is an undo delegate,
        /// handed off to the undo mechanism, so that when undo is invoked, this
        /// delegate will be invoked with proper configuration.
        /// </summary>
        /// <param name="payload"></param>
        /// <remarks>Undo, in addition to reverting changes, can perform a variety of template
        /// messages.  For example, the proper message may be fired off when you UndoSelect.
        /// However, it is the responsibility of the individual UndoAction* to also fire off
        /// the message if it is needed by the GUI when doing the undo to keep everything
        /// up to date.  In other words there can be 2 messages generated when you invoke
        /// undo- 1 as part of the UndoAction* routine as well as 1 as part of undo's normal
        /// template.
        /// </remarks>
        private void UndoPerformAction(object payload)
        {
            if (payload == null)
            {
                return;
            }
            if (!(payload is IxUndoPayload))
            {
                return;
            }
            //first set up the flag so new actions done during undo are not recorded as new actions
            bool tempUndoRecordingDisabled = m_undoRecordingDisabled;
            // Recording is switched off before anything else so that the model events raised by
            // the add, delete and replace calls below reach ReceiveIocElementEvent and are dropped
            // instead of being pushed onto the undo stack while it is being replayed.
            m_undoRecordingDisabled = true;

            //crack open the tuple
            IxUndoPayload p = (IxUndoPayload)payload;
            IxUndoActionType action = p.Action;
            IocElement element = p.Element;
            bool selectElement = p.Select;
            bool reboot = p.Reboot;
            if (element == null)
            {
                return;
            }
            switch (action)
            {
                case IxUndoActionType.UndoAdd:
                    // Undoing an add removes the element only if the model still holds an
                    // equivalent; otherwise the step is logged and skipped.
                    if (m_masterModel.ContainsEquivalent(element))
                    {
                        m_masterModel.DeleteElement(element);
                        m_discoveryManager.DeleteElement(element);
                    }
                    else
                    {
                        IoLog.Error(string.Format("Model doesnot contain element {0} of type {1}",
                            element.HashKey, element.GetType().ToString()), "InstrumentExplorerController.UndoPerformAction");
                    }
                    break;
                case IxUndoActionType.UndoDelete:
                    // Undoing a delete puts the saved copy back into the model and storage.
                    m_masterModel.AddElement(element);
                    m_discoveryManager.SaveElement(element);
                    if (selectElement)
                    {
                        m_view.SetSelectedElement(element);
                    }
                    break;
                case IxUndoActionType.UndoModify:
                    if (m_masterModel.ContainsEquivalent(element))
                    {
                        // Undoing a modify replaces the current element with the saved pre-change
                        // copy matched by key.
                        m_masterModel.ReplaceElement(element);
                        m_discoveryManager.SaveElement(element);
                        if (selectElement)
                        {
                            m_view.SetSelectedElement(element);
                        }
                    }
                    else
                    {
                        IoLog.Error(string.Format("Model doesnot contain element {0} of type {1}",
                            element.HashKey, element.GetType().ToString()), "InstrumentExplorerController.UndoPerformAction");
                    }
                    break;
                case IxUndoActionType.UndoSelect:
                    if (m_masterModel.ContainsEquivalent(element))
                    {
                        m_view.SetSelectedElement(element);
                    }
                    else
                    {
                        IoLog.Error(string.Format("Model doesnot contain element {0} of type {1}",
                            element.HashKey, element.GetType().ToString()), "InstrumentExplorerController.UndoPerformAction");
                    }
                    break;
                case IxUndoActionType.UndoReboot:
                    /// <remarks>do not actually fire of the ShowRebootDialog here, in undo confusion is likely</remarks>
                    IocUtility.RebootRequired = reboot;
                    OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.UpdateExplorerStatus, null));
                    break;
                default:
                    IoLog.Error(string.Format("Unrecognized IxUndoActionType {0}", action.ToString()),
                            "InstrumentExplorerController.UndoPerformAction");
                    break;
            }
            //fire of message that machines may have done something new (eg names of what VISA can see)
            UpdateRemotelySharedState();

            //restore settings
            m_undoRecordingDisabled = tempUndoRecordingDisabled;
        }
        /// <summary>
        /// Delete a resource and turn on undo.  This allows us to wrap up
        /// all of the undo stuff in the single undoable operation.
        /// </summary>
        /// <param name="ioce"></param>
        private IocModel UndoableDeleteResource(IocElement ioce)
        {
            // The UndoSelect entry is recorded before the delete so that undo first restores the
            // previous selection.
            UndoBegin(true);
            UndoRecordAction(IxUndoActionType.UndoSelect, ioce);

            // DeleteElement returns the removed element together with its children; all of them
            // are removed from discovery storage.
            IocModel deleted = m_masterModel.DeleteElement(ioce);
            m_discoveryManager.DeleteModel(deleted);

            UndoEnd();
            return deleted;
        }
        /// <summary>
        /// Add a resource and turn on undo.  This allows us to wrap up
        /// all of the undo stuff in the single undoable operation.
        /// </summary>
        /// <param name="newInterface"></param>
        private void UndoableAddInterface(IocInterface newInterface)
        {
            UndoBegin(true);
            // The selected node must carry an element here; the recorded selection is what undo
            // returns to after removing the new interface.
            UndoRecordAction(IxUndoActionType.UndoSelect, m_view.SelectedIxTreeNode.IocElement);

            // Adding to the model raises the add event, which ReceiveIocElementEvent records as an
            // UndoAdd inside this composite.
            m_masterModel.AddElement(newInterface);
            SaveResource(newInterface);
            // testForBusy is true, so the new interface is not discovered if another refresh is
            // already running.
            DiscoverElementWithNoUndo(newInterface, null, null, true);
            m_view.ExpandNodeView(newInterface);
            m_view.SetSelectedElement(newInterface);

            UndoEnd();
        }
        /// <summary>
        /// Add a resource and turn on undo.  This allows us to wrap up
        /// all of the undo stuff in the single undoable operation.
        /// </summary>
        /// <param name="newInstrument"></param>
        private void UndoableAddInstrument(IocInstrument newInstrument)
        {
            UndoBegin(true);
            // A copy of the selection is recorded; UndoRecordAction copies again, so both copies
            // are independent of the live element.
            UndoRecordAction(IxUndoActionType.UndoSelect, m_view.SelectedIxTreeNode.IocElement.MakeCopy());

            m_masterModel.AddElement(newInstrument);
            SaveResource(newInstrument);
            DiscoverElementWithNoUndo(newInstrument, null, null, true);
            m_view.ExpandNodeView(newInstrument);
            m_view.SetSelectedElement(newInstrument);

            UndoEnd();
        }

        #endregion

        #region Brief Actions

        /// <summary>
        /// Reconfigure the entire model with discovery and update the user interface
        /// afterward.  This method is responsible for recreating the model each time it
        /// is invoked.
        /// </summary>
        public void ConfigureAll(IProgressDialog progressDialog)
        {
            // The lock and the busy flag together keep two discoveries from running at once; the
            // flag also makes a request that arrives while one runs return at once instead of
            // queuing.
            lock (m_discoveryLock)
            {
                if (m_refreshBusy)
                {
                    //refresh already under way
                    return;
                }
                m_refreshBusy = true;
                try
                {
                    StartIoControlSilently();

                    // UndoBegin(true) opens a composite where only the explicit UndoSelect below moves
                    // the selection on undo.
                    UndoBegin(true);
                    UndoRecordAction(IxUndoActionType.UndoSelect, m_view.SelectedIxTreeNode.IocElement);

                    /// <remarks>This not just discovery!  This is configure everything, create a new resource model.
                    /// The discovery method is discoverAll.  This is 3x faster.</remarks>
                    m_discoveryManager.ConfigureAll(m_masterModel, true, progressDialog);
                    // Configuration rebuilds the whole model, so the result is written to the config
                    // file before the undo composite is closed.
                    SaveAll();

                    UndoEnd();

                    m_view.ExpandNodeView(m_view.PhysicalStructureRoot);
                    m_view.SetSelectedIxTreeNode(m_view.PhysicalStructureRoot);
                }
                finally
                {
                    m_refreshBusy = false;
                }
            }
        }

        /// <summary>
        /// Discover the entire model starting from the node specified.
        /// Update the user interface.  Because we know this action is
        /// safe to undo, it is automatically wrapped in an undoable wrapper.
        /// </summary>
        /// <param name="currentNode">currentNode - begin discovering from this node (generally the root)</param>
        /// <param name="title">title - progress dialog title; specify null to use the default</param>
        /// <param name="description">description - progress dialog description; specify null to use the default</param>
        public void DiscoverAll(IxTreeNode currentNode, string title, string description)
        {
            //see comments in ConfigureAll.  we use this because it is about 3x faster
            lock (m_discoveryLock)
            {
                if (currentNode == null)
                {
                    return;
                }
                if (currentNode.IocElement == null)
                {
                    return;
                }
                if (m_refreshBusy)
                {
                    //refresh already under way
                    return;
                }
                m_refreshBusy = true;
                try
                {
                    StartIoControlSilently();

                    UndoBegin(true);
                    UndoRecordAction(IxUndoActionType.UndoSelect, currentNode.IocElement);
                    // The reboot state is recorded because discovery may change
                    // IocUtility.RebootRequired and undo has to restore it.
                    UndoRecordAction(IxUndoActionType.UndoReboot, currentNode.IocElement);

                    string progressTitle = title;
                    string progressDescription = description;
                    if (progressTitle == null)
                    {
                        progressTitle = ResMgr.GetString("ProgressTitle_DiscoverAll");
                    }
                    if (progressDescription == null)
                    {
                        progressDescription = ResMgr.GetString("ProgressDescription_Default");
                    }
                    int progressDelay = ProgressDialogMinimumDisplayTime();
                    int cancelTimeout = ProgressDialogCancelTimeout();
                    IProgressDialog progressDialog = new ProgressDialog(
                        progressTitle, progressDescription, progressDelay, cancelTimeout);

                    // Discovery runs while m_discoveryLock is held; any other caller that takes the
                    // lock waits until it finishes.
                    m_discoveryManager.DiscoverAll(m_masterModel, true, progressDialog);
                    SaveAll();

                    UndoEnd();
                }
                finally
                {
                    m_refreshBusy = false;
                }
            }
            //fire of message that machines may have done something new (eg names of what VISA can see)
            UpdateRemotelySharedState();
        }

        /// <summary>
        /// Discover the entire model starting from scratch.
        /// Update the user interface.  Because we know this action is
        /// safe to undo, it is automatically wrapped in an undoable wrapper.
        ///
        /// This version of DiscoverAll is specifically tailored for the remote
        /// command interface.  We need to be able to call this when the GUI
        /// is not even made visible.  Therefore we do not lock against a
        /// request from the GUI, but rather against access from another
        /// connection expert command within remote IO.
        /// </summary>
        /// <param name="currentNode">currentNode - begin the refresh from this node (generally the root)</param>
        /// <param name="title">title - progress dialog title; specify null to use the default</param>
        /// <param name="description">description - progress dialog description; specify null to use the default</param>
        public void DiscoverAllFromExternalEvent(IxTreeNode currentNode, string title, string description)
        {
            /// <remarks>strategy for this is to discover the list of machines
            /// according to the model (this piggybacks on work the user has already done)
            /// then to discover all of the resources fresh from VISA</remarks>

            lock (m_discoveryLock)
            {
                if (currentNode == null)
                {
                    return;
                }
                if (currentNode.IocElement == null)
                {
                    return;
                }
                if (m_refreshBusy)
                {
                    //refresh already under way
                    return;
                }
                m_refreshBusy = true;
                try
                {
                    StartIoControlSilently();

                    UndoBegin(true);
                    UndoRecordAction(IxUndoActionType.UndoSelect, currentNode.IocElement);
                    UndoRecordAction(IxUndoActionType.UndoReboot, currentNode.IocElement);

                    string progressTitle = title;
                    string progressDescription = description;
                    if (progressTitle == null)
                    {
                        progressTitle = ResMgr.GetString("ProgressTitle_DiscoverAll");
                    }
                    if (progressDescription == null)
                    {
                        progressDescription = ResMgr.GetString("ProgressDescription_Default");
                    }
                    int progressDelay = ProgressDialogMinimumDisplayTime();
                    int cancelTimeout = ProgressDialogCancelTimeout();
                    IProgressDialog progressDialog = new ProgressDialog(
                        progressTitle, progressDescription, progressDelay, cancelTimeout);

                    // Reads the persisted configuration rather than the live model, so interfaces
                    // removed from the tree can still appear here.
                    IocModel detectedElements = m_discoveryManager.DiscoverAllPersistedConfiguration();
                    IEnumerable<IocElement> interfaces = detectedElements.GetInterfaces();
                    foreach (IocElement intf in interfaces)
                    {
                        IocInterface intface = (IocInterface)intf;

                        // we don't detect Serial or TCPIP machines via this route.  TCPIP are discovered
                        // via their own discovery mechanisms, and GPIB is actually a generic name that
                        // covers interfaces over USB or serial ports.
                        if (intface is IocInterfaceAsrl || intface is IocInterfaceTcpip)
                        {
                            continue;
                        }

                        // Each interface is discovered into the master model, not into the persisted
                        // copy it came from.
                        m_discoveryManager.DiscoverElement(intface, m_masterModel, true, progressDialog);
                    }
                    UndoEnd();
                }
                finally
                {
                    m_refreshBusy = false;
                }
            }
            //fire of message that machines may have done something new (eg names of what VISA can see)
            UpdateRemotelySharedState();
        }

        ///<summary>
        /// Refresh the state of all instruments on interface specified by using system discovery
        /// and update the user interface afterward.  Because we know this action is
        /// safe to undo, it is automatically wrapped in an undoable wrapper.
        /// This method is for the command interface.</summary>
        /// <param name="currentNode">currentNode - the node to refresh</param>
        /// <param name="visaId">The VISA Instrument ID for the instrument that has been changed</param>
        /// <param name="title">title - progress dialog title; specify null to use the default</param>
        /// <param name="description">description - progress dialog description; specify null to use the default</param>
        public void DiscoverSelectedVisaIdFromExternalEvent(IxTreeNode currentNode, string visaId,
            string title, string description)
        {
            // An empty or null VISA id cannot identify a target, so nothing is refreshed.
            if (visaId == null || visaId.Length == 0 )
            {
                return;
            }
            if (currentNode == null)
            {
                return;
            }
            if (currentNode.IocElement == null)
            {
                return;
            }
            if (m_refreshBusy)
            {
                //refresh already under way
                return;
            }
            // This method takes no lock; only the busy flag keeps it from overlapping another
            // refresh.
            m_refreshBusy = true;
            try
            {
                StartIoControlSilently();

                string progressTitle = title;
                string progressDescription = description;
                if (progressTitle == null)
                {
                    progressTitle = ResMgr.GetString("ProgressTitle_DiscoverAll");
                }
                if (progressDescription == null)
                {
                    progressDescription = ResMgr.GetString("ProgressDescription_Default");
                }
                int progressDelay = ProgressDialogMinimumDisplayTime();
                int cancelTimeout = ProgressDialogCancelTimeout();
                IProgressDialog progressDialog = new ProgressDialog(
                    progressTitle, progressDescription, progressDelay, cancelTimeout);

                IocModel detectedElements = m_discoveryManager.DiscoverAllPersistedConfiguration();
                // The element is looked up in the persisted configuration; it can be missing when the
                // user deleted it while the request was in flight.
                IocElement target = detectedElements.FindElement(visaId);
                if (target != null)
                {
                /// <summary>
                /// the user could have deleted the instrument while this refresh was processing- do not
                /// record an error if this is the case</summary>

                    bool ignored = target.Disabled;
                    if (!ignored)
                    {
                        if (target is IocDevice)
                        {
                            IocElement parent = m_masterModel.FindElement(target.ParentHashKey);
                            if (parent != null)
                            {
                                ignored = parent.Disabled;
                            }
                        }
                    }
                    // Ignored targets are neither discovered nor logged.
                    if (target != null && !ignored)
                    {
                        UndoBegin(true);
                        UndoRecordAction(IxUndoActionType.UndoSelect, currentNode.IocElement);
                        UndoRecordAction(IxUndoActionType.UndoReboot, currentNode.IocElement);

                        /// <summary>
                        /// Now discover the instrument- if the instrument has aliases it will
                        /// need to find them.  It is much more expensive to discover the
                        /// instrument via a refresh because it does not pass back the
                        /// alias-finding capability.  We need this, so we must use
                        /// discoverElement
                        /// </summary>

                        m_discoveryManager.DiscoverElement(target, m_masterModel, true, progressDialog);
                        UndoEnd();
                    }
                }
                else
                {
                    IoLog.Message(string.Format("{0} has been deleted and is not in the tree.", visaId), "IocExplorer.DiscoverSelectedVisaIdFromExternalEvent");
                }

                // The flag is cleared on every path that set it, including when the target is missing
                // or ignored.
            }
            finally
            {
                m_refreshBusy = false;
            }
        }

        /// <summary>
        /// Refresh the state of the resource specified by using discovery
        /// and update the user interface afterward.  Because we know this action is
        /// safe to undo, it is automatically wrapped in an undoable wrapper.
        /// </summary>
        /// <param name="node">node - the node to refresh</param>
        /// <param name="title">title - progress dialog title; specify null to use the default</param>
        /// <param name="description">description - progress dialog description; specify null to use the default</param>
        public void DiscoverResource(IxTreeNode node, string title, string description)
        {
            lock (m_discoveryLock)
            {
                if (node == null)
                {
                    return;
                }
                if (m_refreshBusy)
                {
                    //refresh already under way
                    return;
                }
                m_refreshBusy = true;
                try
                {
                    StartIoControlSilently();

                    UndoBegin(true);
                    // The element recorded here can be null when the node has no element;
                    // UndoRecordAction copies it, so callers pass nodes that carry one.
                    UndoRecordAction(IxUndoActionType.UndoSelect, node.IocElement);
                    UndoRecordAction(IxUndoActionType.UndoReboot, node.IocElement);
                    //also this could have removed modifications done to SICL resources so
                    //this needs to be recorded also

                    /// <summary>
                    /// the actual refresh work is delegated
                    /// </summary>

                    DiscoverElementWithNoUndo(node.IocElement, title, description, false);

                    UndoEnd();
                }
                finally
                {
                    m_refreshBusy = false;
                }
            }
            //fire of message that machines may have done something new (eg names of what VISA can see)
            UpdateRemotelySharedState();
        }

        /// <summary>
        /// Refresh the state of the resource specified by using discovery
        /// and update the user interface afterward.  This version does not
        /// lace undo around the operation.  It is appropriate only if an undoable
        /// operation invokes a refresh.
        /// </summary>
        /// <param name="element">element - the element to refresh</param>
        /// <param name="title">title - progress dialog title; specify null to use the default</param>
        /// <param name="description">description - progress dialog description; specify null to use the default</param>
        /// <param name="testForBusy">specify false to skip busy tests, or true to engage busy
        /// tests (shared models should pass in true typically to this parameter and reboot gui</param>
        public void DiscoverElementWithNoUndo(IocElement element, string title,
                string description, bool testForBusy)
        {
            // The lock is reentrant for the same thread, so this can be called from a method
            // already holding m_discoveryLock.
            lock (m_discoveryLock)
            {
                if (element == null)
                {
                    return;
                }
                // With testForBusy false the busy flag is neither checked nor changed, which lets
                // a caller that already set it reuse this method.
                if (testForBusy)
                {
                    if (m_refreshBusy)
                    {
                        //refresh already under way
                        return;
                    }
                    m_refreshBusy = true;
                }

                try
                {
                    StartIoControlSilently();

                    /// <summary>
                    /// additional setup to handle case where the element is an alias
                    /// when discovering an alias, we want to discover its parent instead
                    /// </summary>

                    IocElement refreshElement = element;
                    // An alias is not discovered on its own; its parent instrument is refreshed
                    // instead, and if the parent cannot be found the alias itself is passed on after
                    // logging.
                    if (refreshElement is IocVisaAlias)
                    {
                        if (m_masterModel.ContainsEquivalent(refreshElement.ParentHashKey))
                        {
                            IocElement parent = m_masterModel.FindElement(refreshElement.ParentHashKey);
                            if (parent != null)
                            {
                                refreshElement = parent;
                            }
                            else
                            {
                                IoLog.Error(string.Format("Could not find parent {0} for IocVisaAlias element {1}", refreshElement.ParentHashKey, refreshElement.HashKey), "InstrumentExplorerController.DiscoverElementWithNoUndo");
                            }
                        }
                        else
                        {
                            IoLog.Error(string.Format("Could not find parent {0} for IocVisaAlias element {1}", refreshElement.ParentHashKey, refreshElement.HashKey), "InstrumentExplorerController.DiscoverElementWithNoUndo");
                        }
                    }

                    string progressTitle = title;
                    string progressDescription = description;
                    if (progressTitle == null)
                    {
                        // The default title names the element the user clicked, even when its parent
                        // is what is refreshed.
                        progressTitle = string.Format(ResMgr.GetString("ProgressTitle_DiscoverElement"), element.DisplayName);
                    }
                    if (progressDescription == null)
                    {
                        progressDescription = ResMgr.GetString("ProgressDescription_Default");
                    }
                    int progressDelay = ProgressDialogMinimumDisplayTime();
                    int cancelDelay = ProgressDialogCancelTimeout();
                    // This value is read but not passed to the dialog.
                    int discoveryDelay = ProgressDialogTimeDelay();
                    IProgressDialog progressDialog = new ProgressDialog(
                        progressTitle, progressDescription, progressDelay, cancelDelay);


                    m_discoveryManager.DiscoverElement(refreshElement, m_masterModel, true, progressDialog);
                    // The whole model is saved because discovery of one element can change other
                    // elements too.
                    SaveAll();
                }
                finally
                {
                    if (testForBusy)
                    {
                        m_refreshBusy = false;
                    }
                }
            }
        }

        /// <summary>
        /// Update the display of a particular tree node.
        /// </summary>
        /// <param name="node">node</param>
        public void UpdateNodeView(IxTreeNode node)
        {
            m_view.UpdateNodeView(node);
            OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.UpdatePropertiesView, null));
        }

        /// <summary>
        /// Select a node/resource.
        /// </summary>
        /// <param name="node"></param>
        public void SetSelectedNode(IxTreeNode node)
        {
            m_view.SetSelectedIxTreeNode(node);
        }
        /// <summary>
        /// Rename this resources.  Undo not supported- in fact this handler
        /// is not even called anymore.  See RequestRenameNodeEvent.
        /// </summary>
        /// <param name="node"></param>
        public void RenameResource(IxTreeNode node)
        {
            if (node == null)
            {
                return;
            }
            if (node.IocElement == null)
            {
                return;
            }
            m_view.RenameIxTreeNode(node);
        }

        /// <summary>
        /// Clear a warning on a resource.
        /// </summary>
        /// <param name="node"></param>
        public void ClearResource(IxTreeNode node)
        {
            if (node == null)
            {
                return;
            }
            if (node.IocElement == null)
            {
                return;
            }

            IocElement resource = node.IocElement;
            // This copy is not recorded for undo; clearing a warning has no undo support.
            IocElement original = resource.MakeCopy();
            if (resource.IsWarningClearable())
            {
                resource.Warning = false;
                SaveResource(resource);
                // Warnings are reinitialized before rediscovery so the refresh does not bring the
                // cleared warning straight back from cached state.
                IocAgent.InitializeWarnings();
                DiscoverElementWithNoUndo(resource, null, null, true);
                resource.OnElementUpdateEvent(resource);
                m_view.UpdateNodeView(node);
                // Reselecting the same node makes the view repaint the properties panel for it.
                if (node == m_view.SelectedIxTreeNode)
                {
                    /// <summary>
                    /// This makes the view more consistent
                    /// NO UNDO SUPPORT!</summary>
                    m_view.SetSelectedIxTreeNode(node);
                }
            }
            else
            {
                UnclearableWarningsDialog dialog = new UnclearableWarningsDialog(m_services);
                dialog.StartPosition = FormStartPosition.CenterParent;
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Disable a resource.
        /// </summary>
        /// <param name="node"></param>
        public void DisableResource(IxTreeNode node)
        {
            if (node == null)
            {
                return;
            }
            if (node.IocElement == null)
            {
                return;
            }

            IocElement resource = node.IocElement;
            IocElement original = resource.MakeCopy();

            UndoBegin(true);
            UndoRecordAction(IxUndoActionType.UndoSelect, m_view.SelectedIxTreeNode.IocElement);
            // The state before the change is recorded explicitly because Disabled is set directly
            // on the live element, which raises no model event.
            UndoRecordAction(IxUndoActionType.UndoModify, original);

            resource.Disabled = true;
            SaveResource(resource);
            // Raising the update with the pre-change copy lets listeners see both states; undo for
            // this change is already covered by the UndoModify recorded above.
            resource.OnElementUpdateEvent(original);

            DiscoverElementWithNoUndo(resource, null, null, true);
            m_view.ExpandNodeView(resource);
            m_view.UpdateNodeView(node);
            // Discovery above can change the element, so it is saved a second time to persist what
            // discovery found.
            SaveResource(resource); //again save the model because we just discovered

            UndoEnd();

            IxTreeNode selected = m_view.SelectedIxTreeNode;
            if (node == selected)
            {
                /// <summary>
                /// We disabled the currently selected node- so
                /// update the properties dialog that used to be available, but is no longer!
                /// </summary>
                OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.UpdatePropertiesView, null));
            }
            else
            {
                /// <summary>
                /// At least there should be a change in the status bar message text.</summary>
                OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.UpdateExplorerStatus, null));
            }

        }

        /// <summary>
        /// Enable a resource.
        /// </summary>
        /// <param name="node"></param>
        public void EnableResource(IxTreeNode node)
        {
            if (node == null)
            {
                return;
            }
            if (node.IocElement == null)
            {
                return;
            }

            IocElement resource = node.IocElement;
            IocElement original = resource.MakeCopy();

            UndoBegin(true);
            UndoRecordAction(IxUndoActionType.UndoSelect, m_view.SelectedIxTreeNode.IocElement);
            UndoRecordAction(IxUndoActionType.UndoModify, original);

            resource.Disabled = false;
            SaveResource(resource);
            resource.OnElementUpdateEvent(original);

            DiscoverElementWithNoUndo(resource, null, null, true);
            m_view.ExpandNodeView(resource);
            m_view.UpdateNodeView(node);
            SaveResource(resource); //again save the  model because we just discovered

            UndoEnd();

            IxTreeNode selected = m_view.SelectedIxTreeNode;
            if (node == selected)
            {
                /// <summary>
                /// We enabled the currently selected node- so
                /// update the properties dialog.
                /// </summary>
                OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.UpdatePropertiesView, null));
            }
            else
            {
                /// <summary>
                /// At least there should be a change in the status bar message text.</summary>
                OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.UpdateExplorerStatus, null));
            }
        }

        /// <summary>
        /// Change properties of the resource via the given dialog (null to use the stock/default
        /// dialog for a given resource type)- this dialog has OK, Cancel, Help - no additional
        /// controls and is used for all instruments where you change the VISA address
        /// </summary>
        /// <param name="node"></param>
        /// <param name="dialog"></param>
        public void ModifyResource(IxTreeNode node, IocElementPropertiesDialog dialog)
        {
            if (node == null)
            {
                return;
            }
            if (node.IocElement == null)
            {
                return;
            }
            if (dialog == null)
            {
                dialog = node.IocElement.CreateDefaultPropertiesDialog(m_masterModel, m_services);
            }

            IocElement resource = node.IocElement;
            IocElement original = resource.MakeCopy();

            dialog.SendPropertiesDialogEvent += ReceiveIocElementPropertiesViewEvent;
            dialog.StartPosition = FormStartPosition.CenterParent;
            DialogResult result = dialog.ShowDialog();
            // The handler is detached right after the modal dialog returns so a dialog object that
            // outlives this call cannot keep forwarding events to this controller.
            dialog.SendPropertiesDialogEvent -= ReceiveIocElementPropertiesViewEvent;
            if (result != DialogResult.OK)
            {
                return;
            }
            //key change - this is a duplicate, we cannot do this!
            if ((resource.HashKey != original.HashKey) &&
                m_masterModel.ContainsEquivalent(resource))
            {
                // The dialog edited the live element in place, so the copy taken before the dialog
                // is put back into the model; without this the model would hold two elements with
                // the same key.
                UndoSuspend();
                m_masterModel.ReplaceElement(original, true);
                UndoResume();
                if (resource is IocDevice)
                {
                    string title = ResMgr.GetString("DialogTitle_ConnectionExpert");
                    string message = ResMgr.GetString("DialogMessage_DuplicateInstrument");
                    message = string.Format(message, resource.DisplayName);
                    MessageBox.Show(message, title,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else if (resource is IocVisaAlias)
                {
                    string title = ResMgr.GetString("DialogTitle_ConnectionExpert");
                    string message = ResMgr.GetString("DialogMessage_DuplicateInstrument");
                    message = string.Format(message, resource.DisplayName);
                    MessageBox.Show(message, title,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    IoLog.Error(string.Format("A duplicate of {0} = '{1}' was created.",
                        resource.PrimaryElementType.ToString(), resource.DisplayName), "InstrumentExplorerController.ModifyResource");
                }
                return;
            }

            UndoBegin(true);
            UndoRecordAction(IxUndoActionType.UndoSelect, original);
            UndoRecordAction(IxUndoActionType.UndoReboot, original);

            resource.New = false;
            resource.Warning = false;
            if (!resource.IsIdentical(original))
            {
                if (resource is IocInterface)
                {
                    /// <remarks>here we have to delete caches and rediscover</remarks>
                    /// <remarks>undo works because we will do a UndoSelect</remarks>
                    /// <remarks>NOTE: the unique build must be used so that there are no unwanted changes</remarks>

                    IocInterface o = (IocInterface)resource;
                    IocInterface n = (IocInterface)original;
                    if (o.VisaInterfaceId != n.VisaInterfaceId || o.SiclInterfaceId != n.SiclInterfaceId)
                    {
                        /// <remarks>the caches are invalid; create a build out of n;
                        /// delete the parent interface and all of its child instruments from the
                        /// current model;
                        /// create a new model and replace the interface in this model with n</remarks>

                        string newVisaId = o.VisaInterfaceId;
                        string newSiclId = o.SiclInterfaceId;
                        // The live interface is given back its old ids so the model can find and
                        // remove it under the key it was stored with; the new ids were kept in
                        // newVisaId and newSiclId.
                        o.VisaInterfaceId = n.VisaInterfaceId;
                        o.SiclInterfaceId = n.SiclInterfaceId;


                        // The pre-dialog copy replaces the live element without raising an event,
                        // so the model entry matches the key used by the delete on the next line.
                        m_masterModel.ReplaceElement(n, false);
                        // Deleting returns the interface and all of its children as a separate
                        // model so they can be renamed and merged back.
                        IocModel subModel = m_masterModel.DeleteElement(o);
                        /// <remarks>here we need to walk the submodel created in a depth-first manner, starting
                        /// from the leaf nodes (normal or virtual aliases) deleting the
                        /// discovery cache of each resource so nothing is persisted to disk</remarks>

                        foreach (IocElement root in subModel.GetRootElements())
                        {
                            DoDepthFirstDeleteElementViaDiscovery(subModel, root);
                        }

                        // The edited interface, which now carries the new ids again after the
                        // rename steps below, replaces the old entry in the detached submodel.
                        subModel.ReplaceElement(o, false);
                        //The resources in subModel have not been renamed to reflect their o->n name changes:

                        if (o.VisaInterfaceId != newVisaId)
                        {
                            IocModelUtility.UpdateVisaInterfaceIdAndChildren(subModel, o, newVisaId);
                        }
                        if (o.SiclInterfaceId != newSiclId)
                        {
                            IocModelUtility.UpdateSiclInterfaceIdAndChildren(subModel, o, newSiclId);
                        }

                        IocModelUtility.MergeSubmodel(m_masterModel, subModel);
                        // Other interfaces that refer to the old interface are pointed at the new
                        // one; GetDependentInterfaces is used elsewhere to block deletes while
                        // such references exist.
                        IocModelUtility.UpdateDependentInterfaces(m_masterModel, o, n);

                        //should discover these new resources right away also, like when adding instr
                        SaveAll();
                    }
                    else
                    {
                        resource.OnElementUpdateEvent(original);
                        SaveResource(resource);
                    }
                }
                else if (resource is IocDevice)
                {
                    /// <remarks>undo works because we will do a UndoSelect</remarks>
                    /// <remarks>NOTE: the unique build must be used so that there are no unwanted changes</remarks>

                    IocDevice o = (IocDevice)resource;
                    IocDevice n = (IocDevice)original;

                    /// <remarks>Since we change instruments during modify, we only have to check the instid</remarks>
                    if (o.VisaAddress != n.VisaAddress)
                    {
                        /// <remarks>the caches are invalid; create a build out of n;
                        /// delete the parent interface from the
                        /// current model, and to prevent writing bogus cache values to
                        /// disk, delete all of the cache from the parent interface of o and add
                        /// this back into the current model
                        /// create a new model and replace the interface in this model with n</remarks>

                        string newVisaAddress = o.VisaAddress;
                        // As with interfaces, the device is given back its old address before
                        // deletion, since the model is keyed by that address.
                        o.VisaAddress = n.VisaAddress;

                        // The copy n is deleted because its key is the one stored in the model;
                        // the live object o is what gets its address changed in the submodel.
                        IocModel subModel = m_masterModel.DeleteElement(n);

                        // The discovery cache for the device and its aliases is dropped so stale
                        // entries under the old address are not written out.
                        m_discoveryManager.DeleteModel(subModel);
                        // Rewrites the device and the addresses of its children from the old
                        // address to the new one before the submodel is merged back.
                        subModel.UpdateSubTreeAfterDeviceKeyChanges(o, n.VisaAddress, newVisaAddress);

                        IocModelUtility.MergeSubmodel(m_masterModel, subModel);

                        //should discover these new resources right away also, like when adding instr
                        SaveAll();
                    }
                    else
                    {
                        resource.OnElementUpdateEvent(original);
                        SaveResource(resource);
                    }
                }
                else if (resource is IocVisaAlias)
                {
                    /// <remarks>undo works because we will do a UndoSelect</remarks>
                    /// <remarks>NOTE: the unique build must be used so that there are no unwanted changes</remarks>

                    IocVisaAlias o = (IocVisaAlias)resource;
                    IocVisaAlias n = (IocVisaAlias)original;

                    /// <remarks>Since we change instruments during modify, we only have to check the instid</remarks>
                    if (o.VisaAlias != n.VisaAlias)
                    {
                        /// <remarks>the caches are invalid; create a build out of n;
                        /// delete the parent interface from the
                        /// current model, and to prevent writing bogus cache values to
                        /// disk, delete all of the cache from the alias trying to change in order to update the caches on all aliases</remarks>

                        string newVisaAlias = o.VisaAlias;
                        // The live alias is given its old name back so the model can find it by
                        // the key it was stored under.
                        o.VisaAlias = n.VisaAlias;

                        IocModel subModel = m_masterModel.DeleteElement(o);

                        m_discoveryManager.DeleteModel(subModel);
                        // Renames the alias in the detached submodel from the old name to the name
                        // the user entered.
                        IocModelUtility.UpdateVisaAlias(subModel, o, newVisaAlias);

                        IocModelUtility.MergeSubmodel(m_masterModel, subModel);

                        //should discover these new resources right away also, like when adding instr
                        SaveAll();
                    }
                    else
                    {
                        resource.OnElementUpdateEvent(original);
                        SaveResource(resource);
                    }
                }
                else
                {
                    resource.OnElementUpdateEvent(original);
                    SaveResource(resource);
                }
            }
            else
            {
                resource.OnElementUpdateEvent(original);
                SaveResource(resource);
            }

            //remember that VISA Alias objects live in machines so they will not
            //do this and should not, since VISA caches them.  they will be
            //discovered naturally be their parents

            if (!(resource is IocVisaAlias) && !resource.Disabled)
            {
                DiscoverElementWithNoUndo(resource, null, null, true);
            }
            UndoEnd();

            // The reboot prompt is only raised for interfaces, and only once per session because
            // IsRebootDialogNeeded checks m_rebootDialogAlreadyShown.
            if (node.IocElement is IocInterface && IsRebootDialogNeeded())
            {
                OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.ShowRebootDialog, true));
            }
            OnUpdateNodeView(node);
        }
        /// <summary>
        /// Mirrors all of the functionality of a VXI-11 modification, with code added to
        /// check for and handle situations where an auto-configure or reboot is needed.
        /// </summary>
        /// <param name="node"></param>
        public void Modify488InterfaceResource(IxTreeNode node)
        {
            if (node == null)
            {
                return;
            }
            if (node.IocElement == null)
            {
                return;
            }
            IocInterfaceGpib gpibIntfc = node.IocElement as IocInterfaceGpib;
            if (gpibIntfc == null)
            {
                return;
            }

            IocElement resource = node.IocElement;
            IocElement original = resource.MakeCopy();

            // The node is selected first so properties events raised by the dialog act on this
            // interface.
            m_view.SetSelectedIxTreeNode(node);

            Agt488PropertiesDialog dialog = new Agt488PropertiesDialog(gpibIntfc, m_services.HelpWrapper);
            
            dialog.SendPropertiesViewEvent += ReceiveIocElementPropertiesViewEvent;
            dialog.UpdatePropertiesDialog();
            dialog.StartPosition = FormStartPosition.CenterParent;
            DialogResult result = dialog.ShowDialog();
            dialog.SendPropertiesViewEvent -= ReceiveIocElementPropertiesViewEvent;

            if (result != DialogResult.OK)
            {
                return;
            }

            UndoBegin(true);
            UndoRecordAction(IxUndoActionType.UndoSelect, original);
            UndoRecordAction(IxUndoActionType.UndoReboot, original);

            resource.New = false;
            resource.Warning = false;
            // The dialog writes its values to the interface only now, inside the undo composite
            // and after the pre-change copy was taken.
            dialog.UpdateAgt488Properties();

            resource.OnElementUpdateEvent(original);
            SaveResource(resource);

            if (!resource.Disabled)
            {
                DiscoverElementWithNoUndo(resource, null, null, true);
            }

            UndoEnd();

            if (IsRebootDialogNeeded())
            {
                OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.ShowRebootDialog, true));
            }
            OnUpdateNodeView(node);

            return;
        }

        /// <summary>
        /// Delete a resource from the graph.  Supports undo.  This is a special delete
        /// interface action.  No need to share it anywhere.
        /// </summary>
        public void DeleteInterface(IxTreeNode node)
        {
            if (node == null)
            {
                return;
            }
            if (node.IocElement == null)
            {
                return;
            }
            if (!(node.IocElement is IocInterface))
            {
                return;
            }
            // PXI interfaces cannot be deleted.
            if (node.IocElement.IsPxi)
            {
                return;
            }

            IocInterface inter = (IocInterface)node.IocElement;
            IocInterface[] dependencies = IocModelUtility.GetDependentInterfaces(m_masterModel, inter);
            // An interface that others depend on is not deleted; the dialog lists the dependents
            // instead.
            if (dependencies.Length > 0)
            {
                InterfaceDependenciesDialog dialog = new InterfaceDependenciesDialog(inter, dependencies, m_services);
                dialog.StartPosition = FormStartPosition.CenterParent;
                dialog.ShowDialog();
                return;
            }
            UndoableDeleteResource(inter);
            OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.UpdateExplorerStatus, null));

            if (IsRebootDialogNeeded())
            {
                OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.ShowRebootDialog, true));
            }
        }
        /// <summary>
        /// Delete a resource from the graph.  Supports undo.  This is a general
        /// delete resource action.  Interfaces are redirected to DeleteInterface.
        /// </summary>
        /// <param name="node"></param>
        public void DeleteResource(IxTreeNode node)
        {
            if (node == null)
            {
                return;
            }
            if (node.IocElement == null)
            {
                return;
            }
            // The root node of the tree cannot be deleted.
            if (node == m_view.PhysicalStructureRoot) //also works for pxi node
            {
                return;
            }
            if (node.IocElement.IsPxi)
            {
                return;
            }

            IocElement resource = node.IocElement;
            // Interfaces go through DeleteInterface so the dependency check and reboot prompt
            // apply.
            if (resource is IocInterface)
            {
                DeleteInterface(node);
                return;
            }

            UndoableDeleteResource(resource);
            OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.UpdateExplorerStatus, null));
        }

        /// <summary>
        /// Add an interface.  Interface-generic.  Shows the properties dialog of the
        /// new interface before it is added, similar to AddInstrument.
        /// </summary>
        public void AddInterface()
        {
            IocInterfaceTypeSelection[] availableTypes = m_discoveryManager.GetAvailableInterfaceTypes();
            AddInterfaceDialog typeDialog = new AddInterfaceDialog(availableTypes,m_services);
            typeDialog.StartPosition = FormStartPosition.CenterParent;
            DialogResult result = typeDialog.ShowDialog();
            if (result != DialogResult.OK)
            {
                return;
            }

            IocInterfaceTypeSelection selectedType = typeDialog.SelectedInterfaceType;
            if (selectedType == null)
            {
                return;
            }
            IocInterfaceInstanceSelection[] availableInstances = m_discoveryManager.GetAvailableInterfaceInstances(selectedType);
            if (availableInstances.Length == 0)
            {
                return;
            }
            // With a single instance no dialog is shown and that instance is used directly.
            IocInterfaceInstanceSelection selectedInstance = availableInstances[0];
            if (availableInstances.Length > 1)
            {
                InterfaceInstancesDialog instDialog =
                    new InterfaceInstancesDialog(availableInstances, m_services);
                instDialog.StartPosition = FormStartPosition.CenterParent;
                DialogResult instResult = instDialog.ShowDialog();
                // Only Cancel aborts here; any other result takes the instance selected in the
                // dialog.
                if (instResult == DialogResult.Cancel)
                {
                    return;
                }
                selectedInstance = instDialog.SelectedInstance;
            }
            IocInterface newInterface = m_discoveryManager.NewInterface(selectedInstance);
            // New is cleared before adding so the element is not shown as newly discovered.
            newInterface.New = false;

            IocInterfacePropertiesDialog dialog =
                    (IocInterfacePropertiesDialog)newInterface.CreateDefaultPropertiesDialog(m_masterModel,m_services);

            dialog.SendPropertiesDialogEvent += ReceiveIocElementPropertiesViewEvent;
            dialog.StartPosition = FormStartPosition.CenterParent;
            DialogResult result2 = dialog.ShowDialog();
            dialog.SendPropertiesDialogEvent -= ReceiveIocElementPropertiesViewEvent;
            if (result2 != DialogResult.OK)
            {
                return;
            }

            //key change - this is a duplicate, we cannot do this!
            if (!m_masterModel.ContainsEquivalent(newInterface))
            {
                UndoableAddInterface(newInterface);
                UpdateRemotelySharedState();
                // Adding an interface can require a reboot, so the prompt is checked after the
                // add.
                if (IsRebootDialogNeeded())
                {
                    OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.ShowRebootDialog, true));
                }
            }
            else
            {
                IoLog.Error(string.Format("A duplicate of interface '{0}' was created.",
                    newInterface.VisaInterfaceId), "InstrumentExplorerController.AddInterface");
            }
        }
        /// <summary>
        /// Add an instrument to the given node.  Most instruments are the result of calls to NewInstrument
        /// which have the instrument in a state where it can be
        /// modified (in the view and user interface SelectedIxTreeNode == ixTreeNode)
        /// </summary>
        /// <param name="node">node</param>
        public void AddInstrument(IxTreeNode node)
        {
            if (node == null)
            {
                return;
            }
            if (node.IocElement == null)
            {
                return;
            }

            AddInstrumentDialog dialog = null;

            IocInterface parentInterface = null;
            // Adding from a system node asks for the target interface in the dialog and records no
            // undo of its own.
            if (node.IocElement is IocSystem)
            {
                /// <remarks>by convention no undo support given if you invoke this menu operation from a
                /// system node</remarks>
                dialog = new AddInstrumentDialog(node.IocElement, m_masterModel, m_services);
                dialog.StartPosition = FormStartPosition.CenterParent;
                DialogResult result1 = dialog.ShowDialog();
                if (result1 != DialogResult.OK)
                {
                    return;
                }
                parentInterface = dialog.SelectedInterface;
            }
            else if (node.IocElement is IocInstrument)
            {
                IocInstrument i = node.IocElement as IocInstrument;
                parentInterface = (IocInterface)m_masterModel.FindElement(i.ParentHashKey);
                if (parentInterface == null)
                {
                    return;
                }
                IxTreeNode parentNode = node.Parent as IxTreeNode;
                // An instrument node forwards to its parent node, which holds the interface; the
                // recursion ends there because that node holds an interface.
                AddInstrument(parentNode);
                return;
            }
            else if (node.IocElement is IocInterface)
            {
                parentInterface = node.IocElement as IocInterface;
            }
            else if (node.IocElement is IocVisaAlias)
            {
                IocVisaAlias a = node.IocElement as IocVisaAlias;
                IocInstrument instr = (IocInstrument)m_masterModel.FindElement(a.ParentHashKey);
                // An alias is mapped through its instrument to the interface two levels up.
                parentInterface = (IocInterface)m_masterModel.FindElement(instr.ParentHashKey);
            }

            if (parentInterface == null)
            {
                return;
            }

            int maxNumberDevices = parentInterface.DeviceCapacity; //from property
            int numbDevices = IocModelUtility.NumberDirectChildrenDevicesOnInterface(m_masterModel, parentInterface);
            // No instrument is added once the interface holds as many direct child devices as its
            // capacity allows; with capacity 4 and 4 devices the call returns.
            if (numbDevices >= maxNumberDevices)
            {
                return;
            }

            // USB instruments are added by discovery only, so manual adds are refused.
            if (parentInterface is IocInterfaceUsb)
            {
                return;
            }
            if (parentInterface is IocInterfaceTcpip)
            {

    /// <remarks>First create the newInstrument...</remarks>
                IocInterfaceTcpip parent = parentInterface as IocInterfaceTcpip;
                AddLxiInstrumentsDialog newInstrumentDialog = null;
                try
                {
                    newInstrumentDialog = new AddLxiInstrumentsDialog(parentInterface, m_masterModel, m_services);
                    
                    newInstrumentDialog.StartPosition = FormStartPosition.CenterScreen;
                    DialogResult newInstrumentDialogResult = newInstrumentDialog.ShowDialog();

                    if (newInstrumentDialogResult != DialogResult.OK)
                    {
                        /// <summary>
                        /// don't continue if the user canceled.
                        /// </summary>
                        return;
                    }

                    // The undo composite starts only after the user confirmed, so cancelling
                    // records nothing.
                    UndoBegin(true);
                    UndoRecordAction(IxUndoActionType.UndoSelect, m_view.SelectedIxTreeNode.IocElement.MakeCopy());

                    // The dialog may also return one instrument that is not an LXI/IP entry; it is
                    // added only if no equivalent exists.
                    IocInstrument nonIpInstr = newInstrumentDialog.GetOtherInstrument();
                    if (nonIpInstr != null)
                    {
                        if (!m_masterModel.ContainsEquivalent(nonIpInstr))
                        {
                            m_masterModel.AddElement(nonIpInstr);
                            SaveResource(nonIpInstr);
                            DiscoverElementWithNoUndo(nonIpInstr, null, null, true);
                            m_view.ExpandNodeView(nonIpInstr);
                            m_view.SetSelectedElement(nonIpInstr);
                        }
                    }


                    FoundInstrumentData[] instruments = newInstrumentDialog.GetSelectedInstruments();
                    IocInstrumentTcpip lastInstrument = null;
                    // Each selection is added on its own; a failure in one is logged and the rest
                    // are still added.
                    foreach (FoundInstrumentData record in instruments)
                    {
                        try
                        {
                            lastInstrument = AddTcpipInstrument(parent, lastInstrument, record);
                        }
                        catch (Exception ex)
                        {
                            IoLog.Error( string.Format("Error processing return from AddLxiInstrumentDialog:\n{0}", 
                                ex.Message ), "IocExplorer.AddInstrument");
                        }
                    }
                    instruments = null;
                    // Only the last added instrument is expanded and selected, so the tree ends on
                    // the most recent addition.
                    if (lastInstrument != null)
                    {
                        m_view.ExpandNodeView(lastInstrument);
                        m_view.SetSelectedElement(lastInstrument);
                    }

                    UndoEnd();

                }
                finally
                {
                    // The dialog is disposed on every exit path, including a cancel and an
                    // exception.
                    if (newInstrumentDialog != null)
                    {
                        newInstrumentDialog.Dispose();
                    }
                    newInstrumentDialog = null;
                  }
            }
            else if (numbDevices < maxNumberDevices)
            {
    /// <remarks>First create the newInstrument...</remarks>
                IocInstrument newInstrument = parentInterface.NewInstrument();
                newInstrument.New = false;

                //fire off the dialog, undo happens when the dialog returns
                IocElementPropertiesDialog newInstrumentDialog = newInstrument.CreateDefaultPropertiesDialog(m_masterModel,m_services);
                newInstrumentDialog.StartPosition = FormStartPosition.CenterParent;
                DialogResult newInstrumentDialogResult = newInstrumentDialog.ShowDialog();
                if (newInstrumentDialogResult == DialogResult.OK)
                {
                    //key change - this is a duplicate, we cannot do this!
                    if (!m_masterModel.ContainsEquivalent(newInstrument))
                    {
                        UndoableAddInstrument(newInstrument);
                    }
                    else
                    {
                        string title = ResMgr.GetString("DialogTitle_ConnectionExpert");
                        string message = ResMgr.GetString("DialogMessage_DuplicateInstrument");
                        message = string.Format(message, newInstrument.DisplayName);
                        MessageBox.Show(message, title,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
            else
            {
                IoLog.Error(string.Format("The maximum number of devices ({0}) has been exceeded for {1}", maxNumberDevices, parentInterface.VisaInterfaceId), "InstrumentExplorerContoller.AddInstrumnet");
            }
        }

        /// <summary>
        /// Add a VISA alias to the device of the given node.
        /// </summary>
        /// <param name="node"></param>
        public void AddVisaAlias(IxTreeNode node)
        {
            if (node == null)
            {
                return;
            }
            if (!(node.IocElement is IocDevice))
            {
                return;
            }

            IocDevice device = (IocDevice)node.IocElement;
            IocVisaAlias newVisaAlias = device.NewVisaAlias();
            if (newVisaAlias == null)
            {
                return;
            }

            //insure uniqueness
            string aliasBase = device.GetDefaultAliasBase();
            // The default alias base is adjusted until no alias in the model uses it, so the
            // dialog opens with a free name.
            aliasBase = IocModelUtility.MakeVisaAliasUniqueForUseByModel(m_masterModel, aliasBase);
            newVisaAlias.VisaAlias = aliasBase;

            newVisaAlias.New = false;

            IocElementPropertiesDialog dialog = newVisaAlias.CreateDefaultPropertiesDialog(m_masterModel, m_services);
            dialog.StartPosition = FormStartPosition.CenterParent;
            DialogResult result2 = dialog.ShowDialog();
            if (result2 != DialogResult.OK)
            {
                return;
            }

            //key change - this is a duplicate, we cannot do this!
            if (!m_masterModel.ContainsEquivalent(newVisaAlias))
            {
                UndoBegin(true);
                UndoRecordAction(IxUndoActionType.UndoSelect, m_view.SelectedIxTreeNode.IocElement);

                m_masterModel.AddElement(newVisaAlias);
                SaveResource(newVisaAlias);
                m_view.SetSelectedElement(newVisaAlias);

                UndoEnd();
            }
            else
            {
                string title = ResMgr.GetString("DialogTitle_ConnectionExpert");
                string message = ResMgr.GetString("DialogMessage_DuplicateVisaAlias");
                message = string.Format(message, newVisaAlias.DisplayName);
                MessageBox.Show(message, title,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Configure the remote interface server.
        /// </summary>
        public void ConfigureRemoteIoServer()
        {
            IocInterface resource = m_discoveryManager.GetRemoteIoServerConfiguration();
            if (resource != null)
            {
                IocInterface originalResource = (IocInterface)resource.MakeCopy();
                IocInterfacePropertiesDialog dialog =
                        (IocInterfacePropertiesDialog)resource.CreateDefaultPropertiesDialog(m_masterModel,m_services);
                dialog.StartPosition = FormStartPosition.CenterParent;
                DialogResult result = dialog.ShowDialog();
                if (result != DialogResult.OK)
                {
                    return;
                }
                // The server is only touched when a setting actually changed; an unchanged OK
                // closes with no effect.
                if (!resource.IsIdentical(originalResource))
                {
                    m_discoveryManager.SetRemoteIoServerConfiguration(resource);

                    // A stopped server is left stopped; the new settings take effect when it is
                    // next started.
                    if (IsRemoteIoServerRunning())
                    {
                        StopRemoteIoServer();
                        // A short pause between stop and start gives the server time to release
                        // before it is started with the new configuration.
                        Thread.Sleep(200);
                        StartRemoteIoServer();
                    }
                }
            }
        }
        /// <summary>
        /// Method to launch the service specified by IOServiceController.
        /// </summary>
        public void StartRemoteIoServer()
        {
            IOServiceController serviceController = IOServiceController.CreateInstance();
            if (serviceController != null)
            {
                serviceController.ExecuteCustomCommand(IOServiceControllerInterface.Command.StartRemoteIOServer);
                serviceController.Dispose();
            }
        }
        /// <summary>
        /// Method to cause the remote IO server to be stopped.
        /// </summary>
        public void StopRemoteIoServer()
        {
            IOServiceController serviceController = IOServiceController.CreateInstance();
            if (serviceController != null)
            {
                serviceController.ExecuteCustomCommand(IOServiceControllerInterface.Command.StopRemoteIOServer);
                serviceController.Dispose();
            }
        }

        /// <summary>
        /// Show the dialog.
        /// </summary>
        /// <param name="undoButton"></param>
        public DialogResult ShowRebootDialog(bool undoButton)
        {
            RebootRequiredDialog dialog = new RebootRequiredDialog(undoButton, m_services);
            dialog.StartPosition = FormStartPosition.CenterParent;
            DialogResult result = dialog.ShowDialog();
            // Set whether the user accepts or cancels, so the prompt is not shown again until
            // restart.
            m_rebootDialogAlreadyShown = true; //this ensures that even after the dialog is hidden adding another resource won't pop it up again till you relaunch
            // With the undo button shown, Cancel means undo the change that triggered the prompt;
            // the result is then reported as No.
            if ((undoButton) && result == DialogResult.Cancel)
            {
                /// <remarks>this does not get registered as an undo action but it should not because we would go around
                /// in circles</remarks>
                m_undo.Undo();
                result = DialogResult.No;
            }
            return result;
        }

        public void RequestRefreshSystem(IxTreeNode node)
        {
            if (node != null)
            {
                if (node.IocElement is IocSystem)
                {
                    OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.RefreshAll, SelectedIxTreeNode));
                }
            }
        }
        /// <summary>
        /// Request a refresh of the instrument of the node.
        /// </summary>
        public void RequestRefreshInstrument(IxTreeNode node)
        {
            if (node != null)
            {
                if (node.IocElement is IocDevice || node.IocElement is IocVisaAlias)
                {
                    OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.RefreshInstrument, node));
                }
            }
        }

        /// <summary>
        /// Request a refresh of the interface of the node.
        /// </summary>
        public void RequestRefreshInterface(IxTreeNode node)
        {
            if (node != null)
            {
                if (node.IocElement is IocInterface)
                {
                    OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.RefreshInterface, node));
                }
            }
        }

        public void ShowVisaOpenReport()
        {
            VisaOpenReportDialog dialog = VisaOpenReportDialog.CreateInstance(m_services);
            dialog.MasterModel = MasterModel;
            dialog.Show();
            // At most 10 passes of 50 ms, about half a second, are spent waiting for the report
            // before the dialog is brought forward anyway.
            int maxLoopReports = 10;
            while (!dialog.ReportComplete && maxLoopReports > 0)
            {
                maxLoopReports--;         //to break out of potentially infinite loop
                // Pumping messages lets the report dialog process its own work on this UI thread
                // while the loop waits.
                Application.DoEvents();   //give the report a chance to collect data
                Thread.Sleep(50);
            }
            dialog.BringToFront();
        }

        public void ShowVisa64ConflictManager()
        {
            VisaConflictMgrDialog cfgMgr = new VisaConflictMgrDialog(m_services);
            cfgMgr.StartPosition = FormStartPosition.CenterParent;
            cfgMgr.ShowDialog();
        }

        public bool ShowSoftFrontPanel(IxTreeNode node)
        {
            if (node == null)
            {
                return false;
            }

            IocInstrument instrument = node.IocElement as IocInstrument;
            if (instrument == null)
            {
                return false;
            }

            return IocUtility.LaunchDefaultSfpForInstrument(instrument);
        }

        public void ExitConnectionExpert()
        {
            OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.ApplicationExitSilent, null));
        }

        #endregion

        #region Event Handlers for Events Produced by this Client

        /// <summary>
        /// This method repaints the tree node display, and in addition if it is the
        /// node that is selected, it repaints the properties list display.  This is
        /// an event handler that needs to be called when there is a change in the
        /// state of an IocElement.  Because all of the changes to elements go through
        /// the ContextController, we do not have to do any event handling in the model.
        ///   The strategy is that the model should not contain pointers to "parents"
        /// or anything like that.  This type of thing is done with traversals, e.g.
        /// model.GetInterfaceForDevice(deviceObject) or the like.
        ///   Since it is the job of the controller to drive both the view and the
        /// model, the controller is responsible for updating the display in cases
        /// of changes to the elements, so all logic for updating dependent displays is
        /// put in this single place- since all element changes go through this handler.
        /// </summary>
        /// <param name="node"></param>
        public void OnUpdateNodeView(IxTreeNode node)
        {
            m_view.UpdateNodeView(node);
            m_view.ExpandNodeView(node);

            // The properties panel is refreshed only when the changed node is the one shown there.
            if (node == m_view.SelectedIxTreeNode)
            {
                OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.UpdatePropertiesView, null));
            }
            if ((node.IocElement != null) && (node.IocElement is IocInterface))
            {
                if (IsRebootDialogNeeded())
                {
                    // Passing false shows the reboot dialog without the undo button for changes
                    // that did not come from a direct edit.
                    OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.ShowRebootDialog, false));
                }
            }
        }

        /// <summary>
        /// Check whether instruments may be added to the node
        /// </summary>
        /// <param name="node">node</param>
        public bool AddInstrumentAllowed(IxTreeNode node)
        {
            if (node == null)
            {
                return false;
            }
            return AddInstrumentAllowed(node.IocElement);

        }

        /// <summary>
        /// Update this application's remotely shared state.  This just forces a repaint of the
        /// entire tree control.  This event needs to fire off on every discover or whenever
        /// we may have results from VISA which VISA would show to another client.
        /// </summary>
        public void UpdateRemotelySharedState()
        {
            bool remote = IocUtility.LanServerRunning();

            // The model is marked shared whenever the LAN server is running, and the whole tree is
            // repainted to show that.
            m_masterModel.RemotelyShared = remote;
            m_view.UpdateNodeView(m_view.PhysicalStructureRoot);
        }

        /// <summary>
        /// Handle requests to rename what gets displayed.
        /// </summary>
        /// <param name="node">node</param>
        public void RequestRenameElement(IxTreeNode node)
        {
            if (node != null)
            {
                OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.RenameResource, node));
            }
        }

        /// <summary>
        /// Handle requests to clear a resource.  This will happen from the context
        /// menu on a selected resource.
        /// </summary>
        public void RequestClearElement(IxTreeNode node)
        {
            if (node != null)
            {
                OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.ClearResource, node));
            }
        }
        /// <summary>
        /// Handle requests to add an interface
        /// </summary>
        /// <param name="node">node</param>
        public void RequestAddInterface(IxTreeNode node)
        {
            if (node != null)
            {
                OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.AddInterface, node));
            }
        }
        /// <summary>
        /// Handle requests to add an instrument
        /// </summary>
        /// <param name="node">node</param>
        public void RequestAddInstrument(IxTreeNode node)
        {
            if (node != null)
            {
                OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.AddInstrument, node));
            }
        }
        /// <summary>
        /// Handle requests to modify a resource
        /// </summary>
        /// <param name="node">node</param>
        public void RequestModifyResource(IxTreeNode node)
        {
            if (node != null)
            {
                OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.ModifyInterface, node));
            }
        }
        /// <summary>
        /// Handle requests to disable an element.
        /// </summary>
        /// <param name="node">node</param>
        public void RequestDisableElement(IxTreeNode node)
        {
            if (node != null)
            {
                OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.DisableInterface, node));
            }
        }
        /// <summary>
        /// Handle requests to enable an element.
        /// </summary>
        /// <param name="node">node</param>
        public void RequestEnableElement(IxTreeNode node)
        {
            if (node != null)
            {
                OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.EnableInterface, node));
            }
        }
        /// <summary>
        /// Handle requests to delete a resource
        /// </summary>
        /// <param name="node">node</param>
        public void RequestDeleteElement(IxTreeNode node)
        {
            if (node != null)
            {
                OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.DeleteElement, node));
            }
        }
        /// <summary>
        /// Handle requests to add a visa alias
        /// </summary>
        /// <param name="node">node</param>
        public void RequestAddVisaAlias(IxTreeNode node)
        {
            if (node != null)
            {
                if (node.IocElement is IocDevice)
                {
                    OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.AddVisaAlias, node));
                }
            }
        }
        /// <summary>
        /// Handle requests to modify a visa alias
        /// </summary>
        /// <param name="node">node</param>
        public void RequestModifyVisaAlias(IxTreeNode node)
        {
            if (node != null)
            {
                if (node.IocElement is IocVisaAlias)
                {
                    OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.ModifyVisaAlias, node));
                }
            }
        }

        /// <summary>
        /// Receive requests to view the node's web interface.
        /// </summary>
        /// <param name="node">node</param>
        public void RequestViewInstrumenteWebInterface(IxTreeNode node)
        {
            if (node == null)
            {
                return;
            }
            IocInstrumentTcpip instrument = node.IocElement as IocInstrumentTcpip;
            if (instrument == null)
            {
                return;
            }
            OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.InstrumentWebInterface, node));
        }

        /// <summary>
        /// Handle the drivers updates request on the given instrument
        /// </summary>
        /// <param name="node"></param>
        public void RequestDriverUpdate(IxTreeNode node)
        {
            if (node == null)
            {
                return;
            }
            IocInstrument instrument = node.IocElement as IocInstrument;
            if (instrument == null)
            {
                return;
            }
            OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.ShowDriverUpdateDialog, node));
        }

        /// <summary>
        /// Handle the case where the GUI needs to be updated as a result of this event.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void OnIocExplorerEvent(object sender, IocExplorerEventArgs e)
        {
            if (SendIocExplorerEvent != null)
            {
                SendIocExplorerEvent(sender, e);
            }
        }

        /// <summary>
        /// Handle the case where the controller should handle this (context menu)
        /// event itself.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void OnContextMenuEvent(object sender, ContextMenuEventArgs e)
        {
            if (SendContextMenuEvent != null)
            {
                SendContextMenuEvent(sender, e);
            }
        }

        #endregion //event handlers for events produced by this client

        #region Event Handlers For Events Produced By Registered Listeners
        /// <summary>
        /// This method takes action based on what is going on in the GUI's properties control!
        /// Since the properties control is read-only in this case, we can just handle, not
        /// delegating any of this work.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ReceiveIocElementPropertiesViewEvent(object sender, IocElementPropertiesViewEventArgs e)
        {
            //process the requests, if they could be not null
            if (sender == null || e == null)
            {
                return;
            }
            if (e.EventType == IocElementPropertiesViewEventType.Modify)
            {
                /// <remarks>It is important that modify here not operate directly on the object!  It
                /// must operate on the node in the tree so that things stay in sync.
                /// </remarks>
                OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.ModifyInstrument, m_view.SelectedIxTreeNode));
            }
            else if (e.EventType == IocElementPropertiesViewEventType.Modify488Properties)
            {
                Modify488InterfaceResource(m_view.SelectedIxTreeNode);
                m_view.SetSelectedIxTreeNode(m_view.SelectedIxTreeNode);
            }
            else if (e.EventType == IocElementPropertiesViewEventType.Modify488Options)
            {
                OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.Show488Options, null));
                m_view.SetSelectedIxTreeNode(m_view.SelectedIxTreeNode);
            }
            else if (e.EventType == IocElementPropertiesViewEventType.ClearWarning)
            {
                OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.ClearResource, m_view.SelectedIxTreeNode));
            }
            else if (e.EventType == IocElementPropertiesViewEventType.ShowInstrumentWebPage)
            {
                ShowWebPageForNode(m_view.SelectedIxTreeNode);
            }
            else if (e.EventType == IocElementPropertiesViewEventType.RefreshInstrument)
            {
                OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.RefreshInstrument, m_view.SelectedIxTreeNode));
            }
            else
            {
                IoLog.Error(string.Format("Unrecognized event {0} of type {1}", e.GetType().ToString(), e.EventType.ToString()), "IocExplorer.ReceiveIocElementPropertiesViewEvent");
            }
        }
        /// <summary>
        /// This method identifies one situation only- IocElementEvents sent by an IocModel
        /// But the handler is useful for other purposes as well.  This event only will be fired
        /// when it needs to be fired- specifically the stock mechanism for this event comes via the
        /// use of the model ReplaceElement(new, false), which should not be used alone unless more needed.
        ///
        /// We use this here as a simple convenient way to produce appropriate undo events from
        /// various user interface triggers.  We simply listen for the event here, and fire off an undo event.
        /// Since we collect the entire state before and after the action in the payload, it doesnot really matter
        /// what the action is that this event is responding to.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ReceiveIocElementEvent(object sender, IocElementEventArgs e)
        {
            if (sender == null || e == null)
            {
                return;
            }
            if (e.Element == null)
            {
                return;
            }
            // Without a previous state there is nothing to restore, so the event is ignored.
            if (e.PreviousStateOfElement == null)
            {
                return;
            }
            // Only events raised by a model are recorded for undo; other senders are logged.
            if (sender is IocModel)
            {
                UndoRecordIocElementEvent(e);
            }
            else
            {
                IoLog.Error(string.Format("Unrecognized sender of type {0}", sender.GetType().ToString()), "InstrumentExplorerController.ReceiveIocElementEvent");
            }
        }

        /// <summary>
        /// This method handles all requests for the context menu.  It is possible for this
        /// controller to either modify the context menu, or let the view do it (because this
        /// kind of modification is entirely a view type concern) in which case the view
        /// must register an event listener.
        ///
        /// This method is invoked when the IxTreeView produces an event to get everyone
        /// ready for the context menu.
        ///
        /// The strategy for the model is that display management should be contained
        /// in the controller/view management systems.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DoContextMenuEvent(object sender, ContextMenuEventArgs e)
        {
            if (sender == null || e == null)
            {
                return;
            }
            if (e.ContextMenu == null)
            {
                return;
            }
            if (sender is IxTreeNode)
            {
                IxTreeNode node = (IxTreeNode)sender;
                if (node.IocElement != null)
                {
                    IocElement ioce = node.IocElement;
                    ContextMenu contextmenu = e.ContextMenu;


                    // The tests run in this order, and an element matching an earlier type gets
                    // that menu; elements of none of these types keep the menu the view passed in.
                    if (ioce is IocSystem)
                    {
                        contextmenu = CreateContextMenuForSystemNode(contextmenu, ioce);
                    }
                    else if (ioce is IocInterface)
                    {
                        contextmenu = CreateContextMenuForInterfaceNode(contextmenu, ioce);
                    }
                    else if (ioce is IocChassisPxi)
                    {
                        contextmenu = CreateContextMenuForPxiChassisNode(contextmenu, ioce);
                    }
                    else if (ioce is IocDevice)
                    {
                        contextmenu = CreateContextMenuForInstrumentNode(contextmenu, ioce);
                    }
                    else if (ioce is IocVisaAlias)
                    {
                        contextmenu = CreateContextMenuForVisaAliasNode(contextmenu, ioce);
                    }
                }
            }
            // The event is passed on even when no menu was built here, so the view can still
            // adjust it.
            OnContextMenuEvent(sender, e);
        }
        /// <summary>
        /// This method handles all requests by the tree view to find out what resource
        /// is selected, and then perhaps do something with that resource.  When the
        /// node is selected we always want to:
        ///   * update the display of this node
        ///   * update the properties display for this node
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void RequestSelectNodeEvent(object sender, TreeViewEventArgs e)
        {
            if (sender == null || e == null)
            {
                return;
            }
            if (e.Node == null)
            {
                return;
            }
            if (!(e.Node is IxTreeNode))
            {
                return;
            }
            if (((IxTreeNode)e.Node).IocElement == null)
            {
                return;
            }
            IxTreeNode node = (IxTreeNode)e.Node;
            IocElement ioce = node.IocElement;
            // Selecting a node marked New clears the flag and saves it, so new markers disappear
            // once the user has looked at the element.
            if (ioce.DisplayState == IocElementDisplayState.New)
            {
                ioce.New = false;
                SaveResource(ioce);
            }
            m_view.UpdateNodeView(node);
            OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.UpdateSelectedNode, node));
        }

        /// <summary>
        /// This method handles all requests by the tree view to rename a resource after an edit
        /// has completed (in place editing).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void RequestRenameNodeEvent(object sender, NodeLabelEditEventArgs e)
        {
            if (sender == null)
            {
                return;
            }
            if (!(sender is IxTreeView))
            {
                return;
            }
            if (e == null)
            {
                return;
            }
            if (!(e.Node is IxTreeNode))
            {
                return;
            }
            IxTreeNode node = (IxTreeNode)e.Node;
            if (node.IocElement == null)
            {
                return;
            }
            IocElement ioce = node.IocElement;
            String newName = e.Label;
            if (newName == null)
            {
                // A null label means the edit was cancelled or ended unchanged; the name stays.
                return;
            }

            /// <remarks> key change - the core algorithm will now answer the question
            /// when faced with ExplicitName=="" of how to restore the name if the
            /// explicit name is set</remarks>

            if (ioce is IocSystem)
            {
                IocSystem sys = (IocSystem)ioce;
                // Typing the element's implicit name back in clears the explicit name, so the
                // element returns to following its implicit name.
                if (newName == sys.SystemName)
                {
                    newName = string.Empty; /// <remarks>by nulling this out we will restore implicit name status</remarks>
                }
            }
            else if (ioce is IocInterface)
            {
                IocInterface intfc = (IocInterface)ioce;
                if (newName == intfc.VisaInterfaceId)
                {
                    newName = string.Empty; /// <remarks>by nulling this out we will restore implicit name status</remarks>
                }
            }
            else if (ioce is IocDevice)
            {
                IocDevice dev = (IocDevice)ioce;
                if (newName == dev.VisaAddress)
                {
                    newName = string.Empty; /// <remarks>by nulling this out we will restore implicit name status</remarks>
                }
            }
            //note the alias switches do nothing here!  you cannot switch from its implicit name to its explicit name

            IocElement original = ioce.MakeCopy();
            IocElement modified = ioce;
            modified.ExplicitName = newName;

            // Nothing is recorded or saved when the explicit name did not change, so a cancelled
            // or no-op edit leaves no undo entry.
            if (modified.ExplicitName != original.ExplicitName)
            {
                if (modified is IocVisaAlias)
                {
                    /// <remarks>
                    /// The behavior required is that this property change cause a renaming of all VISA Names
                    /// and update the Handle path to point to the right resource.
                    /// 
                    /// We should do a complete depth-first walk of the model
                    /// derived from the current set, so this requires that our
                    /// corresponding discovery action mirror the same action
                    /// on the original model.  It is probably the simplest way to
                    /// do this.
                    /// also, do not understand why this sets handle path but the model does not,
                    /// since a rebuild will always be needed to link up the resource with
                    /// the proper ObjH. </remarks>

                    IocVisaAlias newAlias = (IocVisaAlias)modified;
                    IocVisaAlias oldAlias = (IocVisaAlias)original;

                    UndoBegin(true);
                    UndoRecordAction(IxUndoActionType.UndoSelect, original);
                   
                    // The label edit only set ExplicitName, but the alias key is VisaAlias; the
                    // new name is taken from the live alias and the old name put back so the model
                    // delete finds it by its stored key.
                    string newVisaAlias = newAlias.VisaAlias;
                    // After this line newAlias still has the old alias name and newVisaAlias
                    // holds the name being moved to.
                    newAlias.VisaAlias = oldAlias.VisaAlias;

                    IocModel subModel = m_masterModel.DeleteElement(newAlias);

                    m_discoveryManager.DeleteModel(subModel);
                    // Renames the detached alias from its current name to the value saved two
                    // lines above.
                    IocModelUtility.UpdateVisaAlias(subModel, newAlias, newVisaAlias);

                    IocModelUtility.MergeSubmodel(m_masterModel, subModel);

                    //should discover these new resources right away also, like when adding instr
                    SaveAll();

                    UndoEnd();
                }
                else
                {
                    UndoBegin(true);
                    UndoRecordAction(IxUndoActionType.UndoSelect, original);
                    // Raising the update event with the pre-edit copy is what makes the model
                    // report the change, which ReceiveIocElementEvent turns into an undo entry.
                    modified.OnElementUpdateEvent(original);
                    m_discoveryManager.SaveElement(modified);
                    UndoEnd();
                }
                m_view.SetSelectedElement(modified);
            }

            // The edit is ended here with the label accepted; the node text shown afterward comes
            // from UpdateNodeView rather than from the raw label.
            node.EndEdit(false);
            m_view.UpdateNodeView(m_view.SelectedIxTreeNode);
            OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.UpdateExplorerStatus, null));
        }
        #endregion

        #region Methods for remote command processing

        #region Interface Management
        /// <summary>
        /// Add an interface of the given VISA type with the properties listed. This is
        /// a remote-only method and not supported from the GUI.
        /// </summary>
        /// <param name="interfaceId"></param>
        /// <param name="properties"></param>
        public void AddInterfaceRemote(string interfaceId, List<PropertyPair> properties)
        {
            IEnumerable<IocInterfaceTypeSelection> results = from intfc in m_discoveryManager.GetAvailableInterfaceTypes()
                                                             where intfc.SelectionEntry == interfaceId
                                                             select intfc;
            // The interface type is matched by its exact selection entry text; no match means
            // nothing is added.
            if (results.Count() == 0)
            {
                return;
            }
            IocInterfaceTypeSelection selectedType = results.First();
            if (selectedType == null)
            {
                return;
            }
            IocInterfaceInstanceSelection[] availableInstances = m_discoveryManager.GetAvailableInterfaceInstances(selectedType);
            if (availableInstances.Count() == 0)
            {
                return;
            }

            // The remote path always takes the first available instance, with no prompt.
            IocInterfaceInstanceSelection selectedInstance = availableInstances.First();
            IocInterface newInterface = m_discoveryManager.NewInterface(selectedInstance);
            newInterface.New = false;

            // Properties are applied before the duplicate check because they can set the key.
            SetProperties(newInterface, properties);

            //key change - this is a duplicate, we cannot do this!
            if (!m_masterModel.ContainsEquivalent(newInterface))
            {
                UndoableAddInterface(newInterface);
            }
            else
            {
                IoLog.Error(string.Format("A duplicate of interface '{0}' was created.",
                    newInterface.VisaInterfaceId), "InstrumentExplorerController.AddInterfaceRemote");
            }
        }

        #endregion

        #region Instrument Management
        /// <summary>
        /// Add an instrument with a particular VISA address and properties to the
        /// interface with the given id.  This method is only called remotely.
        /// </summary>
        /// <param name="interfaceId"></param>
        /// <param name="visaAddress"></param>
        /// <param name="properties"></param>
        public void AddInstrumentRemote(string interfaceId, string visaAddress, List<PropertyPair> properties)
        {
            IocInterface parentInterface = m_masterModel.FindElement(interfaceId) as IocInterface;
            if (parentInterface == null)
            {
                return;
            }

            IocInstrument newInstrument = parentInterface.NewInstrument();
            if (newInstrument == null)
            {
                return;
            }

            // The address is set before the properties, so a VisaAddress entry in the list
            // overrides it; the duplicate check comes after both.
            newInstrument.VisaAddress = visaAddress;
            SetProperties(newInstrument, properties);
            if (!m_masterModel.ContainsEquivalent(newInstrument))
            {
                UndoableAddInstrument(newInstrument);
            }
            else
            {
                IoLog.Error(string.Format("A duplicate of instrument '{0}' was created.",
                    newInstrument.VisaAddress), "InstrumentExplorerController.AddInstrumentRemote");
            }
        }
        #endregion

        #region Get Status

        /// <summary>
        /// Get the complete list of interfaces
        /// </summary>
        public StatusList GetInterfacesRemote()
        {
            StatusList ret = new StatusList();

            foreach (IocElement element in m_masterModel.GetInterfaces())
            {
                IocInterface intfc = (IocInterface)element;
                DeviceStatus newStat = new DeviceStatus();
                newStat.VisaId = intfc.VisaInterfaceId;
                newStat.Description = intfc.DisplayName;
                newStat.State = GenerateStateName(intfc);
                
                ret.Add(newStat);

            }
            return ret;
        }
        #endregion

        #region Deletions
        /// <summary>
        /// Delete an interface by VISA id and return the list of VISA ids for resources it contains.
        /// Returns an empty list when there is a failure or the interface has dependent interfaces.
        /// </summary>
        /// <param name="interfaceId"></param>
        /// <returns></returns>
        public List<string> DeleteInterfaceRemote(string interfaceId)
        {
            List<string> ret = new List<string>();
            if (string.IsNullOrEmpty(interfaceId))
            {
                return ret;
            }
            IocInterface iIntfc = m_masterModel.FindElement(interfaceId) as IocInterface;
            if (iIntfc == null)
            {
                return ret;
            }

            IocInterface[] dependencies = IocModelUtility.GetDependentInterfaces(m_masterModel, iIntfc);
            // Interfaces that other interfaces depend on are not deleted; the empty list reports
            // that.
            if (dependencies.Length > 0)
            {
                return ret;
            }
            IocModel deleted = UndoableDeleteResource(iIntfc);
            OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.UpdateExplorerStatus, null));
            // Returns the ids of everything removed: interfaces, then instrument addresses, then
            // alias names.
            ListDeletedElements(ret, deleted);
            return ret;
        }

        /// <summary>
        /// Delete a device, interface, or alias by VISA id.
        /// Returns an empty list if the delete fails.
        /// </summary>
        /// <param name="visaId"></param>
        public List<string> DeleteResourceRemote(string visaId)
        {
            List<string> ret = new List<string>();
            if (string.IsNullOrEmpty(visaId))
            {
                return ret;
            }

            IocElement resource = m_masterModel.FindElement(visaId);
            if (resource == null)
            {
                return ret;
            }

            // The remote delete goes straight to the undoable delete, so interfaces with
            // dependents and the PXI checks of the GUI path do not apply here.
            IocModel deleted = UndoableDeleteResource(resource);
            OnIocExplorerEvent(this, new IocExplorerEventArgs(IocExplorerEventType.UpdateExplorerStatus, null));
            ListDeletedElements(ret, deleted);

            return ret;
        }
        #endregion

        #region Get Status
        /// <summary>
        /// Get the complete list of instruments, returning: VISA address, description,
        /// and status.
        /// </summary>
        public StatusList GetDevicesRemote()
        {
            StatusList ret = new StatusList();
            foreach (IocElement element in m_masterModel.GetDevices())
            {
                IocDevice dev = (IocDevice)element;//dev is one of resource
                IocInstrument instr = dev as IocInstrument;
                // Devices that are not instruments are left out of the list.
                if (instr != null)
                {
                    DeviceStatus newStat = new DeviceStatus();
                    newStat.VisaId = instr.VisaAddress;
                    // Description prefers the alternate ID, then the IDN string, then the friendly
                    // name.
                    if (instr.IdnAlternateAvailable)
                    {
                        newStat.Description = instr.IdnAlternate;
                    }
                    else if (instr.IdnAvailable)
                    {
                        newStat.Description = instr.IdnString;
                    }
                    else
                    {
                        newStat.Description = instr.FriendlyName;
                    }

                    newStat.State = GenerateStateName(instr);
                    ret.Add(newStat);
                }
            }
            return ret;
        }
        #endregion

        #region Get/Set Properties
        /// <summary>
        /// Get the list of settable properties for the resource.  See also SetPropertiesRemote
        /// </summary>
        /// <param name="visaId">visaId</param>
        /// <returns>An empty list for a failure</returns>
        public List<PropertyPair> GetPropertiesRemote(string visaId)
        {
            List<PropertyPair> retData = new List<PropertyPair>();
            if (string.IsNullOrEmpty(visaId))
            {
                return retData;
            }

            IocElement resource = m_masterModel.FindElement(visaId);
            if (resource == null)
            {
                return retData;
            }

            PropertyInfo[] propertyInfo = resource.GetType().GetProperties();

            // only get the read/write properties
            IEnumerable<PropertyPair> pairs = from prop in resource.GetType().GetProperties()
                                              where prop.PropertyType.IsPublic
                                                && prop.CanWrite
                                                && prop.CanRead
                                              select new PropertyPair
                                              {
                                                  Key = prop.Name,
                                                  Value = Convert.ToString(prop.GetValue(resource, null))
                                              };
            retData.AddRange(pairs);
            return retData;
        }
        /// <summary>
        /// Set a list of properties on the given resource, identified by visaId
        /// </summary>
        /// <param name="visaId">The id of the resource we want to change</param>
        /// <param name="properties">A set of {property name, property value, } pairs</param>
        public void SetPropertiesRemote(string visaId, List<PropertyPair> properties)
        {
            if (string.IsNullOrEmpty(visaId))
            {
                return;
            }
            if (properties == null)
            {
                return;
            }

            IocElement resource = m_masterModel.FindElement(visaId);
            if (resource == null)
            {
                return;
            }

            SetProperties(resource, properties);
            SaveResource(resource);
            UpdateNodeView(m_view.SelectedIxTreeNode);
        }
        #endregion

        #region Service Mode

        /// <summary>
        /// Refresh the given resource or machine
        /// </summary>
        /// <param name="visaId"></param>
        public void RefreshRemote(string visaId)
        {
            IxTreeNode node = m_view.PhysicalStructureRoot;
            if (string.IsNullOrEmpty(visaId))
            {
                /// <summary>
                /// Invalid input- refresh the entire tree
                /// </summary>
                RequestRefreshSystem(node);
                return;
            }

            IocElement resource = m_masterModel.FindElement(visaId);
            if (resource == null)
            {
                /// <summary>
                /// The resource may have been deleted- refresh the entire tree
                /// </summary>
                RequestRefreshSystem(node);
                return;
            }

            /// <summary>
            /// This assures that the node is in the Expanded state before the
            /// refresh happens (so it can be repainted properly) </summary>
            m_view.ExpandNodeView(resource);
            // The tree node for the element is looked up only after expansion, since that is what
            // the refresh requests act on.
            node = m_view.GetEquivalentValue(resource);
            if (resource is IocSystem)
            {
                RequestRefreshSystem(node);
                return;
            }
            else if (resource is IocInterface)
            {
                RequestRefreshInterface(node);
                return;
            }
            else
            {
                RequestRefreshInstrument(node);
            }

        }
        #endregion
        #endregion //remote methods

        #region  Utility Methods
        /// <summary>
        /// Delete the element and its child hierarchy, depth-first style.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="child"></param>
        private void DoDepthFirstDeleteElementViaDiscovery(IocModel model, IocElement child)
        {
            if (child == null || model == null)
            {
                return;
            }
            // Children are deleted before their parent, so a parent's storage is never removed
            // while its children still refer to it.
            IocElement[] children = model.GetChildren(child.HashKey);
            foreach (IocElement grandchild in children)
            {
                DoDepthFirstDeleteElementViaDiscovery(model, grandchild);
            }
            m_discoveryManager.DeleteElement(child);
        }
        /// <summary>
        /// Wait this long before displaying a progress dialog (actually, we don't
        /// wait; the discovery result is just filtered to prevent the dialog from
        /// being displayed if it is a quick operation).
        /// </summary>
        /// <returns></returns>
        private int ProgressDialogTimeDelay()
        {
            string setting = m_services.SettingsManager.ConfigSettings.GetValue("ApplicationUtilities.ProgressDialogTimeDelay");
            // Convert.ToInt32 returns 0 for a null setting and throws on text that is not a
            // number.
            return System.Convert.ToInt32(setting);
        }

        /// <summary>
        /// Minimum time the progress dialog is displayed.  Time period is measured in milliseconds.
        /// </summary>
        /// <returns></returns>
        private int ProgressDialogMinimumDisplayTime()
        {
            string setting = m_services.SettingsManager.ConfigSettings.GetValue("ApplicationUtilities.ProgressDialogMinimumDisplayTime");
            return System.Convert.ToInt32(setting);
        }

        /// <summary>
        /// Wait this time before cancelling a discovery operation.  Time period is measured in milliseconds.
        /// </summary>
        /// <returns></returns>
        private int ProgressDialogCancelTimeout()
        {
            string setting = m_services.SettingsManager.ConfigSettings.GetValue("ApplicationUtilities.ProgressDialogMinimumDisplayTime");
            return System.Convert.ToInt32(setting);
        }

        private bool AutoDiscoveryEnabled()
        {
            string setting = m_services.SettingsManager.UserSettings.GetValue("ApplicationUtilities.AutoDiscoveryEnabled");
            // Convert.ToBoolean returns false for a null setting and throws on text other than
            // true or false.
            return System.Convert.ToBoolean(setting);
        }

        private static void ListDeletedElements(List<string> ret, IocModel deleted)
        {
            // The Cast calls assume the deleted model only holds interfaces, instruments and
            // aliases of these exact types in each list; any other device type would throw.
            IEnumerable<string> interfaces =
                from iocEl in deleted.GetInterfaces().Cast<IocInterface>() 
                select iocEl.VisaInterfaceId;
            ret.AddRange(interfaces);
            
            IEnumerable<string> instruments =
                from iocEl in deleted.GetDevices().Cast<IocInstrument>()
                select iocEl.VisaAddress;
            ret.AddRange(instruments);
    
            IEnumerable<string> aliases = 
                from iocEl in deleted.GetVisaAliases().Cast<IocVisaAlias>()
                select iocEl.VisaAlias;
            ret.AddRange(aliases);
        }

        /// <summary>
        /// Set the list of properties on the element. Only do public properties
        /// that we can write again.
        /// 
        /// If data comes to us as an int and we expect a bool or some crazy thing,
        /// the error will manifest itself in the normal way (because a detectable
        /// exception will be thrown).
        /// </summary>
        /// <param name="element"></param>
        /// <param name="properties"></param>
        private void SetProperties(IocElement element, List<PropertyPair> properties)
        {
            foreach (PropertyPair item in properties)
            {
                string rawData = item.Value;
                object parsedProperty = null;
                // Properties are looked up by exact name on the runtime type; unknown names are
                // skipped silently.
                PropertyInfo prop = element.GetType().GetProperty(item.Key);

                if (prop != null && prop.CanWrite)
                {
                    if (prop.PropertyType == typeof(String))
                    {
                        parsedProperty = rawData;
                    }
                    else if (prop.PropertyType == typeof(Int32))
                    {
                        int temp = 0;
                        // Text that is not an integer leaves 0, so a bad value sets the property
                        // to 0 instead of failing.
                        Int32.TryParse(rawData, out temp);
                        parsedProperty = temp;
                    }
                    else if (prop.PropertyType == typeof(bool))
                    {
                        bool temp = false;
                        // Text other than true or false leaves false.
                        bool.TryParse(rawData, out temp);
                        parsedProperty = temp;
                    }
                    else
                    {
                        /// <summary>
                        /// Unknown type - skip it
                        /// </summary>
                        continue;
                    }
                    prop.SetValue(element, parsedProperty, null);
                }
            }
        }

        /// <summary>
        /// Convert all fo the raw data about a particular
        /// instrument discovered through SDP into an instrument
        /// </summary>
        /// <param name="tcpip">tcpip interface</param>
        /// <param name="instrument">tcpip instrument</param>
        /// <param name="record">this is what we expect the user to select</param>
        /// <returns></returns>
        private IocInstrumentTcpip AddTcpipInstrument(IocInterfaceTcpip tcpip,
            IocInstrumentTcpip instrument, FoundInstrumentData record)
        {
            // The instrument passed in is not used; a new one is always created from the
            // interface.
            instrument = (IocInstrumentTcpip)tcpip.NewInstrument();

            /// <remarks>This is only a hint, depending on if the user keyed in a valid
            /// IPv4 or IPv6 address.</remarks>
            if (record.Ip.IsValidHostname)
            {
                record.Ip.AddressType = IPAddressEX.AddressTypeEnum.IPv6;
            }
            else if (record.Ip.IsValidIpAddress)
            {
                record.Ip.AddressType = IPAddressEX.AddressTypeEnum.IPv4;
            }
            instrument.IpAddressEx = record.Ip;

           // With no extra data the instrument is set to identify itself from its web page.
           if (record.Data == null)
           {
                instrument.AutoIdentifyEnabled = true;
                instrument.IdentificationMethodIsWeb = true;
            } else
            {
                /// <remarks>any data mapped to any attribute must be taken from instr object display attributes
                /// and may be overwritten by the values in the dictionary.  It is up to the dialog
                /// to filter this data down to the stuff that makes sense to display.
                /// 
                /// This means the name is already separated from the id.
                /// </remarks>
                instrument.AutoIdentifyEnabled = false;

                // A real IDN request wins over an alternate one; only the alternate path copies
                // derived IDN and web title.
                if ((record.Data.GetBoolean("RealIdnRequested")))
                {
                    instrument.AutoIdentifyEnabled = true;
                    instrument.IdentificationMethodIsIdn = true;
                }
                else if ((record.Data.GetBoolean("AltIdnRequested")))
                {
                    instrument.AutoIdentifyEnabled = true;
                    if (record.Data.GetBoolean("IsLxiFromXml"))
                    {
                        instrument.IdentificationMethodIsLxiXml = true;
                    }
                    else if (record.Data.GetBoolean("IsBonjour"))
                    {
                        instrument.IdentificationMethodIsMdns = true;
                    }
                    else
                    {
                        instrument.IdentificationMethodIsWeb = true;
                    }
                    if (record.Data.ContainsKey("IdnDerived"))
                    {
                        instrument.IdnString = record.Data["IdnDerived"];
                    }
                    if (record.Data.ContainsKey("TitleFromWeb"))
                    {
                        instrument.IdnAlternate = record.Data["TitleFromWeb"];
                    }
                }

                bool generateSocketConnectionString = record.Data.GetBoolean("IsSocketConnection");
                bool generateHislipConnectionString = record.Data.GetBoolean("IsHislipConnection");
                if (generateSocketConnectionString)
                {
                    instrument.IsSocket = generateSocketConnectionString;
                    int portNumber = record.Data.GetInteger("SocketPortNumber");
                    // int.MinValue is what GetInteger returns when the port is missing, and it is
                    // stored as port 0.
                    if (portNumber != int.MinValue)
                    {
                        instrument.PortNumber = portNumber;
                    }
                    else
                    {
                        instrument.PortNumber = 0;
                    }

                }
                else if (generateHislipConnectionString)
                {
                    if (record.Data.ContainsKey("LanDeviceNameDerived"))
                    {
                        instrument.LanDeviceName = record.Data["LanDeviceNameDerived"];
                    }
                    else  // this handles the degenerate case, where the instr cannot be idn'd/iden't
                    {
                        // Without a derived device name the default HiSLIP name is used.
                        instrument.LanDeviceName = "hislip0";
                    }
                }
           }

            // The instrument is added only when no equivalent already exists.
            if (!m_masterModel.ContainsEquivalent(instrument))
            {
                m_masterModel.AddElement(instrument);
                SaveResource(instrument);
                DiscoverElementWithNoUndo(instrument, null,
                    null, true);
            }
            return instrument;
        }

        /// <summary>
        /// Return the name of the state that the generator should set on
        /// the object to make it correct for use by the remote client.
        /// </summary>
        /// <param name="el"></param>
        /// <returns></returns>
        private static String GenerateStateName(IocElement el)
        {
            // Maps each display state to the text sent to remote clients; an unlisted state gives
            // "Not Determined".
            String state = string.Empty;
            switch (el.DisplayState)
            { 
                case IocElementDisplayState.Disabled:
                    state = "Ignored";
                    break;
                case IocElementDisplayState.Failed:
                    state = "Error";
                    break;
                case IocElementDisplayState.New:
                    state = "New";
                    break;
                case IocElementDisplayState.Unknown:
                    state = "Unknown";
                    break;
                case IocElementDisplayState.Verified:
                    state = "Verified";
                    break;
                case IocElementDisplayState.Warning:
                    state = "Warning";
                    break;
                default:
                    state = "Not Determined";
                    break;
            }
            return state;
        }
        #endregion

        #region PRIVATE_CONTEXT_MENU_INTERFACE_UTILITIES

        /// <summary>
        /// Determines whether the selected node may have instruments added to it.
        /// This tests against the rules for supported instrument numbers per interface.
        /// </summary>
        /// <param name="node">node</param>
        private bool AddInstrumentAllowed(IocElement node)
        {
            if (node == null)
            {
                return false;
            }
            if (node.IsPxi)
            {
                return false;
            }
            IocInterface intfc = null; //this will be the parent interface to do the control test on!

            if (node is IocSystem)
            {
                // The system node always allows the command; the dialog picks an interface with
                // room.
                return true; //model decides for sure
            }
            else if (node is IocInstrument)
            {
                IocInstrument instr = node as IocInstrument;
                intfc = m_masterModel.FindElement(instr.ParentHashKey) as IocInterface;
            }
            else if (node is IocInterface)
            {
                intfc = node as IocInterface;
            }
            else if(node is IocVisaAlias)
            {
                IocVisaAlias alias = node as IocVisaAlias;
                IocInstrument instr = m_masterModel.FindElement(alias.ParentHashKey) as IocInstrument;
                if (instr != null)
                {
                    intfc = m_masterModel.FindElement(instr.ParentHashKey) as IocInterface;
                }
            }
            if (intfc == null)
            {
                return false;
            }
            if (intfc.IsPxi)
            {
                return false;
            }
            int maxInstruments = intfc.DeviceCapacity;
            int numbInstruments = IocModelUtility.NumberDirectChildrenDevicesOnInterface(m_masterModel, intfc);

            // Same capacity rule as AddInstrument, so the menu entry and the action agree.
            if (numbInstruments >= maxInstruments)
            {
                return false;
            }
            if (intfc is IocInterfaceUsb)
            {
                // USB instruments appear through discovery only.
                return false;//usb devices are automatically added
            }

            return true;
        }
        /// <summary>
        /// Create the system context menu.
        /// </summary>
        /// <param name="contextmenu"></param>
        /// <param name="element"></param>
        private ContextMenu CreateContextMenuForSystemNode(ContextMenu contextmenu, IocElement element)
        {

            contextmenu.MenuItems.Clear();
            String s = string.Empty;
            MenuItem m = null;

            // The discover-all entry is shown only when the user setting enables auto discovery.
            if (AutoDiscoveryEnabled())
            {
                s = ResMgr.GetString("MenuText_DiscoverAll");
                m = new MenuItem(s, new EventHandler(m_view.RefreshSystem_Click));
                contextmenu.MenuItems.Add(m);
            }

            s = ResMgr.GetString("MenuText_AddInstrument");
            m = new MenuItem(s, new EventHandler(m_view.AddInstrument_Click));
            contextmenu.MenuItems.Add(m);

            s = ResMgr.GetString("MenuText_AddInterface");
            m = new MenuItem(s, new EventHandler(m_view.AddInterface_Click));
            contextmenu.MenuItems.Add(m);

            return contextmenu;
        }
        /// <summary>
        /// Create the context menu for an interface.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="contextmenu"></param>
        private ContextMenu CreateContextMenuForInterfaceNode(ContextMenu contextmenu, IocElement element)
        {
            contextmenu.MenuItems.Clear();
            String s = string.Empty;
            MenuItem m = null;

            bool allowAddInstrument = AddInstrumentAllowed(element);

            if (!element.Disabled)
            {
                s = ResMgr.GetString("MenuText_RefreshThisInterface");
                m = new MenuItem(s, new EventHandler(m_view.RefreshInterface_Click));
                contextmenu.MenuItems.Add(m);
            }

            // Clear Warning is offered only for non-PXI elements whose warning is not a failure.
            if ((!element.IsPxi) &&
                (element.Warning && (!element.Failed)))
            {
                s = ResMgr.GetString("MenuText_ClearWarning");
                m = new MenuItem(s, new EventHandler(m_view.ClearElement_Click));
                contextmenu.MenuItems.Add(m);
            }

            // Read-only elements get no change, ignore or delete entries, but can still be
            // relabelled.
            if (!element.IsReadOnly)
            {
                s = ResMgr.GetString("MenuText_ChangeProperties");
                m = new MenuItem(s, new EventHandler(m_view.ModifyInterface_Click));
                contextmenu.MenuItems.Add(m);

                if (element.Disabled)
                {
                    s = ResMgr.GetString("MenuText_StopIgnoring");
                    m = new MenuItem(s, new EventHandler(m_view.EnableInterface_Click));
                    contextmenu.MenuItems.Add(m);
                }
                else
                {
                    s = ResMgr.GetString("MenuText_Ignore");
                    m = new MenuItem(s, new EventHandler(m_view.DisableInterface_Click));
                    contextmenu.MenuItems.Add(m);
                }

                s = ResMgr.GetString("MenuText_Delete");
                m = new MenuItem(s, new EventHandler(m_view.DeleteInterface_Click));
                contextmenu.MenuItems.Add(m);
            }

            s = ResMgr.GetString("MenuText_ChangeLabel");
            m = new MenuItem(s, new EventHandler(m_view.RenameElement_Click));
            contextmenu.MenuItems.Add(m);

            if (allowAddInstrument)
            {
                s = ResMgr.GetString("MenuText_Separator");
                m = new MenuItem(s);
                contextmenu.MenuItems.Add(m);

                s = ResMgr.GetString("MenuText_AddInstrument");
                m = new MenuItem(s, new EventHandler(m_view.AddInstrument_Click));
                contextmenu.MenuItems.Add(m);
            }

            return contextmenu;
        }

        /// <summary>
        /// Create the context menu for a PXI chassis.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="contextmenu"></param>
        private ContextMenu CreateContextMenuForPxiChassisNode(ContextMenu contextmenu, IocElement element)
        {
            contextmenu.MenuItems.Clear();
            String s = string.Empty;
            MenuItem m = null;

            if (!element.Disabled)
            {
                s = ResMgr.GetString("MenuText_RefreshThisChassis");
                m = new MenuItem(s, new EventHandler(m_view.RefreshInstrument_Click));
                contextmenu.MenuItems.Add(m);
            }

            if (!element.IsReadOnly)
            {
                s = ResMgr.GetString("MenuText_ChangeProperties");
                m = new MenuItem(s, new EventHandler(m_view.ModifyInstrument_Click));
                contextmenu.MenuItems.Add(m);
            }

            /// <remarks>
            /// Since the pxi chassis are not removable without changing how pxi works,
            /// we do not have an enable or disable state implemented.
            /// </remarks>

            return contextmenu;
        }
        /// <summary>
        /// Create the context menu for an instrument.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="contextmenu"></param>
        private ContextMenu CreateContextMenuForInstrumentNode(ContextMenu contextmenu, IocElement element)
        {
            contextmenu.MenuItems.Clear();
            String s = string.Empty;
            MenuItem m = null;

            bool allowAddInstrument = AddInstrumentAllowed(element);

            if (!element.Disabled)
            {
                s = ResMgr.GetString("MenuText_RefreshThisInstrument");
                m = new MenuItem(s, new EventHandler(m_view.RefreshInstrument_Click));
                contextmenu.MenuItems.Add(m);
            }

            if ((!element.IsPxi) &&
                (element.Warning && (!element.Failed)))
            {
                s = ResMgr.GetString("MenuText_ClearWarning");
                m = new MenuItem(s, new EventHandler(m_view.ClearElement_Click));
                contextmenu.MenuItems.Add(m);
            }

            if (!element.IsReadOnly)
            {
                s = ResMgr.GetString("MenuText_ChangeProperties");
                m = new MenuItem(s, new EventHandler(m_view.ModifyInstrument_Click));
                contextmenu.MenuItems.Add(m);

                if (element.Disabled)
                {
                    s = ResMgr.GetString("MenuText_StopIgnoring");
                    m = new MenuItem(s, new EventHandler(m_view.EnableInstrument_Click));
                    contextmenu.MenuItems.Add(m);
                }
                else
                {
                    s = ResMgr.GetString("MenuText_Ignore");
                    m = new MenuItem(s, new EventHandler(m_view.DisableInstrument_Click));
                    contextmenu.MenuItems.Add(m);
                }

                s = ResMgr.GetString("MenuText_Delete");
                m = new MenuItem(s, new EventHandler(m_view.DeleteInstrument_Click));
                contextmenu.MenuItems.Add(m);
            }

            s = ResMgr.GetString("MenuText_AddVisaAlias");
            m = new MenuItem(s, new EventHandler(m_view.AddVisaAlias_Click));
            contextmenu.MenuItems.Add(m);

            s = ResMgr.GetString("MenuText_ChangeLabel");
            m = new MenuItem(s, new EventHandler(m_view.RenameElement_Click));
            contextmenu.MenuItems.Add(m);

            bool sep = false;
            if (allowAddInstrument)
            {
                s = ResMgr.GetString("MenuText_Separator");
                m = new MenuItem(s);
                contextmenu.MenuItems.Add(m);
                sep = true;

                s = ResMgr.GetString("MenuText_AddInstrument");
                m = new MenuItem(s, new EventHandler(m_view.AddInstrument_Click));
                contextmenu.MenuItems.Add(m);
            }

            if (element is IocInstrumentTcpip)
            {
                // A separator is added once, either before Add Instrument or before the web entry.
                if (!sep)
                {
                    s = ResMgr.GetString("MenuText_Separator");
                    m = new MenuItem(s);
                    contextmenu.MenuItems.Add(m);
                    sep = true;
                }

                s = ResMgr.GetString("AccessWebInterface_Click");
                // The web entry is shown only for instruments that IsLanInstr accepts.
                if (IocInstrumentTcpip.IsLanInstr(element as IocInstrumentTcpip))
                {
                    m = new MenuItem(s, new EventHandler(m_view.InstrumentWebInterface_Click));
                    contextmenu.MenuItems.Add(m);
                }
            }

            s = ResMgr.GetString("DriverUpdate_Click");
            m = new MenuItem(s, new EventHandler(m_view.UpdateDrivers_Click));
            contextmenu.MenuItems.Add(m);

            return contextmenu;
        }
        /// <summary>
        /// Create the context menu for an visa alias
        /// </summary>
        /// <param name="element"></param>
        /// <param name="contextmenu"></param>
        private ContextMenu CreateContextMenuForVisaAliasNode(ContextMenu contextmenu, IocElement element)
        {
            contextmenu.MenuItems.Clear();

            // first find the parent instrument; this also allows us to refresh the parent instrument.
            IocInstrument parent = m_masterModel.FindElement(element.ParentHashKey) as IocInstrument;

            String s = string.Empty;
            MenuItem m = null;

            bool allowAddInstrument = AddInstrumentAllowed(element);

            // Refresh is offered only when the parent instrument exists and is not ignored, since
            // an alias is refreshed through its parent.
            if ((parent != null) && (!parent.Disabled))
            {
                s = ResMgr.GetString("MenuText_RefreshThisInstrument");
                m = new MenuItem(s, new EventHandler(m_view.RefreshInstrument_Click));
                contextmenu.MenuItems.Add(m);
            }

            s = ResMgr.GetString("MenuText_ChangeProperties");
            m = new MenuItem(s, new EventHandler(m_view.ModifyVisaAlias_Click));
            contextmenu.MenuItems.Add(m);

            s = ResMgr.GetString("MenuText_Delete");
            m = new MenuItem(s, new EventHandler(m_view.DeleteVisaAlias_Click));
            contextmenu.MenuItems.Add(m);

            if (allowAddInstrument)
            {
                s = ResMgr.GetString("MenuText_Separator");
                m = new MenuItem(s);
                contextmenu.MenuItems.Add(m);

                s = ResMgr.GetString("MenuText_AddInstrument");
                m = new MenuItem(s, new EventHandler(m_view.AddInstrument_Click));
                contextmenu.MenuItems.Add(m);
            }
            return contextmenu;
        }

        #endregion

        #endregion
    }
}
