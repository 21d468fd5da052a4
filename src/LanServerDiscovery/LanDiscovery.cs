using System;
using System.Collections.Generic;
using System.Net;

namespace Agilent.TMFramework.Connectivity.LanServerDiscovery
{
	/// <summary>
	/// Checks LAN hosts for VXI-11 devices on behalf of one TCP/IP interface.
	/// </summary>
	public class LanDiscovery : IDisposable
	{
		private readonly Dictionary<string, bool> _answers = new Dictionary<string, bool>();
		private bool _disposed;

		private LanDiscovery(IocInterfaceTcpip lanInterface, ApplicationServices services)
		{
			Interface = lanInterface;
		}

		/// <summary>
		/// The host name a new LAN instrument starts with.
		/// </summary>
		public static string HostNameDefault
		{
			get { return ResMgr.GetString(ResMgr.LanDiscovery_HostNameDefault); }
		}

		public static LanDiscovery CreateInstance(IocInterfaceTcpip lanInterface, ApplicationServices services)
		{
			return new LanDiscovery(lanInterface, services);
		}

		/// <summary>
		/// The interface the instruments are to be added to (null when there is none).
		/// </summary>
		public IocInterfaceTcpip Interface { get; private set; }

		/// <summary>
		/// True when a link to the device name can be opened at the host within the timeout. An
		/// answer already found for the same host and name is reused.
		/// </summary>
		public bool RemoteNameRespondsWithTimeout(IPAddressEX host, string deviceName, TimeSpan timeout)
		{
			return RemoteNameRespondsWithTimeout(true, host, deviceName, timeout);
		}

		/// <summary>
		/// True when a link to the device name can be opened at the host within the timeout.
		/// </summary>
		/// <param name="useCachedAnswer">false to ask the host again even if it answered before.</param>
		public bool RemoteNameRespondsWithTimeout(bool useCachedAnswer, IPAddressEX host, string deviceName, TimeSpan timeout)
		{
			if (_disposed || host == null)
			{
				return false;
			}
			string key = host.IpAddressString + ";" + deviceName;
			lock (_answers)
			{
				bool known;
				if (useCachedAnswer && _answers.TryGetValue(key, out known))
				{
					return known;
				}
			}
			bool answers = false;
			try
			{
				IPAddress address = host.IsValidIpAddress
					? IPAddress.Parse(host.IpAddressString)
					: Array.Find(Dns.GetHostAddresses(host.Hostname), a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);
				answers = OncRpc.DeviceAnswers(address, deviceName, timeout);
			}
			catch (Exception e)
			{
				IoLog.Message(String.Format("{0} at {1} does not answer: {2}", deviceName, host.IpAddressString, e.Message), "LanDiscovery");
			}
			lock (_answers)
			{
				_answers[key] = answers;
			}
			return answers;
		}

		public void Dispose()
		{
			_disposed = true;
			lock (_answers)
			{
				_answers.Clear();
			}
		}
	}
}
