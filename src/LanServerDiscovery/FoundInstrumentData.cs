using Agilent.TMFramework.Connectivity.Model.Controls;
using Agilent.TMFramework.Connectivity.WebPageScraper;

namespace Agilent.TMFramework.Connectivity.LanServerDiscovery
{
	/// <summary>
	/// One instrument chosen in the Add LAN Instruments dialog: its address and what was learnt
	/// about it.
	/// </summary>
	public class FoundInstrumentData
	{
		public FoundInstrumentData(ItemData item)
		{
			Ip = item.HostInfo;
			Data = item.InstrData;
		}

		public IPAddressEX Ip { get; private set; }
		public DataDictionary Data { get; private set; }
	}
}
