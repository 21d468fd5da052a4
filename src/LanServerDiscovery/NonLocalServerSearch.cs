using System;
using System.Net;
using System.Threading;

namespace Agilent.TMFramework.Connectivity.LanServerDiscovery
{
	/// <summary>
	/// Sweeps an address range for VXI-11 servers: each address is pinged, and one that answers
	/// is asked for its VXI-11 port. Every step is reported to the callback from the search
	/// thread.
	/// </summary>
	public class NonLocalServerSearch
	{
		public enum Reason
		{
			Canceled,
			Beginning,
			Finished,
			Pinging,
			Testing,
			Skipping,
			Found
		}

		/// <summary>
		/// Progress report: the address concerned, its position (0 to ipRange) and the size of the
		/// range.
		/// </summary>
		public delegate void SearchCallback(NonLocalServerSearch search, IPAddressEX address, int index, int ipRange, Reason action);

		private readonly SearchCallback _callback;

		private NonLocalServerSearch(SearchCallback callback)
		{
			_callback = callback;
			PingTimeoutMilliseconds = 250;
		}

		public static NonLocalServerSearch CreateInstance(SearchCallback callback)
		{
			return new NonLocalServerSearch(callback);
		}

		/// <summary>
		/// Set to stop the sweep before the next address.
		/// </summary>
		public bool Cancel { get; set; }

		public int PingTimeoutMilliseconds { get; set; }

		/// <summary>
		/// Start the sweep from start to end (both included) on a background thread.
		/// </summary>
		public void GetNonLocalServersOnePassBeginInvoke(IPAddressEX start, IPAddressEX end)
		{
			Thread thread = new Thread(() => GetNonLocalServersOnePass(start, end));
			thread.IsBackground = true;
			thread.Start();
		}

		/// <summary>
		/// The sweep itself: Beginning, then per address Pinging and either Testing followed by
		/// Found (or Skipping when no VXI-11 server answers), or Skipping; finally Finished, or
		/// Canceled once Cancel is set.
		/// </summary>
		public void GetNonLocalServersOnePass(IPAddressEX start, IPAddressEX end)
		{
			uint first = LanNetworks.ToUInt(IPAddress.Parse(start.IpAddressString));
			uint last = LanNetworks.ToUInt(IPAddress.Parse(end.IpAddressString));
			int range = (int)(last - first + 1);
			_callback(this, start, 0, range, Reason.Beginning);
			for (int i = 0; i < range; i++)
			{
				if (Cancel)
				{
					_callback(this, null, i, range, Reason.Canceled);
					return;
				}
				IPAddressEX host = IPAddressEX.ParseIpAddress(LanNetworks.FromUInt(first + (uint)i).ToString());
				_callback(this, host, i, range, Reason.Pinging);
				if (IsAlive(host))
				{
					_callback(this, host, i, range, Reason.Testing);
					if (OncRpc.GetVxi11Port(IPAddress.Parse(host.IpAddressString), PingTimeoutMilliseconds) > 0)
					{
						_callback(this, host, i, range, Reason.Found);
						continue;
					}
				}
				_callback(this, host, i, range, Reason.Skipping);
			}
			_callback(this, end, range, range, Cancel ? Reason.Canceled : Reason.Finished);
		}

		private bool IsAlive(IPAddressEX host)
		{
			try
			{
				using (ICMP icmp = ICMP.CreateSendInstance())
				{
					return icmp.PingOneSynchronous(host, PingTimeoutMilliseconds);
				}
			}
			catch (Exception e)
			{
				IoLog.Message(String.Format("Ping of {0} failed: {1}", host.IpAddressString, e.Message), "NonLocalServerSearch");
				return false;
			}
		}
	}
}
