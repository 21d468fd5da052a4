/*
 * Each test runs over its own store: the constructor points the store and state variables at a new
 * folder under the temp path, takes the seed store and the hardware file from the source tree, and
 * replaces IocAgent's private static agent discovery so agents load from the intfcfg folder beside
 * the test assembly. Dispose deletes that folder. Discover builds a new IoLibDiscovery for each
 * read, so stored data is checked as a fresh start would see it. The environment variables and
 * IocAgent's statics are process-wide, and the shared Collection keeps these tests from running in
 * parallel with each other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Agilent.TMFramework.Connectivity;
using Agilent.TMFramework.Connectivity.Explorer;
using Xunit;

namespace IoConfig.Tests
{
	/// <summary>
	/// The IO configuration read into the model and written back, through IoLibDiscovery as the
	/// discovery manager uses it, over a fresh copy of the sample store for each test.
	/// </summary>
	[Collection("IoConfigStore")]
	public class ConfigTests : IDisposable
	{
		/// <summary>
		/// The GUID in "N" format is 32 hex digits without dashes, so each test instance gets a
		/// folder name of its own.
		/// </summary>
		private readonly string m_dir;
		private readonly IoLibDiscovery m_discovery;

		public ConfigTests()
		{
			m_dir = Path.Combine(Path.GetTempPath(), "ioconfig-test-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("IOCONFIG_STORE", Path.Combine(m_dir, "store"));
			Environment.SetEnvironmentVariable("IOCONFIG_STATE", Path.Combine(m_dir, "state"));
			Environment.SetEnvironmentVariable("IOCONFIG_SEED", SeedFile("ioconfig.seed"));
			// HardwareAgent.HardwareFile reads this variable on every access, so each agent lists
			// the interfaces of the seed hardware.txt.
			Environment.SetEnvironmentVariable("IOCONFIG_HARDWARE", SeedFile("hardware.txt"));
			// The warnings are reset here because they last until InitializeWarnings is called, as
			// DuplicateSiclNameWarnsUntilWarningsAreReset shows.
			IocAgent.InitializeWarnings();
			m_discovery = new IoLibDiscovery(null);

			// The program looks for its agents beside its exe, which here is the test host; these
			// tests take the same agents from the intfcfg folder beside the test assembly.
			typeof(IocAgent).GetField("s_agentDiscovery", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new TestAgentDiscovery());
			// Nulling s_agents drops any agent list an earlier test left in the static field.
			typeof(IocAgent).GetField("s_agents", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}

		private class TestAgentDiscovery : IConfigAgentDiscovery
		{
			private List<ConfigAgentRecord> m_agents = new List<ConfigAgentRecord>();

			public void LoadConfigAgents()
			{
				// The pattern matches files such as GpibIocAgent.dll. A missing intfcfg folder
				// makes GetFiles throw.
				foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "intfcfg"), "*IocAgent*.dll"))
				{
					string name = Path.GetFileNameWithoutExtension(file);
					// The file name without its extension is also the type name: the stub agents
					// are declared outside any namespace. GetType gives null when no such type
					// exists, and CreateInstance then throws.
					Type type = Assembly.LoadFrom(file).GetType(name);
					m_agents.Add(new ConfigAgentRecord(name, Activator.CreateInstance(type), type));
				}
				// Sorting uses ConfigAgentRecord's own ordering, so the agent order does not
				// depend on the order in which the file system lists the files.
				m_agents.Sort();
			}

			public ConfigAgentRecord[] Agents()
			{
				return m_agents.ToArray();
			}
		}

		public void Dispose()
		{
			// The recursive delete removes both the store and the state folders made under m_dir.
			Directory.Delete(m_dir, true);
		}

		private static string SeedFile(string name)
		{
			DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
			// Walks up from the test binaries, for example from bin/Debug, to the first folder
			// that has a stubs subfolder. If none has one, Parent becomes null at the root and
			// FullName throws.
			while (!Directory.Exists(Path.Combine(dir.FullName, "stubs")))
			{
				dir = dir.Parent;
			}
			// Gives stubs/IoConfigStore/seed/<name> under that folder.
			return Path.Combine(Path.Combine(Path.Combine(Path.Combine(dir.FullName, "stubs"), "IoConfigStore"), "seed"), name);
		}

		private IocModel Discover()
		{
			return new IoLibDiscovery(null).DiscoverModel();
		}

		[Fact]
		public void StoredConfigurationIsReadIntoTheModel()
		{
			// The assertions below follow the seed store. GPIB0 is stored in section INTF0,
			// GPIB0::5 is stored as disabled, and three aliases are persisted.
			IocModel model = m_discovery.DiscoverModel();

			Assert.IsType<IocInterfaceGpib>(model.FindElement("GPIB0"));
			Assert.IsType<IocInterfaceTcpip>(model.FindElement("TCPIP0"));
			Assert.IsType<IocInterfaceUsb>(model.FindElement("USB0"));
			Assert.IsType<IocInterfaceAsrl>(model.FindElement("ASRL1"));
			Assert.IsType<IocInterfacePxi>(model.FindElement("PXI0"));
			IocInterface gpib = (IocInterface)model.FindElement("GPIB0");
			Assert.Equal("gpib0", gpib.SiclInterfaceId);
			Assert.Equal("Bench GPIB", gpib.ExplicitName);
			Assert.Equal("INTF0", gpib.IntfSection);
			Assert.True(gpib.AgentFound);

			IocInstrumentGpib dmm = (IocInstrumentGpib)model.FindElement("GPIB0::22::INSTR");
			Assert.Equal(22, dmm.PrimaryAddress);
			Assert.Equal("Bench multimeter", dmm.ExplicitName);
			Assert.Equal("ACME Instruments,DMM-100,SN0001,1.02", dmm.IdnString);
			Assert.True(((IocDevice)model.FindElement("GPIB0::5::INSTR")).Disabled);
			Assert.IsType<IocInstrumentTcpip>(model.FindElement("TCPIP0::127.0.0.3::5025::SOCKET"));
			Assert.Equal("GPIB0::22::INSTR", ((IocVisaAlias)model.FindElement("MyDmm")).VisaAddress);
			Assert.Equal(3, m_discovery.PersistedAliases.Length);
		}

		[Fact]
		public void ChangedAndIgnoredInstrumentIsStillThereAfterARestart()
		{
			IocModel model = m_discovery.DiscoverModel();
			IocInstrument dmm = (IocInstrument)model.FindElement("GPIB0::22::INSTR");
			dmm.ExplicitName = "Renamed meter";
			dmm.Disabled = true;
			// Only the submodel of the changed instrument is saved.
			m_discovery.SaveModel(model.GetSubmodel(dmm));

			IocInstrument read = (IocInstrument)Discover().FindElement("GPIB0::22::INSTR");
			Assert.Equal("Renamed meter", read.ExplicitName);
			Assert.True(read.Disabled);
			Assert.Equal("ACME Instruments,DMM-100,SN0001,1.02", read.IdnString);

			// A device stored under another spelling of its address is kept under the canonical one.
			using (IoRegistry root = new IoRegistry())
			using (IoRegistry device = root.CreateSubKey("INTF0\\VISADev\\gpib0::9\\gpib0::9::instr"))
			{
				device.SetValue("SiclAddress", "gpib0,9");
			}
			// The first read runs over the odd spelling. The second checks that the device is
			// still found under GPIB0::9::INSTR when the store is read again.
			Discover();
			Assert.NotNull(Discover().FindElement("GPIB0::9::INSTR"));
		}

		[Fact]
		public void DeletedInstrumentTakesItsAliasesWithIt()
		{
			IocModel model = m_discovery.DiscoverModel();
			IocAgent.ConfigurationDataManager.DeleteElement(model.FindElement("TCPIP0::127.0.0.2::inst0::INSTR"));

			IocModel read = Discover();
			Assert.False(read.ContainsKey("TCPIP0::127.0.0.2::inst0::INSTR"));
			// The alias MyScope goes with its instrument, while the socket device on the same
			// interface stays. The name is then also free in the stored configuration.
			Assert.False(read.ContainsKey("MyScope"));
			Assert.True(read.ContainsKey("TCPIP0::127.0.0.3::5025::SOCKET"));
			Assert.True(IocUtility.IsSiclAliasUniqueInRegistry("MyScope"));
		}

		[Fact]
		public void AddedAliasIsStoredAndDeletedAliasIsGone()
		{
			IocModel model = m_discovery.DiscoverModel();
			IocVisaAlias alias = ((IocDevice)model.FindElement("ASRL1::INSTR")).NewVisaAlias();
			alias.VisaAlias = "Logger";
			IocAgent.ConfigurationDataManager.SaveElement(alias);

			IocModel read = Discover();
			Assert.Equal("ASRL1::INSTR", ((IocVisaAlias)read.FindElement("Logger")).VisaAddress);
			// The lower-case lookup still finds "Logger", so the uniqueness check ignores case.
			Assert.False(IocUtility.IsVisaAliasUniqueInRegistry("logger"));

			IocAgent.ConfigurationDataManager.DeleteElement(read.FindElement("Logger"));
			Assert.False(Discover().ContainsKey("Logger"));
			// After the delete the alias name is free again.
			Assert.True(IocUtility.IsVisaAliasUniqueInRegistry("Logger"));
		}

		[Fact]
		public void AddInterfaceOffersUnconfiguredHardwareAndStoresTheChosenOne()
		{
			IocInterfaceTypeSelection[] types = m_discovery.GetAvailableInterfaceTypes();
			// Types are matched by the driver names the stub agents declare ("gpib", "usb",
			// "serial"). USB is not offered, since its hardware is already configured in the seed.
			IocInterfaceTypeSelection gpibType = Array.Find(types, t => IocAgent.GetDriverName(t.AgentIndex) == "gpib");
			Assert.NotNull(gpibType);
			Assert.Null(Array.Find(types, t => IocAgent.GetDriverName(t.AgentIndex) == "usb"));

			IocInterfaceInstanceSelection[] instances = m_discovery.GetAvailableInterfaceInstances(gpibType);
			// The hardware file has exactly one unconfigured GPIB card.
			Assert.Equal("USB/GPIB converter MY4400123", Assert.Single(instances).SelectionEntry);
			IocInterface added = m_discovery.NewInterface(instances[0]);
			// GPIB0 is taken, so the new interface gets number 1. Its logical unit of 8 is one
			// above GpibIocAgent's FirstLogicalUnit of 7.
			Assert.Equal("GPIB1", added.VisaInterfaceId);
			Assert.Equal("gpib1", added.SiclInterfaceId);
			Assert.Equal("8", added.LogicalUnit);
			IocAgent.ConfigurationDataManager.SaveElement(added);

			IocInterface read = (IocInterface)Discover().FindElement("GPIB1");
			Assert.Equal(added.IntfSection, read.IntfSection);
			Assert.True(read.Valid);
			// Once the card is stored, no GPIB hardware is left unconfigured, so the type is no
			// longer offered.
			Assert.Null(Array.Find(new IoLibDiscovery(null).GetAvailableInterfaceTypes(), t => IocAgent.GetDriverName(t.AgentIndex) == "gpib"));
		}

		[Fact]
		public void DeletedInterfaceIsOfferedAgainAsUnconfigured()
		{
			IocModel model = m_discovery.DiscoverModel();
			IocAgent.ConfigurationDataManager.DeleteElement(model.FindElement("ASRL1"));

			Assert.False(Discover().ContainsKey("ASRL1"));
			IocInterfaceTypeSelection serial = Array.Find(m_discovery.GetAvailableInterfaceTypes(), t => IocAgent.GetDriverName(t.AgentIndex) == "serial");
			// Two serial ports are offered: the hardware freed by deleting ASRL1, plus the port
			// that is configured only by hand and that auto-configuration skips in
			// AutoConfigurationStoresAllButHandConfiguredHardware.
			Assert.Equal(2, serial.InterfaceCount);
		}

		[Fact]
		public void UndoneInterfaceDeleteKeepsItsHardware()
		{
			IocModel model = m_discovery.DiscoverModel();
			// The copy is taken before the delete, because it is what an undo saves.
			IocElement copy = model.FindElement("ASRL1").MakeCopy();
			IocAgent.ConfigurationDataManager.DeleteElement(model.FindElement("ASRL1"));
			// Edit > Undo saves the copy taken before the delete.
			IocAgent.ConfigurationDataManager.SaveElement(copy);

			IocInterfaceTypeSelection serial = Array.Find(m_discovery.GetAvailableInterfaceTypes(), t => IocAgent.GetDriverName(t.AgentIndex) == "serial");
			// The restored interface holds its hardware again, so only the hand-only port is
			// offered.
			Assert.Equal(1, serial.InterfaceCount);
		}

		[Fact]
		public void ChangedOrDeletedCardThatNeedsARestartAsksForOne()
		{
			IocModel model = m_discovery.DiscoverModel();
			// Saving an unchanged model does not set the restart flag.
			m_discovery.SaveModel(model);
			Assert.False(IocUtility.RebootRequired);

			IocInterface gpib = (IocInterface)model.FindElement("GPIB0");
			gpib.LogicalUnit = "9";
			// Changing GPIB0's stored settings makes its agent's InterfaceChanged report whether
			// its hardware line has RebootRequired=1, and here it sets the flag.
			IocAgent.ConfigurationDataManager.SaveElement(gpib);
			Assert.True(IocUtility.RebootRequired);

			// The flag is cleared directly so that the delete's effect is seen on its own.
			IoRegistry.RebootRequired = false;
			IocAgent.ConfigurationDataManager.DeleteElement(gpib);
			Assert.True(IocUtility.RebootRequired);
		}

		[Fact]
		public void GpibVxiInterfaceDependsOnTheGpibInterfaceOfItsCommandModule()
		{
			IocModel model = m_discovery.DiscoverModel();
			// Assert.Single also checks that exactly one interface depends on GPIB0.
			IocInterfaceVxiGpib vxi = (IocInterfaceVxiGpib)Assert.Single(IocModelUtility.GetDependentInterfaces(model, (IocInterface)model.FindElement("GPIB0")));
			vxi.CmdModPrimaryAddress = "10";
			IocAgent.ConfigurationDataManager.SaveElement(vxi);

			Assert.Equal("10", ((IocInterfaceVxiGpib)Discover().FindElement(vxi.VisaInterfaceId)).CmdModPrimaryAddress);
		}

		// A property set through the remote interface shows in the tree and is stored.
		[Fact]
		public void RemotePropertyChangeShowsInTreeAndIsStored()
		{
			ApplicationServices services = Program.CreateServices();
			IocContextView view = new IocContextView(services);
			IocContextController controller = new IocContextController(view, services);
			view.ContextController = controller;
			IocModel model = Discover();
			// Elements are added in tree order, parent before child: the root, then GPIB0, then
			// the instrument.
			controller.MasterModel.AddElement(model.GetRootElements()[0]);
			controller.MasterModel.AddElement(model.FindElement("GPIB0"));
			controller.MasterModel.AddElement(model.FindElement("GPIB0::22::INSTR"));

			controller.SetPropertiesRemote("GPIB0::22::INSTR", new List<PropertyPair> { new PropertyPair { Key = "ExplicitName", Value = "Bench meter" } });
			// StartsWith allows the tree text to carry more after the name.
			Assert.StartsWith("Bench meter", view.GetEquivalentValue(controller.MasterModel.FindElement("GPIB0::22::INSTR")).Text);
			Assert.Equal("Bench meter", Discover().FindElement("GPIB0::22::INSTR").ExplicitName);
		}

		[Fact]
		public void AutoConfigurationStoresAllButHandConfiguredHardware()
		{
			m_discovery.AutoConfigureInterfaces();

			IocModel read = Discover();
			// Auto-configuration stores the unconfigured GPIB card as GPIB1. It skips hardware
			// with AutoConfig=0, such as the ASRL2 port and the VXI interface.
			Assert.Equal("USB/GPIB converter MY4400123", read.FindElement("GPIB1").Description);
			Assert.False(read.ContainsKey("ASRL2"));
			Assert.False(read.ContainsKey("VXI0"));
			IocInterfaceTypeSelection serial = Array.Find(m_discovery.GetAvailableInterfaceTypes(), t => IocAgent.GetDriverName(t.AgentIndex) == "serial");
			Assert.Equal(1, serial.InterfaceCount);
		}

		[Fact]
		public void DuplicateSiclNameWarnsUntilWarningsAreReset()
		{
			using (IoRegistry root = new IoRegistry())
			using (IoRegistry asrl = root.OpenSubkey("INTF3"))
			{
				// INTF3 is ASRL1's section. Giving it the SICL name gpib0 duplicates GPIB0's name.
				asrl.SetValue("Name", "gpib0");
			}
			IocInterface iface = (IocInterface)m_discovery.DiscoverModel().FindElement("ASRL1");
			// Only the interface read later is flagged and made invalid. GPIB0 keeps no warning in
			// a fresh read.
			Assert.True(iface.Warning);
			Assert.False(iface.Valid);
			Assert.False(((IocInterface)Discover().FindElement("GPIB0")).Warning);

			IocAgent.InitializeWarnings();
			IocModel single = new IocModel();
			// After the reset, ASRL1 read alone into an empty model meets no earlier gpib0 name,
			// so it shows no warning.
			IocAgent.ReadIoLibsConfiguration(m_discovery, iface, single);
			Assert.False(((IocInterface)single.FindElement("ASRL1")).Warning);
		}

		[Fact]
		public void RebootRequiredIsClearedWhenNoInterfaceAsksForIt()
		{
			IocUtility.RebootRequired = true;
			// INTF2 asks for a restart, so the flag stays set.
			IocUtility.UpdateSiclConfig("INTF2", "RebootRequired", 1);
			Assert.True(IocUtility.RebootRequired);

			IocUtility.UpdateSiclConfig("INTF2", "RebootRequired", 0);
			// With INTF2 set to 0 and no other interface asking for a restart, the flag is cleared
			// both through IocUtility and in IoRegistry.
			Assert.False(IocUtility.RebootRequired);
			Assert.False(IoRegistry.RebootRequired);
		}
	}
}
