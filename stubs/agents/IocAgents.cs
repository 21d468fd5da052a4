// Stand-in for the IO libraries' interface configuration agents (intfcfg\*IocAgent*.dll plug-ins), one per
// interface kind. Each agent names its kind (VISA interface type, driver name, SICL name prefix, first logical
// unit, auto-configuration priority, texts for the Add Interface dialog) and reports the interfaces of its kind
// that the hardware file lists. The hardware file is $IOCONFIG_HARDWARE (default ~/.ioconfig/hardware.txt):
// one interface per line, "<KIND><TAB>key=value<TAB>key=value...", '#' starts a comment. Keys: HardwareId
// (unique), Description, Details, Number (preferred interface number), BoardNumber, AutoConfig (0 = added by hand only),
// VisaInterfaceType (when the interface is of another VISA type than the agent's, e.g. GPIB-VXI for the VXI agent),
// RebootRequired (1 = the card takes changed or removed settings only at a restart of the computer).
// This one source is built once per agent name (AssemblyName <Name>IocAgent); IocAgent loads the type that
// carries the file's name and calls these members by reflection.
using System;
using System.Collections.Generic;
using System.IO;

public class GpibIocAgent : IocAgentStub.HardwareAgent
{
	public GpibIocAgent() : base("GPIB", "gpib", "gpib", 7, 20, "GPIB", "GPIB interface cards and USB/GPIB converters") { }
}

public class TcpipIocAgent : IocAgentStub.HardwareAgent
{
	public TcpipIocAgent() : base("TCPIP", "lan", "lan", 30, 50, "LAN (TCPIP)", "LAN client interfaces for instruments on the network") { }
}

public class UsbIocAgent : IocAgentStub.HardwareAgent
{
	public UsbIocAgent() : base("USB", "usb", "usb", 90, 30, "USB", "USB instrument interfaces") { }
}

public class AsrlIocAgent : IocAgentStub.HardwareAgent
{
	public AsrlIocAgent() : base("ASRL", "serial", "COM", 1, 40, "Serial (ASRL)", "RS-232 serial ports") { }
}

public class PxiIocAgent : IocAgentStub.HardwareAgent
{
	public PxiIocAgent() : base("PXI", "pxi", "pxi", 16, 10, "PXI", "PXI and AXIe chassis interfaces") { }
}

public class VxiIocAgent : IocAgentStub.HardwareAgent
{
	public VxiIocAgent() : base("VXI", "vxi", "vxi", 16, 15, "VXI", "VXI mainframe interfaces") { }
}

public class LanServerIocAgent : IocAgentStub.HardwareAgent
{
	public LanServerIocAgent() : base("LANSERVER", "lanserver", "lansrv", 0, 90, "Remote IO server", "Shares this computer's interfaces with remote clients") { }
}

namespace IocAgentStub
{
	/// <summary>
	/// An agent for one interface kind; its interfaces are the hardware file's lines of that kind.
	/// </summary>
	public abstract class HardwareAgent
	{
		private readonly string m_kind;

		protected HardwareAgent(string kind, string driverName, string siclPrefix, int firstLu, int priority, string selectionEntry, string description)
		{
			m_kind = kind;
			DriverName = driverName;
			SiclNamePrefix = siclPrefix;
			FirstLogicalUnit = firstLu;
			AutoConfigPriority = priority;
			SelectionEntry = selectionEntry;
			DescriptionText = description;
		}

		/// <summary>The VISA interface type of the interfaces this agent configures (also the VISA name prefix).</summary>
		public string VisaInterfaceType { get { return m_kind; } }
		/// <summary>The driver name stored as the interface section's "Interface" value.</summary>
		public string DriverName { get; private set; }
		public string SiclNamePrefix { get; private set; }
		public int FirstLogicalUnit { get; private set; }
		/// <summary>Lower values are auto-configured first.</summary>
		public int AutoConfigPriority { get; private set; }
		public string SelectionEntry { get; private set; }
		public string DescriptionText { get; private set; }

		public static string HardwareFile
		{
			get
			{
				string file = Environment.GetEnvironmentVariable("IOCONFIG_HARDWARE");
				if (string.IsNullOrEmpty(file))
				{
					file = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".ioconfig"), "hardware.txt");
				}
				return file;
			}
		}

		/// <summary>The interfaces of this kind present in the computer, as key/value sets.</summary>
		public Dictionary<string, string>[] GetInterfaces()
		{
			List<Dictionary<string, string>> found = new List<Dictionary<string, string>>();
			if (!File.Exists(HardwareFile))
			{
				return found.ToArray();
			}
			foreach (string raw in File.ReadAllLines(HardwareFile))
			{
				string[] fields = raw.Split('\t');
				if (raw.TrimStart().StartsWith("#") || !string.Equals(fields[0].Trim(), m_kind, StringComparison.OrdinalIgnoreCase))
				{
					continue;
				}
				Dictionary<string, string> entry = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				for (int i = 1; i < fields.Length; i++)
				{
					int eq = fields[i].IndexOf('=');
					if (eq > 0)
					{
						entry[fields[i].Substring(0, eq).Trim()] = fields[i].Substring(eq + 1).Trim();
					}
				}
				if (entry.ContainsKey("HardwareId"))
				{
					found.Add(entry);
				}
			}
			return found.ToArray();
		}

		/// <summary>
		/// Told that the stored settings of the interface hardwareId were changed or removed; true when
		/// its card takes them only at a restart of the computer.
		/// </summary>
		public bool InterfaceChanged(string hardwareId)
		{
			foreach (Dictionary<string, string> entry in GetInterfaces())
			{
				string reboot;
				if (entry["HardwareId"] == hardwareId && entry.TryGetValue("RebootRequired", out reboot))
				{
					return reboot == "1";
				}
			}
			return false;
		}
	}
}
