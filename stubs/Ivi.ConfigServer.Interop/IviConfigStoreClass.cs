// Stand-in for the IVI Configuration Server's COM interop assembly (Ivi.ConfigServer.Interop): the
// configuration store object. Deserialize reads the hardware assets of an IVI configuration store
// XML file (<IviConfigStore><HardwareAssets><IviHardwareAsset><Name/><Description/>
// <IOResourceDescriptor/></IviHardwareAsset>...); see the sample IviConfigurationStore.xml here.
// The store's locations come from the environment: IVI_CONFIG_STORE (process default location) and
// IVI_MASTER_STORE (master location); each is empty when its variable is not set.
using System;
using System.Xml;

namespace Ivi.ConfigServer.Interop
{
	/// <summary>
	/// The IVI configuration store: its locations and, once deserialized, its hardware assets.
	/// </summary>
	public class IviConfigStoreClass
	{
		private IviHardwareAssetCollection m_hardwareAssets = new IviHardwareAssetCollection();

		/// <summary>The store file this process uses instead of the master; empty when none.</summary>
		public string ProcessDefaultLocation
		{
			get { return Environment.GetEnvironmentVariable("IVI_CONFIG_STORE") ?? string.Empty; }
		}

		/// <summary>The machine's master store file; empty when none.</summary>
		public string MasterLocation
		{
			get { return Environment.GetEnvironmentVariable("IVI_MASTER_STORE") ?? string.Empty; }
		}

		/// <summary>The hardware assets read by the last Deserialize.</summary>
		public IviHardwareAssetCollection HardwareAssets
		{
			get { return m_hardwareAssets; }
		}

		/// <summary>
		/// Reads the store file. Throws when it is missing or not a configuration store; the
		/// assets read before then are kept.
		/// </summary>
		public void Deserialize(string location)
		{
			XmlDocument document = new XmlDocument();
			document.Load(location);
			if (document.DocumentElement == null || document.DocumentElement.Name != "IviConfigStore")
			{
				throw new XmlException(string.Format("{0} is not an IVI configuration store.", location));
			}
			IviHardwareAssetCollection assets = new IviHardwareAssetCollection();
			// References to assets elsewhere in the store (idref) are not assets themselves.
			foreach (XmlElement element in document.DocumentElement.SelectNodes("HardwareAssets/IviHardwareAsset[not(@idref)]"))
			{
				assets.Add(new IviHardwareAsset(Text(element, "Name"), Text(element, "Description"), Text(element, "IOResourceDescriptor")));
			}
			m_hardwareAssets = assets;
		}

		private static string Text(XmlElement element, string child)
		{
			XmlNode node = element.SelectSingleNode(child);
			return node == null ? string.Empty : node.InnerText.Trim();
		}
	}
}
