using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// The network address of a LAN instrument or server: an IP address, a host name, the MAC
	/// address and the preferred LAN protocol. Host names and addresses are resolved through DNS
	/// with a process-wide cache. Two instances are equal when all of these values are equal.
	/// </summary>
	/// <remarks>
	/// When no host name is known, Hostname gives the IP address text. An unknown IP address reads
	/// as "0.0.0.0" and is not a valid one.
	/// </remarks>
	[Serializable]
	public class IPAddressEX
	{
		#region Nested types
		/// <summary>
		/// Which form of the address is used to reach the host. Values after IpAddress name the host.
		/// </summary>
		public enum AddressTypeEnum
		{
			AutoDetect = 0,
			IpAddress = 1,
			Hostname = 2,
			/// <summary>An IPv6 host, reached by its name.</summary>
			IPv6 = 3,
			AddressType_IpAddress = IpAddress,
			AddressType_HostName = Hostname,
			IPv4 = IpAddress
		}

		/// <summary>
		/// The LAN protocol an instrument at this address speaks.
		/// </summary>
		public enum LanProtocolEnum
		{
			Default = 0,
			Vxi11,
			SiclLan,
			Hislip,
			Socket
		}
		#endregion

		#region DNS cache
		private class DnsCacheEntry
		{
			public string Result;
			public DateTime Time;
			public int Failures;
		}

		private static readonly Dictionary<string, DnsCacheEntry> s_dnsCache = new Dictionary<string, DnsCacheEntry>();
		private static int s_dnsLookupMaxFailures = 3;
		private static TimeSpan s_dnsLookupCacheAge = new TimeSpan(0, 0, 30);

		/// <summary>
		/// Failed look-ups of one name after which it is not asked again until its cache entry is
		/// older than DNSLookupCacheAge.
		/// </summary>
		public static int DNSLookupMaxFailures
		{
			get { return s_dnsLookupMaxFailures; }
			set { s_dnsLookupMaxFailures = value; }
		}

		/// <summary>
		/// How long a look-up result is kept.
		/// </summary>
		public static TimeSpan DNSLookupCacheAge
		{
			get { return s_dnsLookupCacheAge; }
			set { s_dnsLookupCacheAge = value; }
		}

		/// <summary>
		/// Forgets every cached look-up.
		/// </summary>
		public static void FlushDNSCache()
		{
			lock (s_dnsCache)
			{
				s_dnsCache.Clear();
			}
		}

		/// <summary>
		/// Returns the cached answer for key, or asks resolve (null = not found) and caches that.
		/// </summary>
		private static string CachedLookup(string key, Func<string> resolve)
		{
			DnsCacheEntry entry;
			lock (s_dnsCache)
			{
				if (s_dnsCache.TryGetValue(key, out entry) && DateTime.UtcNow - entry.Time < s_dnsLookupCacheAge
					&& (entry.Result != null || entry.Failures >= s_dnsLookupMaxFailures))
				{
					return entry.Result;
				}
			}
			string result = null;
			try
			{
				result = resolve();
			}
			catch (SocketException e)
			{
				IoLog.Message(string.Format("DNS look-up of {0} failed: {1}", key, e.Message), "IPAddressEX");
			}
			catch (ArgumentException e)
			{
				IoLog.Message(string.Format("DNS look-up of {0} failed: {1}", key, e.Message), "IPAddressEX");
			}
			lock (s_dnsCache)
			{
				int failures = (result == null && entry != null && entry.Result == null) ? entry.Failures + 1 : (result == null ? 1 : 0);
				s_dnsCache[key] = new DnsCacheEntry { Result = result, Time = DateTime.UtcNow, Failures = failures };
			}
			return result;
		}
		#endregion

		private const string s_noAddress = "0.0.0.0";
		private static readonly Regex s_hostnameSyntax = new Regex(
			@"^(?=.{1,255}$)[A-Za-z0-9_]([A-Za-z0-9_-]{0,61}[A-Za-z0-9_])?(\.[A-Za-z0-9_]([A-Za-z0-9_-]{0,61}[A-Za-z0-9_])?)*\.?$");

		private IPAddress m_ipAddress;
		private string m_hostname = string.Empty;
		private byte[] m_macAddress = new byte[6];
		private AddressTypeEnum m_addressType = AddressTypeEnum.AutoDetect;
		private LanProtocolEnum m_protocol = LanProtocolEnum.Default;

		#region Constructors
		/// <summary>
		/// An empty address (no IP address, no host name).
		/// </summary>
		public IPAddressEX()
		{
		}

		/// <summary>
		/// An address holding the given IP address.
		/// </summary>
		public IPAddressEX(IPAddress ipAddress)
		{
			m_ipAddress = ipAddress;
			m_addressType = AddressTypeEnum.IpAddress;
		}

		/// <summary>
		/// A copy of another address.
		/// </summary>
		public IPAddressEX(IPAddressEX other)
		{
			m_ipAddress = other.m_ipAddress;
			m_hostname = other.m_hostname;
			// A MAC array is replaced, never changed in place, so the copy may share it.
			m_macAddress = other.m_macAddress;
			m_addressType = other.m_addressType;
			m_protocol = other.m_protocol;
		}
		#endregion

		#region Parsing
		/// <summary>
		/// Parses a dotted IPv4 or an IPv6 address (brackets allowed); null if it is neither.
		/// </summary>
		public static IPAddressEX ParseIpAddress(string text)
		{
			IPAddress ip = ParseIp(text);
			return ip == null ? null : new IPAddressEX(ip);
		}

		/// <summary>
		/// Makes an address from a host name and looks up its IPv4 address. An IP address text
		/// gives the same as ParseIpAddress. Null when the name is not a valid host name.
		/// </summary>
		public static IPAddressEX ParseHostname(string hostname)
		{
			IPAddressEX result = ParseIpAddress(hostname);
			if (result != null)
			{
				return result;
			}
			hostname = (hostname ?? string.Empty).Trim();
			if (!s_hostnameSyntax.IsMatch(hostname))
			{
				return null;
			}
			result = new IPAddressEX();
			result.m_hostname = hostname;
			result.m_addressType = AddressTypeEnum.Hostname;
			result.LookupIpAddressV4();
			return result;
		}

		/// <summary>
		/// Parses an IP address or else a host name. A text that is neither is kept as the (invalid)
		/// host name. Null only for a null or blank text.
		/// </summary>
		public static IPAddressEX ParseIPAddressOrHostname(string text)
		{
			if (string.IsNullOrEmpty(text) || text.Trim().Length == 0)
			{
				return null;
			}
			IPAddressEX result = ParseHostname(text);
			if (result == null)
			{
				result = new IPAddressEX();
				result.m_hostname = text.Trim();
				result.m_addressType = AddressTypeEnum.Hostname;
			}
			return result;
		}

		/// <summary>
		/// Parses a MAC address such as "00:30:d3:01:02:03" or "00-30-D3-01-02-03". Anything else
		/// gives six zero bytes (unknown MAC).
		/// </summary>
		public static byte[] GetMacAddressArray(string text)
		{
			byte[] mac = new byte[6];
			string[] parts = (text ?? string.Empty).Trim().Split(':', '-');
			if (parts.Length != 6)
			{
				return mac;
			}
			for (int i = 0; i < 6; i++)
			{
				if (!byte.TryParse(parts[i], NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out mac[i]))
				{
					return new byte[6];
				}
			}
			return mac;
		}

		private static IPAddress ParseIp(string text)
		{
			if (text == null)
			{
				return null;
			}
			text = text.Trim().TrimStart('[').TrimEnd(']');
			IPAddress ip;
			// IPAddress.Parse also takes short forms like "5" (0.0.0.5); only full forms count here.
			bool fullForm = text.IndexOf(':') >= 0 || text.Split('.').Length == 4;
			return (fullForm && IPAddress.TryParse(text, out ip)) ? ip : null;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The host name; the IP address text when no name is known. Setting an IP address text sets
		/// the IP address; setting another name forgets the IP address of the former name. Throws
		/// ArgumentOutOfRangeException for a text that is no host name.
		/// </summary>
		public string Hostname
		{
			get { return m_hostname.Length > 0 ? m_hostname : IpAddressString; }
			set
			{
				string name = (value ?? string.Empty).Trim();
				IPAddress ip = ParseIp(name);
				if (ip != null)
				{
					m_ipAddress = ip;
					m_hostname = string.Empty;
					return;
				}
				if (name.Length > 0 && !s_hostnameSyntax.IsMatch(name))
				{
					throw new ArgumentOutOfRangeException("value", value, "Not a valid host name.");
				}
				if (!string.Equals(name, m_hostname, StringComparison.OrdinalIgnoreCase))
				{
					m_ipAddress = null;
				}
				m_hostname = name;
			}
		}

		/// <summary>
		/// The IP address; null when not known.
		/// </summary>
		public IPAddress IpAddress
		{
			get { return m_ipAddress; }
			set { m_ipAddress = value; }
		}

		/// <summary>
		/// The IP address text; "0.0.0.0" when not known.
		/// </summary>
		public string IpAddressString
		{
			get { return m_ipAddress == null ? s_noAddress : m_ipAddress.ToString(); }
		}

		/// <summary>
		/// The name the host is reached by: the IP address for an IP-address type with a valid
		/// address, else the host name.
		/// </summary>
		public string LanName
		{
			get { return (m_addressType == AddressTypeEnum.IpAddress && IsValidIpAddress) ? IpAddressString : Hostname; }
		}

		/// <summary>
		/// True when an IP address other than 0.0.0.0 (or ::) is known.
		/// </summary>
		public bool IsValidIpAddress
		{
			get { return m_ipAddress != null && !m_ipAddress.Equals(System.Net.IPAddress.Any) && !m_ipAddress.Equals(System.Net.IPAddress.IPv6Any); }
		}

		/// <summary>
		/// True when a host name (not only an IP address) is held and it is a valid name.
		/// </summary>
		public bool IsValidHostname
		{
			get { return m_hostname.Length > 0 && s_hostnameSyntax.IsMatch(m_hostname); }
		}

		/// <summary>
		/// Which form of the address is used.
		/// </summary>
		public AddressTypeEnum AddressType
		{
			get { return m_addressType; }
			set { m_addressType = value; }
		}

		/// <summary>
		/// The MAC address (six bytes, all zero when unknown).
		/// </summary>
		public byte[] MacAddress
		{
			get { return m_macAddress; }
			set { m_macAddress = value ?? new byte[6]; }
		}

		/// <summary>
		/// The MAC address as "ab:ab:ab:ab:ab:ab".
		/// </summary>
		public string MacAddressString
		{
			get { return BitConverter.ToString(m_macAddress).Replace('-', ':').ToLowerInvariant(); }
		}

		/// <summary>
		/// The LAN protocol of the instrument at this address.
		/// </summary>
		public LanProtocolEnum Protocol
		{
			get { return m_protocol; }
			set { m_protocol = value; }
		}
		#endregion

		#region Look-ups
		/// <summary>
		/// Looks up the IPv4 address of the host name (through the cache). Returns false, keeping
		/// the address, when there is no valid name or it cannot be resolved.
		/// </summary>
		public bool LookupIpAddressV4()
		{
			if (!IsValidHostname)
			{
				return false;
			}
			string name = m_hostname;
			string found = CachedLookup("A:" + name.ToUpperInvariant(), delegate
			{
				foreach (IPAddress a in Dns.GetHostAddresses(name))
				{
					if (a.AddressFamily == AddressFamily.InterNetwork)
					{
						return a.ToString();
					}
				}
				return null;
			});
			if (found == null)
			{
				return false;
			}
			m_ipAddress = System.Net.IPAddress.Parse(found);
			return true;
		}

		/// <summary>
		/// Looks up the host name of the IP address (through the cache). Returns false, keeping the
		/// name, when there is no valid address or it has no name.
		/// </summary>
		public bool LookupHostname()
		{
			if (!IsValidIpAddress)
			{
				return false;
			}
			IPAddress ip = m_ipAddress;
			string found = CachedLookup("PTR:" + ip, delegate
			{
				string name = Dns.GetHostEntry(ip).HostName;
				return (string.IsNullOrEmpty(name) || ParseIp(name) != null) ? null : name;
			});
			if (found == null)
			{
				return false;
			}
			m_hostname = found;
			return true;
		}
		#endregion

		#region Comparison
		/// <summary>
		/// Orders by IP address (numerically, IPv4 before IPv6, unknown first).
		/// </summary>
		public int CompareTo(IPAddressEX other)
		{
			if (other == null)
			{
				return 1;
			}
			byte[] a = m_ipAddress == null ? new byte[0] : m_ipAddress.GetAddressBytes();
			byte[] b = other.m_ipAddress == null ? new byte[0] : other.m_ipAddress.GetAddressBytes();
			if (a.Length != b.Length)
			{
				return a.Length.CompareTo(b.Length);
			}
			for (int i = 0; i < a.Length; i++)
			{
				if (a[i] != b[i])
				{
					return a[i].CompareTo(b[i]);
				}
			}
			return 0;
		}

		/// <summary>
		/// True when IP address, host name (any case), address type, MAC address and protocol are
		/// all equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			IPAddressEX other = obj as IPAddressEX;
			if (other == null)
			{
				return false;
			}
			if (ReferenceEquals(this, other))
			{
				return true;
			}
			if (!object.Equals(m_ipAddress, other.m_ipAddress)
				|| !string.Equals(m_hostname, other.m_hostname, StringComparison.OrdinalIgnoreCase)
				|| m_addressType != other.m_addressType || m_protocol != other.m_protocol
				|| m_macAddress.Length != other.m_macAddress.Length)
			{
				return false;
			}
			for (int i = 0; i < m_macAddress.Length; i++)
			{
				if (m_macAddress[i] != other.m_macAddress[i])
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Hash of the IP address and host name.
		/// </summary>
		public override int GetHashCode()
		{
			return (m_ipAddress == null ? 0 : m_ipAddress.GetHashCode()) ^ m_hostname.ToUpperInvariant().GetHashCode();
		}

		/// <summary>
		/// Value equality (see Equals).
		/// </summary>
		public static bool operator ==(IPAddressEX a, IPAddressEX b)
		{
			return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
		}

		/// <summary>
		/// Value inequality (see Equals).
		/// </summary>
		public static bool operator !=(IPAddressEX a, IPAddressEX b)
		{
			return !(a == b);
		}

		/// <summary>
		/// The name the host is reached by.
		/// </summary>
		public override string ToString()
		{
			return LanName;
		}
		#endregion
	}
}
