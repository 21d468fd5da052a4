using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace Agilent.TMFramework.Connectivity.LanServerDiscovery
{
	/// <summary>
	/// The VXI-11 servers on the local networks: the hosts whose port mapper answers a GETPORT
	/// for the VXI-11 core channel sent to each network's broadcast address. The loopback network
	/// has no broadcast, so there the call goes to each of its first 254 addresses.
	/// </summary>
	public class LXIServers
	{
		/// <summary>
		/// How long replies are collected.
		/// </summary>
		private const int ReplyWaitMs = 1000;

		private IPAddressEX[] _servers;

		private LXIServers()
		{
		}

		public static LXIServers CreateInstance()
		{
			return new LXIServers();
		}

		/// <summary>
		/// The servers found, in the order they answered. Looked up on first use.
		/// </summary>
		public IPAddressEX[] LocalServers
		{
			get
			{
				if (_servers == null)
				{
					_servers = Discover();
				}
				return _servers;
			}
		}

		private static IPAddressEX[] Discover()
		{
			List<IPAddressEX> found = new List<IPAddressEX>();
			try
			{
				using (UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Any, 0)))
				{
					udp.EnableBroadcast = true;
					uint xid;
					byte[] call = OncRpc.Vxi11GetPortCall(out xid);
					foreach (KeyValuePair<IPAddress, IPAddress> network in LanNetworks.Selected())
					{
						uint first, last;
						LanNetworks.HostRange(network.Key, network.Value, out first, out last);
						if (IPAddress.IsLoopback(network.Key))
						{
							for (uint a = first; a <= last; a++)
							{
								udp.Send(call, call.Length, new IPEndPoint(LanNetworks.FromUInt(a), OncRpc.PortMapperPort));
							}
						}
						else
						{
							udp.Send(call, call.Length, new IPEndPoint(LanNetworks.FromUInt(last + 1), OncRpc.PortMapperPort));
						}
					}
					DateTime end = DateTime.Now.AddMilliseconds(ReplyWaitMs);
					while (DateTime.Now < end)
					{
						udp.Client.ReceiveTimeout = Math.Max(1, (int)(end - DateTime.Now).TotalMilliseconds);
						IPEndPoint from = null;
						byte[] reply;
						try
						{
							reply = udp.Receive(ref from);
						}
						catch (SocketException e)
						{
							// A refused send to a loopback address without a listener comes back here.
							if (e.SocketErrorCode == SocketError.ConnectionReset)
							{
								continue;
							}
							break;
						}
						string ip = from.Address.ToString();
						if (OncRpc.ParsePortReply(reply, reply.Length, xid) > 0 && !found.Exists(s => s.IpAddressString == ip))
						{
							found.Add(IPAddressEX.ParseIpAddress(ip));
						}
					}
				}
			}
			catch (Exception e)
			{
				IoLog.Error(String.Format("VXI-11 server discovery failed: {0}", e.Message), "LXIServers");
			}
			return found.ToArray();
		}
	}
}
