using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using Agilent.TMFramework.Connectivity;
using Agilent.TMFramework.Connectivity.Explorer.Dialogs;
using Agilent.TMFramework.Connectivity.LanServerDiscovery;
using Agilent.TMFramework.Connectivity.LxiInfo;
using Agilent.TMFramework.Connectivity.Model.Controls;
using Agilent.TMFramework.Connectivity.WebPageScraper;
using Agilent.TMFramework.Connectivity.WorkQueue;
using LanInstruments;
using Xunit;

namespace IoConfig.Tests
{
	/// <summary>
	/// Stand-in LAN instruments on 127.0.0.21 (a VXI-11 instrument with LXI and HiSLIP services)
	/// and 127.0.0.23 (VXI-11 only); 127.0.0.22 answers a ping but has no instrument server.
	/// </summary>
	public class LanInstrumentsFixture : IDisposable
	{
		/// <summary>
		/// A unique temporary file, so concurrent runs do not share one description.
		/// </summary>
		private readonly string m_file = Path.Combine(Path.GetTempPath(), "lan-instruments-" + Guid.NewGuid().ToString("N") + ".xml");

		public LanInstrumentsFixture()
		{
			File.WriteAllText(m_file,
				"<LanInstruments>" +
				"<Instrument address='127.0.0.21' hostname='scope21' manufacturer='Maker' model='M100' serial='S21' firmware='2.1'" +
				" lxiClass='C' devices='inst0,hislip0' services='lxi,vxi-11,hislip' />" +
				"<Instrument address='127.0.0.23' hostname='dmm23' manufacturer='Maker' model='D200' serial='D23' firmware='1.0'" +
				" devices='inst0' services='vxi-11' />" +
				"</LanInstruments>");
			// The host gets the file's path, so the file is written first.
			Host = new InstrumentHost(m_file);
		}

		public InstrumentHost Host { get; private set; }

		public void Dispose()
		{
			// The host is disposed before its description file is deleted.
			Host.Dispose();
			File.Delete(m_file);
		}
	}

	/// <summary>
	/// The jobs of the Add LAN Instruments dialog: LAN discovery against stand-in instruments, the
	/// LXI identification document, the work queue and its workers, the filtered row view, and the
	/// dialog's roll-up of identity data.
	/// </summary>
	public class LanTests : IClassFixture<LanInstrumentsFixture>
	{
		private static IPAddressEX Ip(string text)
		{
			return IPAddressEX.ParseIpAddress(text);
		}

		[Fact]
		public void SearchReportsEveryStepOverARange()
		{
			List<string> steps = new List<string>();
			// Each callback appends the reason, the found address if there is one, and
			// index/range, making the order of steps comparable as strings.
			NonLocalServerSearch search = NonLocalServerSearch.CreateInstance(
				(server, found, index, range, reason) => steps.Add(reason + (found == null ? string.Empty : " " + found.IpAddressString) + " " + index + "/" + range));

			// The range is inclusive, .21 to .23, so range is 3; addresses take index 0 to 2,
			// Finished reports 3/3, and .22 is skipped because no server answers there.
			search.GetNonLocalServersOnePass(Ip("127.0.0.21"), Ip("127.0.0.23"));

			Assert.Equal(new[]
			{
				"Beginning 127.0.0.21 0/3",
				"Pinging 127.0.0.21 0/3", "Testing 127.0.0.21 0/3", "Found 127.0.0.21 0/3",
				"Pinging 127.0.0.22 1/3", "Testing 127.0.0.22 1/3", "Skipping 127.0.0.22 1/3",
				"Pinging 127.0.0.23 2/3", "Testing 127.0.0.23 2/3", "Found 127.0.0.23 2/3",
				"Finished 127.0.0.23 3/3",
			}, steps);
		}

		[Fact]
		public void SearchStopsWithCanceledOnceCancelIsSet()
		{
			List<NonLocalServerSearch.Reason> reasons = new List<NonLocalServerSearch.Reason>();
			// Declared before the assignment so the callback can capture the variable and set
			// Cancel on the running search.
			NonLocalServerSearch search = null;
			search = NonLocalServerSearch.CreateInstance((server, found, index, range, reason) =>
			{
				reasons.Add(reason);
				if (reason == NonLocalServerSearch.Reason.Found)
				{
					search.Cancel = true;
				}
			});

			search.GetNonLocalServersOnePass(Ip("127.0.0.21"), Ip("127.0.0.23"));

			Assert.Equal(NonLocalServerSearch.Reason.Canceled, reasons.Last());
			// Five reasons: Beginning, Pinging, Testing and Found for .21, then Canceled, so
			// nothing past .21 is probed once Cancel is set.
			Assert.Equal(5, reasons.Count);
		}

