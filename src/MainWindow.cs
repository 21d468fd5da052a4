/*
 * Hosts the IO explorer. The constructor creates the view and the controller, links them both ways
 * and subscribes to the controller's event stream. It also lays out a split pane with the tree on
 * the left and properties on the right, plus a status line and a menu. On first show the window
 * configures everything under a progress dialog, clears the undo stack and opens a WCF host over
 * basic HTTP with the view as the service object. UiThreadBehavior and UiThreadInvoker run that
 * host's operations on this window's thread. Controller requests arrive in ReceiveIocExplorerEvent
 * and become controller calls, dialogs or a swap of the properties pane. Closing aborts the host,
 * saves if needed, then shuts down and disposes the controller.
 */
using System;
using System.Drawing;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Threading;
using System.Windows.Forms;
using Agilent.TMFramework.ApplicationUtilities.ComponentModel;
using Agilent.TMFramework.Connectivity.Explorer;
using Agilent.TMFramework.Connectivity.Explorer.Dialogs;
using Agilent.TMFramework.Connectivity.Explorer.Dialogs.DriverUpdate;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// The main window: the explorer's tree on the left, the properties of the selected element
    /// on the right, a status line, and a menu of the explorer's program-level actions. It carries
    /// out what the explorer's controller asks of its host and serves the remote interface.
    /// </summary>
    public class MainWindow : Form
    {
        /// <summary>
        /// Shared with the view, the controller and every dialog this window opens.
        /// </summary>
        private readonly ApplicationServices m_services;
        private readonly IocContextView m_view;
        private readonly IocContextController m_controller;
        private readonly SplitContainer m_split;
        private readonly ToolStripStatusLabel m_status;
        /// <summary>
        /// The view now in the right pane. It is null while no element is shown and is replaced as
        /// a whole on each ShowPropertiesView.
        /// </summary>
        private IocElementPropertiesView m_propertiesView;
        /// <summary>
        /// Null until OnShown opens it, and null again if opening fails; OnFormClosed checks this
        /// before calling Abort.
        /// </summary>
        private ServiceHost m_remoteHost;

        public MainWindow(ApplicationServices services)
        {
            m_services = services;
            m_view = new IocContextView(services);
            m_controller = new IocContextController(m_view, services);
            // The controller takes the view in its constructor, so the view's link back to the
            // controller can only be set afterwards.
            m_view.ContextController = m_controller;
            // All requests from the tree and the properties views reach this window through this
            // one event.
            m_controller.SendIocExplorerEvent += ReceiveIocExplorerEvent;

            Text = "IO Configuration";
            ClientSize = new Size(860, 560);
            m_split = new SplitContainer();
            m_split.Dock = DockStyle.Fill;
            m_view.Dock = DockStyle.Fill;
            m_split.Panel1.Controls.Add(m_view);
            StatusStrip statusStrip = new StatusStrip();
            m_status = new ToolStripStatusLabel();
            statusStrip.Items.Add(m_status);
            // Docked controls are laid out in reverse order of adding. The status strip, added
            // last and docked at the bottom by default, takes its place first, and the split fills
            // what is left.
            Controls.Add(m_split);
            Controls.Add(statusStrip);
            // The left pane gets 400 of the 860 client pixels. The distance must fit the split's
            // width, which the split has only once it is docked into the sized form.
            m_split.SplitterDistance = 400;

            // Each Remote IO Server item calls RemoteIoServerChanged after the controller action,
            // so the tree's shared state and the status line follow the server. Discover All
            // starts from the physical structure root.
            Menu = new MainMenu(new MenuItem[] {
                new MenuItem("&File", new MenuItem[] {
                    new MenuItem("&Save", delegate { m_controller.SaveAll(); }),
                    new MenuItem("&Write Configuration Summary...", delegate { WriteConfigurationSummary(); }),
                    new MenuItem("-"),
                    new MenuItem("E&xit", delegate { Close(); }) }),
                new MenuItem("&Edit", new MenuItem[] {
                    new MenuItem("&Undo", delegate { m_services.UndoStack.Undo(); }) }),
                new MenuItem("&Tools", new MenuItem[] {
                    new MenuItem("&Discover All", delegate { m_controller.DiscoverAll(m_view.PhysicalStructureRoot, null, null); }),
                    new MenuItem("VISA &Open Report", delegate { m_controller.ShowVisaOpenReport(); }),
                    new MenuItem("64-bit VISA &Conflict Manager", delegate { m_controller.ShowVisa64ConflictManager(); }),
                    new MenuItem("-"),
                    new MenuItem("Configure &Remote IO Server...", delegate { m_controller.ConfigureRemoteIoServer(); RemoteIoServerChanged(); }),
                    new MenuItem("S&tart Remote IO Server", delegate { m_controller.StartRemoteIoServer(); RemoteIoServerChanged(); }),
                    new MenuItem("Sto&p Remote IO Server", delegate { m_controller.StopRemoteIoServer(); RemoteIoServerChanged(); }),
                    new MenuItem("-"),
                    new MenuItem("Soft &Front Panel", delegate { ShowSoftFrontPanel(); }),
                    new MenuItem("Check for IO Library &Updates...", delegate { ShowVersionUpdateDialog(); }) }) });
        }

        /// <summary>
        /// The explorer's view (the tree).
        /// </summary>
        public IocContextView ContextView { get { return m_view; } }

        /// <summary>
        /// The explorer's controller.
        /// </summary>
        public IocContextController Controller { get { return m_controller; } }

        /// <summary>
        /// The properties view of the selected element.
        /// </summary>
        public IocElementPropertiesView PropertiesView { get { return m_propertiesView; } }

        /// <summary>
        /// Configure everything at start, then serve the remote interface; its calls run on this
        /// window's thread.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // One setting is passed for both time arguments of the progress dialog. If it does not
            // convert to an int, the conversion throws before anything is configured.
            int minimumDisplayTime = Convert.ToInt32(m_services.SettingsManager.ConfigSettings.GetValue("ApplicationUtilities.ProgressDialogMinimumDisplayTime"));
            m_controller.ConfigureAll(new ProgressDialog(ResMgr.GetString("ProgressTitle_DiscoverAll"),
                ResMgr.GetString("ProgressDescription_Default"), minimumDisplayTime, minimumDisplayTime));
            // Reading the configuration at start is no change of the user's to take back.
            m_services.UndoStack.Clear();
            // Shows the reboot and remote-server state as the configuration left them.
            UpdateStatus();
            try
            {
                // The view itself serves the remote interface, at the address read from the
                // settings. A bad address or a failure to open lands in the catch below, and the
                // window then runs without a remote interface.
                m_remoteHost = new ServiceHost(m_view, new Uri(m_services.SettingsManager.ConfigSettings.GetValue(Program.RemoteInterfaceAddressSetting)));
                // The empty relative address puts the endpoint at the base address.
                // SynchronizationContext.Current is read here, in OnShown on the window's thread,
                // so the captured context hands calls back to this thread.
                m_remoteHost.AddServiceEndpoint(typeof(IRemoteInterface), new BasicHttpBinding(), "").Behaviors.Add(new UiThreadBehavior(SynchronizationContext.Current));
                m_remoteHost.Open();
            }
            catch (Exception ex)
            {
                IoLog.Error("Cannot serve the remote interface: " + ex.Message, "MainWindow.OnShown");
                // The host that failed is dropped so that closing does not abort it.
                m_remoteHost = null;
            }
        }

        /// <summary>
        /// Save what is unsaved, then shut the explorer down.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (m_remoteHost != null)
            {
                // Abort ends the host without waiting for calls in progress. Those calls wait,
                // through Send, for this very thread, which is busy running this method.
                m_remoteHost.Abort();
            }
            // Unsaved changes are written while the controller is still live; Shutdown and then
            // Dispose follow.
            if (m_controller.IsSaveNeeded())
            {
                m_controller.SaveAll();
            }
            m_controller.Shutdown();
            m_controller.Dispose();
            base.OnFormClosed(e);
        }

        private void ReceiveIocExplorerEvent(object sender, IocExplorerEventArgs e)
        {
            // Null when the payload is not a tree node, such as the bool of ShowRebootDialog or a
            // missing payload; the cases below pass it on as is.
            IxTreeNode node = e.EventPayload as IxTreeNode;
            switch (e.EventType)
            {
                case IocExplorerEventType.UpdateSelectedNode:
                case IocExplorerEventType.UpdatePropertiesView:
                    // With no node in the payload, the controller's selected node is shown. If
                    // that is null too, the pane is left empty.
                    ShowPropertiesView(node ?? m_controller.SelectedIxTreeNode);
                    break;
                case IocExplorerEventType.UpdateExplorerStatus:
                    UpdateStatus();
                    break;
                case IocExplorerEventType.ShowRebootDialog:
                    // The payload must be a bool here, or the cast throws. The status line is
                    // refreshed after the dialog.
                    m_controller.ShowRebootDialog((bool)e.EventPayload);
                    UpdateStatus();
                    break;
                case IocExplorerEventType.RefreshAll:
                    // RefreshAll starts discovery at the node in the payload, while the Discover
                    // All menu item starts at the physical structure root.
                    m_controller.DiscoverAll(node, null, null);
                    break;
                case IocExplorerEventType.RefreshInterface:
                case IocExplorerEventType.RefreshInstrument:
                    // Interfaces and instruments share one discovery call.
                    m_controller.DiscoverResource(node, null, null);
                    break;
                case IocExplorerEventType.RenameResource:
                    m_controller.RenameResource(node);
                    break;
                case IocExplorerEventType.ClearResource:
                    m_controller.ClearResource(node);
                    break;
                case IocExplorerEventType.AddInterface:
                    m_controller.AddInterface();
                    break;
                case IocExplorerEventType.AddInstrument:
                    m_controller.AddInstrument(node);
                    break;
                case IocExplorerEventType.ModifyInterface:
                case IocExplorerEventType.ModifyInstrument:
                case IocExplorerEventType.ModifyVisaAlias:
                    // Interfaces, instruments and VISA aliases share one modify call.
                    m_controller.ModifyResource(node, null);
                    break;
                case IocExplorerEventType.DisableInterface:
                    m_controller.DisableResource(node);
                    break;
                case IocExplorerEventType.EnableInterface:
                    m_controller.EnableResource(node);
                    break;
                case IocExplorerEventType.DeleteElement:
                    m_controller.DeleteResource(node);
                    break;
                case IocExplorerEventType.AddVisaAlias:
                    m_controller.AddVisaAlias(node);
                    break;
                case IocExplorerEventType.InstrumentWebInterface:
                    m_controller.ShowWebPageForNode(node);
                    break;
                case IocExplorerEventType.ShowDriverUpdateDialog:
                    // The node must be non-null and hold an IocInstrument, whose IDN model number
                    // is passed to the dialog; otherwise the cast or the member access throws.
                    using (DriverUpdateDialog dialog = new DriverUpdateDialog(m_services, ((IocInstrument)node.IocElement).IdnModelNumber))
                    {
                        dialog.ShowDialog(this);
                    }
                    break;
                case IocExplorerEventType.Show488Options:
                    using (Gpib488OptionsDialog dialog = new Gpib488OptionsDialog(m_services))
                    {
                        dialog.ShowDialog();
                    }
                    break;
                case IocExplorerEventType.ApplicationExitSilent:
                    // A remote call asks for this: the window closes (and the service host with it)
                    // once the call's reply is out, as Mono's HTTP listener fails on a reply to a
                    // closed host.
                    System.Windows.Forms.Timer exit = new System.Windows.Forms.Timer();
                    exit.Interval = 500;
                    // The timer disposes itself on its first tick, so the window is closed once.
                    exit.Tick += delegate { exit.Dispose(); Close(); };
                    exit.Start();
                    break;
            }
        }

        /// <summary>
        /// Show the properties view of the node's element in the right pane.
        /// </summary>
        private void ShowPropertiesView(IxTreeNode node)
        {
            // The old view is unhooked from the controller, removed and disposed first. A stale
            // view then sends no more events and does not stay in the pane.
            if (m_propertiesView != null)
            {
                m_propertiesView.SendPropertiesViewEvent -= m_controller.ReceiveIocElementPropertiesViewEvent;
                m_split.Panel2.Controls.Remove(m_propertiesView);
                m_propertiesView.Dispose();
                m_propertiesView = null;
            }
            // No node, or a node without an element, leaves the right pane empty.
            if (node == null || node.IocElement == null)
            {
                return;
            }
            m_propertiesView = node.IocElement.CreateDefaultPropertiesView(m_controller.MasterModel, m_services);
            // The view is filled before it is hooked to the controller and shown, so events it
            // raises while filling reach no handler here.
            m_propertiesView.UpdatePropertiesView();
            m_propertiesView.SendPropertiesViewEvent += m_controller.ReceiveIocElementPropertiesViewEvent;
            m_propertiesView.Dock = DockStyle.Fill;
            m_split.Panel2.Controls.Add(m_propertiesView);
            m_propertiesView.Show();
        }

        private void UpdateStatus()
        {
            // Both conditions give "Reboot required. Remote IO server running."; neither gives an
            // empty status.
            m_status.Text = (m_controller.IsRebootActionNeeded() ? "Reboot required. " : "")
                + (m_controller.IsRemoteIoServerRunning() ? "Remote IO server running." : "");
        }

        /// <summary>
        /// Show in the tree and the status line whether the interfaces are now shared remotely.
        /// </summary>
        private void RemoteIoServerChanged()
        {
            // The tree is updated before the status line reads the server state.
            m_controller.UpdateRemotelySharedState();
            UpdateStatus();
        }

        private void WriteConfigurationSummary()
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.FileName = "IoConfigurationSummary.xml";
                dialog.Filter = "XML files (*.xml)|*.xml";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        // Any failure to write is reported to the user in a message box, and
                        // nothing is retried.
                        m_controller.WriteConfigurationFile(dialog.FileName);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(this, "The configuration summary could not be written: " + ex.Message, Text,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        private void ShowSoftFrontPanel()
        {
            // The controller reports false when the selected node offers no soft front panel, and
            // the user is then told.
            if (!m_controller.ShowSoftFrontPanel(m_controller.SelectedIxTreeNode))
            {
                MessageBox.Show(this, "The selected element has no soft front panel.", Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void ShowVersionUpdateDialog()
        {
            using (IolsVersionUpdateDialog dialog = new IolsVersionUpdateDialog(m_services))
            {
                // Application.ProductVersion comes from the running assembly's version attributes.
                dialog.CurrentVersion = Application.ProductVersion;
                dialog.ShowDialog(this);
            }
        }

        /// <summary>
        /// Runs the remote operations on the window's thread. Mono's service host calls them on pool
        /// threads, whatever the synchronization context it was opened in.
        /// </summary>
        private sealed class UiThreadBehavior : IEndpointBehavior
        {
            /// <summary>
            /// Captured on the window's thread when the host is opened; each wrapped operation is
            /// sent to it.
            /// </summary>
            private readonly SynchronizationContext m_context;

            public UiThreadBehavior(SynchronizationContext context)
            {
                m_context = context;
            }

            public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher dispatcher)
            {
                // Every operation of the endpoint has its existing invoker wrapped, so each remote
                // call runs on the captured context.
                foreach (DispatchOperation operation in dispatcher.DispatchRuntime.Operations)
                {
                    operation.Invoker = new UiThreadInvoker(operation.Invoker, m_context);
                }
            }

            /// <summary>
            /// These three members are part of IEndpointBehavior and do nothing here.
            /// </summary>
            public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection parameters) { }
            public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime runtime) { }
            public void Validate(ServiceEndpoint endpoint) { }
        }

        private sealed class UiThreadInvoker : IOperationInvoker
        {
            private readonly IOperationInvoker m_invoker;
            private readonly SynchronizationContext m_context;

            public UiThreadInvoker(IOperationInvoker invoker, SynchronizationContext context)
            {
                m_invoker = invoker;
                m_context = context;
            }

            /// <summary>
            /// True makes the dispatcher call only Invoke; the asynchronous pair below throws.
            /// </summary>
            public bool IsSynchronous { get { return true; } }

            public object[] AllocateInputs()
            {
                return m_invoker.AllocateInputs();
            }

            /// <summary>
            /// Send blocks the calling pool thread until the delegate has run on the window's
            /// thread. An exception from the operation is caught there and rethrown here, on the
            /// dispatcher's thread, so the service host sees it as the operation's failure instead
            /// of the window's thread receiving it.
            /// </summary>
            public object Invoke(object instance, object[] inputs, out object[] outputs)
            {
                object result = null;
                object[] results = null;
                Exception error = null;
                m_context.Send(delegate
                {
                    try
                    {
                        result = m_invoker.Invoke(instance, inputs, out results);
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                }, null);
                if (error != null)
                {
                    throw error;
                }
                // The outputs are assigned only on success; the throw above leaves the method
                // without them.
                outputs = results;
                return result;
            }

            public IAsyncResult InvokeBegin(object instance, object[] inputs, AsyncCallback callback, object state)
            {
                throw new NotSupportedException();
            }

            public object InvokeEnd(object instance, out object[] outputs, IAsyncResult result)
            {
                throw new NotSupportedException();
            }
        }
    }
}
