/*
 * Plain data holder for one interface-type choice: a count, display and description strings, and
 * an agent index.
 */
using System;

namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// Summary description for IocInterfaceTypeSelection.
	/// </summary>
	public class IocInterfaceTypeSelection
	{
		public int InterfaceCount;

		public string SelectionEntry = String.Empty;

		public string DescriptionText = String.Empty;

		/// <summary>
		/// Defaults to -1 rather than 0 unless a caller assigns it.
		/// </summary>
		public int AgentIndex = -1;
	}

}