		[Fact]
		public void VxiServerAnswersOnlyForItsDeviceNames()
		{
			using (LanDiscovery discovery = LanDiscovery.CreateInstance(null, null))
			{
				// Only .21 serves hislip0; .23 has a server but not that name, and .22 has no
				// server for any name. Each probe is bounded by three seconds.
				Assert.True(discovery.RemoteNameRespondsWithTimeout(false, Ip("127.0.0.21"), "hislip0", TimeSpan.FromSeconds(3)));
				Assert.False(discovery.RemoteNameRespondsWithTimeout(false, Ip("127.0.0.23"), "hislip0", TimeSpan.FromSeconds(3)));
				Assert.False(discovery.RemoteNameRespondsWithTimeout(false, Ip("127.0.0.22"), "inst0", TimeSpan.FromSeconds(3)));
			}
		}

		[Fact]
		public void AutoFindGathersEachHostsServicesFromMdns()
		{
			mDNSRecord[] records = mDNSMonitor.GetmDNSArray();

			mDNSRecord scope = records.Single(r => r.IpAddress == "127.0.0.21");
			Assert.True(scope.Lxi && scope.Vxi11 && scope.HISlip && !scope.ScpiRaw);
			Assert.Equal("Maker M100 scope21", scope.ServiceName);
			Assert.Equal("scope21.local", scope.HostName);
			Assert.Equal("Maker,M100,S21,2.1", string.Join(",", scope.Manufacturer, scope.Model, scope.SerialNumber, scope.FirmwareVersion));
			mDNSRecord dmm = records.Single(r => r.IpAddress == "127.0.0.23");
			Assert.True(dmm.Vxi11 && !dmm.Lxi && !dmm.HISlip);
		}

		[Fact]
		public void LxiInfoXmlReadsTheIdentificationDocument()
		{
			// The serial number is written with spaces around it and is expected back without
			// them.
			LxiInfoXml info = LxiInfoXml.Parse(
				"<LXIDevice xmlns='http://www.lxistandard.org/InstrumentIdentification/1.0'>" +
				"<Manufacturer>Maker</Manufacturer><Model>M100</Model><SerialNumber> S1 </SerialNumber>" +
				"<FirmwareRevision>2.1</FirmwareRevision><ManufacturerDescription>Oscilloscope</ManufacturerDescription>" +
				"<Interface InterfaceType='LXI'><InstrumentAddressString>TCPIP::10.1.1.5::INSTR</InstrumentAddressString>" +
				"<InstrumentAddressString>TCPIP::10.1.1.5::5025::SOCKET</InstrumentAddressString><MACAddress>02:00:00:00:00:05</MACAddress></Interface>" +
				"<LXIVersion>1.4</LXIVersion></LXIDevice>");

			Assert.Equal("Maker|M100|S1|2.1|Oscilloscope|02:00:00:00:00:05|1.4",
				string.Join("|", info.Manufacturer, info.Model, info.SerialNumber, info.FirmwareRevision, info.Description, info.MacAddress, info.SpecificationVersion));
			// Both address strings in the Interface element are kept.
			Assert.Equal(2, info.InstrumentAddressString.Length);
			// Elements the document lacks read as empty text, never null.
			Assert.Equal(string.Empty, info.UserDescription + info.DriverUrl + info.LxiClass);
		}

		[Fact]
		public void InfoUrlFallsBackToTheStandardPath()
		{
			Assert.Equal("http://10.1.1.5/lxi/identification.xml", LxiInfoXml.MakeInfoUrl("10.1.1.5", null));
			Assert.Equal("http://scope1/id.xml", LxiInfoXml.MakeInfoUrl("scope1", "id.xml"));
		}

		[Fact]
		public void WorkersCallBackWhenTheyFail()
		{
			// Nothing listens on port 1, so both requests fail at once.
			LxiInfoXml info = LxiInfoXml.Parse("<x/>");
			int calls = 0;
			// The index given with the request comes back in the callback; calls counts only
			// callbacks with their own index, 4 and 5, so 2 means each worker called back exactly
			// once.
			new GetInstrumentXmlInfoInternal().GetXmlInfo(new InstrumentXmlInfoData(4, "http://127.0.0.1:1/lxi/identification.xml",
				(index, result) => { info = result; calls += index == 4 ? 1 : 0; }, "2000"));
			string title = null;
			new GetWebTitleInternal().GetWebTitle(new WebTitleData(5, "127.0.0.1:1", 2000,
				(index, result) => { title = result; calls += index == 5 ? 1 : 0; }));

			Assert.Equal(2, calls);
			Assert.Null(info);
			// A failed title fetch hands back empty text, while a failed XML fetch hands back
			// null.
			Assert.Equal(string.Empty, title);
		}

