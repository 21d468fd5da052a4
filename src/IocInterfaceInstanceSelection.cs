using System;

namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// Summary description for IocInterfaceInstanceSelection.
	/// </summary>
	public class IocInterfaceInstanceSelection
	{
		/// <summary>
		/// running index of the interface instance
		/// </summary>
		public int InterfaceIndex;

		/// <summary>
		/// The display string of one GPIB or USB interface instance
		/// </summary>
		public string SelectionEntry = String.Empty;

		/// <summary>
		/// description / additional explanations for this entry
		/// </summary>
		public string DescriptionText = String.Empty;

		/// <summary>
		/// index of the agent element
		/// </summary>
		public int AgentIndex = -1;

	}

}
