// Stand-in for the SICL library's VXI resource-manager record (the struct the native ivxirminfo call
// fills), as it crosses the IO server boundary. No field of it is read by the program.
using System;

namespace Agilent.TMFramework.Connectivity
{
	/// <summary>SICL library types used over the IO server contract.</summary>
	public static class Sicl
	{
		/// <summary>VXI resource-manager information of one logical address.</summary>
		[Serializable]
		public struct VxiInfo
		{
			// The program only passes it through; no field of it is read.
		}
	}
}
