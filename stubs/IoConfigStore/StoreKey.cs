// Stand-in for the Windows registry key tree that the IO libraries share (the IO configuration root key).
// A case-preserving, case-insensitive key/value store kept as files: one directory per key, the key's values
// in a ".values" file inside it, one "name=kind:data" line per value (kind sz, dword or hex). The native
// stand-in stubs/native/cfutil32.c reads and writes the same files. Every call goes to disk, so changes made
// by either side are seen at once.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace IoConfigStore
{
	/// <summary>
	/// One key of the configuration store.
	/// </summary>
	public sealed class StoreKey
	{
		/// <summary>Environment variable naming the store's root directory.</summary>
		public const string RootVariable = "IOCONFIG_STORE";
		/// <summary>Environment variable naming a seed file imported when the root does not exist yet.</summary>
		public const string SeedVariable = "IOCONFIG_SEED";
		private const string ValuesFile = ".values";

		private readonly string m_dir;

		private StoreKey(string dir)
		{
			m_dir = dir;
		}

		/// <summary>The root directory: $IOCONFIG_STORE, else ~/.ioconfig/store.</summary>
		public static string RootDirectory
		{
			get
			{
				string root = Environment.GetEnvironmentVariable(RootVariable);
				if (string.IsNullOrEmpty(root))
				{
					root = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".ioconfig"), "store");
				}
				return root;
			}
		}

		/// <summary>Opens the root key, creating it (from the seed file, if one is named) when missing.</summary>
		public static StoreKey OpenRoot()
		{
			string root = RootDirectory;
			if (!Directory.Exists(root))
			{
				Directory.CreateDirectory(root);
				string seed = Environment.GetEnvironmentVariable(SeedVariable);
				if (!string.IsNullOrEmpty(seed) && File.Exists(seed))
				{
					new StoreKey(root).Import(seed);
				}
			}
			return new StoreKey(root);
		}

		/// <summary>The key's own name (last path part); empty for the root.</summary>
		public string Name
		{
			get { return m_dir == RootDirectory ? string.Empty : Decode(Path.GetFileName(m_dir)); }
		}

		/// <summary>True while the key's directory exists.</summary>
		public bool Exists
		{
			get { return Directory.Exists(m_dir); }
		}

		/// <summary>Opens a subkey ("A\\B"); null when missing and create is false.</summary>
		public StoreKey OpenSubKey(string path, bool create)
		{
			string dir = m_dir;
			foreach (string part in path.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string found = FindEntry(dir, part);
				if (found == null)
				{
					if (!create)
					{
						return null;
					}
					found = Path.Combine(dir, Encode(part));
					Directory.CreateDirectory(found);
				}
				dir = found;
			}
			return new StoreKey(dir);
		}

		/// <summary>The names of the direct subkeys, with their stored case.</summary>
		public string[] GetSubKeyNames()
		{
			List<string> names = new List<string>();
			if (Directory.Exists(m_dir))
			{
				foreach (string d in Directory.GetDirectories(m_dir))
				{
					names.Add(Decode(Path.GetFileName(d)));
				}
			}
			names.Sort(StringComparer.OrdinalIgnoreCase);
			return names.ToArray();
		}

		/// <summary>Deletes a subkey and everything below it; an empty path clears this key.</summary>
		public bool DeleteSubKeyTree(string path)
		{
			if (path.Trim('\\').Length == 0)
			{
				foreach (string d in Directory.GetDirectories(m_dir))
				{
					Directory.Delete(d, true);
				}
				File.Delete(Path.Combine(m_dir, ValuesFile));
				return true;
			}
			StoreKey key = OpenSubKey(path, false);
			if (key == null)
			{
				return false;
			}
			Directory.Delete(key.m_dir, true);
			return true;
		}

		/// <summary>The value names, in stored order.</summary>
		public string[] GetValueNames()
		{
			List<string> names = new List<string>();
			foreach (string[] v in ReadValues())
			{
				names.Add(v[0]);
			}
			return names.ToArray();
		}

		/// <summary>A value as string (sz), int (dword) or byte[] (hex); null when missing.</summary>
		public object GetValue(string name)
		{
			foreach (string[] v in ReadValues())
			{
				if (string.Equals(v[0], name, StringComparison.OrdinalIgnoreCase))
				{
					return ToObject(v[1], v[2]);
				}
			}
			return null;
		}

		/// <summary>Writes a value: a string as sz, an int as dword, a byte or byte[] as hex.</summary>
		public void SetValue(string name, object value)
		{
			string kind, data;
			if (value is int)
			{
				kind = "dword";
				data = ((int)value).ToString(CultureInfo.InvariantCulture);
			}
			else if (value is byte || value is byte[])
			{
				byte[] bytes = value is byte ? new byte[] { (byte)value } : (byte[])value;
				kind = "hex";
				data = BitConverter.ToString(bytes).Replace("-", string.Empty);
			}
			else
			{
				kind = "sz";
				data = value == null ? string.Empty : value.ToString();
			}
			List<string[]> values = ReadValues();
			string[] entry = values.Find(delegate(string[] v) { return string.Equals(v[0], name, StringComparison.OrdinalIgnoreCase); });
			if (entry == null)
			{
				values.Add(new string[] { name, kind, data });
			}
			else
			{
				entry[1] = kind;
				entry[2] = data;
			}
			WriteValues(values);
		}

		/// <summary>Deletes a value; false when there was none.</summary>
		public bool DeleteValue(string name)
		{
			List<string[]> values = ReadValues();
			int removed = values.RemoveAll(delegate(string[] v) { return string.Equals(v[0], name, StringComparison.OrdinalIgnoreCase); });
			if (removed > 0)
			{
				WriteValues(values);
			}
			return removed > 0;
		}

		/// <summary>
		/// Imports a text file of "[key\path]" headers followed by "name=kind:data" lines below this key.
		/// Lines starting with ';' or '#' are comments.
		/// </summary>
		public void Import(string file)
		{
			StoreKey current = this;
			foreach (string raw in File.ReadAllLines(file))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line[0] == ';' || line[0] == '#')
				{
					continue;
				}
				if (line[0] == '[' && line[line.Length - 1] == ']')
				{
					current = OpenSubKey(line.Substring(1, line.Length - 2), true);
					continue;
				}
				string[] v = ParseLine(line);
				if (v != null)
				{
					current.SetValue(v[0], ToObject(v[1], v[2]));
				}
			}
		}

		private static object ToObject(string kind, string data)
		{
			if (kind == "dword")
			{
				int i;
				return int.TryParse(data, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : 0;
			}
			if (kind == "hex")
			{
				byte[] bytes = new byte[data.Length / 2];
				for (int i = 0; i < bytes.Length; i++)
				{
					bytes[i] = byte.Parse(data.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
				}
				return bytes;
			}
			return data;
		}

		private List<string[]> ReadValues()
		{
			List<string[]> values = new List<string[]>();
			string file = Path.Combine(m_dir, ValuesFile);
			if (File.Exists(file))
			{
				foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
				{
					string[] v = ParseLine(line);
					if (v != null)
					{
						values.Add(v);
					}
				}
			}
			return values;
		}

		private void WriteValues(List<string[]> values)
		{
			if (!Directory.Exists(m_dir))
			{
				throw new IOException("The key was deleted: " + m_dir);
			}
			StringBuilder text = new StringBuilder();
			foreach (string[] v in values)
			{
				text.Append(Escape(v[0], true)).Append('=').Append(v[1]).Append(':').Append(Escape(v[2], false)).Append('\n');
			}
			string file = Path.Combine(m_dir, ValuesFile);
			string tmp = file + ".tmp";
			File.WriteAllText(tmp, text.ToString(), new UTF8Encoding(false));
			if (File.Exists(file))
			{
				File.Delete(file);
			}
			File.Move(tmp, file);
		}

		// "name=kind:data" -> { name, kind, data }; the name's own '=' are escaped, so the first '=' splits.
		private static string[] ParseLine(string line)
		{
			int eq = line.IndexOf('=');
			int colon = eq < 0 ? -1 : line.IndexOf(':', eq);
			if (colon < 0)
			{
				return null;
			}
			return new string[] { Unescape(line.Substring(0, eq)), line.Substring(eq + 1, colon - eq - 1), Unescape(line.Substring(colon + 1)) };
		}

		private static string Escape(string s, bool isName)
		{
			StringBuilder b = new StringBuilder();
			foreach (char c in s)
			{
				if (c == '\\') b.Append("\\\\");
				else if (c == '\n') b.Append("\\n");
				else if (c == '\r') b.Append("\\r");
				else if (c == '=' && isName) b.Append("\\e");
				else b.Append(c);
			}
			return b.ToString();
		}

		private static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					b.Append(n == 'n' ? '\n' : n == 'r' ? '\r' : n == 'e' ? '=' : n);
				}
				else
				{
					b.Append(c);
				}
			}
			return b.ToString();
		}

		// Directory names: '%' and '/' are written as %25 and %2F, a leading '.' as %2E.
		private static string Encode(string name)
		{
			string s = name.Replace("%", "%25").Replace("/", "%2F");
			return s.StartsWith(".") ? "%2E" + s.Substring(1) : s;
		}

		private static string Decode(string name)
		{
			return name.Replace("%2F", "/").Replace("%2E", ".").Replace("%25", "%");
		}

		private static string FindEntry(string dir, string name)
		{
			if (!Directory.Exists(dir))
			{
				return null;
			}
			foreach (string d in Directory.GetDirectories(dir))
			{
				if (string.Equals(Decode(Path.GetFileName(d)), name, StringComparison.OrdinalIgnoreCase))
				{
					return d;
				}
			}
			return null;
		}
	}
}
