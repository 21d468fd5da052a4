using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Agilent.TMFramework.Connectivity.LanServerDiscovery
{
	/// <summary>
	/// The local IPv4 networks that multicast and broadcast discovery may use. The application
	/// setting "LanDiscovery.Interfaces" lists interface addresses (comma separated), or "*" for
	/// every interface that is up. Without the setting only the loopback network is used, so no
	/// discovery traffic leaves this computer unless asked to.
	/// </summary>
	internal static class LanNetworks
	{
		public const string InterfacesSetting = "LanDiscovery.Interfaces";

		/// <summary>
		/// Local address and mask of each network to use.
		/// </summary>
		public static List<KeyValuePair<IPAddress, IPAddress>> Selected()
		{
			string setting = ConfigurationManager.AppSettings[InterfacesSetting];
			string[] wanted = (setting ?? IPAddress.Loopback.ToString()).Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
			return All().Where(n => wanted.Contains("*") ? n.Key.Equals(IPAddress.Loopback) || IsUp(n.Key) : wanted.Contains(n.Key.ToString())).ToList();
		}

		/// <summary>
		/// Every IPv4 address of this computer with its mask.
		/// </summary>
		public static List<KeyValuePair<IPAddress, IPAddress>> All()
		{
			List<KeyValuePair<IPAddress, IPAddress>> result = new List<KeyValuePair<IPAddress, IPAddress>>();
			foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
			{
				foreach (UnicastIPAddressInformation address in nic.GetIPProperties().UnicastAddresses)
				{
					if (address.Address.AddressFamily == AddressFamily.InterNetwork)
					{
						IPAddress mask = address.IPv4Mask ?? IPAddress.Parse("255.255.255.0");
						result.Add(new KeyValuePair<IPAddress, IPAddress>(address.Address, mask));
					}
				}
			}
			return result;
		}

		private static bool IsUp(IPAddress address)
		{
			return NetworkInterface.GetAllNetworkInterfaces().Any(nic => nic.OperationalStatus == OperationalStatus.Up
				&& nic.GetIPProperties().UnicastAddresses.Any(u => u.Address.Equals(address)));
		}

		/// <summary>
		/// The first and last host address of a network, limited to the 254 hosts of the /24
		/// around the address when the network is wider (e.g. 127.0.0.1/8 gives 127.0.0.1 to
		/// 127.0.0.254).
		/// </summary>
		public static void HostRange(IPAddress address, IPAddress mask, out uint first, out uint last)
		{
			uint a = ToUInt(address);
			uint m = ToUInt(mask);
			if (m < 0xFFFFFF00u)
			{
				m = 0xFFFFFF00u;
			}
			first = (a & m) + 1;
			last = (a | ~m) - 1;
		}

		public static uint ToUInt(IPAddress address)
		{
			byte[] b = address.GetAddressBytes();
			return (uint)(b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3]);
		}

		public static IPAddress FromUInt(uint value)
		{
			return new IPAddress(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value });
		}
	}
}
