using System;
using System.Collections.Generic;
using System.Globalization;

namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// Parses a VISA resource string such as "GPIB0::5::INSTR", "TCPIP0::host::5025::SOCKET" or
	/// "GPIB-VXI1::24::INSTR" into interface type, board number, parameters and resource class.
	/// </summary>
	/// <remarks>
	/// A string with no resource class is an INSTR, except a bare interface id ("GPIB0") which is
	/// the INTFC of that interface (a serial port "ASRL1" stays an INSTR). A missing board number
	/// is 0, and a TCPIP INSTR with only a host gets the device name "inst0". "::" inside square
	/// brackets (an IPv6 host) does not split the string.
	/// </remarks>
	public class VisaInfo
	{
		private readonly string m_interfaceTypeString = string.Empty;
		private readonly VisaInterfaceType m_interfaceType = VisaInterfaceType.unknown;
		private readonly int m_boardNumber;
		private readonly string[] m_params = new string[0];
		private readonly VisaResourceClass m_resourceClass = VisaResourceClass.INSTR;
		private readonly bool m_parseError = true;

		/// <summary>
		/// Parses the address. A string that is not a VISA address sets ParseError.
		/// </summary>
		/// <param name="address">The VISA resource string.</param>
		public VisaInfo(string address)
		{
			List<string> parts = Split(address == null ? string.Empty : address.Trim());
			if (parts.Count == 0 || parts.Exists(p => p.Length == 0))
			{
				return;
			}

			// The interface id: letters (and '-') then an optional board number.
			string id = parts[0].ToUpperInvariant();
			int digit = id.IndexOfAny("0123456789".ToCharArray());
			m_interfaceTypeString = digit < 0 ? id : id.Substring(0, digit);
			if (digit >= 0 && !int.TryParse(id.Substring(digit), NumberStyles.None, CultureInfo.InvariantCulture, out m_boardNumber))
			{
				return;
			}
			m_interfaceType = GetVisaInterfaceType(m_interfaceTypeString);
			parts.RemoveAt(0);

			// The resource class, when the last part names one.
			VisaResourceClass rc;
			if (parts.Count > 0 && IsResourceClassName(parts[parts.Count - 1], out rc))
			{
				m_resourceClass = rc;
				parts.RemoveAt(parts.Count - 1);
			}
			else if (parts.Count == 0 && m_interfaceType != VisaInterfaceType.ASRL)
			{
				m_resourceClass = VisaResourceClass.INTFC;
			}
			if (m_interfaceType == VisaInterfaceType.TCPIP && m_resourceClass == VisaResourceClass.INSTR && parts.Count == 1)
			{
				parts.Add("inst0");
			}
			m_params = parts.ToArray();
			m_parseError = (m_interfaceType == VisaInterfaceType.unknown);
		}

		/// <summary>True if the string given to the constructor is not a VISA address.</summary>
		public bool ParseError
		{
			get { return m_parseError; }
		}

		/// <summary>The interface type.</summary>
		public VisaInterfaceType InterfaceType
		{
			get { return m_interfaceType; }
		}

		/// <summary>The interface type as written in the address, e.g. "GPIB-VXI".</summary>
		public string InterfaceTypeString
		{
			get { return m_interfaceTypeString; }
		}

		/// <summary>The board number (0 when the address gives none).</summary>
		public int BoardNumber
		{
			get { return m_boardNumber; }
		}

		/// <summary>The interface id, e.g. "GPIB0".</summary>
		public string VisaInterfaceId
		{
			get { return m_interfaceTypeString + m_boardNumber.ToString(CultureInfo.InvariantCulture); }
		}

		/// <summary>The parameters between the interface id and the resource class.</summary>
		public string[] ParamArray
		{
			get { return m_params; }
		}

		/// <summary>The resource class.</summary>
		public VisaResourceClass ResourceClass
		{
			get { return m_resourceClass; }
		}

		/// <summary>The resource class name, e.g. "INSTR".</summary>
		public string ResourceClassString
		{
			get { return m_resourceClass.ToString(); }
		}

		/// <summary>The canonical address without the resource class, e.g. "GPIB0::5".</summary>
		public string VisaAddressPrefix
		{
			get
			{
				string prefix = VisaInterfaceId;
				foreach (string p in m_params)
				{
					prefix += "::" + p;
				}
				return prefix;
			}
		}

		/// <summary>The canonical address, e.g. "GPIB0::5::INSTR".</summary>
		public string VisaAddress
		{
			get { return VisaAddressPrefix + "::" + ResourceClassString; }
		}

		/// <summary>
		/// Returns parameter <paramref name="index"/> as a number (decimal or 0x hex), or
		/// <paramref name="dflt"/> when it is missing or not a number.
		/// </summary>
		public int GetNumericParam(int index, int dflt)
		{
			string s = GetStringParam(index, null);
			int value;
			if (s == null)
			{
				return dflt;
			}
			if (s.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
			{
				return int.TryParse(s.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value) ? value : dflt;
			}
			return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : dflt;
		}

		/// <summary>
		/// Returns parameter <paramref name="index"/>, or <paramref name="dflt"/> when it is missing.
		/// </summary>
		public string GetStringParam(int index, string dflt)
		{
			return (index >= 0 && index < m_params.Length) ? m_params[index] : dflt;
		}

		/// <summary>
		/// Returns the name of an interface type as used in VISA addresses ("" for none/unknown).
		/// </summary>
		public static string GetVisaInterfaceTypeString(VisaInterfaceType type)
		{
			switch (type)
			{
				case VisaInterfaceType.GPIB: return "GPIB";
				case VisaInterfaceType.VXI: return "VXI";
				case VisaInterfaceType.GPIBVXI: return "GPIB-VXI";
				case VisaInterfaceType.ASRL: return "ASRL";
				case VisaInterfaceType.PXI: return "PXI";
				case VisaInterfaceType.TCPIP: return "TCPIP";
				case VisaInterfaceType.USB: return "USB";
				case VisaInterfaceType.RSIB: return "RSIB";
				default: return string.Empty;
			}
		}

		/// <summary>
		/// Returns the interface type named by a string (any case, "GPIB-VXI" or "GPIBVXI"), or
		/// unknown.
		/// </summary>
		public static VisaInterfaceType GetVisaInterfaceType(string typeString)
		{
			if (typeString == null)
			{
				return VisaInterfaceType.unknown;
			}
			switch (typeString.Trim().ToUpperInvariant())
			{
				case "GPIB": return VisaInterfaceType.GPIB;
				case "VXI": return VisaInterfaceType.VXI;
				case "GPIB-VXI":
				case "GPIBVXI": return VisaInterfaceType.GPIBVXI;
				case "ASRL": return VisaInterfaceType.ASRL;
				case "PXI": return VisaInterfaceType.PXI;
				case "TCPIP": return VisaInterfaceType.TCPIP;
				case "USB": return VisaInterfaceType.USB;
				case "RSIB": return VisaInterfaceType.RSIB;
				default: return VisaInterfaceType.unknown;
			}
		}

		private static bool IsResourceClassName(string s, out VisaResourceClass rc)
		{
			rc = VisaResourceClass.INSTR;
			foreach (VisaResourceClass c in Enum.GetValues(typeof(VisaResourceClass)))
			{
				if (string.Equals(c.ToString(), s, StringComparison.OrdinalIgnoreCase))
				{
					rc = c;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Splits at "::" outside square brackets.
		/// </summary>
		private static List<string> Split(string s)
		{
			List<string> parts = new List<string>();
			if (s.Length == 0)
			{
				return parts;
			}
			int depth = 0;
			int start = 0;
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '[') depth++;
				else if (s[i] == ']' && depth > 0) depth--;
				else if (depth == 0 && s[i] == ':' && i + 1 < s.Length && s[i + 1] == ':')
				{
					parts.Add(s.Substring(start, i - start));
					start = i + 2;
					i++;
				}
			}
			parts.Add(s.Substring(start));
			return parts;
		}
	}
}
