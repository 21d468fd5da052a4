/*
 * Checks TCP/IP devices against mDNS announcements: VerifyTcpipDevices snapshots the announcement
 * array into _announcements, and VerifyTcpipDevice then matches one device against that snapshot
 * by host name or IP address.
 */
using System;
using Agilent.TMFramework.Connectivity.LanServerDiscovery;

namespace Agilent.TMFramework.Connectivity
{
	public class TcpipDeviceVerification
	{
		private mDNSRecord[] _announcements;
		
		public TcpipDeviceVerification()
		{
		}

		#region PUBLIC
		public void VerifyTcpipDevices(IocModel model)
		{
			try
			{
				mDNSMonitor.StartMonitoring();
				_announcements = mDNSMonitor.GetmDNSArray();
			}
			finally
			{
				mDNSMonitor.StopMonitoring();
			}
		}
		
		public void VerifyTcpipDevice(IocModel model, IocInstrumentTcpip device)
		{
			string idnString = String.Empty;
			bool verified = false;
			// Needs VerifyTcpipDevices to run first, or _announcements is null and foreach throws;
			// the first match wins and an unmatched device is left unchanged.
			foreach (mDNSRecord record in _announcements)
			{
				if(device.HostName == record.HostName || device.IpAddressString == record.IpAddress)
				{
					verified = true;
					idnString = String.Format("{0},{1},{2},{3}", record.Manufacturer, record.Model, record.SerialNumber, record.FirmwareVersion);
					break;
				}
			}
			if (verified)
			{
				device.IdnString = idnString;
				device.Verified = true;
				device.FailedReason = String.Empty;
			}
		}		
		#endregion PUBLIC
	}
}
