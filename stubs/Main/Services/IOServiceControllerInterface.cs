// Stand-in for the IO libraries' service controller contract: the custom commands that the IO
// services (PXI resource manager, remote IO server, GPIB 488 switch) accept. Used with
// IOServiceController.cs here.
namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// The commands an IOServiceController can send to the IO services.
	/// </summary>
	public sealed class IOServiceControllerInterface
	{
		private IOServiceControllerInterface()
		{
		}

		public enum Command
		{
			/// <summary>Restart the PXI resource manager, which rescans the PXI system.</summary>
			RestartAgilentPxiResourceManager,
			/// <summary>Put the IO libraries' gpib-32.dll in place in the system directory.</summary>
			EnableAgilent488,
			/// <summary>Put the other vendor's gpib-32.dll back in the system directory.</summary>
			DisableAgilent488,
			/// <summary>EnableAgilent488 for the 32-bit system directory.</summary>
			EnableAgilent488SysWow64,
			/// <summary>DisableAgilent488 for the 32-bit system directory.</summary>
			DisableAgilent488SysWow64,
			/// <summary>Start the remote IO server (LAN sharing of this computer's interfaces).</summary>
			StartRemoteIOServer,
			/// <summary>Stop the remote IO server.</summary>
			StopRemoteIOServer
		}
	}
}
