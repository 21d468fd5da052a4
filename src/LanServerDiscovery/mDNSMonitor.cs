/*
 * Browses multicast DNS for four instrument service types and merges what it hears into one record
 * per IPv4 address. StartMonitoring binds port 5353, joins the group on each selected network,
 * starts a background receiver and sends a PTR query. The receiver parses every response under
 * _lock into four static tables. Snapshot joins them: each PTR of a browsed type gives an
 * instance, its SRV gives a target host, and that host's A record gives the address. GetmDNSArray
 * queries again, waits a second and snapshots, running its own short session when none is active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Agilent.TMFramework.Connectivity.LanServerDiscovery
{
	/// <summary>
	/// What one host announces over multicast DNS, gathered from its LXI, VXI-11, SCPI-raw and
	/// HiSLIP services.
	/// </summary>
	public class mDNSRecord
	{
		public mDNSRecord()
		{
			// Every string starts empty, so it is never null; HostIpAddressEx stays null until
			// Snapshot sets it.
			IpAddress = ServiceName = HostName = Model = SerialNumber = Manufacturer = FirmwareVersion = string.Empty;
		}

		public string IpAddress { get; set; }
		public IPAddressEX HostIpAddressEx { get; set; }
		/// <summary>The service instance name, e.g. "Maker M100 Scope1".</summary>
		public string ServiceName { get; set; }
		/// <summary>The host name the services name, e.g. "scope1.local".</summary>
		public string HostName { get; set; }
		public bool Lxi { get; set; }
		public bool Vxi11 { get; set; }
		public bool ScpiRaw { get; set; }
		public int PortScpiRaw { get; set; }
		public bool HISlip { get; set; }
		public string Model { get; set; }
		public string SerialNumber { get; set; }
		public string Manufacturer { get; set; }
		public string FirmwareVersion { get; set; }
	}

	/// <summary>
	/// A small multicast DNS browser (RFC 6762/6763) for the instrument service types. It asks on
	/// the networks LanNetworks selects and keeps every answer it hears while monitoring.
	/// </summary>
	public static class mDNSMonitor
	{
		private static readonly IPAddress Group = IPAddress.Parse("224.0.0.251");
		private const int Port = 5353;
		private const int BrowseWaitMs = 1000;
		/// <summary>
		/// Order matters: Snapshot maps entries 0 to 3 onto Lxi, Vxi11, ScpiRaw and HISlip, and
		/// BuildQuery takes its question count from the length.
		/// </summary>
		private static readonly string[] ServiceTypes = { "_lxi._tcp.local", "_vxi-11._tcp.local", "_scpi-raw._tcp.local", "_hislip._tcp.local" };

		private static readonly object _lock = new object();
		private static UdpClient _socket;
		private static Thread _receiver;
		// Answers heard so far, by owner name: PTR targets, SRV (port, target), TXT pairs and A addresses.
		private static readonly Dictionary<string, HashSet<string>> _pointers = new Dictionary<string, HashSet<string>>();
		/// <summary>
		/// Instance name to (port, target host name) from SRV answers.
		/// </summary>
		private static readonly Dictionary<string, KeyValuePair<int, string>> _services = new Dictionary<string, KeyValuePair<int, string>>();
		private static readonly Dictionary<string, Dictionary<string, string>> _texts = new Dictionary<string, Dictionary<string, string>>();
		private static readonly Dictionary<string, string> _addresses = new Dictionary<string, string>();

		/// <summary>
		/// Start listening and ask for the instrument services.
		/// </summary>
		public static void StartMonitoring()
		{
			lock (_lock)
			{
				// A second start while monitoring neither clears the tables nor sends a query.
				if (_socket != null)
				{
					return;
				}
				_pointers.Clear();
				_services.Clear();
				_texts.Clear();
				_addresses.Clear();
				UdpClient socket = new UdpClient();
				// ReuseAddress must be set before Bind so that other sockets on this computer can
				// share port 5353.
				socket.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
				socket.Client.Bind(new IPEndPoint(IPAddress.Any, Port));
				foreach (KeyValuePair<IPAddress, IPAddress> network in LanNetworks.Selected())
				{
					socket.JoinMulticastGroup(Group, network.Key);
				}
				_socket = socket;
				// The thread holds the local socket rather than the field, so closing it in
				// StopMonitoring ends the thread's blocked Receive.
				_receiver = new Thread(() => Receive(socket));
				_receiver.IsBackground = true;
				_receiver.Start();
			}
			// SendQuery takes _lock itself and sends nothing if monitoring was stopped in the
			// meantime.
			SendQuery();
		}

		public static void StopMonitoring()
		{
			lock (_lock)
			{
				if (_socket != null)
				{
					// The tables are kept, so a Snapshot after stopping still returns the last
					// answers.
					_socket.Close();
					_socket = null;
				}
			}
		}

		/// <summary>
		/// Ask again, wait for answers and return one record per announcing address. Without
		/// monitoring started, it listens only for this call.
		/// </summary>
		public static mDNSRecord[] GetmDNSArray()
		{
			bool started = false;
			try
			{
				lock (_lock)
				{
					// started is true only when this call opens the session, so finally leaves a
					// session started elsewhere running.
					started = _socket == null;
				}
				if (started)
				{
					StartMonitoring();
				}
				else
				{
					SendQuery();
				}
				// Answers arriving after this one-second window appear only in a later snapshot of
				// a session that is still running.
				Thread.Sleep(BrowseWaitMs);
				return Snapshot();
			}
			catch (Exception e)
			{
				IoLog.Error(String.Format("mDNS browse failed: {0}", e.Message), "mDNSMonitor");
				return new mDNSRecord[0];
			}
			finally
			{
				if (started)
				{
					StopMonitoring();
				}
			}
		}

		private static void SendQuery()
		{
			byte[] query = BuildQuery();
			lock (_lock)
			{
				if (_socket == null)
				{
					return;
				}
				foreach (KeyValuePair<IPAddress, IPAddress> network in LanNetworks.Selected())
				{
					// One copy of the query goes out through each selected network's interface;
					// with no network selected nothing is sent.
					_socket.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, network.Key.GetAddressBytes());
					_socket.Send(query, query.Length, new IPEndPoint(Group, Port));
				}
			}
		}

		private static byte[] BuildQuery()
		{
			// The header has ID 0 and flags 0 (a standard query); byte 5 is the low byte of the
			// question count, here 4; answer, authority and additional counts are 0.
			List<byte> packet = new List<byte> { 0, 0, 0, 0, 0, (byte)ServiceTypes.Length, 0, 0, 0, 0, 0, 0 };
			foreach (string type in ServiceTypes)
			{
				foreach (string label in type.Split('.'))
				{
					// Each label is written as a length byte and its ASCII text, e.g.
					// "_lxi._tcp.local" gives 4 "_lxi" 4 "_tcp" 5 "local".
					packet.Add((byte)label.Length);
					packet.AddRange(Encoding.ASCII.GetBytes(label));
				}
				// Root label, type PTR, class IN.
				packet.AddRange(new byte[] { 0, 0, 12, 0, 1 });
			}
			return packet.ToArray();
		}

		private static void Receive(UdpClient socket)
		{
			while (true)
			{
				byte[] packet;
				try
				{
					IPEndPoint from = null;
					packet = socket.Receive(ref from);
				}
				catch (Exception)
				{
					// Closed by StopMonitoring.
					return;
				}
				try
				{
					lock (_lock)
					{
						// Parsing under the lock keeps Snapshot from reading half-updated tables;
						// entries stored before a parse error stay.
						ParseResponse(packet);
					}
				}
				catch (Exception e)
				{
					IoLog.Message(String.Format("Malformed mDNS packet: {0}", e.Message), "mDNSMonitor");
				}
			}
		}

		/// <summary>
		/// Record the PTR, SRV, TXT and A answers of a response; queries are ignored.
		/// </summary>
		internal static void ParseResponse(byte[] p)
		{
			// The high bit of byte 2 is the QR flag, set only in responses.
			if ((p[2] & 0x80) == 0)
			{
				return;
			}
			int questions = p[4] << 8 | p[5];
			// Answer, authority and additional records are summed and parsed alike.
			int records = (p[6] << 8 | p[7]) + (p[8] << 8 | p[9]) + (p[10] << 8 | p[11]);
			int pos = 12;
			for (int i = 0; i < questions; i++)
			{
				ReadName(p, ref pos);
				// Skips QTYPE and QCLASS.
				pos += 4;
			}
			for (int i = 0; i < records; i++)
			{
				string owner = ReadName(p, ref pos).ToLowerInvariant();
				int type = p[pos] << 8 | p[pos + 1];
				int length = p[pos + 8] << 8 | p[pos + 9];
				int data = pos + 10;
				// After the name come type (2), class (2), TTL (4) and data length (2); pos moves
				// past the data first, so the next record is found whatever the type.
				pos = data + length;
				if (type == 12)
				{
					// A separate cursor, so reading the target leaves pos at the next record.
					int at = data;
					if (!_pointers.ContainsKey(owner))
					{
						_pointers[owner] = new HashSet<string>();
					}
					_pointers[owner].Add(ReadName(p, ref at));
				}
				else if (type == 33)
				{
					// SRV data is priority (2), weight (2), port (2), then the target name.
					int at = data + 6;
					_services[owner.ToLowerInvariant()] = new KeyValuePair<int, string>(p[data + 4] << 8 | p[data + 5], ReadName(p, ref at).ToLowerInvariant());
				}
				else if (type == 16)
				{
					Dictionary<string, string> pairs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					// TXT data is a run of length-prefixed strings up to the record's end; strings
					// without "=" or starting with it are skipped, and keys compare
					// case-insensitively.
					for (int at = data; at < pos; at += p[at] + 1)
					{
						string text = Encoding.UTF8.GetString(p, at + 1, p[at]);
						int equals = text.IndexOf('=');
						if (equals > 0)
						{
							pairs[text.Substring(0, equals)] = text.Substring(equals + 1);
						}
					}
					_texts[owner] = pairs;
				}
				else if (type == 1 && length == 4)
				{
					// Only 4-byte A data is kept; a later address for the same name replaces the
					// earlier one.
					_addresses[owner] = new IPAddress(new[] { p[data], p[data + 1], p[data + 2], p[data + 3] }).ToString();
				}
			}
		}

		private static string ReadName(byte[] p, ref int pos)
		{
			StringBuilder name = new StringBuilder();
			int at = pos;
			bool jumped = false;
			// hops counts labels and pointers together, capping a name at 64 steps so a pointer
			// cycle cannot loop forever.
			for (int hops = 0; p[at] != 0 && hops < 64; hops++)
			{
				// Top two bits set mark a compression pointer whose other 14 bits give the offset.
				if ((p[at] & 0xC0) == 0xC0)
				{
					if (!jumped)
					{
						// Only the first pointer sets pos, just past its 2 bytes; later jumps
						// leave it there.
						pos = at + 2;
					}
					jumped = true;
					at = (p[at] & 0x3F) << 8 | p[at + 1];
					continue;
				}
				name.Append(name.Length > 0 ? "." : string.Empty).Append(Encoding.UTF8.GetString(p, at + 1, p[at]));
				at += p[at] + 1;
			}
			if (!jumped)
			{
				// Without a pointer, pos ends past the terminating zero byte.
				pos = at + 1;
			}
			return name.ToString();
		}

		/// <summary>
		/// One record per address from the answers heard so far.
		/// </summary>
		internal static mDNSRecord[] Snapshot()
		{
			lock (_lock)
			{
				Dictionary<string, mDNSRecord> byAddress = new Dictionary<string, mDNSRecord>();
				foreach (string type in ServiceTypes)
				{
					HashSet<string> instances;
					if (!_pointers.TryGetValue(type, out instances))
					{
						continue;
					}
					foreach (string instance in instances)
					{
						KeyValuePair<int, string> service;
						string ip;
						// An instance counts only when both its SRV and its target's A record have
						// been heard.
						if (!_services.TryGetValue(instance.ToLowerInvariant(), out service) || !_addresses.TryGetValue(service.Value, out ip))
						{
							continue;
						}
						mDNSRecord record;
						// The first instance seen at an address sets HostName and ServiceName;
						// later ones only add flags and TXT values.
						if (!byAddress.TryGetValue(ip, out record))
						{
							record = new mDNSRecord();
							record.IpAddress = ip;
							record.HostIpAddressEx = IPAddressEX.ParseIpAddress(ip);
							record.HostName = service.Value;
							// Strips the dot and type, e.g. "Scope1._lxi._tcp.local" gives
							// "Scope1".
							record.ServiceName = instance.Substring(0, instance.Length - type.Length - 1);
							byAddress[ip] = record;
						}
						record.Lxi |= type == ServiceTypes[0];
						record.Vxi11 |= type == ServiceTypes[1];
						if (type == ServiceTypes[2])
						{
							record.ScpiRaw = true;
							record.PortScpiRaw = service.Key;
						}
						record.HISlip |= type == ServiceTypes[3];
						Dictionary<string, string> text;
						if (_texts.TryGetValue(instance.ToLowerInvariant(), out text))
						{
							string value;
							// A value found in a later service's TXT replaces one taken from an
							// earlier service.
							record.Manufacturer = text.TryGetValue("Manufacturer", out value) ? value : record.Manufacturer;
							record.Model = text.TryGetValue("Model", out value) ? value : record.Model;
							record.SerialNumber = text.TryGetValue("SerialNumber", out value) ? value : record.SerialNumber;
							record.FirmwareVersion = text.TryGetValue("FirmwareVersion", out value) ? value : record.FirmwareVersion;
						}
					}
				}
				return byAddress.Values.ToArray();
			}
		}
	}
}
