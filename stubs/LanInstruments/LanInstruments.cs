// Stand-in for LAN instruments (devices on the network). Each instrument listed in an XML file
// answers on its own 127.0.0.x address: a web page with a title, /lxi/identification.xml, a SCPI
// socket answering *IDN?, a VXI-11 server (port mapper and create_link for its device names) and
// multicast DNS records for its services. Start it by hand or from a test:
//   mono LanInstruments.exe instruments.xml [seconds]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace LanInstruments
{
	/// <summary>
	/// One stand-in instrument, read from an &lt;Instrument&gt; element; every attribute but address
	/// is optional.
	/// </summary>
	public class Instrument
	{
		public string Address, HostName, Manufacturer, Model, Serial, Firmware, Mac, LxiClass, LxiVersion, Title, Description;
		public string[] Devices, Services, VisaAddresses;
		public int SocketPort;
		public bool IdentificationXml;

		public static Instrument Read(XElement e)
		{
			Func<string, string> a = n => (string)e.Attribute(n) ?? string.Empty;
			Func<string, string[]> list = n => a(n).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray();
			int port;
			return new Instrument
			{
				Address = a("address"), HostName = a("hostname"), Manufacturer = a("manufacturer"), Model = a("model"),
				Serial = a("serial"), Firmware = a("firmware"), Mac = a("mac"), LxiClass = a("lxiClass"), LxiVersion = a("lxiVersion"),
				Title = a("title"), Description = a("description"), Devices = list("devices"), Services = list("services"),
				VisaAddresses = list("visaAddresses"), SocketPort = int.TryParse(a("socketPort"), out port) ? port : 0,
				IdentificationXml = a("identificationXml") != "false",
			};
		}

		public string Idn { get { return string.Join(",", new[] { Manufacturer, Model, Serial, Firmware }); } }
	}

	/// <summary>
	/// Serves every instrument of a file until disposed.
	/// </summary>
	public class InstrumentHost : IDisposable
	{
		private const int CorePort = 1024;
		private readonly List<IDisposable> _open = new List<IDisposable>();
		private readonly List<HttpListener> _web = new List<HttpListener>();
		private volatile bool _stopped;

		public List<Instrument> Instruments { get; private set; }

		public InstrumentHost(string file)
		{
			Instruments = XDocument.Load(file).Root.Elements("Instrument").Select(Instrument.Read).ToList();
			foreach (Instrument instrument in Instruments)
			{
				IPAddress address = IPAddress.Parse(instrument.Address);
				HttpListener web = new HttpListener();
				web.Prefixes.Add("http://" + instrument.Address + ":80/");
				web.Start();
				_web.Add(web);
				Instrument current = instrument;
				Start(() => ServeWeb(web, current));
				if (instrument.SocketPort > 0)
				{
					TcpListener scpi = new TcpListener(address, instrument.SocketPort);
					scpi.Start();
					_open.Add(new Closer(scpi.Stop));
					Start(() => Accept(scpi, stream => ServeScpi(stream, current)));
				}
				if (instrument.Devices.Length > 0)
				{
					UdpClient portMapper = new UdpClient(new IPEndPoint(address, 111));
					_open.Add(portMapper);
					Start(() => ServePortMapper(portMapper));
					TcpListener core = new TcpListener(address, CorePort);
					core.Start();
					_open.Add(new Closer(core.Stop));
					Start(() => Accept(core, stream => ServeVxi11(stream, current)));
				}
			}
			UdpClient mdns = new UdpClient();
			mdns.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
			mdns.Client.Bind(new IPEndPoint(IPAddress.Any, 5353));
			mdns.JoinMulticastGroup(IPAddress.Parse("224.0.0.251"), IPAddress.Loopback);
			mdns.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, IPAddress.Loopback.GetAddressBytes());
			_open.Add(mdns);
			Start(() => ServeMdns(mdns));
		}

		public void Dispose()
		{
			_stopped = true;
			foreach (HttpListener web in _web)
			{
				web.Close();
			}
			foreach (IDisposable d in _open)
			{
				d.Dispose();
			}
		}

		public static void Main(string[] args)
		{
			using (InstrumentHost host = new InstrumentHost(args[0]))
			{
				foreach (Instrument i in host.Instruments)
				{
					Console.WriteLine("{0} {1} ({2})", i.Address, i.HostName, i.Idn);
				}
				Thread.Sleep(args.Length > 1 ? int.Parse(args[1]) * 1000 : Timeout.Infinite);
			}
		}

		private class Closer : IDisposable
		{
			private readonly Action _close;
			public Closer(Action close) { _close = close; }
			public void Dispose() { _close(); }
		}

		private void Start(Action loop)
		{
			new Thread(() =>
			{
				try
				{
					loop();
				}
				catch (Exception e)
				{
					if (!_stopped)
					{
						Console.Error.WriteLine(e.Message);
					}
				}
			}) { IsBackground = true }.Start();
		}

		private void Accept(TcpListener listener, Action<NetworkStream> serve)
		{
			while (!_stopped)
			{
				TcpClient client = listener.AcceptTcpClient();
				Start(() =>
				{
					using (client)
					{
						serve(client.GetStream());
					}
				});
			}
		}

		private void ServeWeb(HttpListener web, Instrument i)
		{
			while (!_stopped)
			{
				HttpListenerContext context = web.GetContext();
				string path = context.Request.Url.AbsolutePath;
				string body = null, type = "text/html";
				if (path == "/")
				{
					body = "<html><head><title>" + WebUtility.HtmlEncode(i.Title) + "</title></head><body>" + WebUtility.HtmlEncode(i.Description) + "</body></html>";
				}
				else if (path == "/lxi/identification.xml" && i.IdentificationXml)
				{
					type = "text/xml";
					XNamespace ns = "http://www.lxistandard.org/InstrumentIdentification/1.0";
					XElement device = new XElement(ns + "LXIDevice",
						new XElement(ns + "Manufacturer", i.Manufacturer), new XElement(ns + "Model", i.Model),
						new XElement(ns + "SerialNumber", i.Serial), new XElement(ns + "FirmwareRevision", i.Firmware),
						new XElement(ns + "ManufacturerDescription", i.Description), new XElement(ns + "HomepageURL", "http://" + i.Address + "/"),
						new XElement(ns + "DriverURL", string.Empty), new XElement(ns + "UserDescription", string.Empty),
						new XElement(ns + "Interface", new XAttribute("InterfaceType", "LXI"),
							i.VisaAddresses.Select(v => new XElement(ns + "InstrumentAddressString", v)),
							new XElement(ns + "Hostname", i.HostName), new XElement(ns + "IPAddress", i.Address), new XElement(ns + "MACAddress", i.Mac)),
						new XElement(ns + "LXIVersion", i.LxiVersion));
					if (i.LxiClass.Length > 0)
					{
						device.Add(new XElement(ns + "LXIClass", i.LxiClass));
					}
					body = device.ToString();
				}
				context.Response.StatusCode = body == null ? 404 : 200;
				context.Response.ContentType = type;
				byte[] data = Encoding.UTF8.GetBytes(body ?? "Not found");
				context.Response.OutputStream.Write(data, 0, data.Length);
				context.Response.Close();
			}
		}

		/// <summary>
		/// Only *IDN? is answered, in any letter case and with surrounding spaces ignored; every
		/// other line is dropped without a reply, unlike a real instrument's SCPI socket.
		/// </summary>
		private static void ServeScpi(NetworkStream stream, Instrument i)
		{
			StreamReader reader = new StreamReader(stream, Encoding.ASCII);
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				if (line.Trim().Equals("*IDN?", StringComparison.OrdinalIgnoreCase))
				{
					byte[] reply = Encoding.ASCII.GetBytes(i.Idn + "\n");
					stream.Write(reply, 0, reply.Length);
				}
			}
		}

		// ONC RPC (XDR words are big-endian).
		private static uint Word(byte[] d, int at) { return (uint)(d[at] << 24 | d[at + 1] << 16 | d[at + 2] << 8 | d[at + 3]); }

		private static byte[] Words(params uint[] w)
		{
			return w.SelectMany(x => new[] { (byte)(x >> 24), (byte)(x >> 16), (byte)(x >> 8), (byte)x }).ToArray();
		}

		/// <summary>An accepted, successful reply carrying the result words.</summary>
		private static byte[] Reply(uint xid, params uint[] result)
		{
			return Words(new uint[] { xid, 1, 0, 0, 0, 0 }.Concat(result).ToArray());
		}

		private void ServePortMapper(UdpClient udp)
		{
			while (!_stopped)
			{
				IPEndPoint from = null;
				byte[] call = udp.Receive(ref from);
				// GETPORT of the port mapper (100000, procedure 3): program, version, protocol, port.
				if (call.Length >= 56 && Word(call, 12) == 100000 && Word(call, 20) == 3)
				{
					uint port = Word(call, 40) == 0x0607AF && Word(call, 48) == 6 ? (uint)CorePort : 0;
					byte[] reply = Reply(Word(call, 0), port);
					udp.Send(reply, reply.Length, from);
				}
			}
		}

		private static void ServeVxi11(NetworkStream stream, Instrument i)
		{
			byte[] mark = new byte[4];
			uint nextLink = 1;
			while (stream.Read(mark, 0, 4) == 4)
			{
				byte[] call = new byte[Word(mark, 0) & 0x7FFFFFFF];
				for (int read = 0; read < call.Length; )
				{
					read += stream.Read(call, read, call.Length - read);
				}
				uint xid = Word(call, 0), procedure = Word(call, 20);
				byte[] reply;
				// Only create_link (procedure 10) is handled; every other call, device_write and
				// device_read included, gets a reply holding just an error word of 0 and no data,
				// unlike a real VXI-11 instrument.
				if (procedure == 10)
				{
					// create_link: client id, lock, lock timeout, then the device name. Error 3 is
					// "device not accessible".
					string device = Encoding.ASCII.GetString(call, 56, (int)Word(call, 52));
					bool known = i.Devices.Contains(device, StringComparer.OrdinalIgnoreCase);
					reply = Reply(xid, known ? 0u : 3u, known ? nextLink++ : 0, 0, 1024);
				}
				else
				{
					// destroy_link and anything else: no error.
					reply = Reply(xid, 0);
				}
				stream.Write(Words(0x80000000u | (uint)reply.Length), 0, 4);
				stream.Write(reply, 0, reply.Length);
			}
		}

		private void ServeMdns(UdpClient udp)
		{
			while (!_stopped)
			{
				IPEndPoint from = null;
				byte[] query = udp.Receive(ref from);
				if (query.Length < 12 || (query[2] & 0x80) != 0)
				{
					continue;
				}
				string text = Encoding.ASCII.GetString(query).ToLowerInvariant();
				List<byte[]> answers = new List<byte[]>();
				foreach (Instrument i in Instruments)
				{
					foreach (string service in i.Services)
					{
						// A query asks for a service when its labels "_service" and "_tcp" appear in it.
						if (!text.Contains("_" + service.ToLowerInvariant() + "\u0004_tcp"))
						{
							continue;
						}
						string type = "_" + service + "._tcp.local";
						string instanceName = i.Manufacturer + " " + i.Model + " " + i.HostName + "." + type;
						string target = i.HostName + ".local";
						int port = service == "scpi-raw" ? i.SocketPort : service == "hislip" ? 4880 : service == "lxi" ? 80 : 111;
						answers.Add(Record(type, 12, Name(instanceName)));
						answers.Add(Record(instanceName, 33, new byte[] { 0, 0, 0, 0, (byte)(port >> 8), (byte)port }.Concat(Name(target)).ToArray()));
						answers.Add(Record(instanceName, 16, new[] { "Manufacturer=" + i.Manufacturer, "Model=" + i.Model, "SerialNumber=" + i.Serial, "FirmwareVersion=" + i.Firmware }
							.SelectMany(t => new[] { (byte)Encoding.UTF8.GetByteCount(t) }.Concat(Encoding.UTF8.GetBytes(t))).ToArray()));
						answers.Add(Record(target, 1, IPAddress.Parse(i.Address).GetAddressBytes()));
					}
				}
				if (answers.Count > 0)
				{
					byte[] response = new byte[] { 0, 0, 0x84, 0, 0, 0, (byte)(answers.Count >> 8), (byte)answers.Count, 0, 0, 0, 0 }.Concat(answers.SelectMany(a => a)).ToArray();
					udp.Send(response, response.Length, new IPEndPoint(IPAddress.Parse("224.0.0.251"), 5353));
				}
			}
		}

		private static byte[] Name(string name)
		{
			return name.Split('.').SelectMany(l => new[] { (byte)Encoding.UTF8.GetByteCount(l) }.Concat(Encoding.UTF8.GetBytes(l))).Concat(new byte[] { 0 }).ToArray();
		}

		private static byte[] Record(string owner, int type, byte[] data)
		{
			// Class IN, TTL 120 s.
			return Name(owner).Concat(new byte[] { 0, (byte)type, 0, 1, 0, 0, 0, 120, (byte)(data.Length >> 8), (byte)data.Length }).Concat(data).ToArray();
		}
	}
}
