using System;
using System.Linq;
using System.Xml.Linq;

namespace Agilent.TMFramework.Connectivity.LxiInfo
{
	/// <summary>
	/// The LXI identification document an instrument serves (by default at
	/// /lxi/identification.xml). Every string is non-null; a missing element reads as "".
	/// </summary>
	public class LxiInfoXml
	{
		/// <summary>
		/// The path used when the configured one is empty.
		/// </summary>
		public const string DefaultInfoPath = "/lxi/identification.xml";

		private LxiInfoXml()
		{
		}

		/// <summary>
		/// Form the URL of the identification document, e.g. ("10.1.1.5", "/lxi/identification.xml")
		/// gives "http://10.1.1.5/lxi/identification.xml".
		/// </summary>
		public static string MakeInfoUrl(string host, string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				path = DefaultInfoPath;
			}
			if (!path.StartsWith("/"))
			{
				path = "/" + path;
			}
			return "http://" + host + path;
		}

		/// <summary>
		/// Parse an identification document. The namespace of the elements is ignored, so every
		/// version of the schema reads alike. Throws on text that is not XML.
		/// </summary>
		public static LxiInfoXml Parse(string xmlText)
		{
			XElement root = XDocument.Parse(xmlText).Root;
			LxiInfoXml info = new LxiInfoXml();
			info.Manufacturer = Value(root, "Manufacturer");
			info.Model = Value(root, "Model");
			info.SerialNumber = Value(root, "SerialNumber");
			info.FirmwareRevision = Value(root, "FirmwareRevision");
			info.Description = Value(root, "ManufacturerDescription");
			info.UserDescription = Value(root, "UserDescription");
			info.DriverUrl = Value(root, "DriverURL");
			info.SpecificationVersion = Value(root, "LXIVersion");
			info.LxiClass = Value(root, "LXIClass");
			// The interface block holds the MAC address and the VISA addresses.
			info.MacAddress = root.Descendants().Where(e => e.Name.LocalName == "MACAddress")
				.Select(e => e.Value.Trim()).FirstOrDefault() ?? string.Empty;
			info.InstrumentAddressString = root.Descendants().Where(e => e.Name.LocalName == "InstrumentAddressString")
				.Select(e => e.Value.Trim()).Where(s => s.Length > 0).ToArray();
			return info;
		}

		private static string Value(XElement root, string name)
		{
			XElement e = root.Elements().FirstOrDefault(x => x.Name.LocalName == name);
			return e == null ? string.Empty : e.Value.Trim();
		}

		public string Manufacturer { get; private set; }
		public string Model { get; private set; }
		public string SerialNumber { get; private set; }
		public string FirmwareRevision { get; private set; }
		public string Description { get; private set; }
		public string UserDescription { get; private set; }
		public string DriverUrl { get; private set; }
		public string SpecificationVersion { get; private set; }
		public string LxiClass { get; private set; }
		public string MacAddress { get; private set; }
		public string[] InstrumentAddressString { get; private set; }
	}
}
