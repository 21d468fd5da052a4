using System;
using System.Collections;
using System.Collections.Generic;

namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// The layer over the IO libraries' configuration: reads the stored interfaces, devices and
	/// aliases into a model, and keeps the table of configuration agents (one per interface kind,
	/// loaded from the intfcfg folder) behind Add Interface and auto-configuration.
	/// </summary>
	/// <remarks>
	/// An agent is called by reflection. Its members: properties DriverName, VisaInterfaceType,
	/// SiclNamePrefix, FirstLogicalUnit, AutoConfigPriority, SelectionEntry, DescriptionText, and
	/// GetInterfaces(), which returns the interfaces of its kind present in the computer as
	/// Dictionary&lt;string, string&gt;[] (keys HardwareId, Description, Details, Number, BoardNumber,
	/// AutoConfig, and VisaInterfaceType when it is not the agent's), and InterfaceChanged(hardwareId),
	/// which is told of a changed or removed section and answers whether a restart must follow.
	/// An interface section stores the HardwareId of the interface it configures.
	/// </remarks>
	public static class IocAgent
	{
		private static object s_lock = new object();
		private static IConfigAgentDiscovery s_agentDiscovery = new ConfigAgentDiscoveryIntfcfg();
		private static ConfigAgentRecord[] s_agents;
		private static IConfigDataManager s_configDataManager = new ConfigDataManagerRegistry();
		private static AliasDataRecord[] s_persistedAliases = new AliasDataRecord[0];
		// Validation warnings per interface section, kept until InitializeWarnings.
		private static Dictionary<string, string> s_warnings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		/// <summary>The manager that reads and writes the stored configuration.</summary>
		public static IConfigDataManager ConfigurationDataManager
		{
			get { return s_configDataManager; }
		}

		/// <summary>The aliases found by the last configuration read.</summary>
		public static AliasDataRecord[] PersistedAliases
		{
			get { return s_persistedAliases; }
		}

		/// <summary>The driver name of the remote IO server (LAN server) agent, in lower case.</summary>
		public static string LanServerDriverName
		{
			get { return "lanserver"; }
		}

		/// <summary>The number of configuration agents.</summary>
		public static int count
		{
			get { return Agents.Length; }
		}

		private static ConfigAgentRecord[] Agents
		{
			get
			{
				lock (s_lock)
				{
					if (s_agents == null)
					{
						s_agentDiscovery.LoadConfigAgents();
						s_agents = s_agentDiscovery.Agents();
					}
					return s_agents;
				}
			}
		}

		public static string GetDriverName(int agent)
		{
			return (string)Agents[agent].Get("DriverName");
		}

		public static string GetSelectionEntry(int agent)
		{
			return (string)Agents[agent].Get("SelectionEntry");
		}

		public static string GetDescriptionText(int agent)
		{
			return (string)Agents[agent].Get("DescriptionText");
		}

		public static int GetUnconfiguredInterfaceCount(int agent)
		{
			return GetUnconfiguredHardware(agent).Count;
		}

		public static IocInterfaceInstanceSelection GetIocInterfaceInstanceSelection(int agent, int index)
		{
			Dictionary<string, string> hardware = GetUnconfiguredHardware(agent)[index];
			IocInterfaceInstanceSelection selection = new IocInterfaceInstanceSelection();
			selection.AgentIndex = agent;
			selection.InterfaceIndex = index;
			selection.SelectionEntry = Lookup(hardware, "Description", Lookup(hardware, "HardwareId", string.Empty));
			selection.DescriptionText = Lookup(hardware, "Details", selection.SelectionEntry);
			return selection;
		}

		/// <summary>
		/// A new, not yet stored interface for the agent's unconfigured interface number index, with
		/// the first free VISA name, SICL name and logical unit.
		/// </summary>
		public static IocInterface GetUnconfiguredInterface(int agent, int index)
		{
			Dictionary<string, string> hardware = GetUnconfiguredHardware(agent)[index];
			ConfigAgentRecord rec = Agents[agent];
			VisaInterfaceType type = VisaInfo.GetVisaInterfaceType(Lookup(hardware, "VisaInterfaceType", (string)rec.Get("VisaInterfaceType")));
			int number = IocUtility.Parse(Lookup(hardware, "Number", "0"));
			IocInterface iface = NewInterface(type, IocUtility.Parse(Lookup(hardware, "BoardNumber", "-1"), -1));

			List<string> visaNames = new List<string>(), siclNames = new List<string>();
			List<int> lus = new List<int>();
			using (IoRegistry root = new IoRegistry())
			{
				foreach (string section in GetIntfSections(root))
				{
					using (IoRegistry key = root.OpenSubkey(section))
					{
						visaNames.Add(key.GetValue("VISAName", string.Empty).ToUpper());
						siclNames.Add(key.GetValue("Name", string.Empty).ToUpper());
						lus.Add(key.GetValue("LU", -1));
					}
				}
			}
			string visaPrefix = VisaInfo.GetVisaInterfaceTypeString(type);
			string siclPrefix = (string)rec.Get("SiclNamePrefix");
			int visaNumber = number, siclNumber = number, lu = (int)rec.Get("FirstLogicalUnit");
			while (visaNames.Contains((visaPrefix + visaNumber).ToUpper()))
			{
				visaNumber++;
			}
			while (siclNames.Contains((siclPrefix + siclNumber).ToUpper()))
			{
				siclNumber++;
			}
			while (lus.Contains(lu))
			{
				lu++;
			}
			iface.VisaInterfaceId = visaPrefix + visaNumber;
			iface.SiclInterfaceId = siclPrefix + siclNumber;
			iface.LogicalUnit = lu.ToString();
			iface.Description = Lookup(hardware, "Description", string.Empty);
			iface.DriverName = (string)rec.Get("DriverName");
			iface.AgentIndex = agent;
			iface.AgentFound = true;
			iface.Valid = true;
			return iface;
		}

		/// <summary>
		/// The remote IO server's settings: the stored LAN server section, or a new one when none is stored.
		/// </summary>
		public static IocInterface GetLanServerInterface(IProgressUpdate progress)
		{
			IocInterface iface = null;
			using (IoRegistry root = new IoRegistry())
			{
				foreach (string section in GetIntfSections(root))
				{
					InterfaceDataRecord record = ReadSection(root, section);
					if (ResolveDriver(root, record.GetProperty("Interface", string.Empty)) == LanServerDriverName)
					{
						iface = BuildInterface(record, root);
						break;
					}
				}
			}
			if (iface == null)
			{
				iface = new IocInterfaceTcpip();
				iface.DriverName = LanServerDriverName;
				SetAndReturnAgentIndex(iface);
			}
			return iface;
		}

		/// <summary>
		/// Finds the agent that configures the interface (by driver name, else by interface type)
		/// and records it in the interface; -1 when there is none.
		/// </summary>
		public static int SetAndReturnAgentIndex(IocInterface ioci)
		{
			int found = -1;
			string type = VisaInfo.GetVisaInterfaceTypeString(ioci.VisaInterfaceType);
			for (int i = 0; i < count && found < 0; i++)
			{
				string driver = GetDriverName(i);
				if (!string.IsNullOrEmpty(ioci.DriverName) ? string.Equals(driver, ioci.DriverName, StringComparison.OrdinalIgnoreCase)
					: driver != LanServerDriverName && string.Equals((string)Agents[i].Get("VisaInterfaceType"), type, StringComparison.OrdinalIgnoreCase))
				{
					found = i;
				}
			}
			ioci.AgentIndex = found;
			ioci.AgentFound = found >= 0;
			if (found >= 0 && string.IsNullOrEmpty(ioci.DriverName))
			{
				ioci.DriverName = GetDriverName(found);
			}
			return found;
		}

		/// <summary>Stores the interface in a new section; returns 1 on success, 0 when no section is free.</summary>
		public static int AddInterfaceEntry(int agent, IocInterface ioci)
		{
			string section;
			if (!IocUtility.GetAvailableIntfSection(out section))
			{
				return 0;
			}
			ioci.IntfSection = section;
			WriteInterface(agent, section, ioci);
			ioci.AgentIndex = agent;
			ioci.AgentFound = true;
			ioci.Valid = true;
			return 1;
		}

		/// <summary>Writes the interface's settings to its section.</summary>
		public static void UpdateInterfaceEntry(int agent, string section, IocInterface ioci)
		{
			WriteInterface(agent, section, ioci);
		}

		/// <summary>
		/// Removes the interface's section and releases its names; returns 1 on success. When the agent
		/// says the card takes the removal only at a restart, the emptied section keeps the request.
		/// </summary>
		public static int DeleteInterfaceEntry(int agent, string section)
		{
			string hardwareId;
			using (IoRegistry root = new IoRegistry())
			using (IoRegistry key = root.OpenSubkey(section))
			{
				if (key == null)
				{
					return 0;
				}
				IocUtility.UnassignSiclInterfaceName(key.GetValue("Name", string.Empty));
				IocUtility.UnassignVisaInterfaceName(key.GetValue("VISAName", string.Empty));
				IocUtility.UnassignLu(key.GetValue("LU", -1));
				hardwareId = key.GetValue("HardwareId", string.Empty);
			}
			if (!IocUtility.GenericDeleteInterfaceEntry(section))
			{
				return 0;
			}
			AskForRestart(agent, section, hardwareId);
			return 1;
		}

		/// <summary>
		/// Stores every unconfigured interface the agent reports, except those whose hardware entry
		/// says AutoConfig=0 (they are added by hand).
		/// </summary>
		public static void AutoConfig(int agent)
		{
			for (int pass = GetUnconfiguredInterfaceCount(agent); pass > 0; pass--)
			{
				int index = GetUnconfiguredHardware(agent).FindIndex(delegate(Dictionary<string, string> h) { return Lookup(h, "AutoConfig", "1") != "0"; });
				if (index < 0)
				{
					break;
				}
				IocInterface iface = GetUnconfiguredInterface(agent, index);
				IoLog.Message(string.Format("Auto-configuring {0} ({1})", iface.VisaInterfaceId, iface.Description), "IocAgent.AutoConfig");
				s_configDataManager.SaveElement(iface);
			}
		}

		/// <summary>
		/// Forgets the validation warnings and the names reserved while validating, so the next read
		/// checks the interfaces again.
		/// </summary>
		public static void InitializeWarnings()
		{
			lock (s_lock)
			{
				s_warnings.Clear();
				IocUtility.UninitializeResourceInfo();
				IocUtility.InitializeResourceInfo();
			}
		}

		/// <summary>
		/// Reads every stored interface, device and alias into the model. Each interface is checked
		/// for missing and duplicate names, logical units and board numbers; problems become its warning.
		/// </summary>
		public static void ReadIoLibsConfiguration(IProgressUpdate progress, IocModel model)
		{
			ConfigData data = s_configDataManager.GetConfigData();
			InitializeWarnings();
			InterfaceDataRecord[] interfaces = data.Interfaces;
			using (IoRegistry root = new IoRegistry())
			{
				for (int i = 0; i < interfaces.Length; i++)
				{
					Validate(root, interfaces[i]);
					IocInterface iface = BuildInterface(interfaces[i], root);
					if (progress != null)
					{
						progress.LogProgress(iface.DisplayName, 0, i + 1, interfaces.Length);
					}
					model.AddElement(iface);
				}
			}
			foreach (InstrumentDataRecord record in data.Instruments)
			{
				model.AddElement(BuildDevice(record));
			}
			s_persistedAliases = data.Aliases;
			AddAliases(model, data.Aliases);
		}

		/// <summary>Reads one stored interface (matched by section or VISA name) and its devices and aliases.</summary>
		public static void ReadIoLibsConfiguration(IProgressUpdate progress, IocInterface ioci, IocModel model)
		{
			ConfigData data = s_configDataManager.GetConfigData();
			string section = ioci.IntfSection.Length > 0 ? ioci.IntfSection : data.GetSectionOfInterfaceVisaName(ioci.VisaInterfaceId);
			using (IoRegistry root = new IoRegistry())
			{
				foreach (InterfaceDataRecord record in data.Interfaces)
				{
					if (string.Equals(record.Section, section, StringComparison.OrdinalIgnoreCase))
					{
						IocInterface iface = BuildInterface(record, root);
						if (progress != null)
						{
							progress.LogProgress(iface.DisplayName);
						}
						model.AddElement(iface);
					}
				}
			}
			foreach (InstrumentDataRecord record in data.Instruments)
			{
				if (string.Equals(record.Section, section, StringComparison.OrdinalIgnoreCase))
				{
					model.AddElement(BuildDevice(record));
				}
			}
			AddAliases(model, data.Aliases);
		}

		/// <summary>Reads one stored device into the model.</summary>
		public static void ReadIoLibsDevice(IProgressUpdate progress, IocDevice device, IocModel model)
		{
			foreach (InstrumentDataRecord record in s_configDataManager.GetConfigData().Instruments)
			{
				if (string.Equals(record.Key, device.VisaAddress, StringComparison.OrdinalIgnoreCase))
				{
					IocDevice read = BuildDevice(record);
					if (progress != null && read != null)
					{
						progress.LogProgress(read.DisplayName);
					}
					model.AddElement(read);
				}
			}
		}

		/// <summary>Adds the stored aliases whose device is in the model.</summary>
		public static void ReadIoLibsAliases(IocModel model)
		{
			AddAliases(model, s_configDataManager.GetConfigData().Aliases);
		}

		#region Helpers

		private static void AddAliases(IocModel model, AliasDataRecord[] aliases)
		{
			foreach (AliasDataRecord record in aliases)
			{
				if (!model.ContainsEquivalent(record.Name) && model.ContainsKey(record.VisaId))
				{
					IocVisaAlias alias = new IocVisaAlias();
					alias.VisaAlias = record.Name;
					alias.VisaAddress = record.VisaId;
					alias.SiclAddress = record.SiclId;
					model.AddElement(alias);
				}
			}
		}

		private static string Lookup(Dictionary<string, string> values, string key, string defaultValue)
		{
			string value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}

		private static List<string> GetIntfSections(IoRegistry root)
		{
			List<string> sections = new List<string>();
			foreach (string name in root.GetSubKeyNames())
			{
				if (name.ToUpper().StartsWith("INTF"))
				{
					sections.Add(name);
				}
			}
			return sections;
		}

		private static InterfaceDataRecord ReadSection(IoRegistry root, string section)
		{
			InterfaceDataRecord record = new InterfaceDataRecord(section);
			using (IoRegistry key = root.OpenSubkey(section))
			{
				foreach (string name in key.GetValueNames())
				{
					record.AddProperty(name, key.GetValue(name, string.Empty));
				}
			}
			record.Key = record.GetProperty("VISAName", string.Empty);
			return record;
		}

		/// <summary>The agent's hardware interfaces that no stored section configures yet.</summary>
		private static List<Dictionary<string, string>> GetUnconfiguredHardware(int agent)
		{
			List<string> configured = new List<string>();
			using (IoRegistry root = new IoRegistry())
			{
				foreach (string section in GetIntfSections(root))
				{
					using (IoRegistry key = root.OpenSubkey(section))
					{
						configured.Add(key.GetValue("HardwareId", string.Empty));
					}
				}
			}
			List<Dictionary<string, string>> result = new List<Dictionary<string, string>>();
			foreach (Dictionary<string, string> hardware in (Dictionary<string, string>[])Agents[agent].Call("GetInterfaces"))
			{
				if (!configured.Contains(Lookup(hardware, "HardwareId", string.Empty)))
				{
					result.Add(hardware);
				}
			}
			return result;
		}

		/// <summary>The driver name for an interface section's "Interface" value, through the "Aliases" map.</summary>
		private static string ResolveDriver(IoRegistry root, string interfaceValue)
		{
			if (interfaceValue.Length == 0)
			{
				return string.Empty;
			}
			using (IoRegistry map = root.OpenSubkey("Aliases"))
			{
				string driver = map == null ? string.Empty : map.GetValue(interfaceValue, string.Empty);
				return (driver.Length > 0 ? driver : interfaceValue).ToLower();
			}
		}

		private static IocInterface NewInterface(VisaInterfaceType type, int boardNumber)
		{
			IocInterface iface;
			switch (type)
			{
				case VisaInterfaceType.GPIB: iface = new IocInterfaceGpib(); break;
				case VisaInterfaceType.TCPIP: iface = new IocInterfaceTcpip(); break;
				case VisaInterfaceType.USB: iface = new IocInterfaceUsb(); break;
				case VisaInterfaceType.ASRL: iface = new IocInterfaceAsrl(); break;
				case VisaInterfaceType.PXI: iface = new IocInterfacePxi(Math.Max(boardNumber, 0)); break;
				case VisaInterfaceType.VXI: iface = new IocInterfaceVxi(); break;
				case VisaInterfaceType.GPIBVXI: iface = new IocInterfaceVxiGpib(); break;
				default: iface = new IocInterface(); break;
			}
			iface.VisaInterfaceType = type;
			iface.MainBoardNumber = boardNumber;
			return iface;
		}

		/// <summary>Checks one section's names, logical unit and board number, and keeps any warning.</summary>
		private static void Validate(IoRegistry root, InterfaceDataRecord record)
		{
			ArrayList errors = new ArrayList();
			using (IoRegistry key = root.OpenSubkey(record.Section))
			{
				VisaInterfaceType type = VisaInfo.GetVisaInterfaceType(record.GetProperty("VISAIntfType", string.Empty));
				IocUtility.ValidateSiclInfo(key, errors);
				IocUtility.ValidateVisaInfo(key, type, false, errors);
			}
			if (errors.Count > 0)
			{
				s_warnings[record.Section] = string.Join("\n", (string[])errors.ToArray(typeof(string)));
				IoLog.Message(string.Format("{0}: {1}", record.Section, s_warnings[record.Section]), "IocAgent.Validate");
			}
		}

		private static IocInterface BuildInterface(InterfaceDataRecord record, IoRegistry root)
		{
			IocInterface iface = NewInterface(VisaInfo.GetVisaInterfaceType(record.GetProperty("VISAIntfType", string.Empty)),
				record.GetProperty("Agilent488BoardNumber", record.GetProperty("BoardNumber", -1)));
			iface.VisaInterfaceId = record.GetProperty("VISAName", string.Empty);
			iface.SiclInterfaceId = record.GetProperty("Name", record.GetProperty("LANName", string.Empty));
			if (record.GetProperty("LU", -1) >= 0)
			{
				iface.LogicalUnit = record.GetProperty("LU", string.Empty);
			}
			iface.IntfSection = record.Section;
			iface.DriverName = ResolveDriver(root, record.GetProperty("Interface", string.Empty));
			iface.Description = record.GetProperty("Description", string.Empty);
			string friendlyName = record.GetProperty("FriendlyName", string.Empty);
			if (friendlyName.Length > 0)
			{
				iface.ExplicitName = friendlyName;
			}
			iface.Disabled = record.GetProperty("Discoverable", "1") == "0";
			iface.DeviceDiscoveryEnabled = record.GetProperty("VISAAutoConfig", iface.DeviceDiscoveryEnabled ? 1 : 0) != 0;
			iface.RebootRequired = record.GetProperty("RebootRequired", 0) != 0;
			iface.RemotelyShared = record.GetProperty("EnableExport", 0) != 0;

			IocInterfaceVxiGpib vxiGpib = iface as IocInterfaceVxiGpib;
			if (vxiGpib != null)
			{
				vxiGpib.CmdModInterface = record.GetProperty("CmdModInterface", string.Empty);
				vxiGpib.CmdModPrimaryAddress = record.GetProperty("CmdModPrimaryAddress", string.Empty);
			}
			IocInterfaceTcpip tcpip = iface as IocInterfaceTcpip;
			if (tcpip != null)
			{
				tcpip.LogErrors = record.GetProperty("LogErrors", tcpip.LogErrors ? 1 : 0) != 0;
				tcpip.ClientDeltaSeconds = record.GetProperty("ClientDeltaSeconds", tcpip.ClientDeltaSeconds);
				tcpip.LanInfinitySeconds = record.GetProperty("LanInfinitySeconds", tcpip.LanInfinitySeconds);
				tcpip.Slot = record.GetProperty("Slot", tcpip.Slot);
				tcpip.BusAddress = record.GetProperty("BusAddress", tcpip.BusAddress);
				tcpip.Sigio = record.GetProperty("Sigio", tcpip.Sigio);
				tcpip.ConnectTimeoutMs = record.GetProperty("ConnectTimeoutMs", tcpip.ConnectTimeoutMs);
				tcpip.TcpPortmapRequest = record.GetProperty("TcpPortmapRequest", tcpip.TcpPortmapRequest ? 1 : 0) != 0;
				tcpip.LanProtocol = (IocInterfaceTcpip.Protocol)record.GetProperty("LanProtocol", (int)tcpip.LanProtocol);
			}
			IocInterfaceUsb usb = iface as IocInterfaceUsb;
			if (usb != null)
			{
				string popup = record.GetProperty("PopupOnPlugEvent", string.Empty);
				if (popup.Length > 0)
				{
					usb.PopupOnPlugEvent = IocInterfaceUsb.StringToUsbPopupOnPlugEventType(popup);
				}
			}

			SetAndReturnAgentIndex(iface);
			string warning;
			iface.Valid = !s_warnings.TryGetValue(record.Section, out warning);
			if (!iface.Valid)
			{
				iface.Warning = true;
				iface.WarningReason = warning;
			}
			return iface;
		}

		/// <summary>
		/// Writes the interface's settings to its section. A section without hardware (a new one, or one
		/// whose delete is undone) is linked to the agent's unconfigured interface with the same description.
		/// </summary>
		private static void WriteInterface(int agent, string section, IocInterface ioci)
		{
			using (IoRegistry root = new IoRegistry())
			using (IoRegistry key = root.CreateSubKey(section))
			{
				string before = ValuesText(key);
				string visaName = ioci.VisaInterfaceId;
				string storedVisaName = key.GetValue("VISAName", string.Empty);
				if (storedVisaName.Length > 0 && !string.Equals(storedVisaName, visaName, StringComparison.OrdinalIgnoreCase))
				{
					// The devices are stored under the old interface name; they are saved again under the new one.
					key.DeleteSubKeyTree("VISADev");
				}
				key.SetValue("Interface", GetDriverName(agent));
				key.SetValue("VISAIntfType", VisaInfo.GetVisaInterfaceTypeString(ioci.VisaInterfaceType));
				if (visaName.Length > 0)
				{
					key.SetValue("VISAName", visaName);
				}
				if (ioci.SiclInterfaceId.Length > 0)
				{
					key.SetValue("Name", ioci.SiclInterfaceId);
				}
				key.SetValue("LU", IocUtility.Parse(ioci.LogicalUnit));
				key.SetValue("Description", ioci.Description == null ? string.Empty : ioci.Description);
				key.SetValue("EnableExport", (byte)(ioci.RemotelyShared ? 1 : 0));
				if (ioci.MainBoardNumber >= 0)
				{
					key.SetValue(ioci.VisaInterfaceType == VisaInterfaceType.GPIB ? "Agilent488BoardNumber" : "BoardNumber", ioci.MainBoardNumber);
				}
				if (key.GetValue("HardwareId", string.Empty).Length == 0)
				{
					Dictionary<string, string> hardware = GetUnconfiguredHardware(agent).Find(delegate(Dictionary<string, string> h) { return Lookup(h, "Description", string.Empty) == ioci.Description; });
					if (hardware != null)
					{
						key.SetValue("HardwareId", Lookup(hardware, "HardwareId", string.Empty));
					}
				}

				IocInterfaceVxiGpib vxiGpib = ioci as IocInterfaceVxiGpib;
				if (vxiGpib != null)
				{
					key.SetValue("CmdModInterface", vxiGpib.CmdModInterface);
					key.SetValue("CmdModPrimaryAddress", vxiGpib.CmdModPrimaryAddress);
				}
				IocInterfaceTcpip tcpip = ioci as IocInterfaceTcpip;
				if (tcpip != null)
				{
					key.SetValue("LogErrors", tcpip.LogErrors ? 1 : 0);
					key.SetValue("ClientDeltaSeconds", tcpip.ClientDeltaSeconds);
					key.SetValue("LanInfinitySeconds", tcpip.LanInfinitySeconds);
					key.SetValue("Slot", tcpip.Slot);
					key.SetValue("BusAddress", tcpip.BusAddress);
					key.SetValue("Sigio", tcpip.Sigio);
					key.SetValue("ConnectTimeoutMs", tcpip.ConnectTimeoutMs);
					key.SetValue("TcpPortmapRequest", tcpip.TcpPortmapRequest ? 1 : 0);
					key.SetValue("LanProtocol", (int)tcpip.LanProtocol);
				}
				IocInterfaceUsb usb = ioci as IocInterfaceUsb;
				if (usb != null)
				{
					key.SetValue("PopupOnPlugEvent", IocInterfaceUsb.UsbPopupOnPlugEventTypeToString(usb.PopupOnPlugEvent));
				}
				if (ValuesText(key) != before)
				{
					AskForRestart(agent, section, key.GetValue("HardwareId", string.Empty));
				}
			}
		}

		/// <summary>A key's values as one text, to tell whether a write changed any.</summary>
		private static string ValuesText(IoRegistry key)
		{
			string text = string.Empty;
			foreach (string name in key.GetValueNames())
			{
				text += name + "=" + key.GetValue(name, string.Empty) + "\n";
			}
			return text;
		}

		/// <summary>
		/// Tells the agent that the settings of a section's card were changed or removed. When it answers
		/// that the card takes them only at a restart, the section and the configuration ask for one.
		/// </summary>
		private static void AskForRestart(int agent, string section, string hardwareId)
		{
			if ((bool)Agents[agent].Call("InterfaceChanged", hardwareId))
			{
				using (IoRegistry root = new IoRegistry())
				using (IoRegistry key = root.CreateSubKey(section))
				{
					key.SetValue("RebootRequired", 1);
				}
				IoRegistry.RebootRequired = true;
			}
		}

		private static IocDevice BuildDevice(InstrumentDataRecord record)
		{
			IocDevice device = IocUtility.CreateIocDevice(record.Key);
			if (device == null)
			{
				IoLog.Message(string.Format("'{0}' is not a supported device address", record.Key), "IocAgent.BuildDevice");
				return null;
			}
			if (device.IntfSection.Length == 0)
			{
				device.IntfSection = record.Section;
			}
			string siclAddress = record.GetProperty("SiclAddress", string.Empty);
			if (siclAddress.Length > 0)
			{
				device.SiclAddress = siclAddress;
			}
			string friendlyName = record.GetProperty("FriendlyName", string.Empty);
			if (friendlyName.Length > 0)
			{
				device.ExplicitName = friendlyName;
			}
			device.Disabled = record.GetProperty("Discoverable", "1") == "0";
			if (record.GetProperty("StaticallyDefined", string.Empty).Length > 0)
			{
				device.DeviceDefined = record.GetProperty("StaticallyDefined", 0) != 0;
			}

			IocInstrument instrument = device as IocInstrument;
			if (instrument != null)
			{
				if (record.GetProperty("AutoIdentify", string.Empty).Length > 0)
				{
					instrument.AutoIdentifyEnabled = record.GetProperty("AutoIdentify", 0) != 0;
				}
				instrument.IdnString = record.GetProperty("IdnString", instrument.IdnString);
				instrument.IdnAlternate = record.GetProperty("IdnAlternate", instrument.IdnAlternate);
			}
			IocInstrumentTcpip tcpip = device as IocInstrumentTcpip;
			if (tcpip != null)
			{
				string mac = record.GetProperty("MacAddress", string.Empty);
				if (mac.Length > 0)
				{
					tcpip.MacAddressString = mac;
				}
				string method = record.GetProperty("IdnIdentificationType", string.Empty);
				if (method.Length > 0)
				{
					tcpip.IdnIdentificationMethod = method;
				}
			}
			return device;
		}

		#endregion
	}
}
