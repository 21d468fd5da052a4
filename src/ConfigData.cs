using System;
using System.Collections.Generic;

namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// Reads and writes the persisted IO configuration (interfaces, devices and aliases).
	/// </summary>
	public interface IConfigDataManager
	{
		/// <summary>Reads the whole stored configuration.</summary>
		ConfigData GetConfigData();

		/// <summary>Adds or updates the element in the store.</summary>
		void SaveElement(IocElement element);

		/// <summary>Removes the element from the store.</summary>
		void DeleteElement(IocElement element);

		/// <summary>Writes (or, given empty addresses, removes) an alias.</summary>
		void AddAlias(IocVisaAlias alias);
	}

	/// <summary>
	/// A snapshot of the stored configuration: interface sections, instruments, aliases and the
	/// map from interface names to configuration agents.
	/// </summary>
	public class ConfigData
	{
		private List<string> m_sections = new List<string>();
		private Dictionary<string, InterfaceDataRecord> m_interfaces = new Dictionary<string, InterfaceDataRecord>(StringComparer.OrdinalIgnoreCase);
		private List<InstrumentDataRecord> m_instruments = new List<InstrumentDataRecord>();
		private List<AliasDataRecord> m_aliases = new List<AliasDataRecord>();
		private Dictionary<string, string> m_agentMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public void AddInterface(string section, InterfaceDataRecord record)
		{
			if (!m_interfaces.ContainsKey(section))
			{
				m_sections.Add(section);
			}
			m_interfaces[section] = record;
		}

		public void AddInstrument(string key, InstrumentDataRecord record)
		{
			record.Key = key;
			m_instruments.Add(record);
		}

		public void AddAlias(string name, AliasDataRecord record)
		{
			m_aliases.RemoveAll(delegate(AliasDataRecord a) { return string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase); });
			m_aliases.Add(record);
		}

		public void AddConfigAgentMapping(string valueName, string agentName)
		{
			m_agentMap[valueName] = agentName;
		}

		/// <summary>The interface records in the order their sections were read.</summary>
		public InterfaceDataRecord[] Interfaces
		{
			get
			{
				List<InterfaceDataRecord> list = new List<InterfaceDataRecord>();
				foreach (string s in m_sections)
				{
					list.Add(m_interfaces[s]);
				}
				return list.ToArray();
			}
		}

		public InstrumentDataRecord[] Instruments
		{
			get { return m_instruments.ToArray(); }
		}

		public AliasDataRecord[] Aliases
		{
			get { return m_aliases.ToArray(); }
		}

		/// <summary>The agent (driver) name mapped to an interface name; the name itself when unmapped.</summary>
		public string GetConfigAgentName(string name)
		{
			string agent;
			return m_agentMap.TryGetValue(name, out agent) ? agent : name;
		}

		/// <summary>The section (INTFn) whose VISAName is the given name; empty when there is none.</summary>
		public string GetSectionOfInterfaceVisaName(string visaName)
		{
			foreach (string s in m_sections)
			{
				if (string.Equals(m_interfaces[s].GetProperty("VISAName", string.Empty), visaName, StringComparison.OrdinalIgnoreCase))
				{
					return s;
				}
			}
			return string.Empty;
		}
	}

	/// <summary>
	/// Name/value properties read from one store key, and the key they describe.
	/// </summary>
	public class ConfigDataRecord
	{
		private Dictionary<string, string> m_properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		private string m_key = string.Empty;

		public string Key
		{
			get { return m_key; }
			set { m_key = value == null ? string.Empty : value; }
		}

		public void AddProperty(string name, string value)
		{
			m_properties[name] = value;
		}

		public string GetProperty(string name, string defaultValue)
		{
			string value;
			return m_properties.TryGetValue(name, out value) ? value : defaultValue;
		}

		/// <summary>A property as a number (decimal or 0x hex); the default when missing or unreadable.</summary>
		public int GetProperty(string name, int defaultValue)
		{
			string value = GetProperty(name, string.Empty);
			return value.Length == 0 ? defaultValue : IocUtility.Parse(value, defaultValue);
		}
	}

	/// <summary>
	/// The stored values of one interface section (INTFn); Key is its VISA name.
	/// </summary>
	public class InterfaceDataRecord : ConfigDataRecord
	{
		private string m_section;

		public InterfaceDataRecord(string section)
		{
			m_section = section;
		}

		public string Section
		{
			get { return m_section; }
		}
	}

	/// <summary>
	/// The stored values of one VISA device; Key is its VISA address.
	/// </summary>
	public class InstrumentDataRecord : ConfigDataRecord
	{
		private string m_section;

		public InstrumentDataRecord(string sectionName)
		{
			m_section = sectionName;
		}

		/// <summary>The interface section (INTFn) that holds the device.</summary>
		public string Section
		{
			get { return m_section; }
		}
	}

	/// <summary>
	/// A stored alias: its name, the VISA address it stands for and the matching SICL address.
	/// </summary>
	public class AliasDataRecord
	{
		private string m_name;
		private string m_visaId;
		private string m_siclId = string.Empty;

		public AliasDataRecord(string name, string visaAddress)
		{
			m_name = name;
			m_visaId = visaAddress;
		}

		public string Name
		{
			get { return m_name; }
		}

		public string VisaId
		{
			get { return m_visaId; }
		}

		public string SiclId
		{
			get { return m_siclId; }
			set { m_siclId = value == null ? string.Empty : value; }
		}
	}
}
