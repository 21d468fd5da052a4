using System.Collections.Generic;

namespace Agilent.TMFramework.Connectivity.LanServerDiscovery
{
	/// <summary>
	/// Addresses keyed by text: an IP string, or "name;protocol" for configured instruments.
	/// </summary>
	public class IpDictionary : Dictionary<string, IPAddressEX>
	{
	}

	/// <summary>
	/// The connection kinds a LAN instrument can be configured with.
	/// </summary>
	public enum LanProtocols
	{
		Instrument,
		Hislip,
		Socket
	}
}
