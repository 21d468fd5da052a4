// Stand-in for the IVI Configuration Server's COM interop assembly (Ivi.ConfigServer.Interop): the
// hardware assets of the configuration store (see IviConfigStoreClass.cs).
using System.Collections;
using System.Collections.Generic;

namespace Ivi.ConfigServer.Interop
{
	/// <summary>
	/// The hardware assets of a configuration store, in the order of the store file.
	/// </summary>
	public class IviHardwareAssetCollection : IEnumerable
	{
		private readonly List<IviHardwareAsset> m_assets = new List<IviHardwareAsset>();

		public int Count
		{
			get { return m_assets.Count; }
		}

		internal void Add(IviHardwareAsset asset)
		{
			m_assets.Add(asset);
		}

		public IEnumerator GetEnumerator()
		{
			return m_assets.GetEnumerator();
		}
	}
}
