/*
 * Tests PXI trigger bus reservations and routes, the chassis properties dialog, the chassis slot
 * map and PXI discovery against the sample topology file under stubs/pxi. xUnit makes a new
 * instance for each test, so the constructor copies the topology into a fresh temporary directory,
 * points IOCONFIG_PXI_TOPOLOGY at the copy and creates an IocChassisModel after that. Dispose
 * clears the variable and deletes the directory. Changes made in the dialog are read back through
 * m_chassis and through a reopened dialog. The IoConfigStore collection makes xUnit run these
 * tests one at a time with the other classes in that collection, which matters because they set
 * process-wide environment variables.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Agilent.TMFramework.Connectivity;
using Agilent.TMFramework.Connectivity.Model.Controls;
using Agilent.TMFramework.Connectivity.Model.DerivedElements.PxiChassisMVC;
using Xunit;

namespace IoConfig.Tests
{
	/// <summary>
	/// PXI chassis trigger reservations and routes through IocChassisModel and the chassis dialog,
	/// the slot map, and PXI discovery, over the agModInst stand-in reading a fresh copy of the
	/// sample topology (chassis 1: three trigger bus segments; a dynamic reservation of line 3
	/// segment 1 and a dynamic route of line 5 from segment 1 into segment 2).
	/// </summary>
	[Collection("IoConfigStore")]
	public class PxiTests : IDisposable
	{
		/// <summary>
		/// Per-test temporary directory holding the topology copy and, for discovery, the config,
		/// store and state paths.
		/// </summary>
		private readonly string m_dir;
		/// <summary>
		/// Trigger arguments read as (chassis, line, segment) for segments and (chassis, line,
		/// driven segment, source segment) for routes: (1, 1, 1, 2) yields StaticRouteLeft and (1,
		/// 5, 2, 1) adds a right route.
		/// </summary>
		private readonly IocChassisModel m_chassis;

		public PxiTests()
		{
			m_dir = Path.Combine(Path.GetTempPath(), "pxi-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(m_dir);
			string topology = Path.Combine(m_dir, "topology.txt");
			File.Copy(StubFile("pxi", "topology.txt"), topology);
			// A new file name makes the stand-in read the topology again, with no trigger state kept.
			Environment.SetEnvironmentVariable("IOCONFIG_PXI_TOPOLOGY", topology);
			// Created only once the variable points at the copy.
			m_chassis = new IocChassisModel();
		}

		public void Dispose()
		{
			// Cleared before the directory is deleted, so no later test in the process is pointed
			// at a removed file.
			Environment.SetEnvironmentVariable("IOCONFIG_PXI_TOPOLOGY", null);
			Directory.Delete(m_dir, true);
		}

		/// <summary>
		/// Walks up from the test binary's directory to the first ancestor that holds a stubs
		/// folder; if none does, dir becomes null at the root and the loop throws
		/// NullReferenceException.
		/// </summary>
		private static string StubFile(params string[] parts)
		{
			DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
			while (!Directory.Exists(Path.Combine(dir.FullName, "stubs")))
			{
				dir = dir.Parent;
			}
			return Path.Combine(dir.FullName, "stubs", Path.Combine(parts));
		}

		/// <summary>
		/// Takes the first match in the whole tree without checking that it is unique; throws
		/// IndexOutOfRangeException when nothing matches.
		/// </summary>
		private static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true)[0];
		}

		/// <summary>
		/// Opens the chassis dialog and clicks a segment or bridge of a trigger line's row.
		/// </summary>
		private static Form OpenDialogAndClick(string row, string part)
		{
			// Each call builds a new model from the persisted PXI resources, so a reopened dialog
			// shows what an earlier Set or m_chassis call did.
			IocModel model = new IocModel();
			new DiscoverPxiResources().GetPersistedResources(model);
			IocChassisPxi chassis = (IocChassisPxi)model.FindElement("PXI0::1::BACKPLANE");
			Form dialog = chassis.CreateDefaultPropertiesDialog(model, Program.CreateServices());
			dialog.Show();
			PictureBox picture = Find<PictureBox>(Find<Control>(dialog, row), part);
			// PictureBox has no PerformClick, so the protected Control.OnClick is invoked by
			// reflection to raise Click.
			typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(picture, new object[] { EventArgs.Empty });
			return dialog;
		}

		[Fact]
		public void ReservingASegmentInTheDialog_ReservesItInTheStandIn_AndTheReopenedDialogShowsIt()
		{
			// Segment 2 of trigger line 2.
			using (Form dialog = OpenDialogAndClick("singleTriggerRouteControl3", "_pbTrigSegment2"))
			{
				// Set with the preselected choice, reserve.
				Find<Button>(dialog, "m_setButton").PerformClick();
			}

			Assert.Equal(TriggerBusStates.StaticReservation, m_chassis.GetBusSegmentState(1, 2, 2));
			using (Form dialog = OpenDialogAndClick("singleTriggerRouteControl3", "_pbTrigSegment2"))
			{
				Assert.Equal("Can be unreserved", Find<ChassisDialogTriggerSetControl>(dialog, "chassisDialogTriggerSetControl1").Message);
			}
		}

		[Fact]
		public void RoutingABridgeInTheDialog_RoutesItInTheStandIn_AndTheReopenedDialogOffersOnlyItsRemoval()
		{
			// The bridge between segments 1 and 2 of trigger line 0: Set is enabled once "route right" is picked.
			using (Form dialog = OpenDialogAndClick("singleTriggerRouteControl1", "_pbBridge1to2"))
			{
				Assert.False(Find<Button>(dialog, "m_setButton").Enabled);
				Find<RadioButton>(dialog, "m_choice1").PerformClick();
				Find<Button>(dialog, "m_setButton").PerformClick();
			}

			Assert.Equal(TriggerRouteStates.StaticRouteRight, m_chassis.GetTriggerRouteState(1, 0, 1, 2));
			using (Form dialog = OpenDialogAndClick("singleTriggerRouteControl1", "_pbBridge1to2"))
			{
				Assert.Equal("The static route can only be removed", Find<ChassisDialogTriggerSetControl>(dialog, "chassisDialogTriggerSetControl1").Message);
				Assert.True(Find<RadioButton>(dialog, "m_choice1").Checked);
			}
		}

		[Fact]
		public void ChassisDialog_ShowsBus3_TheLastRowsSegment3_AndItsButtons_WithinEachParent()
		{
			using (Form dialog = OpenDialogAndClick("singleTriggerRouteControl8", "_pbTrigSegment3"))
			{
				foreach (string name in new[] { "lblBus3", "_pbTrigSegment3", "m_setButton", "buttonOK", "m_helpButton" })
				{
					// Walks from each control up to the dialog, asserting that every control lies
					// inside its parent's client area so none is clipped by its container.
					for (Control control = Find<Control>(dialog, name); control != dialog; control = control.Parent)
					{
						Assert.True(control.Parent.ClientRectangle.Contains(control.Bounds), control.Name + " " + control.Bounds + " outside " + control.Parent.Name + " " + control.Parent.ClientRectangle);
					}
				}
				Assert.Equal("Can be reserved", Find<ChassisDialogTriggerSetControl>(dialog, "chassisDialogTriggerSetControl1").Message);
			}
		}

		[Fact]
		public void StaticReservationBesideADynamicOne_ShowsBoth_AndOnlyTheStaticOneCanBeReleased()
		{
			Assert.Equal(TriggerBusStates.DynamicReservation, m_chassis.GetBusSegmentState(1, 3, 1));
			// With no static reservation present, releasing one is refused.
			Assert.False(m_chassis.BusSegmentStaticCouldSet(1, 3, 1, false));

			m_chassis.BusSegmentStaticSet(1, 3, 1, true);
			// A static reservation is added beside the dynamic one rather than replacing it.
			Assert.Equal(TriggerBusStates.Both, m_chassis.GetBusSegmentState(1, 3, 1));

			m_chassis.BusSegmentStaticSet(1, 3, 1, false);
			// Releasing removes only the static part.
			Assert.Equal(TriggerBusStates.DynamicReservation, m_chassis.GetBusSegmentState(1, 3, 1));
		}

		[Fact]
		public void StaticRouteLeft_RoutesBothSegments_WhichThenCannotBeReservedOrRoutedBack()
		{
			Assert.True(m_chassis.TriggerRouteStaticCouldSet(1, 1, 1, 2, true));
			m_chassis.TriggerRouteStaticSet(1, 1, 1, 2, true);

			Assert.Equal(TriggerRouteStates.StaticRouteLeft, m_chassis.GetTriggerRouteState(1, 1, 1, 2));
			Assert.Equal(TriggerBusStates.Routed, m_chassis.GetBusSegmentState(1, 1, 1));
			Assert.Equal(TriggerBusStates.Routed, m_chassis.GetBusSegmentState(1, 1, 2));
			// Segment 3 lies outside the bridge and stays free.
			Assert.Equal(TriggerBusStates.NoReservation, m_chassis.GetBusSegmentState(1, 1, 3));
			Assert.False(m_chassis.BusSegmentStaticCouldSet(1, 1, 2, true));
			Assert.False(m_chassis.TriggerRouteStaticCouldSet(1, 1, 2, 1, true));
			// Removing frees the bridge whichever way it is asked.
			Assert.True(m_chassis.TriggerRouteStaticCouldSet(1, 1, 2, 1, false));
			m_chassis.TriggerRouteStaticSet(1, 1, 2, 1, false);
			Assert.Equal(TriggerRouteStates.NoBridge, m_chassis.GetTriggerRouteState(1, 1, 1, 2));
		}

		[Fact]
		public void StaticRoute_IsRefusedIntoAReservedOrOtherwiseDrivenSegment_OrAcrossASegment()
		{
			m_chassis.BusSegmentStaticSet(1, 4, 3, true);
			// Refused, in order: segment 3 is reserved and would be driven; routing 3 into 1 skips
			// segment 2; chassis 9 is not in the topology.
			Assert.False(m_chassis.TriggerRouteStaticCouldSet(1, 4, 3, 2, true));
			Assert.False(m_chassis.TriggerRouteStaticCouldSet(1, 4, 1, 3, true));
			Assert.False(m_chassis.TriggerRouteStaticCouldSet(9, 4, 1, 2, true));

			// Line 5: segment 2 is driven dynamically from segment 1.
			Assert.Equal(TriggerRouteStates.DynamicRouteRight, m_chassis.GetTriggerRouteState(1, 5, 1, 2));
			// Segment 2 already has a source, so it cannot drive segment 3.
			Assert.False(m_chassis.TriggerRouteStaticCouldSet(1, 5, 2, 3, true));
			// A static route from segment 1 into 2 beside the dynamic one gives BothRight.
			m_chassis.TriggerRouteStaticSet(1, 5, 2, 1, true);
			Assert.Equal(TriggerRouteStates.BothRight, m_chassis.GetTriggerRouteState(1, 5, 1, 2));
		}

		/// <summary>
		/// Minimal view for IocChassisController: the test supplies ChassisElement and the
		/// controller fills both data sources.
		/// </summary>
		private class ChassisView : IChassisPropertiesView
		{
			public IocChassisPxi ChassisElement { get; set; }
			public SlotRecords ChassisMapDataSource { set; get; }
			public SlotRecords UnknownSlotsDataSource { set; get; }
		}

		[Fact]
		public void SlotMap_PlacesModulesInTheirSlotsAndSegments_AndListsThoseWithoutASlot()
		{
			IocModel model = new IocModel();
			new DiscoverPxiResources().GetPersistedResources(model);
			ChassisView view = new ChassisView { ChassisElement = (IocChassisPxi)model.FindElement("PXI0::1::BACKPLANE") };

			new IocChassisController(view, Program.CreateServices()).PopulateChassisMap();

			// One row per slot; index 7 is slot 8.
			Assert.Equal(18, view.ChassisMapDataSource.Count);
			SlotRecord slot8 = view.ChassisMapDataSource[7];
			Assert.Equal(new[] { "8", "2", "Example Instruments PX2400 Signal Source" }, new[] { slot8.Slot, slot8.TriggerBus, slot8.Module });
			// An unoccupied slot shows <empty> but still reports its trigger bus segment.
			Assert.Equal("<empty>", view.ChassisMapDataSource[16].Module);
			Assert.Equal("3", view.ChassisMapDataSource[16].TriggerBus);
			// The one module without a known slot is listed separately.
			Assert.Equal("Other Test Co DM71 Multimeter", Assert.Single(view.UnknownSlotsDataSource).Module);
		}

		[Fact]
		public void DiscoverAll_PutsTheChassisUnderThePxiInterface_AndItsModulesUnderTheChassis()
		{
			// These variables stay set after the test; Dispose clears only IOCONFIG_PXI_TOPOLOGY.
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(m_dir, "config"));
			Environment.SetEnvironmentVariable("IOCONFIG_STORE", Path.Combine(m_dir, "store"));
			Environment.SetEnvironmentVariable("IOCONFIG_STATE", Path.Combine(m_dir, "state"));
			Environment.SetEnvironmentVariable("IOCONFIG_SEED", StubFile("IoConfigStore", "seed", "ioconfig.seed"));
			Environment.SetEnvironmentVariable("IOCONFIG_HARDWARE", StubFile("IoConfigStore", "seed", "hardware.txt"));
			// Runs after the variables are set, so it sees the test paths.
			IocAgent.InitializeWarnings();
			ApplicationServices services = Program.CreateServices();
			// Automatic discovery is switched off in the user settings; DiscoverAll is then called
			// directly.
			services.SettingsManager.UserSettings.SetValue("ApplicationUtilities.AutoDiscoveryEnabled", "false");
			IocModel model = new IocModel();

			new IocDiscoveryManager(services).DiscoverAll(model, false, null);

			IocElement chassis = model.FindElement("PXI0::1::BACKPLANE");
			Assert.IsType<IocChassisPxi>(chassis);
			// The chassis hangs under the PXI interface, whose key is PXI0.
			Assert.Equal("PXI0", chassis.ParentHashKey);
			Assert.True(chassis.PxiVerified);
			IocElement[] modules = model.GetChildren(chassis.HashKey);
			// Exactly three modules sit under the chassis, each a verified PXI instrument.
			Assert.Equal(3, modules.Length);
			Assert.All(modules, m => Assert.True(m is IocInstrumentPxi && m.Verified));
			Assert.Contains(modules, m => m.HashKey == "PXI0::5-12.0::INSTR");
		}
	}
}
