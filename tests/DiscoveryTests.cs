/*
 * Runs discovery end to end against a throwaway configuration store. Each test's constructor makes
 * a temporary directory and writes a seed file there: the sample seed plus one more LAN
 * instrument. It then points the IOCONFIG_* variables at that directory, so the store is built
 * from the seed the first time it is opened. The tests drive IocDiscoveryManager and check the
 * model's verified, failed and warning states and reasons against the program's own resource
 * texts. Dispose clears the IVI variable and deletes the directory; the xUnit collection keeps
 * tests that share these process-wide variables from running in parallel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using Agilent.TMFramework.Connectivity;
using Xunit;

namespace IoConfig.Tests
{
	/// <summary>
	/// Discovery as the program runs it: IocDiscoveryManager with its progress dialog, the IO
	/// configuration, the VISA verification (LAN instruments by ping, the others through the IO
	/// server, which cannot be reached here) and the IVI configuration store, over a fresh copy of
	/// the sample store with one more LAN instrument that does not answer a ping.
	/// </summary>
	[Collection("IoConfigStore")]
	public class DiscoveryTests : IDisposable
	{
		private const string Reachable = "TCPIP0::127.0.0.2::inst0::INSTR";
		/// <summary>
		/// The seeded instrument at this address is expected to fail with the no-ping-response
		/// reason, as the first test asserts.
		/// </summary>
		private const string Unreachable = "TCPIP0::240.0.0.1::inst0::INSTR";
		/// <summary>
		/// Reads the resource strings from the program's assembly, so the expected texts are the
		/// ones the program itself produces.
		/// </summary>
		private static readonly ResourceManager s_res = new ResourceManager("Agilent.TMFramework.Connectivity.Res", typeof(IocModel).Assembly);
		private readonly string m_dir;
		private readonly IocDiscoveryManager m_manager;

		static DiscoveryTests()
		{
			// Settings files go to a folder of this test run, not to the user's home.
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "DiscoveryTests-" + Guid.NewGuid().ToString("N")));
		}

		public DiscoveryTests()
		{
			// A fresh directory per test instance means each test imports its own copy of the seed
			// and sees no changes made by another test.
			m_dir = Path.Combine(Path.GetTempPath(), "discovery-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(m_dir);
			string seed = Path.Combine(m_dir, "ioconfig.seed");
			// The appended text uses the seed's "[key\path]" header and "name=kind:data" line
			// format. The leading newline keeps the header on its own line even when the sample
			// seed does not end with one.
			File.WriteAllText(seed, File.ReadAllText(StubFile("IoConfigStore", "seed", "ioconfig.seed"))
				+ "\n[INTF1\\VISADev\\TCPIP0::240.0.0.1::inst0\\" + Unreachable + "]\nDriver=sz:INSTR\nPrefix=sz:INSTR\n"
				+ "SiclAddress=sz:lan[240.0.0.1]:inst0\nAutoIdentify=sz:1\nIPAddress=sz:240.0.0.1\nAddressType=sz:1\nIdnIdentificationType=sz:idn\n");
			// These must be set before anything opens the store: the root directory does not exist
			// yet, so OpenRoot creates it and imports the file named by IOCONFIG_SEED.
			Environment.SetEnvironmentVariable("IOCONFIG_STORE", Path.Combine(m_dir, "store"));
			Environment.SetEnvironmentVariable("IOCONFIG_STATE", Path.Combine(m_dir, "state"));
			Environment.SetEnvironmentVariable("IOCONFIG_SEED", seed);
			Environment.SetEnvironmentVariable("IOCONFIG_HARDWARE", StubFile("IoConfigStore", "seed", "hardware.txt"));
			IocAgent.InitializeWarnings();

			ApplicationServices services = Program.CreateServices();
			services.SettingsManager.ConfigSettings.SetValue("VisaDiscovery.TcpipInstrumentPingDelay", "300");
			m_manager = new IocDiscoveryManager(services);
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("IVI_CONFIG_STORE", null);
			// Only the IVI test sets IVI_CONFIG_STORE; clearing it keeps later tests from reading
			// that store.
			Directory.Delete(m_dir, true);
		}

		private static string StubFile(params string[] parts)
		{
			// Walks up from the test output directory to the first ancestor that holds a "stubs"
			// folder. If no ancestor has one, Parent becomes null and the loop throws.
			DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
			while (!Directory.Exists(Path.Combine(dir.FullName, "stubs")))
			{
				dir = dir.Parent;
			}
			string path = Path.Combine(dir.FullName, "stubs");
			foreach (string part in parts)
			{
				path = Path.Combine(path, part);
			}
			return path;
		}

		private static string Text(string key, params object[] args)
		{
			return string.Format(s_res.GetString(key), args);
		}

		[Fact]
		public void DiscoverAll_VerifiesAnsweringLanInstrument_AndFailsTheOthersWithTheirReason()
		{
			List<ProgressEventArgs> events = new List<ProgressEventArgs>();
			// The handler may be raised on the discovery thread, so additions to the list are
			// locked.
			m_manager.SendProgressEvent += (sender, e) => { lock (events) events.Add(e); };
			IocModel model = new IocModel();

			m_manager.DiscoverAll(model, true, new ProgressDialog("Discover", "Testing", 0, 0));

			IocElement scope = model.FindElement(Reachable);
			Assert.True(scope.Verified);
			Assert.True(scope.VisaVerified);
			IocElement silent = model.FindElement(Unreachable);
			Assert.True(silent.Failed);
			Assert.Equal(Text("VisaDiscovery_TcpipInstrument_NoPingResponse", "240.0.0.1"), silent.FailedReason);
			Assert.True(model.FindElement("TCPIP0").Verified);
			// Without the IO server, instruments on other interfaces cannot be opened.
			IocElement dmm = model.FindElement("GPIB0::22::INSTR");
			Assert.True(dmm.Failed);
			Assert.Equal(Text("VisaDiscovery_HandshakeFailed", "GPIB0::22::INSTR"), dmm.FailedReason);
			Assert.False(model.FindElement("GPIB0::5::INSTR").Failed);
			Assert.Contains(events, e => e.Type == ProgressEventType.ProgressPhase && e.Description == s_res.GetString("ProgressPhase_VerifyingConnectedInstruments"));
			// The last event raised must be the completion event.
			Assert.Equal(ProgressEventType.ProgressCompleted, events[events.Count - 1].Type);
		}

		[Fact]
		public void CancelInTheProgressDialog_LeavesUnverifiedInstrumentsUnknownWithAWarning()
		{
			ProgressDialog dialog = new ProgressDialog("Discover", "Testing", 0, 0);
			ManualResetEvent shown = new ManualResetEvent(false);
			dialog.Shown += (sender, e) => shown.Set();
			string verifying = s_res.GetString("ProgressPhase_VerifyingConnectedInstruments");
			// Cancel is clicked when the VISA verification is about to start; the discovery thread
			// waits until the click is handled.
			m_manager.SendProgressEvent += (sender, e) =>
			{
				// Waits at most ten seconds for the dialog to be shown; if it is not shown by
				// then, no click is made.
				if (e.Type == ProgressEventType.ProgressPhase && e.Description == verifying && shown.WaitOne(10000))
				{
					// Invoke runs the click on the dialog's UI thread and blocks until it has been
					// handled, so the cancel is in place before verification begins.
					dialog.Invoke((MethodInvoker)delegate { ((Button)dialog.Controls.Find("m_cancelButton", true)[0]).PerformClick(); });
				}
			};
			IocModel model = new IocModel();

			m_manager.DiscoverAll(model, true, dialog);

			IocElement scope = model.FindElement(Reachable);
			Assert.False(scope.Verified);
			Assert.False(scope.Failed);
			Assert.True(scope.Warning);
			Assert.Equal(s_res.GetString("Progress_VisaDiscoveryCanceled"), scope.WarningReason);
			Assert.False(model.FindElement(Unreachable).Failed);
			Assert.True(model.FindElement(Unreachable).Warning);
		}

		[Fact]
		public void RefreshOfTheLanInterface_VerifiesItsInstrumentsAgain()
		{
			// The model starts from the persisted configuration only; the refresh of TCPIP0 then
			// runs the ping checks for its instruments.
			IocModel model = m_manager.DiscoverAllPersistedConfiguration();

			m_manager.DiscoverElement(model.FindElement("TCPIP0"), model, true, new ProgressDialog("Refresh", "Testing", 0, 0));

			Assert.True(model.FindElement(Reachable).Verified);
			Assert.True(model.FindElement("TCPIP0::127.0.0.3::5025::SOCKET").Verified);
			Assert.Equal(Text("VisaDiscovery_TcpipInstrument_NoPingResponse", "240.0.0.1"), model.FindElement(Unreachable).FailedReason);
		}

		[Fact]
		public void IviDiscovery_AddsTheInstrumentsOfTheIviConfigurationStore()
		{
			Environment.SetEnvironmentVariable("IVI_CONFIG_STORE", StubFile("Ivi.ConfigServer.Interop", "IviConfigurationStore.xml"));
			m_manager.IviDiscoveryEnabled = true;
			IocModel model = new IocModel();

			m_manager.DiscoverAll(model, false, null);

			// Both assets come from the sample IVI store file named above.
			Assert.IsType<IocInstrument>(model.FindElement("GPIB1::5::INSTR"));
			// A second asset on the same interface is added too.
			Assert.IsType<IocInstrument>(model.FindElement("GPIB1::7::INSTR"));
		}
	}
}
