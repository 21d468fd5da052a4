/*
 * These tests cover settings kept per scope, grouped undo, a remote interface served by a
 * separately started copy of the program, and the explorer's tree, properties pane, context menu,
 * rename and dialogs. Most tests build a MainWindow, or a bare view and controller, from
 * Program.CreateServices. They then add a TCPIP7 interface holding one instrument through
 * AddTcpipInstrument, drive controller or view requests, and check the model, the tree nodes and
 * the pane. The static constructor sends settings and store files to fresh temporary folders
 * before any test here runs. Dialog tests use WhenOpen timers that act from inside the modal loop.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Agilent.TMFramework.AppUtil;
using Agilent.TMFramework.ApplicationUtilities.ComponentModel;
using Agilent.TMFramework.Connectivity;
using Agilent.TMFramework.Connectivity.Explorer;
using Agilent.TMFramework.Connectivity.Explorer.Dialogs;
using Xunit;

public class ShellTests
{
    static ShellTests()
    {
        // Settings files go to a folder of this test run, not to the user's home.
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "ShellTests-" + Guid.NewGuid().ToString("N")));
        // Each call makes a new Guid, so the store and the settings land in separate folders.
        Environment.SetEnvironmentVariable("IOCONFIG_STORE", Path.Combine(Path.GetTempPath(), "ShellTests-" + Guid.NewGuid().ToString("N")));
    }

    [Fact]
    public void Settings_AreKeptPerScopeAndPersisted()
    {
        // The random key cannot meet a value left by another run, so the null check on the next
        // lines holds.
        string key = "Test." + Guid.NewGuid().ToString("N");
        SettingsManager settings = new SettingsManager();
        Assert.Null(settings.ConfigSettings.GetValue(key));
        // The key is created under Application scope with "1", then changed to "2" in user
        // settings, and set to "3" in ConfigSettings, to show the two stores are kept apart.
        settings.UserSettings.AddSetting(key, "1", SettingsScope.Application);
        settings.UserSettings.SetValue(key, "2");
        settings.ConfigSettings.SetValue(key, "3");

        // A new manager reads the files back, so the checks below see what was saved rather than
        // what is held in memory.
        SettingsManager reread = new SettingsManager();
        Assert.False(reread.UserSettings.FindSetting(key, SettingsScope.User));
        Assert.True(reread.UserSettings.FindSetting(key, SettingsScope.Application));
        Assert.Equal("2", reread.UserSettings.GetValue(key));
        // A fresh ConfigSettings still reads "3", although the user settings hold "2" for the same
        // key.
        Assert.Equal("3", new ConfigSettings().GetValue(key));
    }

    [Fact]
    public void Undo_TakesBackTheLastOperationInReverseOrder()
    {
        List<object> done = new List<object>();
        UndoStack undo = new UndoStack();
        UndoActionHandler handler = payload => done.Add(payload);
        // "a" is recorded outside any group; "b" opens an outer group, and "c" sits in a group
        // nested inside it.
        undo.RecordUndoAction(new UndoAction(UndoActionType.View, "a", handler));
        undo.RecordUndoBegin();
        undo.RecordUndoAction(new UndoAction(UndoActionType.View, "b", handler));
        undo.RecordUndoBegin();
        undo.RecordUndoAction(new UndoAction(UndoActionType.View, "c", handler));
        undo.RecordUndoEnd();
        undo.RecordUndoEnd();

        // One Undo takes back the whole outer group, nested group included, running the latest
        // action first: "c" then "b".
        undo.Undo();
        Assert.Equal(new object[] { "c", "b" }, done);
        // The second Undo takes back "a". The third finds nothing left and adds nothing, so
        // exactly three payloads remain.
        undo.Undo();
        undo.Undo();
        Assert.Equal(new object[] { "c", "b", "a" }, done);
    }

    [Fact]
    public void Start_ServesConfiguredInterfacesToRemoteClient_AndExitsOnRequest()
    {
        // One folder per run holds the child's config, store and state, and is deleted in the
        // finally block.
        string dir = Path.Combine(Path.GetTempPath(), "ShellStart-" + Guid.NewGuid().ToString("N"));
        string address = "http://127.0.0.1:" + FreePort() + "/IoConfig";
        // XDG_CONFIG_HOME is switched only long enough to write the address into the child's
        // config folder, then restored so later tests keep the folder the static constructor
        // chose.
        string savedConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(dir, "config"));
        new ConfigSettings().SetValue(Program.RemoteInterfaceAddressSetting, address);
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", savedConfigHome);

        // The built program runs under mono; the quotes keep a path with spaces as one argument.
        ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + typeof(MainWindow).Assembly.Location + "\"");
        // Turning UseShellExecute off is required for EnvironmentVariables to be passed to the
        // child.
        info.UseShellExecute = false;
        info.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(dir, "config");
        info.EnvironmentVariables["IOCONFIG_STORE"] = Path.Combine(dir, "store");
        info.EnvironmentVariables["IOCONFIG_STATE"] = Path.Combine(dir, "state");
        // Seed and hardware files come from the stubs tree, which fixes the interface list
        // expected below.
        info.EnvironmentVariables["IOCONFIG_SEED"] = StubFile("ioconfig.seed");
        info.EnvironmentVariables["IOCONFIG_HARDWARE"] = StubFile("hardware.txt");
        using (Process program = Process.Start(info))
        try
        {
            IRemoteInterface remote = new ChannelFactory<IRemoteInterface>(new BasicHttpBinding(), address).CreateChannel();
            StatusList interfaces = null;
            // The child needs time to start listening. Until then each call throws
            // CommunicationException, so the loop polls up to 240 times, 500 ms apart, about two
            // minutes.
            for (int i = 0; i < 240 && interfaces == null; i++)
            {
                try
                {
                    interfaces = remote.GetInterfacesRemote();
                }
                catch (CommunicationException)
                {
                    Thread.Sleep(500);
                }
            }
            // The ids are sorted so the check does not depend on the order the server returns.
            Assert.Equal(new[] { "ASRL1", "GPIB0", "GPIB1", "GPIB-VXI0", "PXI0", "TCPIP0", "USB0" }, interfaces.Select(s => s.VisaId).OrderBy(s => s).ToArray());

            // The exit request must end the process within 30 seconds with code 0; otherwise the
            // finally block kills it.
            remote.ExitConnectionExpert();
            Assert.True(program.WaitForExit(30000));
            Assert.Equal(0, program.ExitCode);
        }
        finally
        {
            if (!program.HasExited)
            {
                program.Kill();
            }
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void ModelChangesShowInTree_SelectionShowsProperties_AndDeleteRequestIsCarriedOut()
    {
        using (MainWindow window = new MainWindow(Program.CreateServices()))
        {
            IocInstrument instrument = AddTcpipInstrument(window.Controller);
            IxTreeNode node = window.ContextView.GetEquivalentValue(instrument);
            Assert.IsType<IocSystem>(window.ContextView.PhysicalStructureRoot.IocElement);
            // The instrument's tree node sits under the node of the interface found by its
            // ParentHashKey.
            Assert.Same(window.ContextView.GetEquivalentValue(window.Controller.MasterModel.FindElement(instrument.ParentHashKey)), node.Parent);

            ((IxTreeView)window.ContextView.Controls[0]).FireUnknownSelectNodeEvent(node);
            // Selecting the node swaps the properties pane for the TCPIP instrument view.
            Assert.IsType<IocInstrumentTcpipPropertiesView>(window.PropertiesView);

            // A delete request removes the element from the model and its node from the tree.
            window.Controller.RequestDeleteElement(node);
            Assert.False(window.Controller.MasterModel.ContainsEquivalent(instrument));
            Assert.Null(window.ContextView.GetEquivalentValue(instrument));
        }
    }

    // Ending an in-place rename without a new label keeps the element's own label.
    [Fact]
    public void RenameEndedWithoutLabel_KeepsExplicitName()
    {
        IocContextView view;
        IocContextController controller = NewExplorer(out view);
        IocInstrument instrument = AddTcpipInstrument(controller);
        instrument.ExplicitName = "Bench scope";
        IxTreeNode node = view.GetEquivalentValue(instrument);

        // A NodeLabelEditEventArgs with a null label is what the tree sends when editing ends with
        // no new text.
        controller.RequestRenameNodeEvent(view.Controls[0], new NodeLabelEditEventArgs(node, null));
        Assert.Equal("Bench scope", instrument.ExplicitName);
    }

    // The context menu's requests act on the right-clicked node, not on the selected one.
    [Fact]
    public void ContextMenuRequests_ActOnRightClickedNode()
    {
        IocContextView view;
        IocContextController controller = NewExplorer(out view);
        IocInstrument instrument = AddTcpipInstrument(controller);
        IxTreeNode node = view.GetEquivalentValue(instrument);
        // The selection is on the root while the right-clicked node is the instrument, so the two
        // cannot be confused.
        view.SetSelectedIxTreeNode(view.PhysicalStructureRoot);
        ((IxTreeView)view.Controls[0]).ContextIxTreeNode = node;
        List<IocExplorerEventArgs> events = new List<IocExplorerEventArgs>();
        controller.SendIocExplorerEvent += (s, e) => events.Add(e);

        // The click handlers are called directly, with no sender, and each must raise one explorer
        // event carrying the right-clicked node.
        view.ClearElement_Click(null, EventArgs.Empty);
        view.InstrumentWebInterface_Click(null, EventArgs.Empty);
        Assert.Equal(new[] { IocExplorerEventType.ClearResource, IocExplorerEventType.InstrumentWebInterface }, events.Select(e => e.EventType).ToArray());
        Assert.All(events, e => Assert.Same(node, e.EventPayload));
    }

    // A property without a value does not fail the whole remote call.
    [Fact]
    public void GetPropertiesRemote_ListsPropertiesWithoutValue()
    {
        IocContextView view;
        IocContextController controller = NewExplorer(out view);
        IocInstrument instrument = AddTcpipInstrument(controller);
        // With Description null, the list must still hold the other properties, shown here by
        // VisaAddress.
        instrument.Description = null;

        List<PropertyPair> properties = controller.GetPropertiesRemote(instrument.VisaAddress);
        Assert.Contains(properties, p => p.Key == "VisaAddress" && p.Value == instrument.VisaAddress);
    }

    // A remote add of an address that the interface already holds adds no second instrument.
    [Fact]
    public void AddInstrumentRemote_AddsNoDuplicateOfAnExistingAddress()
    {
        using (MainWindow window = new MainWindow(Program.CreateServices()))
        {
            IocInstrument instrument = AddTcpipInstrument(window.Controller);
            window.ContextView.SetSelectedIxTreeNode(window.ContextView.GetEquivalentValue(instrument));

            // The same address is added again to TCPIP7, the interface that already holds it.
            window.Controller.AddInstrumentRemote("TCPIP7", instrument.VisaAddress, new List<PropertyPair>());
            Assert.Single(window.Controller.MasterModel.GetDevices(), d => ((IocInstrument)d).VisaAddress == instrument.VisaAddress);
        }
    }

    // A change made with Change Properties shows in the pane of the selected node.
    [Fact]
    public void ModifyResource_ShowsTheChangeInThePane()
    {
        using (MainWindow window = new MainWindow(Program.CreateServices()))
        {
            IocInterface tcpip = (IocInterface)window.Controller.MasterModel.FindElement(AddTcpipInstrument(window.Controller).ParentHashKey);
            IxTreeNode node = window.ContextView.GetEquivalentValue(tcpip);
            window.ContextView.SetSelectedIxTreeNode(node);
            IocElementPropertiesDialog dialog = tcpip.CreateDefaultPropertiesDialog(window.Controller.MasterModel, Program.CreateServices());
            // The Shown handler edits the logical unit and sets DialogResult to OK, which closes a
            // modal form as if OK were pressed.
            dialog.Shown += delegate { tcpip.LogicalUnit = "31"; dialog.DialogResult = DialogResult.OK; };

            window.Controller.ModifyResource(node, dialog);
            // The pane is read by row caption and value, so the new logical unit must appear
            // there.
            Assert.Contains(window.PropertiesView.Controls.OfType<PropertyRowControl>(), row => row.Caption == "Logical unit:" && row.Value == "31");
        }
    }

    // Undoing a change that was refused as a duplicate leaves the other element alone.
    [Fact]
    public void UndoAfterRefusedDuplicateChange_LeavesTheOtherElement()
    {
        ApplicationServices services = Program.CreateServices();
        using (MainWindow window = new MainWindow(services))
        {
            AddTcpipInstrument(window.Controller);
            // A second interface, TCPIP8, is edited in the dialog to take TCPIP7, an id the first
            // interface already uses.
            IocInterfaceTcpip second = new IocInterfaceTcpip();
            second.VisaInterfaceId = "TCPIP8";
            second.Description = "Second LAN";
            window.Controller.MasterModel.AddElement(second);
            IocElementPropertiesDialog dialog = second.CreateDefaultPropertiesDialog(window.Controller.MasterModel, services);
            dialog.Shown += delegate { second.VisaInterfaceId = "TCPIP7"; dialog.DialogResult = DialogResult.OK; };
            // The undo stack is cleared so the one Undo below takes back only the refused change.
            services.UndoStack.Clear();

            window.Controller.ModifyResource(window.ContextView.GetEquivalentValue(second), dialog);
            services.UndoStack.Undo();
            // After the Undo, TCPIP7 must still resolve to the first interface, not the one
            // described as "Second LAN".
            Assert.NotEqual("Second LAN", window.Controller.MasterModel.FindElement("TCPIP7").Description);
        }
    }

    // The GPIB pane opens the 488 properties, whose options button opens the 488 options.
    [Fact]
    public void GpibPane_Opens488Properties_WhoseOptionsButtonOpens488Options()
    {
        using (MainWindow window = new MainWindow(Program.CreateServices()))
        {
            IocInterfaceGpib gpib = new IocInterfaceGpib();
            gpib.VisaInterfaceId = "GPIB7";
            window.Controller.MasterModel.AddElement(gpib);
            IxTreeNode node = window.ContextView.GetEquivalentValue(gpib);
            window.ContextView.SetSelectedIxTreeNode(node);
            ((IxTreeView)window.ContextView.Controls[0]).FireUnknownSelectNodeEvent(node);
            bool optionsShown = false;
            // The properties dialog is handled when it opens: a second watcher is set for the
            // options dialog, the options button is clicked, and the properties dialog is closed.
            WhenOpen<Agt488PropertiesDialog>(properties =>
            {
                WhenOpen<Gpib488OptionsDialog>(options => { optionsShown = true; options.Close(); });
                Buttons(properties).First(b => b.Text == "488 Options...").PerformClick();
                properties.Close();
            });
            // The window is not shown, so the pane's button is clicked as its Click handlers see it.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Buttons(window.PropertiesView).First(b => b.Text == "488 Properties..."), new object[] { EventArgs.Empty });
            // The flag is set only if the options dialog opened from within the properties dialog.
            Assert.True(optionsShown);
        }
    }

    // The port of a socket instrument starts at the setting's default, so OK is not refused.
    [Fact]
    public void AddLanInstrumentsDialog_OpensWithItsDefaultPortAndOk()
    {
        ApplicationServices services = Program.CreateServices();
        using (AddLxiInstrumentsDialog dialog = new AddLxiInstrumentsDialog(new IocSystem(), new IocModel(), services))
        {
            // The dialog is shown so that its OK button's Enabled state comes from the loaded
            // form.
            dialog.Show();
            // Find with true searches nested controls too, so OK is found inside any panel.
            Assert.True(dialog.Controls.Find("buttonOK", true).Single().Enabled);
        }
    }

    private static IEnumerable<Button> Buttons(Control root)
    {
        // Searches depth first: first the root's direct buttons, then the buttons anywhere under
        // each child.
        return root.Controls.OfType<Button>().Concat(root.Controls.Cast<Control>().SelectMany(Buttons));
    }

    // Runs act on the form of type T once it is open, from within the modal loop that shows it.
    private static void WhenOpen<T>(Action<T> act) where T : Form
    {
        // A Windows Forms timer ticks on the UI thread's message loop, so it also fires while a
        // modal ShowDialog is pumping.
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        timer.Interval = 50;
        timer.Tick += delegate
        {
            // Only a visible form counts, so a created form that is not yet shown is skipped.
            T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
            if (form != null)
            {
                // The timer is disposed before act runs, so act runs once, even when it opens
                // another modal loop that keeps pumping ticks.
                timer.Dispose();
                act(form);
            }
        };
        timer.Start();
    }

    /// <summary>
    /// Builds a bare explorer without a MainWindow, for tests that need only the tree and the
    /// controller.
    /// </summary>
    private static IocContextController NewExplorer(out IocContextView view)
    {
        ApplicationServices services = Program.CreateServices();
        view = new IocContextView(services);
        IocContextController controller = new IocContextController(view, services);
        // The controller is built from the view and then handed back to it, so each can reach the
        // other.
        view.ContextController = controller;
        return controller;
    }

    /// <summary>
    /// Adds the TCPIP7 interface first so the instrument has a parent in the model; several tests
    /// depend on the TCPIP7 id and this address.
    /// </summary>
    private static IocInstrument AddTcpipInstrument(IocContextController controller)
    {
        IocInterfaceTcpip tcpip = new IocInterfaceTcpip();
        tcpip.VisaInterfaceId = "TCPIP7";
        controller.MasterModel.AddElement(tcpip);
        IocInstrument instrument = tcpip.NewInstrument();
        instrument.VisaAddress = "TCPIP7::127.0.0.9::inst0::INSTR";
        controller.MasterModel.AddElement(instrument);
        return instrument;
    }

    /// <summary>
    /// Walks up from the test's base folder until one holds a "stubs" folder, then returns the file
    /// from its seed folder.
    /// </summary>
    private static string StubFile(string name)
    {
        DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
        while (!Directory.Exists(Path.Combine(dir.FullName, "stubs")))
        {
            dir = dir.Parent;
        }
        return Path.Combine(dir.FullName, "stubs", "IoConfigStore", "seed", name);
    }

    private static int FreePort()
    {
        // Port 0 lets the system choose a free loopback port; the listener is stopped at once so
        // the child process can bind that port.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}
