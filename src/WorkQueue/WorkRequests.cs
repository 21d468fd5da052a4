using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Agilent.TMFramework.Connectivity.LxiInfo;
using Agilent.TMFramework.Connectivity.Model.Controls;

namespace Agilent.TMFramework.Connectivity.WorkQueue
{
	public delegate void GetHostnameCompleteDelegate(int index, string hostname);
	public delegate void GetInstrumentIdnInfoCompleteDelegate(int index, string idn);
	public delegate void GetWebTitleCompleteDelegate(int index, string title);
	public delegate void GetXmlInfoCompleteDelegate(int index, LxiInfoXml info);

	/// <summary>
	/// A reverse name lookup of one address.
	/// </summary>
	public class HostnameRequestData
	{
		public HostnameRequestData(int index, IPAddressEX server, GetHostnameCompleteDelegate callback)
		{
			Index = index;
			Server = server;
			Callback = callback;
		}

		public int Index { get; private set; }
		public IPAddressEX Server { get; private set; }
		public GetHostnameCompleteDelegate Callback { get; private set; }
	}

	/// <summary>
	/// Fetch and parse an LXI identification document.
	/// </summary>
	public class InstrumentXmlInfoData
	{
		public InstrumentXmlInfoData(int index, string url, GetXmlInfoCompleteDelegate callback, string timeoutMs)
		{
			Index = index;
			Url = url;
			Callback = callback;
			int timeout;
			TimeoutMs = int.TryParse(timeoutMs, out timeout) ? timeout : 0;
		}

		public int Index { get; private set; }
		public string Url { get; private set; }
		public GetXmlInfoCompleteDelegate Callback { get; private set; }
		/// <summary>0 or less keeps the web request's own timeout.</summary>
		public int TimeoutMs { get; private set; }
	}

	/// <summary>
	/// An *IDN? query of one VISA address.
	/// </summary>
	public class InstrumentIdnData
	{
		public InstrumentIdnData(int index, string visaAddress, int timeoutMs, GetInstrumentIdnInfoCompleteDelegate callback)
		{
			Index = index;
			VisaAddress = visaAddress;
			TimeoutMs = timeoutMs;
			Callback = callback;
		}

		public int Index { get; private set; }
		public string VisaAddress { get; private set; }
		public int TimeoutMs { get; private set; }
		public GetInstrumentIdnInfoCompleteDelegate Callback { get; private set; }
	}

	/// <summary>
	/// Read the title of a host's home page.
	/// </summary>
	public class WebTitleData
	{
		public WebTitleData(int index, string host, int timeoutMs, GetWebTitleCompleteDelegate callback)
		{
			Index = index;
			Host = host;
			TimeoutMs = timeoutMs;
			Callback = callback;
		}

		public int Index { get; private set; }
		public string Host { get; private set; }
		public int TimeoutMs { get; private set; }
		public GetWebTitleCompleteDelegate Callback { get; private set; }
	}

	/// <summary>
	/// A host found by the address search, still to be checked for an instrument.
	/// </summary>
	public class HostnameValidateData
	{
		public HostnameValidateData(int index, IPAddressEX host, ItemData item)
		{
			Index = index;
			Host = host;
			Item = item;
		}

		public int Index { get; private set; }
		public IPAddressEX Host { get; private set; }
		public ItemData Item { get; private set; }
	}

	/// <summary>
	/// Worker: reverse lookup. Calls back with the host name, or "" when the address has none.
	/// </summary>
	public class GetHostnameInternal
	{
		public void GetHostname(object request)
		{
			HostnameRequestData data = (HostnameRequestData)request;
			string hostname = string.Empty;
			try
			{
				string ip = data.Server.IpAddressString;
				string name = Dns.GetHostEntry(ip).HostName;
				if (name != null && name != ip)
				{
					hostname = name;
				}
			}
			catch (Exception e)
			{
				IoLog.Message(String.Format("No host name for {0}: {1}", data.Server.IpAddressString, e.Message), "GetHostnameInternal");
			}
			data.Callback(data.Index, hostname);
		}
	}

	/// <summary>
	/// Worker: LXI identification document. Calls back with null when it cannot be read or parsed.
	/// </summary>
	public class GetInstrumentXmlInfoInternal
	{
		public void GetXmlInfo(object request)
		{
			InstrumentXmlInfoData data = (InstrumentXmlInfoData)request;
			LxiInfoXml info = null;
			try
			{
				info = LxiInfoXml.Parse(WebText.Get(data.Url, data.TimeoutMs));
			}
			catch (Exception e)
			{
				IoLog.Message(String.Format("No LXI identification at {0}: {1}", data.Url, e.Message), "GetInstrumentXmlInfoInternal");
			}
			data.Callback(data.Index, info);
		}
	}

	/// <summary>
	/// Worker: *IDN? through the IO libraries. Calls back with the reply, or "" on any failure.
	/// </summary>
	public class GetInstrumentIdnDataInternal
	{
		public void GetIdnData(object request)
		{
			InstrumentIdnData data = (InstrumentIdnData)request;
			string idn = string.Empty;
			try
			{
				TestDevice device = TestDevice.CreateInstance();
				if (device != null)
				{
					try
					{
						idn = device.IdentifyInstrument(data.VisaAddress, data.TimeoutMs) ?? string.Empty;
					}
					finally
					{
						device.Close();
					}
				}
			}
			catch (Exception e)
			{
				IoLog.Message(String.Format("No *IDN? reply from {0}: {1}", data.VisaAddress, e.Message), "GetInstrumentIdnDataInternal");
			}
			data.Callback(data.Index, idn.Trim());
		}
	}

	/// <summary>
	/// Worker: home page title. Calls back with the title text, or "" when there is none.
	/// </summary>
	public class GetWebTitleInternal
	{
		private static readonly Regex TitlePattern = new Regex(@"<title[^>]*>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);

		public void GetWebTitle(object request)
		{
			WebTitleData data = (WebTitleData)request;
			string title = string.Empty;
			try
			{
				Match m = TitlePattern.Match(WebText.Get("http://" + data.Host + "/", data.TimeoutMs));
				if (m.Success)
				{
					title = Regex.Replace(System.Web.HttpUtility.HtmlDecode(m.Groups[1].Value), @"\s+", " ").Trim();
				}
			}
			catch (Exception e)
			{
				IoLog.Message(String.Format("No web page at {0}: {1}", data.Host, e.Message), "GetWebTitleInternal");
			}
			data.Callback(data.Index, title);
		}
	}

	/// <summary>
	/// HTTP GET of a text document.
	/// </summary>
	internal static class WebText
	{
		public static string Get(string url, int timeoutMs)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
			if (timeoutMs > 0)
			{
				request.Timeout = timeoutMs;
				request.ReadWriteTimeout = timeoutMs;
			}
			request.Proxy = null;
			using (WebResponse response = request.GetResponse())
			using (StreamReader reader = new StreamReader(response.GetResponseStream()))
			{
				return reader.ReadToEnd();
			}
		}
	}
}