		[Fact]
		public void WorkFlowHandsOutItemsInOrder()
		{
			// Items come out in the order they were queued; once both are taken, WorkAvailable is
			// false and the next request returns null.
			SimpleWorkFlow queue = new SimpleWorkFlow();
			queue.QueueWorkItem(new WorkItem(0, "a", null));
			queue.QueueWorkItem(new WorkItem(1, "b", null));

			Assert.Equal("a", queue.GetNextWorkItem().Type);
			Assert.Equal("b", queue.GetNextWorkItem().Type);
			Assert.False(queue.WorkAvailable);
			Assert.Null(queue.GetNextWorkItem());
		}

		[Fact]
		public void RowViewFiltersAndPassesChangesToTheSynchronizingObject()
		{
			ItemDataBindingList rows = new ItemDataBindingList();
			// The filter hides excluded rows and keeps those whose description holds the filter
			// text in any case.
			ItemDataBindingListView view = new ItemDataBindingListView((row, filter) =>
				!((ItemData)row).Excluded && ((ItemData)row).CompositeDescription.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0);
			RecordingSynchronizer sync = new RecordingSynchronizer();
			view.DataSource = rows;
			view.SynchronizingObject = sync;
			int changes = 0;
			view.ListChanged += (sender, e) => changes++;

			rows.Add(new ItemData(Ip("10.1.1.5")) { Description = "Oscilloscope" });
			rows.Add(new ItemData(Ip("10.1.1.6")) { Description = "Multimeter" });
			rows.Add(new ItemData(Ip("10.1.1.7")) { Description = "Scope", Excluded = true });
			// "SCOPE" matches both Oscilloscope and Scope, but Scope is excluded, so one row
			// remains.
			view.Filter = "SCOPE";

			Assert.Single(view);
			Assert.Equal("10.1.1.5", view[0].HostInfo.IpAddressString);
			// The three appends went through the synchronizing object; the filter change did not.
			Assert.Equal(3, sync.Calls);
			// Four ListChanged events: one for each of the three appends and one for the filter
			// change.
			Assert.Equal(4, changes);
		}

		[Fact]
		public void DialogRollsUpIdentityFromAllSources()
		{
			// The roll-up reads only its argument, so the dialog's own methods run on an instance
			// that was never shown.
			object dialog = FormatterServices.GetUninitializedObject(typeof(AddLxiInstrumentsDialog));
			// The instance never went through construction, so its finalizer must not run on it.
			GC.SuppressFinalize(dialog);
			DataDictionary data = new DataDictionary
			{
				{ "ManufacturerFromMdns", "MdnsMaker" }, { "ModelFromXml", "M100" }, { "ModelFromMdns", "M1" },
				{ "SerialNumberFromWeb", "S9" }, { "UserDescriptionFromXml", "Bench scope" }, { "TitleFromWeb", "Maker M100" },
				{ "RealIdnString", "Maker,,S42" }, { "IsLxiFromXml", bool.TrueString },
			};

			// The three calls run in this order on one shared dictionary, each reading what the
			// earlier ones wrote.
			Call(dialog, "HarvestIdnData", data);
			Call(dialog, "RollupDataFromAllSources", data);
			string idn = (string)Call(dialog, "FormConsensusIdnFromData", data);

			// Each field comes from the best source that has it: *IDN?, then XML, mDNS, web.
			Assert.Equal("Maker,M100,S42,", idn);
			Assert.Equal("Bench scope", Call(dialog, "FormInstrumentDescription", data));
			// IsLxiDerived follows IsLxiFromXml, the only LXI entry given.
			Assert.Equal(bool.TrueString, data["IsLxiDerived"]);
		}

		private static object Call(object target, string method, params object[] args)
		{
			// Looks up a non-public instance method by name on the runtime type and returns
			// whatever it returns.
			return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
		}

		/// <summary>
		/// Runs marshalled calls at once and counts them.
		/// </summary>
		private class RecordingSynchronizer : ISynchronizeInvoke
		{
			public int Calls;
			/// <summary>
			/// Always true, so the view marshals every change it sends through this object.
			/// </summary>
			public bool InvokeRequired { get { return true; } }
			/// <summary>
			/// Only BeginInvoke is counted, and it runs the delegate at once on the calling thread.
			/// </summary>
			public IAsyncResult BeginInvoke(Delegate method, object[] args) { Calls++; method.DynamicInvoke(args); return null; }
			public object EndInvoke(IAsyncResult result) { return null; }
			/// <summary>
			/// Invoke runs the delegate without counting it.
			/// </summary>
			public object Invoke(Delegate method, object[] args) { return method.DynamicInvoke(args); }
		}
	}
}
