using System;
using System.Collections.Generic;
using System.IO;
using IoConfigStore;

namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// A key of the IO configuration store (the key tree that the IO libraries share). A new
	/// IoRegistry opens the root; subkeys are opened below it. Key and value names keep their case
	/// and are looked up without regard to case.
	/// </summary>
	public class IoRegistry : IDisposable
	{
		private StoreKey m_key;

		/// <summary>
		/// Opens the root of the IO configuration.
		/// </summary>
		public IoRegistry()
		{
			m_key = StoreKey.OpenRoot();
		}

		private IoRegistry(StoreKey key)
		{
			m_key = key;
		}

		/// <summary>True while the key exists in the store.</summary>
		public bool IsValid
		{
			get { return m_key != null && m_key.Exists; }
		}

		/// <summary>The key's own name; empty for the root.</summary>
		public string SubKeyName
		{
			get { return m_key.Name; }
		}

		public string[] GetSubKeyNames()
		{
			return m_key.GetSubKeyNames();
		}

		/// <summary>Opens an existing subkey ("A\\B" paths allowed); null when it is missing.</summary>
		public IoRegistry OpenSubkey(string name)
		{
			StoreKey key = m_key.OpenSubKey(name, false);
			return key == null ? null : new IoRegistry(key);
		}

		/// <summary>Opens a subkey, creating it and any missing keys on its path.</summary>
		public IoRegistry CreateSubKey(string name)
		{
			return new IoRegistry(m_key.OpenSubKey(name, true));
		}

		public bool SubKeyExists(string name)
		{
			return m_key.OpenSubKey(name, false) != null;
		}

		/// <summary>Deletes a subkey tree; an empty name deletes everything below this key.</summary>
		public void DeleteSubKeyTree(string name)
		{
			m_key.DeleteSubKeyTree(name);
		}

		public string[] GetValueNames()
		{
			return m_key.GetValueNames();
		}

		/// <summary>The stored value: a string, an int (DWORD) or a byte[] (binary); null when missing.</summary>
		public object GetValueObject(string name)
		{
			return m_key.GetValue(name);
		}

		/// <summary>A value as text; DWORD and binary values are given as their number.</summary>
		public string GetValue(string name, string defaultValue)
		{
			object value = m_key.GetValue(name);
			if (value == null)
			{
				return defaultValue;
			}
			if (value is byte[])
			{
				return ToInt((byte[])value).ToString();
			}
			return value.ToString();
		}

		/// <summary>A value as a number; text is parsed (decimal or 0x hex), binary read little-endian.</summary>
		public int GetValue(string name, int defaultValue)
		{
			object value = m_key.GetValue(name);
			if (value is int)
			{
				return (int)value;
			}
			if (value is byte[])
			{
				return ToInt((byte[])value);
			}
			if (value is string)
			{
				return IocUtility.Parse(((string)value).Trim(), defaultValue);
			}
			return defaultValue;
		}

		public void SetValue(string name, string value)
		{
			m_key.SetValue(name, value == null ? string.Empty : value);
		}

		public void SetValue(string name, int value)
		{
			m_key.SetValue(name, value);
		}

		/// <summary>Stores a one-byte binary value.</summary>
		public void SetValue(string name, byte value)
		{
			m_key.SetValue(name, value);
		}

		/// <summary>Deletes a value; a missing value is ignored.</summary>
		public void DeleteValue(string name)
		{
			m_key.DeleteValue(name);
		}

		public void Dispose()
		{
			// Every change is already on disk; only the handle is dropped.
			m_key = null;
		}

		private static int ToInt(byte[] bytes)
		{
			int result = 0;
			for (int i = Math.Min(bytes.Length, 4) - 1; i >= 0; i--)
			{
				result = (result << 8) | bytes[i];
			}
			return result;
		}

		#region Flags kept in the IO configuration

		private static int ReadRoot(string key, string name, int defaultValue)
		{
			using (IoRegistry root = new IoRegistry())
			using (IoRegistry sub = key.Length == 0 ? root : root.OpenSubkey(key))
			{
				return sub == null ? defaultValue : sub.GetValue(name, defaultValue);
			}
		}

		private static void WriteRoot(string name, int value)
		{
			using (IoRegistry root = new IoRegistry())
			{
				root.SetValue(name, value);
			}
		}

		/// <summary>Some configuration change needs a reboot before it takes effect.</summary>
		public static bool RebootRequired
		{
			get { return ReadRoot(string.Empty, "RebootRequired", 0) != 0; }
			set { WriteRoot("RebootRequired", value ? 1 : 0); }
		}

		/// <summary>The computer was rebooted since RebootRequired was set.</summary>
		public static bool RebootOccurred
		{
			get { return ReadRoot(string.Empty, "RebootOccurred", 0) != 0; }
			set { WriteRoot("RebootOccurred", value ? 1 : 0); }
		}

		/// <summary>VISAInfo\VisaPresent: 0 none, 1 installed as primary, 2 as secondary VISA.</summary>
		public static int VisaPresentDword
		{
			get { return ReadRoot("VISAInfo", "VisaPresent", 0); }
		}

		/// <summary>The saved gpib-32.dll state; 99 when none was saved yet.</summary>
		public static int Gpib32Status
		{
			get { return ReadRoot(string.Empty, "Gpib32Status", 99); }
			set { WriteRoot("Gpib32Status", value); }
		}

		/// <summary>The saved state of the 32-bit system directory's gpib-32.dll; 99 when none was saved yet.</summary>
		public static int Gpib32StatusSysWow64
		{
			get { return ReadRoot(string.Empty, "Gpib32StatusSysWow64", 99); }
			set { WriteRoot("Gpib32StatusSysWow64", value); }
		}

		public static bool Agilent488Enabled
		{
			get { return ReadRoot(string.Empty, "Agilent488Enabled", 0) != 0; }
			set { WriteRoot("Agilent488Enabled", value ? 1 : 0); }
		}

		/// <summary>The USB/GPIB converter's popup-on-plug setting; -1 when none is stored.</summary>
		public static int Agilent82357PopupControlValue
		{
			get { return ReadRoot(string.Empty, "82357PopupControl", -1); }
			set { WriteRoot("82357PopupControl", value); }
		}

		/// <summary>VISAInfo\LegacyPxiVisaAddressFormat: PXI modules are named PXI&lt;bus&gt;::&lt;dev&gt;[::&lt;func&gt;].</summary>
		public static bool IsLegacyPxiVisaAddressFormat
		{
			get { return ReadRoot("VISAInfo", "LegacyPxiVisaAddressFormat", 0) != 0; }
		}

		/// <summary>
		/// The computer's DNS domain search list (the "search" and "domain" lines of /etc/resolv.conf).
		/// </summary>
		public static string[] LocalDomainSearchList
		{
			get
			{
				List<string> domains = new List<string>();
				try
				{
					foreach (string line in File.ReadAllLines("/etc/resolv.conf"))
					{
						string[] parts = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
						if (parts.Length > 1 && (parts[0] == "search" || parts[0] == "domain"))
						{
							for (int i = 1; i < parts.Length; i++)
							{
								if (!domains.Contains(parts[i]))
								{
									domains.Add(parts[i]);
								}
							}
						}
					}
				}
				catch (Exception e)
				{
					IoLog.Message(e.Message, "IoRegistry.LocalDomainSearchList");
				}
				return domains.ToArray();
			}
		}

		#endregion
	}
}
