using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Agilent.TMFramework.Connectivity.LanServerDiscovery
{
	/// <summary>
	/// The few ONC RPC calls LAN discovery makes: a port mapper GETPORT for the VXI-11 core
	/// channel, and a VXI-11 create_link / destroy_link pair to see whether a device name answers.
	/// </summary>
	internal static class OncRpc
	{
		public const int PortMapperPort = 111;
		private const uint PortMapperProgram = 100000;
		private const uint Vxi11CoreProgram = 0x0607AF;
		private const uint ProcGetPort = 3;
		private const uint ProcCreateLink = 10;
		private const uint ProcDestroyLink = 23;
		private const uint ProtocolTcp = 6;
		private static int _xid = Environment.TickCount;

		/// <summary>
		/// The GETPORT call asking for the VXI-11 core channel (TCP).
		/// </summary>
		public static byte[] Vxi11GetPortCall(out uint xid)
		{
			return Call(PortMapperProgram, 2, ProcGetPort, out xid, Vxi11CoreProgram, 1, ProtocolTcp, 0);
		}

		/// <summary>
		/// The port in a GETPORT reply with the given xid, or 0 when it is no such reply.
		/// </summary>
		public static int ParsePortReply(byte[] reply, int length, uint xid)
		{
			uint[] words = Reply(reply, 0, length, xid);
			return words == null || words.Length < 1 ? 0 : (int)words[0];
		}

		/// <summary>
		/// Ask the host's port mapper (UDP) for its VXI-11 core port; 0 when it has none or does
		/// not answer within the timeout.
		/// </summary>
		public static int GetVxi11Port(IPAddress host, int timeoutMs)
		{
			using (UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Any, 0)))
			{
				uint xid;
				byte[] call = Vxi11GetPortCall(out xid);
				udp.Client.ReceiveTimeout = Math.Max(1, timeoutMs);
				// Connected, so a host without a port mapper is known at once from its ICMP reply.
				udp.Connect(host, PortMapperPort);
				udp.Send(call, call.Length);
				try
				{
					IPEndPoint from = null;
					byte[] reply = udp.Receive(ref from);
					return ParsePortReply(reply, reply.Length, xid);
				}
				catch (SocketException)
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// True when the host's VXI-11 server accepts a link to the named device within the
		/// timeout. The link is closed again at once.
		/// </summary>
		public static bool DeviceAnswers(IPAddress host, string device, TimeSpan timeout)
		{
			DateTime end = DateTime.Now + timeout;
			int port = GetVxi11Port(host, (int)timeout.TotalMilliseconds);
			if (port <= 0)
			{
				return false;
			}
			using (TcpClient tcp = new TcpClient())
			{
				IAsyncResult connecting = tcp.BeginConnect(host, port, null, null);
				if (!connecting.AsyncWaitHandle.WaitOne(Remaining(end)) || !tcp.Connected)
				{
					return false;
				}
				tcp.EndConnect(connecting);
				tcp.ReceiveTimeout = Remaining(end);
				NetworkStream stream = tcp.GetStream();
				// create_link: client id, lock device, lock timeout, device name.
				byte[] name = Encoding.ASCII.GetBytes(device);
				List<uint> args = new List<uint> { (uint)Environment.TickCount & 0x7FFFFFFF, 0, 0, (uint)name.Length };
				uint xid;
				byte[] call = Concat(Call(Vxi11CoreProgram, 1, ProcCreateLink, out xid, args.ToArray()), Pad(name));
				uint[] result = TcpCall(stream, call, xid);
				// Result: error, link id, abort port, max receive size.
				if (result == null || result.Length < 2 || result[0] != 0)
				{
					return false;
				}
				TcpCall(stream, Call(Vxi11CoreProgram, 1, ProcDestroyLink, out xid, result[1]), xid);
				return true;
			}
		}

		private static int Remaining(DateTime end)
		{
			return Math.Max(1, (int)(end - DateTime.Now).TotalMilliseconds);
		}

		private static uint[] TcpCall(NetworkStream stream, byte[] call, uint xid)
		{
			// Record marking: one fragment, marked last.
			stream.Write(Words(0x80000000u | (uint)call.Length), 0, 4);
			stream.Write(call, 0, call.Length);
			byte[] mark = ReadExactly(stream, 4);
			int length = (int)(ToWord(mark, 0) & 0x7FFFFFFF);
			byte[] reply = ReadExactly(stream, length);
			return Reply(reply, 0, length, xid);
		}

		private static byte[] ReadExactly(Stream stream, int count)
		{
			byte[] buffer = new byte[count];
			int read = 0;
			while (read < count)
			{
				int n = stream.Read(buffer, read, count - read);
				if (n <= 0)
				{
					throw new IOException("Connection closed");
				}
				read += n;
			}
			return buffer;
		}

		private static byte[] Call(uint program, uint version, uint procedure, out uint xid, params uint[] args)
		{
			xid = (uint)System.Threading.Interlocked.Increment(ref _xid);
			// xid, CALL, RPC version 2, program, version, procedure, null credential, null verifier.
			uint[] header = { xid, 0, 2, program, version, procedure, 0, 0, 0, 0 };
			return Concat(Words(header), Words(args));
		}

		/// <summary>
		/// The result words of an accepted, successful reply with the given xid, else null.
		/// </summary>
		private static uint[] Reply(byte[] data, int offset, int length, uint xid)
		{
			if (length < 24 || ToWord(data, offset) != xid || ToWord(data, offset + 4) != 1 || ToWord(data, offset + 8) != 0)
			{
				return null;
			}
			int verifierLength = (int)ToWord(data, offset + 16);
			int acceptStat = offset + 20 + verifierLength;
			if (acceptStat + 4 > offset + length || ToWord(data, acceptStat) != 0)
			{
				return null;
			}
			uint[] words = new uint[(offset + length - acceptStat - 4) / 4];
			for (int i = 0; i < words.Length; i++)
			{
				words[i] = ToWord(data, acceptStat + 4 + 4 * i);
			}
			return words;
		}

		private static uint ToWord(byte[] data, int offset)
		{
			return (uint)(data[offset] << 24 | data[offset + 1] << 16 | data[offset + 2] << 8 | data[offset + 3]);
		}

		private static byte[] Words(params uint[] words)
		{
			byte[] bytes = new byte[words.Length * 4];
			for (int i = 0; i < words.Length; i++)
			{
				bytes[4 * i] = (byte)(words[i] >> 24);
				bytes[4 * i + 1] = (byte)(words[i] >> 16);
				bytes[4 * i + 2] = (byte)(words[i] >> 8);
				bytes[4 * i + 3] = (byte)words[i];
			}
			return bytes;
		}

		private static byte[] Pad(byte[] data)
		{
			byte[] padded = new byte[(data.Length + 3) / 4 * 4];
			Array.Copy(data, padded, data.Length);
			return padded;
		}

		private static byte[] Concat(byte[] a, byte[] b)
		{
			byte[] c = new byte[a.Length + b.Length];
			Array.Copy(a, c, a.Length);
			Array.Copy(b, 0, c, a.Length, b.Length);
			return c;
		}
	}
}
