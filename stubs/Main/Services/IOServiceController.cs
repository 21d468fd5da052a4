// Stand-in for the IO libraries' service controller (a wrapper over the Windows Service Control
// Manager that sends custom commands to the IO services). It does the services' work in-process,
// on what the program reads:
// - RestartAgilentPxiResourceManager: the PXI resource manager rescans (ModInstDiscovery over the
//   agModInst stand-in) and then sets its named "done" event. Named events exist only within one
//   process under Mono, so a handle to it is kept open here.
// - Enable/DisableAgilent488(SysWow64): swaps gpib-32.dll and gpib-32.orig.dll in the (32-bit)
//   system directory and saves the matching Gpib32Status code, as IocUtility reads them.
// - Start/StopRemoteIOServer: sets the LAN server startup/shutdown event of cfutil32, which
//   IocUtility.LanServerRunning reads.
using System;
using System.IO;
using System.Threading;

namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// Sends custom commands to the IO services.
	/// </summary>
	public class IOServiceController : IDisposable
	{
		/// <summary>The event the PXI resource manager sets when its scan is done (the protocol with its clients).</summary>
		private const string PxiRMDoneEventName = @"Global\Agilent_Shared_PXIRM_Event_{5DEC34FB-7521-4301-A969-AE95AB90EC56}";
		private static EventWaitHandle s_pxiRMDoneEvent;
		private static readonly object s_lock = new object();

		private IOServiceController()
		{
		}

		/// <summary>
		/// A controller for the IO services; null when they are not installed.
		/// </summary>
		public static IOServiceController CreateInstance()
		{
			return new IOServiceController();
		}

		/// <summary>
		/// Carries out the command; true when it succeeded.
		/// </summary>
		public bool ExecuteCustomCommand(IOServiceControllerInterface.Command command)
		{
			try
			{
				switch (command)
				{
					case IOServiceControllerInterface.Command.RestartAgilentPxiResourceManager:
						RestartPxiResourceManager();
						return true;
					case IOServiceControllerInterface.Command.EnableAgilent488:
						return SwitchGpib32(Environment.SystemDirectory, true, false);
					case IOServiceControllerInterface.Command.DisableAgilent488:
						return SwitchGpib32(Environment.SystemDirectory, false, false);
					case IOServiceControllerInterface.Command.EnableAgilent488SysWow64:
						return SwitchGpib32(IocUtility.Get32BitSystemDirectory(), true, true);
					case IOServiceControllerInterface.Command.DisableAgilent488SysWow64:
						return SwitchGpib32(IocUtility.Get32BitSystemDirectory(), false, true);
					case IOServiceControllerInterface.Command.StartRemoteIOServer:
						IocUtility.SetLanServerStartupEvent();
						return true;
					case IOServiceControllerInterface.Command.StopRemoteIOServer:
						IocUtility.SetLanServerShutdownEvent();
						return true;
				}
			}
			catch (Exception ex)
			{
				IoLog.Error(ex.ToString(), "IOServiceController.ExecuteCustomCommand " + command);
			}
			return false;
		}

		private static void RestartPxiResourceManager()
		{
			lock (s_lock)
			{
				try
				{
					new ModInstDiscovery().Rediscover();
				}
				catch (Exception ex)
				{
					IoLog.Error(ex.ToString(), "IOServiceController: PXI rescan");
				}
				if (s_pxiRMDoneEvent == null)
				{
					s_pxiRMDoneEvent = new EventWaitHandle(false, EventResetMode.ManualReset, PxiRMDoneEventName);
				}
				s_pxiRMDoneEvent.Set();
			}
		}

		/// <summary>
		/// Enabling puts the IO libraries' gpib-32.dll in place and keeps the other file as
		/// gpib-32.orig.dll; disabling swaps them back. The saved status becomes 4 (ours, another
		/// kept; or none left) or 1 (ours, nothing kept) after enabling, 2 (the other's) after
		/// disabling. True when the library is then switched as asked.
		/// </summary>
		private static bool SwitchGpib32(string directory, bool enable, bool sysWow64)
		{
			string active = Path.Combine(directory, "gpib-32.dll");
			string kept = Path.Combine(directory, "gpib-32.orig.dll");
			string swap = Path.Combine(directory, "gpib-32.swap.dll");
			Gpib32Status current = IocUtility.GetGpib32Status(sysWow64);
			bool ours = current == Gpib32Status.AgtInstalledFile || current == Gpib32Status.OverWrtByAgt;
			if (ours != enable && File.Exists(kept))
			{
				if (File.Exists(active))
				{
					File.Move(active, swap);
					File.Move(kept, active);
					File.Move(swap, kept);
				}
				else
				{
					File.Move(kept, active);
				}
			}
			else if (ours && !enable && File.Exists(active))
			{
				File.Move(active, kept);
			}
			int status = enable ? (File.Exists(kept) ? 4 : 1) : (File.Exists(active) ? 2 : 4);
			if (sysWow64)
			{
				IoRegistry.Gpib32StatusSysWow64 = status;
			}
			else
			{
				IoRegistry.Gpib32Status = status;
			}
			current = IocUtility.GetGpib32Status(sysWow64);
			return enable == (current == Gpib32Status.AgtInstalledFile || current == Gpib32Status.OverWrtByAgt);
		}

		public void Dispose()
		{
		}
	}
}
