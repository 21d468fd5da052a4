// Stand-in for the IVI Configuration Server's COM interop assembly (Ivi.ConfigServer.Interop): one
// hardware asset of the configuration store (see IviConfigStoreClass.cs).
namespace Ivi.ConfigServer.Interop
{
	/// <summary>
	/// A physical instrument known to the IVI configuration store, with the VISA resource it is
	/// reached at.
	/// </summary>
	public class IviHardwareAsset
	{
		private readonly string m_name;
		private readonly string m_description;
		private readonly string m_ioResourceDescriptor;

		public IviHardwareAsset(string name, string description, string ioResourceDescriptor)
		{
			m_name = name;
			m_description = description;
			m_ioResourceDescriptor = ioResourceDescriptor;
		}

		public string Name
		{
			get { return m_name; }
		}

		public string Description
		{
			get { return m_description; }
		}

		/// <summary>The VISA resource descriptor (or alias) of the instrument.</summary>
		public string IOResourceDescriptor
		{
			get { return m_ioResourceDescriptor; }
		}
	}
}
