using System;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Collections;
using System.Collections.Generic;
using Agilent.TMFramework.Connectivity.InstrumentDriverInfo;

namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// Wrapper class for all IO Library calls
	/// </summary>
	public class IocUtility
	{
		const bool SysWow64True = true;
		const bool SysWow64False = false;

		[DllImport("Kernel32.dll")] static extern
		int GetSystemWow64Directory([In, Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder lpBuffer, [MarshalAs(UnmanagedType.U4)] UInt32 size);

		#region cfutil32.dll imports
		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int generic_delete_interface_entry([In] string sectionName);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int read_sicl_config([In] string szKey, [In] string szValue, [In] string nDefault,
			[Out] byte[] buffer, [In] UInt32 size);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int hw_resource_changed();

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern void mark_hw_resource_changed();

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int synch_config();

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int io_config_lock(int lockValue);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int io_config_lock_wait(int lockValue, int waitMs);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int ace_lock(int lockValue);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int ace_lock_wait(int lockValue, int waitMs);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int is_ace_locked();

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int configChangeWait(int waitMs);

		[DllImport("intfcfg\\cfutil32.dll", EntryPoint = "setConfigChangeEvent", CharSet = CharSet.Ansi, SetLastError = true)]
		public static extern void SetConfigChangeEvent();

		[DllImport("intfcfg\\cfutil32.dll", EntryPoint = "resetConfigChangeEvent", CharSet = CharSet.Ansi, SetLastError = true)]
		public static extern void ResetConfigChangeEvent();



		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int lanServerStartupWait(int waitMs);

		[DllImport("intfcfg\\cfutil32.dll", EntryPoint = "setLanServerStartupEvent", CharSet = CharSet.Ansi, SetLastError = true)]
		public static extern void SetLanServerStartupEvent();

		[DllImport("intfcfg\\cfutil32.dll", EntryPoint = "resetLanServerStartupEvent", CharSet = CharSet.Ansi, SetLastError = true)]
		public static extern void ResetLanServerStartupEvent();

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int lanServerShutdownWait(int waitMs);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int lanServerRunningWait(int waitMs);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int ioControlRunningWait(int waitMs);

		[DllImport("intfcfg\\cfutil32.dll", EntryPoint = "setLanServerShutdownEvent", CharSet = CharSet.Ansi, SetLastError = true)]
		public static extern void SetLanServerShutdownEvent();

		[DllImport("intfcfg\\cfutil32.dll", EntryPoint = "resetLanServerShutdownEvent", CharSet = CharSet.Ansi, SetLastError = true)]
		public static extern void ResetLanServerShutdownEvent();

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int lanServerStartupShutdownWait(int waitMs);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern void do_visa_start_stuff([In] string cmdLine);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern void do_visa_end_stuff([In] IntPtr hWnd);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int get_version();

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int get_max_cfg_intfs();

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int get_available_intf_section([Out] byte[] buffer);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int irq_available(int irq);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int assign_irq(int irq);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern void unassign_irq(int irq);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int lu_available(int lu);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int assign_lu(int lu);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int unassign_lu(int lu);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int interface_name_available([In] string name);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int assign_interface_name([In] string name);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int unassign_interface_name([In] string name);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int visa_interface_name_available([In] string name);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int assign_visa_interface_name([In] string name);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int unassign_visa_interface_name([In] string name);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int read_sicl_config_int([In] string szKey, [In] string szValue, [In] int nDefault);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int update_sicl_config([In] string szKey, [In] string szValue, [In] string szData);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int update_sicl_config2([In] string szKey, [In] string szValue, int type, byte[] data, int size);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern void get_reg_rsrc_info();

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern void initialize_resource_info();

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern void uninitialize_resource_info();

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int initialize_dll();

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern void uninitialize_dll();

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int valid_sicl_name([In] string name);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int unalias_sicl_name([In] string aliasName, StringBuilder openString, int maxLength);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int unalias_visa_name([In] string aliasName, StringBuilder openString, int maxLength);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int get_sicl_alias(int index, StringBuilder aliasName, ref int aliasNameLength,
			StringBuilder unaliasedName, ref int unaliasedNameLength);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int get_visa_alias(int index, StringBuilder aliasName, ref int aliasNameLength,
			StringBuilder unaliasedName, ref int unaliasedNameLength);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int update_alias_name([In] string aliasName, [In] string siclName, [In] string visaName);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int installKernelDriver([In] string infFile, [In] string hwId);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int boardNumber_available(int boardNumber);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int assign_boardNumber(int boardNumber);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int unassign_boardNumber(int boardNumber);

		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int doesNonAgilent488BoardExist(int boardNumber);

		[DllImport("intfcfg\\cfutil32.dll", EntryPoint = "getNonAgilent488LibraryCopyrightString", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		public static extern string GetNonAgilent488LibraryCopyrightString();

		[DllImport("intfcfg\\cfutil32.dll", EntryPoint = "unloadNonAgilent488Library", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		public static extern void UnloadNonAgilent488Library();

		[DllImport("intfcfg\\cfutil32.dll", EntryPoint = "loadNonAgilent488Library", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		public static extern void LoadNonAgilent488Library();

		// Special handling for .vi files (UseVi = yes)
		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern void setup_visa_intf(int dummyWindowHandle, [In] string intfSection);

		// Add status entry to resource info list
		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern IntPtr add_config_status_entry([In] string sectionName, [In] string driverName, int valid);

		// Show balloon tip in notification area.
		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern void showBalloonTip([In] string message, [In] string caption, int warnLevel);

		[DllImport("intfcfg\\cfutil32.dll", EntryPoint = "siclLog", CharSet = CharSet.Ansi, SetLastError = true)]
		public static extern void SiclLog([In] string message);

		[DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode,
			CallingConvention = CallingConvention.StdCall)]
		static extern int GetPrivateProfileStringRaw(
			[In] string lpAppName, [In] string lpKeyName,
			[In] string lpDefault,
			StringBuilder lpReturnString,
			int nSize,
			[In] string lpFilename);

		/// <summary>
		/// Intialize the queue of configuration events.
		/// </summary>
		/// <returns>true if the queue was successfully initialized; otherwise false.</returns>
		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern bool ConfigEventQueue_initialize();

		/// <summary>
		/// Uninitialize the queue of configuration events.
		/// </summary>
		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern void ConfigEventQueue_uninitialize();

		/// <summary>
		/// Flush the event queue.
		/// </summary>
		[DllImport("intfcfg\\cfutil32.dll", EntryPoint = "ConfigEventQueue_flush", CharSet = CharSet.Ansi, SetLastError = true)]
		public static extern void ConfigEventQueue_Flush();

		/// <summary>
		/// Get the number of messages in the queue.
		/// </summary>
		/// <returns>The number of messages in the queue.</returns>
		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern int ConfigEventQueue_getCount();

		/// <summary>
		/// Blindly send a message to the taskbar.
		/// Note: this function is being deprecated - please do not use it.
		/// </summary>
		/// <param name="message">The message to add to the queue.</param>
		/// <returns>true if the message was successfully added to the queue; otherwise false.</returns>
		[DllImport("intfcfg\\cfutil32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern bool ConfigEventQueue_writeMessage(string message);

		/// <summary>
		/// Read a message from the queue immediately.
		/// </summary>
		/// <param name="buffer">The read will be stored in this buffer.</param>
		/// <returns>true if a message was successfully read from the queue; otherwise false.</returns>
		[DllImport("intfcfg\\cfutil32.dll", EntryPoint = "ConfigEventQueue_readMessage", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern bool ConfigEventQueue_readMessageRaw([Out] byte[] buffer, int bufferSize);

		/// <summary>
		/// Read a message from the queue but block while waiting for one to show up.
		/// </summary>
		/// <param name="buffer">The read will be stored in this buffer.</param>
		/// <returns>true if a message was successfully read from the queue; otherwise false.</returns>
		[DllImport("intfcfg\\cfutil32.dll", EntryPoint = "ConfigEventQueue_readMessageBlock", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern bool ConfigEventQueue_readMessageBlockRaw([Out] byte[] buffer, int bufferSize, int timeoutMilliseconds);

		#endregion

		#region IocUtility members

		/// <summary>Set this property to true when action was taken that requires the computer be rebooted.</summary>
		public static bool RebootRequired
		{
			// The stored flag is believed only while some INTF section still asks for a reboot. If
			// none does, the flag is cleared in the registry as well, so later reads return false
			// without rescanning.
			get
			{
				bool result = IoRegistry.RebootRequired;
				if (result && !IocUtility.AnInterfaceRequiresReboot())
				{
					result = false;
					// This write goes through the setter, so the persisted value is reset, not
					// just the local result.
					RebootRequired = false;
				}
				return result;
			}
			set
			{
				IoRegistry.RebootRequired = value;
			}
		}

		/// <summary>Ensure that cfutil32.dll will reload all driver assemblies.</summary>
		public static bool ReloadDrivers
		{
			get
			{
				// A missing ReloadDrivers value reads as 0, so the default is false.
				bool result = false;
				using (IoRegistry reg = new IoRegistry())
				{
					if (reg != null)
					{
						int value = result ? 1 : 0;
						value = reg.GetValue("ReloadDrivers", value);
						result = (value == 0) ? false : true;
					}
				}
				return result;
			}
			set
			{
				using (IoRegistry reg = new IoRegistry())
				{
					if (reg != null)
					{
						int reload = value ? 1 : 0;
						// Only true is stored. False deletes the value, and the getter reads that
						// absence as false.
						if (value)
							reg.SetValue("ReloadDrivers", reload);
						else
							reg.DeleteValue("ReloadDrivers");
					}
				}
			}
		}
			

		/// <summary>Get the OS version</summary>
		public static PlatformID OsVersion
		{
			get
			{
				return Environment.OSVersion.Platform;
			}
		}

		/// <summary>Determine whether the process is running as 64 bit.</summary>
		public static bool IsRunning64Bit
		{
			get
			{
				// A pointer wider than 4 bytes means a 64-bit process. Under WOW64 a 32-bit
				// process reports false even on a 64-bit OS.
				return Marshal.SizeOf(typeof(IntPtr)) > 4;
			}
		}

		/// <summary>
		/// Get the interface configuration section name of the ioci device in Registry.
		/// </summary>
		/// <param name="ioci">Input device.</param>
		/// <returns>The Registry interace section heading, eg. INTF1, INTF2, etc.</returns>
		public static string GetIntfSection(IocInterface ioci)
		{
			string intfSection = ioci.IntfSection;
			// Lookup happens only when the cached section is empty. The first match is written
			// back to the interface object, so later calls skip the registry scan.
			if (intfSection == string.Empty)
			{
				using (IoRegistry rootKey = new IoRegistry())
				{
					if (rootKey.IsValid)
					{
						// VISA names are compared without regard to case. Both sides are
						// upper-cased before comparison.
						string visaInterfaceName = ioci.VisaInterfaceId.ToUpper();

						// The "INTF" subkeys identify all of the interfaces.  Each subkey has
						// a "VisaName" string whose value identifies the visa interface name.
						string[] intfSubkeyNames = rootKey.GetSubKeyNames();
						foreach (string intfSubkey in intfSubkeyNames)
						{
							// Check only the "INTF" subkeys.
							if (intfSubkey.StartsWith("INTF"))
							{
								using (IoRegistry intfKey = rootKey.OpenSubkey(intfSubkey))
								{
									// Subkeys without a VISAName read as empty, and they never
									// match a non-empty interface id.
									if (intfKey.GetValue("VISAName", string.Empty).ToUpper() == visaInterfaceName)
									{
										intfSection = intfSubkey;
										ioci.IntfSection = intfSubkey;
										break;
									}
								}
							}
						}
					}
				}
			}

			return intfSection;
		}

		/// <summary>
		/// Get the interface configuration section name of the iocd device in Registry.
		/// </summary>
		/// <param name="iocd">Input device.</param>
		/// <returns>The Registry interace section heading, eg. INTF1, INTF2, etc.</returns>
		public static string GetIntfSection(IocDevice iocd)
		{
			string intfSection = iocd.IntfSection;
			if (intfSection == string.Empty)
			{
				using (IoRegistry rootKey = new IoRegistry())
				{
					// Parse the address to get the visa interface name.
					VisaInfo visaInfo = new VisaInfo(iocd.VisaAddress);
					if (rootKey.IsValid && visaInfo.ParseError == false)
					{
						string visaInterfaceName = visaInfo.VisaInterfaceId.ToUpper();

						// The "INTF" subkeys identify all of the interfaces.  Each subkey has
						// a "VisaName" string whose value identifies the visa interface name.
						string[] intfSubkeyNames = rootKey.GetSubKeyNames();
						foreach (string intfSubkey in intfSubkeyNames)
						{
							// Check only the "INTF" subkeys.
							if (intfSubkey.StartsWith("INTF"))
							{
								using (IoRegistry intfKey = rootKey.OpenSubkey(intfSubkey))
								{
									if (intfKey.GetValue("VISAName", string.Empty).ToUpper() == visaInterfaceName)
									{
										intfSection = intfSubkey;
										iocd.IntfSection = intfSubkey;
										break;
									}
								}
							}
						}
					}
				}
			}

			return intfSection;
		}

		/// <summary>Checks if the supplied alias name is unique in the registry.</summary>
		public static bool IsVisaAliasUniqueInRegistry(string aliasName)
		{
			bool result = false;
			// The match ignores case on both sides. If the key cannot be opened, or anything else
			// throws, the result stays false, meaning not unique.
			string nameToCheck = aliasName.ToLower();
			try
			{
				using (IoRegistry rootKey = new IoRegistry())
				using (IoRegistry devicesKey = rootKey.OpenSubkey("VisaDevices"))
				{
					string[] names = devicesKey.GetValueNames();
					// Result becomes true only after the value names were read successfully, so an
					// empty VisaDevices key counts as unique.
					result = true;
					foreach (string name in names)
					{
						if (nameToCheck == name.ToLower())
						{
							result = false;
							break;
						}
					}
				}
			}
			catch
			{
			}
			return result;
		}

		/// <summary>Checks if the supplied alias name is unique in the registry.</summary>
		public static bool IsSiclAliasUniqueInRegistry(string aliasName)
		{
			bool result = false;
			// This uses the same rules as the VISA check but looks at the Devices key, which holds
			// SICL aliases.
			string nameToCheck = aliasName.ToLower();
			try
			{
				using (IoRegistry rootKey = new IoRegistry())
				using (IoRegistry devicesKey = rootKey.OpenSubkey("Devices"))
				{
					string[] names = devicesKey.GetValueNames();
					result = true;
					foreach (string name in names)
					{
						if (nameToCheck == name.ToLower())
						{
							result = false;
							break;
						}
					}
				}
			}
			catch
			{
			}
			return result;
		}

		/// <summary>
		/// Create an IocDevice object from a VISA address.
		/// </summary>
		/// <param name="visaAddress">The VISA address used to create the IocIo object.</param>
		public static IocDevice CreateIocDevice(string visaAddress)
		{
			IocDevice result = null;
			string intfSection;
			string driverName;
			VisaInfo visaInfo = new VisaInfo(visaAddress);
			// The SICL name, section and driver are resolved before the switch, because the TCPIP
			// branch needs the driver name and every created device gets all three.
			string siclInterfaceName = IocUtility.GetSiclInterfaceName(visaInfo.VisaInterfaceId, out intfSection, out driverName);

			// What type of resource is being requested?
			switch (visaInfo.ResourceClass)
			{
				case VisaResourceClass.BACKPLANE:
				case VisaResourceClass.INTFC:
				case VisaResourceClass.MEMACC:
				case VisaResourceClass.SERVANT:
					// Can't do anything with this.
					result = new IocDevice();
					result.Hidden = true;
					break;
				case VisaResourceClass.INSTR:
					// Determine the interface type that is being requested.
					switch (visaInfo.InterfaceType)
					{
						case VisaInterfaceType.ASRL:
							result = new IocInstrumentAsrl();
							break;
						case VisaInterfaceType.GPIB:
							result = new IocInstrumentGpib();
							// Parameters are optional. Each is applied only when present, and
							// Parse turns unreadable text into 0.
							if (visaInfo.ParamArray.Length > 0)
								((IocInstrumentGpib)result).PrimaryAddress = Parse(visaInfo.ParamArray[0]);
							if (visaInfo.ParamArray.Length > 1)
								((IocInstrumentGpib)result).SecondaryAddress = Parse(visaInfo.ParamArray[1]);
							break;
						case VisaInterfaceType.GPIBVXI:
							result = new IocInstrumentVxi();
							if (visaInfo.ParamArray.Length > 0)
								((IocInstrumentVxi)result).LogicalAddress = Parse(visaInfo.ParamArray[0]);
							break;
						case VisaInterfaceType.RSIB:
							result = new IocInstrumentRsib();
							if (visaInfo.ParamArray.Length > 0)
								((IocInstrumentRsib)result).HostName = visaInfo.ParamArray[0];
							break;
						case VisaInterfaceType.TCPIP:
							// rsib can be used over tcp/ip.
							if (driverName == "rsibTcp")
							{
								result = new IocInstrumentRsib();
								if (visaInfo.ParamArray.Length > 0)
									((IocInstrumentRsib)result).HostName = visaInfo.ParamArray[0];
							}
							else
							{
								result = new IocInstrumentTcpip();
								// Set the default port name.  Extract any specified values from the
								// visa address.  (They will override any defaults.)
								if (visaInfo.ParamArray.Length >= 2)
									((IocInstrumentTcpip)result).
										UpdateVisaSiclAddressForRemote(visaInfo.ParamArray[1], visaInfo.ParamArray[0]);
								else
									((IocInstrumentTcpip)result).UpdateVisaSiclAddressForRemote("inst0", visaInfo.ParamArray[0]);
							}
							break;
						case VisaInterfaceType.USB:
							result = new IocInstrumentUsb();
							if (visaInfo.ParamArray.Length > 0)
								((IocInstrumentUsb)result).ManufacturerId = Parse(visaInfo.ParamArray[0]);
							if (visaInfo.ParamArray.Length > 1)
								((IocInstrumentUsb)result).ModelCode = Parse(visaInfo.ParamArray[1]);
							if (visaInfo.ParamArray.Length > 2)
								((IocInstrumentUsb)result).SerialNumber = visaInfo.ParamArray[2];
							if (visaInfo.ParamArray.Length > 3)
								((IocInstrumentUsb)result).InterfaceNumber = Parse(visaInfo.ParamArray[3]);
							break;
						case VisaInterfaceType.VXI:
							result = new IocInstrumentVxi();
							if (visaInfo.ParamArray.Length > 0)
								((IocInstrumentVxi)result).LogicalAddress = Parse(visaInfo.ParamArray[0]);
							break;
						case VisaInterfaceType.PXI:
							result = new IocInstrumentPxi();
							// We never know which parameter style is being used.  Always use the literal address.
							((IocInstrumentPxi)result).UseLiteralVisaAddress = true;
							if (visaInfo.ParamArray.Length > 0)
								((IocInstrumentPxi)result).VisaAddress = visaInfo.VisaAddress;
							break;
					}
					break;
				case VisaResourceClass.SOCKET:
					// Determine the interface type that is being requested.
					switch (visaInfo.InterfaceType)
					{
						case VisaInterfaceType.GPIB:
						case VisaInterfaceType.USB:
						case VisaInterfaceType.ASRL:
						case VisaInterfaceType.VXI:
						case VisaInterfaceType.GPIBVXI:
						case VisaInterfaceType.RSIB:
						case VisaInterfaceType.PXI:
							// Can't do anything with these.
							break;
						// Only support TCP/IP for sockets.
						case VisaInterfaceType.TCPIP:
							result = new IocInstrumentTcpip();
							((IocInstrumentTcpip)result).IsSocket = true;
							// Set the default port name.  Extract any specified values from the
							// visa address.  (They will override any defaults.)
							string lanDeviceName = String.Empty;
							// A port of -1 marks the port as not given. An unparsable port falls
							// back to the device's current PortNumber rather than 0.
							int portNumber = IocInstrumentTcpip.sPortNumberNone;
							if (visaInfo.ParamArray.Length > 0)
								lanDeviceName = visaInfo.ParamArray[0];
							if (visaInfo.ParamArray.Length > 1)
								portNumber = Parse(visaInfo.ParamArray[1], ((IocInstrumentTcpip)result).PortNumber);
							((IocInstrumentTcpip)result).UpdateVisaSiclAddressForSocket(portNumber, lanDeviceName);
							break;
					}
					break;
			}

			// A null result means the combination was unsupported. In that case no interface data
			// is attached.
			if (result != null)
			{
				// These run after the switch so they override anything a constructor or update
				// call set. The stored VISA address is the parsed form.
				result.SiclInterfaceId = siclInterfaceName;
				result.VisaAddress = visaInfo.VisaAddress;
				result.IntfSection = intfSection;
			}
			return result;
		}

		/// <summary>
		/// Get the siclId used for the specified VISA interface.
		/// </summary>
		/// <param name="visaInterfaceName">The VISA interface specifying the desired instrument.</param>
		/// <returns>The SICL interface id for the visa interface specified as a parameter.</returns>
		public static string GetSiclInterfaceName(string visaInterfaceName, out string intfSection, out string driverName)
		{
			string siclInterfaceName = string.Empty;
			intfSection = string.Empty;
			driverName = string.Empty;
			try
			{
				// Get the key that identifies the instrument interface.
				using (IoRegistry rootKey = new IoRegistry())
				{
					// Check if the lan server is installed.
					if (rootKey.IsValid == false)
					{
						// Throwing here only reaches the catch below. The caller then sees empty
						// outputs, and the failure is written to the log.
						throw new ArgumentOutOfRangeException("GetSiclInterfaceName");
					}

					// The "INTF" subkeys identify all of the interfaces.  Each subkey has
					// a "VisaName" string whose value identifies the visa interface name.
					string[] intfSubkeyNames = rootKey.GetSubKeyNames();
					foreach (string intfSubkey in intfSubkeyNames)
					{
						// Check only the "INTF" subkeys.
						if (intfSubkey.StartsWith("INTF"))
						{
							using (IoRegistry intfKey = rootKey.OpenSubkey(intfSubkey))
							{
								string intfName = intfKey.GetValue("VISAName", string.Empty);
								if (intfName.ToUpper() == visaInterfaceName.ToUpper())
								{
									intfSection = intfSubkey;

									// When we get here we have found the matching entry.
									// Now determine whether the visa name is an alias or a real
									// interface identifier.
									string intfId = intfKey.GetValue("Interface", string.Empty);
									// An interface whose Interface value is missing leaves
									// driverName empty, which later rules out the RSIB-over-TCPIP
									// branch.
									if (intfId != string.Empty)
									{
										using (IoRegistry aliasKey = rootKey.OpenSubkey("Aliases"))
										{
											// If the Interface value names an entry in Aliases,
											// that entry's driver is used. Otherwise the Interface
											// value is itself the driver. Either is lower-cased
											// for comparison.
											string aliasDriver = aliasKey.GetValue(intfId, string.Empty);
											if (aliasDriver == string.Empty)
												driverName = intfId.ToLower();
											else
												// Alias names are case INsensitive.
												driverName = aliasDriver.ToLower();
										}
									}

									// The SICL name falls back to LANName for LAN entries that
									// have no Name. If both are missing, the result is empty.
									siclInterfaceName = intfKey.GetValue("Name", string.Empty);
									// DmodeLoader and other LAN Devices will not have a Name value.
									if (siclInterfaceName == string.Empty)
										siclInterfaceName = intfKey.GetValue("LANName", string.Empty);
									break;
								}
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "IocUtility.GetSiclInterfaceName");
			}
			return siclInterfaceName;
		}

		/// <summary>
		/// Parse the specified string but don't cause exceptions.  If there are problems just return 0.
		/// </summary>
		/// <param name="inputString">The string that should be parsed.</param>
		/// <returns>The integer the string was parsed into.</returns>
		public static int Parse(string inputString)
		{
			return Parse(inputString, 0);
		}

		/// <summary>
		/// Parse the specified string but don't cause exceptions.  If there are problems just return defaultString.
		/// </summary>
		/// <param name="inputString">The string that should be parsed.</param>
		/// <param name="defaultValue">If the string cannot be parsed return this value.</param>
		/// <returns>The integer the string was parsed into.</returns>
		public static int Parse(string inputString, int defaultValue)
		{
			// TryParse overwrites this on failure, which is why the default is returned explicitly
			// below. A null input throws at ToLower.
			int parsed = defaultValue;
			bool success = false;
			// A "0x" or "0X" prefix switches to hex with invariant culture. For example "0x1F"
			// gives 31 and "0x" alone gives the default. Plain numbers use the current culture.
			if (inputString.ToLower().StartsWith("0x"))
			{
				success = int.TryParse(inputString.Substring(2), System.Globalization.NumberStyles.HexNumber,
					CultureInfo.InvariantCulture, out parsed);
			}
			else
			{
				success = int.TryParse(inputString, out parsed);
			}

			if (success)
			{
				return parsed;
			}
			else
			{
				return defaultValue;
			}
		}

		/// <summary>Validate SICL instrument information.</summary>
		public static bool ValidateSiclInfo(IoRegistry intfKey, ArrayList errorList)
		{
			bool result = true;

			// Validate the Name.
			string name = intfKey.GetValue("Name", string.Empty);
			if (name.Length == 0)
			{
				errorList.Add(string.Format(ResMgr.GetString("IocUtility_ValueMissing"), "Name"));
				result = false;
			}
			else
			{
				// A name that passes the format check is reserved in the native name table as soon
				// as it is found free. A later duplicate in the same pass is then reported.
				if (IocUtility.ValidSiclName(name))
				{
					if (!IocUtility.SiclInterfaceNameAvailable(name))
					{
						string error = ResMgr.GetString("IocUtility_DuplicateSiclInterfaceId");
						errorList.Add(string.Format(error, name));
						result = false;
					}
					else
					{
						// This reservation is a side effect of validation. Validating the same
						// section twice reports its own name as a duplicate unless it is released
						// first.
						IocUtility.AssignSiclInterfaceName(name);
					}
				}
				else
				{
					// Sicl bug -- actually invalid name could have made it out of sicl as a valid name ... and the name
					//					may not make it through here ... sigh...
					errorList.Add(string.Format(ResMgr.GetString("IocUtility_ValueNotValid"), "Name", name));
					result = false;
				}
			}

			// Validate the Sicl logical unit number.
			int lu = intfKey.GetValue("LU", -1);
			// -1 is the sentinel for a missing LU, so an entry whose LU is stored as -1 is
			// reported as missing.
			if (lu == -1)
			{
				errorList.Add(string.Format(ResMgr.GetString("IocUtility_ValueMissing"), "LU"));
				result = false;
			}
			else
			{
				if (!IocUtility.LuAvailable(lu))
				{
					string error = ResMgr.GetString("IocUtility_DuplicateLogicalUnit");
					errorList.Add(string.Format(error, lu.ToString()));
					result = false;
				}
				else
				{
					// The LU is reserved once found free, following the same order as the name
					// check.
					IocUtility.AssignLu(lu);
				}
			}
			// Validate the Agilent488BoardNumber.
			int boardNumber = intfKey.GetValue("Agilent488BoardNumber", -1);
			// A board number is optional. It is checked and reserved only when present.
			if (boardNumber != -1)
			{
				if (!IocUtility.BoardNumberAvailable(boardNumber))
				{
					string error = ResMgr.GetString("IocUtility_DuplicateBoardNumber");
					errorList.Add(string.Format(error, boardNumber.ToString()));
					result = false;
				}
				else
				{
					IocUtility.AssignBoardNumber(boardNumber);
				}
			}

			return result;
		}

		/// <summary>Validate VISA instrument information.</summary>
		public static bool ValidateVisaInfo(IoRegistry intfKey, VisaInterfaceType visaIntfType, bool createValue, ArrayList errorList)
		{
			bool result = true;

			// The interface type string is written first, on every call, even when validation
			// later fails.
			intfKey.SetValue("VISAIntfType", VisaInfo.GetVisaInterfaceTypeString(visaIntfType));

			// Validate the VISA name.
			string visaName = intfKey.GetValue("VISAName", string.Empty);
			if (visaName.Length == 0)
			{
				if (createValue)
				{
					int i = 0;
					int attempts = 0;
					// Candidate names are the type string followed by 0, 1, 2 and so on, for
					// example GPIB0 then GPIB1. The search stops after 1000 tries.
					int maxAttempts = 1000;
					do
					{
						attempts += 1;
						visaName = string.Format("{0}{1}", VisaInfo.GetVisaInterfaceTypeString(visaIntfType), i.ToString());
						i += 1;
					}
					while (!IocUtility.VisaInterfaceNameAvailable(visaName) && attempts < maxAttempts);
					// If the loop ended on the attempt limit, attempts equals maxAttempts and no
					// name is stored. If a name was found earlier, attempts is smaller.
					if (attempts < maxAttempts)
					{
						intfKey.SetValue("VISAName", visaName);
					}
					else
					{
						errorList.Add(ResMgr.GetString("IocUtility_NoVisaNamesAvailable"));
						visaName = string.Empty;
						result = false;
					}
				}
				else
				{
					errorList.Add(string.Format(ResMgr.GetString("IocUtility_ValueMissing"), "VISAName"));
					result = false;
				}
			}
			// A generated name is checked and reserved again here, so its reservation follows the
			// same path as a name that was read.
			if (result)
			{
				if (!IocUtility.VisaInterfaceNameAvailable(visaName))
				{
					errorList.Add(string.Format(ResMgr.GetString("IocUtility_ValueDuplicate"), "VISAName", visaName));
					result = false;
				}
				else
				{
					IocUtility.AssignVisaInterfaceName(visaName);
				}
			}

			// The VISA interface setup runs whatever the result, including after errors.
			IocUtility.SetupVisaIntf(intfKey.SubKeyName);

			return result;
		}

		/// <summary>Validate ITR configuration information.</summary>
		public static void ValidateEnableExport(IoRegistry intfKey, bool enableExportDefault, ArrayList errorList)
		{
			// Validate the EnableExport registry value.
			byte enableExportState = (byte)intfKey.GetValue("EnableExport", enableExportDefault ? 1 : 0);
			intfKey.SetValue("EnableExport", enableExportState);
			intfKey.DeleteValue("EnablePassportMapping");
		}

		/// <summary>
		/// Verify that the specified value exists and contains something other than the defaultValue.
		/// </summary>
		/// <param name="keyValueName">The value that is being tested.</param>
		/// <param name="defaultValue">The value to verify the existing value against.</param>
		/// <returns>If keyValueName is not defaultValue then return true; otherwise return false.</returns>
		public static bool KeyValueExists(IoRegistry intfKey, string keyValueName, string defaultValue, ArrayList errorList)
		{
			bool result = true;

			string value = intfKey.GetValue(keyValueName, defaultValue);

			// A stored value equal to the default is indistinguishable from a missing one and is
			// reported as missing.
			if (value == defaultValue)
			{
				errorList.Add(string.Format(ResMgr.GetString("IocUtility_ValueMissing"), keyValueName));
				result = false;
			}

			return result;

		}

		/// <summary>
		/// Verify that the specified value exists and contains something other than the defaultValue.
		/// </summary>
		/// <param name="keyValueName">The value that is being tested.</param>
		/// <param name="defaultValue">The value to verify the existing value against.</param>
		/// <returns>If keyValueName is not defaultValue then return true; otherwise return false.</returns>
		public static bool KeyValueExists(IoRegistry intfKey, string keyValueName, int defaultValue, ArrayList errorList)
		{
			bool result = true;

			int value = intfKey.GetValue(keyValueName, defaultValue);

			if (value == defaultValue)
			{
				errorList.Add(string.Format(ResMgr.GetString("IocUtility_ValueMissing"), keyValueName));
				result = false;
			}

			return result;
		}

		/// <summary>
		/// Prepare the specified interface for easier operation when using the cfgadd and cfgdel system commands.
		/// This method checks for the existence of the specified value and adds it with a corresponding value if
		/// it does not exist.
		/// </summary>
		/// <param name="intfKey">The ioconfig registry section that contains the specified value.</param>
		/// <param name="keyValueName">The value name that should be checked.</param>
		/// <param name="defaultValue">The value string to use if the value does not already exist.</param>
		public static void KeyValueCheckCreate(IoRegistry intfKey, string keyValueName, string defaultValue)
		{
			string value = intfKey.GetValue(keyValueName, defaultValue);

			// Reading with the default returns the default when the value is absent, and the
			// default is then written. A value already equal to the default is simply rewritten.
			if (value == defaultValue)
			{
				intfKey.SetValue(keyValueName, defaultValue);
			}
		}

		/// <summary>
		/// Prepare the specified interface for easier operation when using the cfgadd and cfgdel system commands.
		/// This method checks for the existence of the specified value and adds it with a corresponding value if
		/// it does not exist.
		/// </summary>
		/// <param name="intfKey">The ioconfig registry section that contains the specified value.</param>
		/// <param name="keyValueName">The value name that should be checked.</param>
		/// <param name="defaultValue">The value to use if the value does not already exist.</param>
		public static void KeyValueCheckCreate(IoRegistry intfKey, string keyValueName, int defaultValue)
		{
			int value = intfKey.GetValue(keyValueName, defaultValue);

			if (value == defaultValue)
			{
				intfKey.SetValue(keyValueName, defaultValue);
			}
		}

		/// <summary>
		/// Prepare the specified interface for easier operation when using the cfgadd and cfgdel system commands.
		/// This method checks for the existence of the specified value and adds it with a corresponding value if
		/// it does not exist.
		/// </summary>
		/// <param name="intfKey">The ioconfig registry section that contains the specified value.</param>
		/// <param name="keyValueName">The value name that should be checked.</param>
		/// <param name="defaultValue">The value to use if the value does not already exist.</param>
		public static void KeyValueCheckCreate(IoRegistry intfKey, string keyValueName, bool defaultValue)
		{
			// Booleans are stored as the integers 1 and 0.
			int defaultIntValue = defaultValue ? 1 : 0;
			int value = intfKey.GetValue(keyValueName, defaultIntValue);

			if (value == defaultIntValue)
			{
				intfKey.SetValue(keyValueName, defaultIntValue);
			}
		}

		/// <summary>
		/// Prepare the specified interface for easier operation when using the cfgadd and cfgdel system commands.
		/// This method checks for the existence of the specified value and adds it with a corresponding value if
		/// it does not exist.
		/// </summary>
		/// <param name="intfKey">The ioconfig registry section that contains the specified value.</param>
		/// <param name="keyValueName">The value name that should be checked.</param>
		/// <param name="defaultValue">The value to use if the value does not already exist.</param>
		public static void KeyValueCheckCreate(IoRegistry intfKey, string keyValueName, byte defaultValue)
		{
			int defaultIntValue = defaultValue;
			int value = intfKey.GetValue(keyValueName, defaultIntValue);

			if (value == defaultIntValue)
			{
				// The comparison uses int, but the write uses the byte overload, so the stored
				// type follows the byte form.
				intfKey.SetValue(keyValueName, defaultValue);
			}
		}

		/// <summary>
		/// Determine whether the VISA library is installed as the secondary visa32.
		/// </summary>
		/// <returns>True if installed as the secondary visa32.</returns>
		public static bool IsInstalledAsSecondaryVisa()
		{
			bool result = false;

			int visaPresent = IoRegistry.VisaPresentDword;
			// A VisaPresent value of 2 marks a secondary install. Any other value, including 1,
			// returns false.
			if (visaPresent == 2)
				result = true;

			return result;
		}

		/// <summary>
		/// Indicate visa32 status.
		/// </summary>
		public static int GetVisa32CompanyName()
		{
			string companyName;
			return GetVisa32CompanyName(out companyName);
		}

		/// <summary>
		/// Indicate visa32 status.
		/// </summary>
		/// <param name="companyName">Received the name of the visa32 DLL.</param>
		public static int GetVisa32CompanyName(out string companyName)
		{
			// 0: not exist
			// 1: installed as basic driver
			// 2: installed as overwriting driver
			int result = 0;

			companyName = String.Empty;
			// This looks in the process's own system directory. A 32-bit process on 64-bit Windows
			// is redirected by WOW64.
			string visa32Path = Path.Combine(Environment.SystemDirectory, "visa32.dll");
			FileInfo visa32File = new FileInfo(visa32Path);
			if (visa32File.Exists)
			{
				try
				{
					// Check if the file is reading ok.
					System.Diagnostics.FileVersionInfo visa32Info = System.Diagnostics.FileVersionInfo.GetVersionInfo(visa32Path);

					// Indicate what company created the visa32 we found.
					companyName = visa32Info.CompanyName;

					// Status is 1 when the file's company name contains the checked text in any
					// case. Any other readable name gives 2. A missing file or unreadable version
					// info leaves 0.
					if (companyName.ToLower().IndexOf("agilent") >= 0)
					{
						result = 1;
					}
					else
					{
						result = 2;
					}
				}
				catch (Exception e)
				{
					IoLog.Message(e.ToString(), @"Unable to obtain visa32.dll version information");
				}
			}

			return result;
		}

		/// <summary>
		/// Obtain the 32 bit System directory.
		/// </summary>
		public static string Get32BitSystemDirectory()
		{
			string system32Dir = Environment.SystemDirectory;

			// Check if this is a 64 bit environment.
			if (IntPtr.Size == 8)
			{
				// Handle the 64 bit environment to get the path to the 32 bit system directory.
				StringBuilder buffer = new StringBuilder(256);
				// The 256-character buffer holds the path. If the call fails, the buffer stays
				// empty and an empty string is returned.
				GetSystemWow64Directory(buffer, 256);

				// Use this information to construct the path.
				system32Dir = buffer.ToString();
			}

			return system32Dir;
		}

		/// <summary>
		/// Indicate visa32.dll status.
		/// </summary>
		public static AgilentVisaStatus GetAgilentVisaStatus()
		{
			string companyName;
			return GetAgilentVisaStatus(out companyName);
		}

		/// <summary>
		/// Indicate visa32.dll status.
		/// </summary>
		/// <param name="companyName">Receives the name of the visa32.dll.</param>
		public static AgilentVisaStatus GetAgilentVisaStatus(out string companyName)
		{
			companyName = string.Empty;
			AgilentVisaStatus result = AgilentVisaStatus.NotInstalled;

			// Get the Registry setting.
			int visaPresent = IoRegistry.VisaPresentDword;

			// Only do anything if we were installed.
			if (visaPresent != 0)
			{
				bool isAgilent = false;
				bool fileExists = false;

				// Attempt to access file information.
				string visa32Path = Path.Combine(Get32BitSystemDirectory(), "visa32.dll");
				FileInfo visa32File = new FileInfo(visa32Path);
				if (visa32File.Exists)
				{
					fileExists = true;
					try
					{
						// Check if the file is reading ok.
						System.Diagnostics.FileVersionInfo visa32Info = System.Diagnostics.FileVersionInfo.GetVersionInfo(visa32Path);

						// Indicate whether the found file was our own.
						companyName = visa32Info.CompanyName;
						string comparison = companyName.ToLower();
						if (comparison.IndexOf("agilent") >= 0)
						{
							isAgilent = true;
						}
					}
					catch (Exception e)
					{
						// A version-info failure clears the name but still counts the file as
						// existing. That gives the PrimaryAsSecondary or Secondary status.
						companyName = string.Empty;
						IoLog.Message(e.ToString(), @"visa32.dll does not contain a 'CompanyName' resource");
					}
				}

				if (visaPresent == 1)
				{
					// We are installed as primary.
					if (isAgilent)
					{
						// This is our visa32.dll.
						result = AgilentVisaStatus.Primary;
					}
					else if (fileExists)
					{
						// Not our own visa32.dll ... strange.
						result = AgilentVisaStatus.PrimaryAsSecondary;
					}
					else
					{
						// Don't know what to say if no visa32.dll at all ... strange.
						result = AgilentVisaStatus.PrimaryNoVisa32;
					}
				}
				else
				{
					// We are installed as secondary.
					if (isAgilent)
					{
						// Just in case ... strange.
						result = AgilentVisaStatus.SecondaryAsPrimary;
					}
					else if (fileExists)
					{
						// The found file is not our own.
						result = AgilentVisaStatus.Secondary;
					}
					else
					{
						// Don't know what to say if no visa32.dll at all ... strange.
						result = AgilentVisaStatus.SecondaryNoVisa32;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Determine the state of gpib-32.dll by comparing the file found with the state saved in the Registry.
		/// </summary>
		/// <param name="sysWow64">true to check the 32 bit system directory on a 64 bit system.</param>
		public static Gpib32Status GetGpib32Status(bool sysWow64)
		{
			bool fileExists = false;
			bool isAgilent = false;
			bool isOther = false;

			string gpib32Path;
			if (!sysWow64)
				gpib32Path = Path.Combine(Environment.SystemDirectory, "gpib-32.dll");
			else
				gpib32Path = Path.Combine(Get32BitSystemDirectory(), "gpib-32.dll");

			FileInfo gpib32File = new FileInfo(gpib32Path);
			if (gpib32File.Exists)
			{
				fileExists = true;
				try
				{
					// Check if the file is reading ok.
					System.Diagnostics.FileVersionInfo.GetVersionInfo(gpib32Path);

					string companyName = GetCompanyNameFromGpib32File(gpib32Path);
					if (companyName.ToLower().IndexOf("agilent") >= 0)
						isAgilent = true;
					else
						isOther = true;
				}
				catch (Exception e)
				{
					string message = string.Format("gpib-32.dll does not contain a 'CompanyName' resource, sysWow64={0}", sysWow64);
					IoLog.Message(e.ToString(), message);
				}
			}

			// The saved code is read, and filled in if it was unsaved, regardless of whether the
			// file was found.
			int savedStatus = GetSavedGpib32Status(sysWow64);

			// Checks run in order, and the first match wins. A file whose version info cannot be
			// read is neither ours nor other, so it can only match NoFile or Unknown.
			if (isAgilent && savedStatus == 1)
				return Gpib32Status.AgtInstalledFile;
			if (isAgilent && savedStatus == 4)
				return Gpib32Status.OverWrtByAgt;
			if (isOther && savedStatus == 0)
				return Gpib32Status.NIInstalledFile;
			if (isOther && savedStatus == 2)
				return Gpib32Status.OverWrtByNIRegistryChanged;
			if (isOther && (savedStatus == 1 || savedStatus == 3))
				return Gpib32Status.OverWrtByNIRegistryNotChanged;
			// A missing file is reported as NoFile only when the saved code is 4. Any other code
			// gives Unknown.
			if (!fileExists && savedStatus == 4)
				return Gpib32Status.NoFile;

			return Gpib32Status.Unknown;
		}

		/// <summary>
		/// Get the gpib-32.dll state saved in the Registry.  If no state has been saved yet, determine it
		/// from the files found and save it.
		/// </summary>
		/// <param name="sysWow64">true to use the 32 bit system directory on a 64 bit system.</param>
		public static int GetSavedGpib32Status(bool sysWow64)
		{
			int savedStatus;
			if (!sysWow64)
				savedStatus = IoRegistry.Gpib32Status;
			else
				savedStatus = IoRegistry.Gpib32StatusSysWow64;

			// 99 marks an unsaved status. The status is derived once from the files and then
			// saved, so later calls skip the file checks.
			if (savedStatus == 99)
			{
				string companyName;
				if (!sysWow64)
					companyName = GpibDash32CompanyName;
				else
					companyName = GpibDash32SysWow64CompanyName;

				// The company-name helper returns empty only when the file is absent, so an absent
				// file gives 5. A file whose name lacks the checked text gives 2.
				if (companyName == string.Empty)
				{
					savedStatus = 5;
				}
				else if (!companyName.ToLower().Contains("agilent"))
				{
					savedStatus = 2;
				}
				else
				{
					string origCompanyName;
					if (!sysWow64)
						origCompanyName = GpibDash32OrigCompanyName;
					else
						origCompanyName = GpibDash32OrigSysWow64CompanyName;

					// For a matching file, the presence of a .orig copy decides between 1, where
					// nothing was replaced, and 4, where an earlier file was kept as .orig.
					if (origCompanyName == string.Empty)
						savedStatus = 1;
					else
						savedStatus = 4;
				}

				if (!sysWow64)
					IoRegistry.Gpib32Status = savedStatus;
				else
					IoRegistry.Gpib32StatusSysWow64 = savedStatus;
			}

			return savedStatus;
		}

		// return false if there was a problem with the dll re-naming, etc ...
		/// <summary>
		/// Renames a file.
		/// </summary>
	public static bool RenameGpib32Dll(int state)
	{
		// Close the remote client to ensure GPIB and NI templates are not in use
		IORemoteClient.RemoteClientClose();

		bool  result = false;

		// Use Ccs Remote Client SDK for this.  Standard .Net methods do not work on 64 bit systems.
		using (IOServiceController connectionServiceController = IOServiceController.CreateInstance())
		{
			if (connectionServiceController != null)
				if (state == 1)
					result = connectionServiceController.ExecuteCustomCommand(IOServiceControllerInterface.Command.EnableAgilent488);
				else
					result = connectionServiceController.ExecuteCustomCommand(IOServiceControllerInterface.Command.DisableAgilent488);
		}

		return result;
	}

	// return false if there was a problem with the dll re-naming, etc ...
	/// <summary>
	/// Renames a file.
	/// </summary>
	public static bool RenameGpib32SysWow64Dll(int state)
	{
		// Close the remote client to ensure GPIB and NI templates are not in use
		IORemoteClient.RemoteClientClose();

		bool result = false;

		// Use Ccs Remote Client SDK for this.  Standard .Net methods do not work on 64 bit systems.
		using (IOServiceController connectionServiceController = IOServiceController.CreateInstance())
		{
			if (connectionServiceController != null)
				if (state == 1)
					result = connectionServiceController.ExecuteCustomCommand(IOServiceControllerInterface.Command.EnableAgilent488SysWow64);
				else
					result = connectionServiceController.ExecuteCustomCommand(IOServiceControllerInterface.Command.DisableAgilent488SysWow64);
		}

		return result;
	}
		/// <summary>
		/// Determine whether the specified visaAddress is in the list of default resource classes.
		/// </summary>
		/// <param name="visaAddress">The visa address to compare to the list of acceptable values.</param>
		/// <returns>true if the visaAddress is in this list; otherwise false.</returns>
		public static bool IsAcceptableVisaDeviceResourceClass(string visaAddress)
		{
			bool result = false;

			try
			{
				VisaInfo visaInfo = new VisaInfo(visaAddress);
				string visaResourceClass = visaInfo.ResourceClassString;

				// Get the key that identifies the instrument interface.
				using (IoRegistry rootKey = new IoRegistry())
				using (IoRegistry defaultRsrcsKey = rootKey.OpenSubkey("VISAInfo\\DefaultRsrcs"))
				{
					// Get the list of resource classes.
					string[] resourceClassSubkeyNames = defaultRsrcsKey.GetSubKeyNames();
					foreach (string resourceClassSubkey in resourceClassSubkeyNames)
					{
						if (resourceClassSubkey.ToUpper() == visaResourceClass.ToUpper())
						{
							result = true;
							break;
						}
					}
				}
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "IsInVisaDevList failed");
			}

			return result;
		}

		/// <summary>
		/// Determine whether the specified visaAddress is in the list of interface resource classes.
		/// </summary>
		/// <param name="visaAddress">The visa address to compare to the list of acceptable values.</param>
		/// <returns>true if the visaAddress is in this list; otherwise false.</returns>
		public static bool IsAcceptableVisaInterfaceResourceClass(string visaAddress)
		{
			bool result = false;

			try
			{
				VisaInfo visaInfo = new VisaInfo(visaAddress);
				string visaResourceClass = visaInfo.ResourceClassString;

				// Get the key that identifies the instrument interface.
				using (IoRegistry rootKey = new IoRegistry())
				using (IoRegistry defaultRsrcsKey = rootKey.OpenSubkey("VISAInfo\\DefaultIntfRsrcs"))
				{
					// Get the list of resource classes.
					string[] resourceClassSubkeyNames = defaultRsrcsKey.GetSubKeyNames();
					foreach (string resourceClassSubkey in resourceClassSubkeyNames)
					{
						if (resourceClassSubkey.ToUpper() == visaResourceClass.ToUpper())
						{
							result = true;
							break;
						}
					}
				}
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "IsInVisaIntfRsrcList failed");
			}

			return result;
		}

		/// <summary>Checks if a block with the supplied section name exists already.</summary>
		public static bool GenericDeleteInterfaceEntry(string sectionName)
		{
			bool result = false;
			try
			{
				int deleted = generic_delete_interface_entry(sectionName);
				// Any positive native return maps to true. Zero or negative maps to false.
				result = (deleted > 0) ? true : false;
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "GenericDeleteInterfaceEntry failed");
			}
			return result;
		}

		/// <summary>
		/// Obtains data with the specified key from the specified location in the registry.
		/// </summary>
		/// <param name="szKey">Registry value to get.</param>
		/// <param name="szValue">The key that specifies the type of data; for example, "DATA", "DATABITS" or "STOPBITS".</param>
		/// <param name="nDefault">default value if the key cannot be found.</param>
		/// <param name="result">The data retrieved from the registry.</param>
		/// <returns>The length of the string returned; 0 means that the key cannot be found; 1 means that the key is found but has
		/// no value assiociated.</returns>
		public static int ReadSiclConfig(string szKey, string szValue, string nDefault, out string result)
		{
			int resultLength = 0;

			result = string.Empty;
			try
			{
				byte[] raw = new byte[2048];
				char[] terminators =
					{
						(char)0x00
					};
				// The default text is passed straight through, and the native side uses it when
				// the key or value is missing.
				resultLength = read_sicl_config(szKey, szValue, nDefault, raw, (UInt32)raw.Length);
				// The native call writes a NUL-terminated ANSI string into the 2048-byte buffer.
				// Only the text before the first NUL is kept, so the unused zero bytes are never
				// returned.
				result = System.Text.Encoding.ASCII.GetString(raw);
				result = result.Substring(0, result.IndexOfAny(terminators, 0));
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "ReadSiclConfig failed");
			}
			// The native result counts the terminating NUL, so one is subtracted. A native count
			// of 5 returns 4. If the call throws, the count stays 0 and the caller gets -1.
			return resultLength - 1;
		}

		/// <summary>Determine whether the 'ResourceChanged' event has been set.</summary>
		public static bool HwResourceChanged()
		{
			bool result = false;
			try
			{
				int rebootRequired = hw_resource_changed();
				result = (rebootRequired > 0) ? true : false;
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "HwResourceChanged failed");
			}
			return result;
		}

		/// <summary>Toggle the 'ResourceChanged' event to force a refresh or a SyncConfig call.</summary>
		public static void MarkHwResourceChanged()
		{
			try
			{
				mark_hw_resource_changed();
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "MarkHwResourceChanged failed");
			}
		}

		/// <summary>Send a system specific configuration changed event.</summary>
		public static bool SyncConfig()
		{
			bool result = false;
			try
			{
				IoLog.Message("Start SyncConfig", "IocUtility.SyncConfig");
				//synch_config will acquire lock, set and reset event, release lock.
				int synchVal = synch_config();
				result = (synchVal > 0) ? true : false;
				IoLog.Message(string.Format("End  SyncConfig: returned {0}", synchVal), "IocUtility.SyncConfig");
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "SyncConfig failed");
			}
			return result;
		}

		/// <summary>
		/// Toggle the visaconfigure: event to allow other programs to know that visaconfigure is using the Registry ... this event
		///		is not visible to other programs.
		///	</summary>
		/// <Remarks>
		///		Get the visa32configure mutex to assure that only one visaconfigure copy is running at a time ... this method should never
		///		be used publicly to assure that there are no sequential requests.
		///	</Remarks>
		public static bool IoconfigLock(bool lockValue)
		{
			bool result = false;
			try
			{
				// True requests the lock and false releases it. Every request should be paired
				// with a release.
				int lockVal = (lockValue) ? 1 : 0;
				int retVal = io_config_lock(lockVal);
				result = (retVal > 0) ? true : false;
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "IoconfigLock failed");
			}
			return result;
		}

		/// <summary>
		/// Toggle/reset the visaconfigure: event to allow other programs to know that visaconfigure is using the Registry or
		///		may be writing to the Registry in the future ... this event is not visible to other programs. Wait for the lock.
		///	</summary>
		/// <Remarks>
		///		Get the visa32configure mutex to assure that only one visaconfigure copy is running at a time ... this method should never
		///		be used publicly to assure that there are no sequential requests.
		///	</Remarks>
		public static bool IoconfigLockWait(bool lockValue, int waitMs)
		{
			bool result = false;
			try
			{
				// This works like IoconfigLock but waits up to waitMs for the lock. A timeout or
				// an exception returns false.
				int lockVal = (lockValue) ? 1 : 0;
				int retVal = io_config_lock_wait(lockVal, waitMs);
				result = (retVal > 0) ? true : false;
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "IoconfigLockWait failed");
			}
			return result;
		}

		/// <summary>
		/// Toggle the visaconfigure: event to allow other programs to know that visaconfigure is using the Registry ... this event
		///		is not visible to other programs.
		///	</summary>
		/// <Remarks>
		///		Get the visa32registry mutex to assure that only one visaconfigure copy is running at a time ... this method should never
		///		be used publicly to assure that there are no sequential requests.
		///	</Remarks>
		public static bool AceLock(bool lockValue)
		{
			bool result = false;
			try
			{
				// This lock is separate from the ioconfig lock. Requests and releases must be
				// paired in the same way.
				int lockVal = (lockValue) ? 1 : 0;
				int retVal = ace_lock(lockVal);
				result = (retVal > 0) ? true : false;
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "AceLock failed");
			}
			return result;
		}

		/// <summary>
		/// Toggle/reset the visaconfigure: event to allow other programs to know that visaconfigure is using the Registry or
		///		may be writing to the Registry in the future ... this event is not visible to other programs. Wait for the lock.
		///	</summary>
		/// <Remarks>
		///		Get the visa32registry mutex to assure that only one visaconfigure copy is running at a time ... this method should never
		///		be used publicly to assure that there are no sequential requests.
		///	</Remarks>
		public static bool AceLockWait(bool lockValue, int waitMs)
		{
			bool result = false;
			try
			{
				int lockVal = (lockValue) ? 1 : 0;
				int retVal = ace_lock_wait(lockVal, waitMs);
				result = (retVal > 0) ? true : false;
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "AceLockWait failed");
			}
			return result;
		}

		/// <summary>
		/// Indicate whether another program is using the ACE layer ... return false on any error.
		/// </summary>
		public static bool IsAceLocked()
		{
			bool result = false;
			try
			{
				int retVal = is_ace_locked();
				result = (retVal > 0) ? true : false;
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "IsAceLocked failed");
			}
			return result;
		}

		/// <summary>
		/// Wait for the visa configuration changed event to be sent ... this event is a system wide event
		///		and may be sent by other programs.
		/// </summary>
		/// 	<returns>
		///		WAIT_OBJECT_0 (0x00000000L) on SUCCESS 
		///		WAIT_TIMEOUT (0x00000102L) on TIME-OUT 
		///		WAIT_FAILED (0xFFFFFFFF) on ERROR
		///	</returns>
		public static int ConfigChangeWait(int waitMs)
		{
			int retVal = 0;
			try
			{
				// If the native call throws, 0 is returned, which matches the success value. The
				// failure is visible only in the log.
				retVal = configChangeWait(waitMs);
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "ConfigChangeWait failed");
			}
			return retVal;
		}

		/// <summary>
		/// Wait for the visaconfigureserver_startup_done event to be sent ... this event is a system wide event
		///		and may be sent by other programs.
		/// </summary>
		/// 	<returns>
		///		WAIT_OBJECT_0 (0x00000000L) on SUCCESS 
		///		WAIT_TIMEOUT (0x00000102L) on TIME-OUT 
		///		WAIT_FAILED (0xFFFFFFFF) on ERROR
		///	</returns>
		public static int LanServerStartupWait(int waitMs)
		{
			int retVal = 0;
			try
			{
				// An exception also returns 0 here, the same as success.
				retVal = lanServerStartupWait(waitMs);
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "LanServerStartupWait failed");
			}
			return retVal;
		}

		/// <summary>
		/// Wait for the visaconfigureserver_shutdown_done event to be sent ... this event is a system wide event
		///		and may be sent by other programs.
		/// </summary>
		/// 	<returns>
		///		WAIT_OBJECT_0 (0x00000000L) on SUCCESS 
		///		WAIT_TIMEOUT (0x00000102L) on TIME-OUT 
		///		WAIT_FAILED (0xFFFFFFFF) on ERROR
		///	</returns>
		public static int LanServerShutdownWait(int waitMs)
		{
			int retVal = 0;
			try
			{
				// An exception also returns 0 here, the same as success.
				retVal = lanServerShutdownWait(waitMs);
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "LanServerShutdownWait failed");
			}
			return retVal;
		}

		/// <summary>
		/// Indicate whether the lanserver event called visaconfigureserver_startup_done indicates that it is already running
		///		or still shutting down.
		/// </summary>
		/// <returns>true if running, false on error or failure.</returns>
		public static bool LanServerRunning()
		{
			bool result = false;
			try
			{
				// Base the test on whether the startup event is set ... now to reset lansever_wait() on network resource changes.
				int retVal = lanServerRunningWait(0);
				result = (retVal == 1) ? true : false;
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "LanServerRunning failed");
			}
			return result;
		}

		/// <summary>
		/// Indicate whether IoControlService is running.  (Referred to as IoControl in ioLibrary source code).
		/// </summary>
		/// <returns>true if running, false on error or failure.</returns>
		public static bool IoControlRunning()
		{
			bool result = false;
			try
			{
				// This polls with zero wait. Only exactly 1 means running.
				int retVal = ioControlRunningWait(0);
				result = (retVal == 1) ? true : false;
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "IoControlRunning failed");
			}
			return result;
		}

		/// <summary>
		/// Wait for either the visaconfigureserver_shutdown_done or visaconfigureserver_startup_done
		///		events to be sent ... these events are system wide events and may be sent by other programs.
		/// </summary>
		/// 	<returns>
		///		WAIT_OBJECT_0 (0x00000000L) on SUCCESS 
		///		WAIT_TIMEOUT (0x00000102L) on TIME-OUT 
		///		WAIT_FAILED (0xFFFFFFFF) on ERROR
		///	</returns>
		public static int LanServerStartupShutdownWait(int waitMs)
		{
			int retVal = 0;
			try
			{
				// An exception returns 0, the same as success.
				retVal = lanServerStartupShutdownWait(waitMs);
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "LanServerStartupShutdownWait failed");
			}
			return retVal;
		}

		/// <summary>
		/// Perform certain actions to promote IO driver installation and protect from
		///		corruption of the ioconfig Registry entries.  This function attsmpts to
		///		stop the LANServer program, set some event flags.
		/// </summary>
		/// <remarks>
		///		This function must always be followed by a call to: do_visa_end_stuff().
		///	</remarks>
		public static void DoVisaStartStuff()
		{
			try
			{
				// An empty command line is passed. This call must be paired with
				// RationalizeVisaDevKeysAndUpdateRegistry after the registry edits.
				do_visa_start_stuff("");
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "DoVisaStartStuff failed");
			}
		}

		/// <summary>
		/// Perform certain actions to Re-start the 
		///		LANServer program if it was shut down, set/toggle some event flags ... after
		///		all modifications to the ioconfig Registry entries have been performed.
		/// </summary>
		/// <remarks>
		///		This function must always be followed by a call to: do_visa_start_stuff();
		///	</remarks>
		public static void RationalizeVisaDevKeysAndUpdateRegistry()
		{
			try
			{
				// No window handle is supplied. This closes the sequence begun by
				// DoVisaStartStuff.
				do_visa_end_stuff(IntPtr.Zero);
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "DoVisaEndStuff failed");
			}
		}

		/// <summary>
		/// Get the configuration version information from the Registry.
		/// </summary>
		/// <returns>The version that should be viewed as a string with a leading decimal place.</returns>
		public static int GetVersion()
		{
			int rc = 0;
			try
			{
				rc = get_version();
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "GetVersion failed");
			}
			return rc;
		}

		/// <summary>
		/// Access a value that specifies the maximum number of ioconfig interfaces that are allowed.
		/// </summary>
		/// <returns>Maximum number of ioconfig interfaces.</returns>
		public static int GetMaxCfgIntfs()
		{
			int rc = 0;
			try
			{
				rc = get_max_cfg_intfs();
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "GetMaxCfgIntfs failed");
			}
			return rc;
		}

		/// <summary>
		/// Get a name of an available interface section (INTFx) name that can be used to store
		///		new interface information in the Registry ... return the first sections name as
		///		an empty key.
		/// </summary>
		/// <param name="intfSection">The section name that was found, INTFx.</param>
		/// <returns>
		///		true if name was found or available, false if not able to be found.
		/// </returns>
		public static bool GetAvailableIntfSection(out string intfSection)
		{
			bool result = false;
			intfSection = string.Empty;
			try
			{
				byte[] raw = new byte[2048];
				char[] terminators =
					{
						(char)0x00
					};
				// The native function is given no buffer length, so the 2048 bytes here must be at
				// least as large as anything it writes.
				int rc = get_available_intf_section(raw);
				// The name text is extracted even when rc shows failure. Callers should check the
				// return value before using the name.
				result = (rc > 0) ? true : false;
				intfSection = System.Text.Encoding.ASCII.GetString(raw);
				// This keeps the section name up to the first NUL, for example "INTF3". The name
				// is copied even when the call reported failure.
				intfSection = intfSection.Substring(0, intfSection.IndexOfAny(terminators, 0));
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "GetAvailableIntfSection failed");
			}
			return result;
		}

		/// <summary>
		/// Test whether the specified interrupt value is in use by the ioconfig Registry.
		/// </summary>
		/// <param name="irq">The interrupt value to test.</param>
		/// <returns>True if interrupt is available, false if not.</returns>
		public static bool IrqAvailable(int irq)
		{
			bool result = false;
			try
			{
				int raw = irq_available(irq);
				result = (raw > 0) ? true : false;
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "IrqAvailable failed");
			}
			return result;
		}

		/// <summary>
		/// Test whether the specified interrupt value is in use by the ioconfig Registry. If irq is 0 then
		///		find a good irq value.
		/// </summary>
		/// <param name="irq">The interrupt value to test.</param>
		/// <returns>True if interrupt is available, false if not.</returns>
		public static bool AssignIrq(int irq)
		{
			bool result = false;
			try
			{
				// Zero asks the native side to choose an IRQ, as stated in the summary above.
				int raw = assign_irq(irq);
				result = (raw > 0) ? true : false;
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "AssignIrq failed");
			}
			return result;
		}

		/// <summary>
		/// Tell us that we are done with the specified irq ... we don't need to do this, but it lets
		///		us do other things in the future.
		/// </summary>
		/// <param name="irq">The interrupt request value to unassign.</param>
		public static void UnassignIrq(int irq)
		{
			try
			{
				unassign_irq(irq);
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "UnassignIrq failed");
			}
		}

		/// <summary>
		/// Test whether the specified interface logical unit number is used in the ioconfig Registry.
		/// </summary>
		/// <param name="lu">The logical unit value to test.</param>
		/// <returns>True if the logical unit is available, false if not.</returns>
		public static bool LuAvailable(int lu)
		{
			bool result = false;
			try
			{
				int raw = lu_available(lu);
				result = (raw > 0) ? true : false;
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "LuAvailable failed");
			}
			return result;
		}

		/// <summary>
		/// Find or test whether the specified logical unit value is available to be used for a new
		///		instrument.
		/// </summary>
		/// <param name="lu">The logical unit value to use.</param>
		/// <returns>True if LU value was assigned, false if not.</returns>
		public static bool AssignLu(int lu)
		{
			bool result = false;
			try
			{
				int raw = assign_lu(lu);
				result = (raw > 0) ? true : false;
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "AssignLu failed");
			}
			return result;
		}

		/// <summary>
		/// Free the specified logical unit number.
		/// </summary>
		/// <param name="lu">The logical unit number to free.</param>
		/// <returns>True if the logical unit number was freed.  False otherwise.</returns>
		public static bool UnassignLu(int lu)
		{
			bool result = false;
			try
			{
				int raw = unassign_lu(lu);
				result = (raw > 0) ? true : false;
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "UnassignLu failed");
			}
			return result;
		}

		/// <summary>
		/// Installs an unused default SicL interface name into memory. To save this interface in the Registry, call "SyncConfig().
		/// Obtains a name that is not in the list of active names in memory, or installed in the Registry ... does not allow
		///		names with the first 5 letters: 'cfgu_' ... this is reserved for use by lanserver.exe.
		/// </summary>
		/// <param name="name">The name to check.</param>
		public static bool SiclInterfaceNameAvailable(string name)
		{
			bool result = false;
			try
			{
				int raw = interface_name_available(name);
				result = (raw > 0) ? true : false;
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "SiclInterfaceNameAvailable failed");
			}
			return result;
		}

		/// <summary>
		/// Installs an unused default SicL interface name into memory. To save this interface in the Registry, call "SyncConfig().
		/// Request an ioconfig interface name, obtain the desired name, or an alternative if the desired was not available.
		/// Requests name change to 'name' if name is not in use.
		/// </summary>
		/// <param name="name">
		///		The interface name that is being used, or string.empty for a new one.  It must be 32 or less
		///		characters in length.
		/// </param>
		/// <returns>False if unable to assign an ioconfig interface name.</returns>
		public static bool AssignSiclInterfaceName(string name)
		{
			bool result = false;
			try
			{
				int raw = assign_interface_name(name);
				result = (raw > 0) ? true : false;
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "AssignSiclInterfaceName failed");
			}
			return result;
		}

		/// <summary>
		/// Uninstall the specified SicL interface name.
		/// </summary>
		/// <param name="name">The Sicl interface name to uninstall.</param>
		/// <returns>False if unable to uninstall an ioconfig interface name.</returns>
		public static bool UnassignSiclInterfaceName(string name)
		{
			bool result = false;
			try
			{
				int raw = unassign_interface_name(name);
				result = (raw > 0) ? true : false;
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "UnassignSiclInterfaceName failed");
			}
			return result;
		}

		/// <summary>
		/// Test whether the specified visa interface name is available.
		/// </summary>
		/// <param name="name">The name to test.</param>
		/// <returns>true if name is available, false otherwise.</returns>
		public static bool VisaInterfaceNameAvailable(string name)
		{
			bool result = false;
			try
			{
				int raw = visa_interface_name_available(name);
				result = (raw > 0) ? true : false;
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "VisaInterfaceNameAvailable failed");
			}
			return result;
		}

		/// <summary>
		/// Installs a specified VISA interface name.
		/// Obtains a name that is not in the list of active names in memory ... does not allow
		///		names with the first 5 letters: 'cfgu_' ... this is reserved for use by lanserver.exe.
		/// </summary>
		/// <param name="name">The name to assign.</param>
		/// <returns>true if name was assigned, false otherwise.</returns>
		public static bool AssignVisaInterfaceName(string name)
		{
			bool result = false;
			try
			{
				int raw = assign_visa_interface_name(name);
				result = (raw > 0) ? true : false;
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "AssignVisaInterfaceName failed");
			}
			return result;
		}

		/// <summary>
		/// Uninstalls a specified VISA interface name.
		/// </summary>
		/// <param name="name">The name to uninstall.</param>
		/// <returns>True if uninstalled, false otherwise.</returns>
		public static bool UnassignVisaInterfaceName(string name)
		{
			bool result = false;
			try
			{
				int raw = unassign_visa_interface_name(name);
				result = (raw > 0) ? true : false;
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "UnassignVisaInterfaceName failed");
			}
			return result;
		}

		/// <summary>
		/// Obtains data with the specified key from the specified location in the registry.  The values available
		/// are the same as in read_sicl_config in cfgutil.c.
		/// </summary>
		/// <param name="szKey">The registry section name to read from.</param>
		/// <param name="szValue">The value key identifying what information to read.</param>
		/// <param name="nDefault">The value to return if the registry entry does not exist.</param>
		/// <returns>The integer value read from the registry.</returns>
		public static int ReadSiclConfigInt(string szKey, string szValue, int nDefault)
		{
			int result = 0;
			try
			{
				// If an exception occurs, 0 is returned rather than nDefault.
				result = read_sicl_config_int(szKey, szValue, nDefault);
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "ReadSiclConfigInt failed");
			}
			return result;
		}

		/// <summary>
		/// Creates or updates a value with the specified key located in the specified section in the registry.
		/// The available keys are identified in cfgutil.c update_sicl_config2().
		/// </summary>
		/// <param name="szKey">The registry section to read from.</param>
		/// <param name="szValue">The value key to update.</param>
		/// <param name="szData">The data to save into the specified section and key.</param>
		/// <returns>true if the value was updated; otherwise false.</returns>
		public static bool UpdateSiclConfig(string szKey, string szValue, string szData)
		{
			bool result = false;
			try
			{
				int rc = update_sicl_config(szKey, szValue, szData);
				result = (rc > 0) ? true : false;
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "UpdateSiclConfig(String) failed");
			}
			return result;
		}

		/// <summary>
		/// Creates or updates a value with the specified key located in the specified section in the registry.
		/// The available keys are identified in cfgutil.c update_sicl_config2().
		/// </summary>
		/// <param name="szKey">The registry section to read from.</param>
		/// <param name="szValue">The value key to update.</param>
		/// <param name="data">The integer value to save into the specified section and key.</param>
		/// <returns>true if the value was updated; otherwise false.</returns>
		public static bool UpdateSiclConfig(string szKey, string szValue, int data)
		{
			bool result = false;
			try
			{
				// The registry type code for a 32-bit value is given to the native writer together
				// with the 4-byte buffer.
				int REG_DWORD = 4;
				byte[] raw = new byte[4];
				// The value is split least significant byte first, which is the layout a REG_DWORD
				// expects. For 0x12345678 the bytes are 78, 56, 34, 12. A negative int keeps its
				// two's-complement bits.
				raw[0] = (byte)(data & 0x000000ff);
				raw[1] = (byte)((data >> 8) & 0x000000ff);
				raw[2] = (byte)((data >> 16) & 0x000000ff);
				raw[3] = (byte)((data >> 24) & 0x000000ff);
				int rc = update_sicl_config2(szKey, szValue, REG_DWORD, raw, raw.Length);
				result = (rc > 0) ? true : false;
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "UpdateSiclConfig(UInt32) failed");
			}
			return result;
		}

		/// <summary>
		/// Creates or updates a value with the specified key located in the specified section in the registry.
		/// The available keys are identified in cfgutil.c update_sicl_config2().
		/// </summary>
		/// <param name="szKey">The registry section to read from.</param>
		/// <param name="szValue">The value key to update.</param>
		/// <param name="data">The byte data to save into the specified section and key.</param>
		public static bool UpdateSiclConfig(string szKey, string szValue, byte data)
		{
			bool result = false;
			try
			{
				// The registry type code for raw bytes. A single byte is written, not widened to a
				// DWORD.
				int REG_BINARY = 3;
				byte[] raw = new byte[1];
				raw[0] = data;
				int rc = update_sicl_config2(szKey, szValue, REG_BINARY, raw, raw.Length);
				result = (rc > 0) ? true : false;
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "UpdateSiclConfig(Byte) failed");
			}
			return result;
		}

		/// <summary>Read the VISAConfigure registry section for modification.</summary>
		public static void GetRegRsrcInfo()
		{
			try
			{
				get_reg_rsrc_info();
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "GetRegRsrcInfo failed");
			}
		}

		/// <summary>Read the VISAConfigure registry section for modification.</summary>
		public static void InitializeResourceInfo()
		{
			try
			{
				initialize_resource_info();
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "InitializeResourceInfo failed");
			}
		}

		/// <summary>Free all memory allocated by GetVisaResourceInfo.</summary>
		public static void UninitializeResourceInfo()
		{
			try
			{
				uninitialize_resource_info();
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "UninitializeResourceInfo failed");
			}
		}

		/// <summary>Check if the DLL was initialized.</summary>
		public static bool Initialize()
		{
			bool result = false;
			try
			{
				int rc = initialize_dll();
				result = (rc > 0) ? true : false;
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "Initialize failed");
			}
			return result;
		}

		/// <summary>Perform uninitialization of this DLL.</summary>
		public static void Uninitialize()
		{
			try
			{
				uninitialize_dll();
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "Uninitialize failed");
			}
		}

		/// <summary>Check if the specified SICL interface name is of a valid format.</summary>
		public static bool ValidSiclName(string name)
		{
			bool result = false;
			try
			{
				int rc = valid_sicl_name(name);
				result = (rc > 0) ? true : false;
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "ValidSiclName failed");
			}
			return result;
		}

		/// <summary>
		/// Obtain the unaliased form of a specified SICL io interface name.
		/// </summary>
		/// <param name="aliasName">The name to obtain the unaliased version of.</param>
		/// <param name="openString">The location to store the unaliased version of the name.</param>
		/// <returns>true if the function was successful; otherwise false.</returns>
		public static bool UnaliasSiclName(string aliasName, out string openString)
		{
			bool result = false;
			openString = string.Empty;
			try
			{
				StringBuilder raw = new StringBuilder(2048);
				// The capacity is passed as the maximum length, so the native side cannot write
				// past 2048 characters.
				int rc = unalias_sicl_name(aliasName, raw, raw.Capacity);
				result = (rc > 0) ? true : false;
				if (result)
					openString = raw.ToString();
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "UnaliasSiclName failed");
			}
			return result;
		}

		/// <summary>
		/// Obtain the unaliased form of a specified VISA io interface name.
		/// </summary>
		/// <param name="aliasName">The name to obtain the unaliased version of.</param>
		/// <param name="openString">The location to store the unaliased version of the name.</param>
		/// <returns>true if the function was successful; otherwise false.</returns>
		public static bool UnaliasVisaName(string aliasName, out string openString)
		{
			bool result = false;
			openString = string.Empty;
			try
			{
				StringBuilder raw = new StringBuilder(2048);
				// The open string is exposed only on success. On failure it stays empty rather
				// than returning whatever the buffer holds.
				int rc = unalias_visa_name(aliasName, raw, raw.Capacity);
				result = (rc > 0) ? true : false;
				if (result)
					openString = raw.ToString();
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "UnaliasVisaInterfaceId failed");
			}
			return result;
		}

		/// <summary>
		/// Get the nth sicl alias name and the device that name unaliasas to.
		/// </summary>
		/// <param name="index">The current instance of the alias name being retrieved.</param>
		/// <param name="aliasName">Receives the alias name that has been retrieved.</param>
		/// <param name="unaliasedName">Receives the sicl device that the alias name unaliases to.</param>
		/// <returns>true if the data was retrieved; otherwise false.</returns>
		public static bool GetSiclAlias(int index, out string aliasName, out string unaliasedName)
		{
			bool result = false;
			aliasName = string.Empty;
			unaliasedName = string.Empty;
			try
			{
				StringBuilder raw1 = new StringBuilder(2048);
				StringBuilder raw2 = new StringBuilder(2048);
				// Both lengths start at the full capacity and are passed by reference, so the
				// native side knows how much room each StringBuilder has.
				int raw1Length = raw1.Capacity;
				int raw2Length = raw2.Capacity;
				// The strings are read only when rc is positive. When the index runs past the last
				// alias, both outputs stay empty and false is returned, which ends an enumeration
				// loop.
				int rc = get_sicl_alias(index, raw1, ref raw1Length, raw2, ref raw2Length);
				result = (rc > 0) ? true : false;
				if (result)
				{
					aliasName = raw1.ToString();
					unaliasedName = raw2.ToString();
				}
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "GetSiclAlias failed");
			}
			return result;
		}

		/// <summary>
		/// Get the nth visa alias name and the device that name unaliasas to.
		/// </summary>
		/// <param name="index">The current instance of the alias name being retrieved.</param>
		/// <param name="aliasName">Receives the alias name that has been retrieved.</param>
		/// <param name="unaliasedName">Receives the visa device that the alias name unaliases to.</param>
		/// <returns>true if the data was retrieved; otherwise false.</returns>
		public static bool GetVisaAlias(int index, out string aliasName, out string unaliasedName)
		{
			bool result = false;
			aliasName = string.Empty;
			unaliasedName = string.Empty;
			try
			{
				StringBuilder raw1 = new StringBuilder(2048);
				StringBuilder raw2 = new StringBuilder(2048);
				int raw1Length = raw1.Capacity;
				int raw2Length = raw2.Capacity;
				// This follows the same rules as the SICL alias call. Callers step the index
				// upward until false comes back.
				int rc = get_visa_alias(index, raw1, ref raw1Length, raw2, ref raw2Length);
				result = (rc > 0) ? true : false;
				if (result)
				{
					aliasName = raw1.ToString();
					unaliasedName = raw2.ToString();
				}
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "GetVisaAlias failed");
			}
			return result;
		}

		/// <summary>
		/// Create or update Alias table entries in the Registry. If aliasName does not exist, 
		///     an entry will be created and assigned the requested visa and sicl target interface names.
		/// If existing data does not match the specified data, entry will be updated with the target
		///     names specified.
		/// </summary>
		public static int UpdateAliasName(string aliasName, string siclName, string visaName)
		{
			int result = 0;
			try
			{
				result = update_alias_name(aliasName, siclName, visaName);
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "UpdateAliasName failed");
			}
			return result;
		}

		// one of the pre-installers...
		public static int InstallKernelDriver(string infFile, string hwId)
		{
			int result = 0;
			try
			{
				result = installKernelDriver(infFile, hwId);
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "InstallKernelDriver failed");
			}
			return result;
		}

		/// <summary>
		/// Test whether the specified boardNumber value is in use by the ioconfig Registry.
		/// </summary>
		/// <param name="boardNumber">The board number to test.</param>
		/// <returns>True if the board number is available, false if not.</returns>
		public static bool BoardNumberAvailable(int boardNumber)
		{
			bool result = false;
			try
			{
				int raw = boardNumber_available(boardNumber);
				result = (raw > 0) ? true : false;
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "BoardNumberAvailable failed");
			}
			return result;
		}

		/// <summary>
		/// Find or test whether the specified board number value is available to be used for a new
		///		instrument.
		/// </summary>
		/// <param name="boardNumber">The board number to assign.</param>
		/// <returns>True if board number was assigned, false if not.</returns>
		public static bool AssignBoardNumber(int boardNumber)
		{
			bool result = false;
			try
			{
				int raw = assign_boardNumber(boardNumber);
				result = (raw > 0) ? true : false;
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "AssignBoardNumber failed");
			}
			return result;
		}

		/// <summary>
		/// Free the specified board number.
		/// </summary>
		/// <param name="boardNumber">The board number to free.</param>
		/// <returns>True if the board number was freed.  False otherwise.</returns>
		public static bool UnassignBoardNumber(int boardNumber)
		{
			bool result = false;
			try
			{
				int raw = unassign_boardNumber(boardNumber);
				result = (raw > 0) ? true : false;
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "UnassignBoardNumber failed");
			}
			return result;
		}

		/// <summary>
		/// Determines whether a third-party GPIB interface board exists with the specified board
		/// number.
		/// </summary>
		/// <param name="boardNumber">The board number to test.</param>
		/// <returns>True if a board exists with the board number.  False otherwise.</returns>
		public static bool DoesNonAgilent488BoardExist(int boardNumber)
		{
			bool result = false;
			try
			{
				int raw = doesNonAgilent488BoardExist(boardNumber);
				result = (raw > 0) ? true : false;
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "DoesNonAgilent488BoardExist failed");
			}
			return result;
		}

		private static string Gpib32StatusRegValueName
		{
			get
			{
				return "Gpib32Status";
			}
		}

		/// <summary>
		/// Determines whether our GPIB library is on or off by looking at the file system.  Sync the registry
		/// value with this value.  Set this state by setting the Agilent488Enabled value in the Registry.
		/// </summary>
		public static bool Agilent488EnableState
		{
			get
			{
				bool result = false;
				bool sysWow64result = false;
				Gpib32Status gpib32Status = Gpib32Status.Unknown;

				// Check 32-bit ---
				gpib32Status = IocUtility.GetGpib32Status(SysWow64False);
				if (gpib32Status == Gpib32Status.AgtInstalledFile || gpib32Status == Gpib32Status.OverWrtByAgt)
					result = true;

				// In a 64-bit process, both system directories must show the library as ours for
				// the state to be true. The 32-bit check alone is not enough.
				if (IocUtility.IsRunning64Bit)
				{
					// Check 64-bit ---
					gpib32Status = IocUtility.GetGpib32Status(SysWow64True);
					if (gpib32Status == Gpib32Status.AgtInstalledFile || gpib32Status == Gpib32Status.OverWrtByAgt)
						sysWow64result = true;

					if (result == true)
						result = sysWow64result;
				}

				// Bring the value in the Registry into sync with the file system if changed.
				bool agilent488Switch = IoRegistry.Agilent488Enabled;
				if (result != agilent488Switch)
				{
					// The setter is reused here, so only the registry flag changes. This does not
					// recurse into the getter.
					Agilent488EnableState = result;

					IoLog.Message(string.Format("Agilent488Enabled value inconsistent with Gpib32Status: updated to {0}",
						result ? "1" : "0"),
						@"IocUtility.Agilent488EnableState");
				}

				return result;
			}
			set
			{
				IoRegistry.Agilent488Enabled = value;
			}
		}

		/// <summary>Determine whether the state of gpib-32.dll matches the Registry</summary>
		public static bool GpibDash32StateOK(out string companyName)
		{
			bool result = true;
			companyName = GpibDash32CompanyName;

			// Agilent488EnableState could only be unequal if we have not run visaconfigure since a switch
			// between peal-port version debug change.
			if (IocUtility.Agilent488EnableState)
			{
				if (companyName.IndexOf("Agilent") == -1)
				{
					result = false;
				}
			}
			else
			{
				if (companyName.IndexOf("Agilent") != -1)
				{
					result = false;
				}
			}

			return result;
		}

		/// <summary>Determine whether the state of gpib-32.dll matches the Registry</summary>
		public static bool GpibDash32StateOK()
		{
			string companyName;
			return IocUtility.GpibDash32StateOK(out companyName);
		}


		private static string GetCompanyNameFromGpib32File(string gpib32path)
		{
			string result = string.Empty;

			FileInfo gpib32File = new FileInfo(gpib32path);
			if (gpib32File.Exists)
			{
				try
				{
					// Check if the file is reading ok.
					System.Diagnostics.FileVersionInfo gpib32Info = System.Diagnostics.FileVersionInfo.GetVersionInfo(gpib32path);

					// Indicate whether the found file was our own.
					string companyName = gpib32Info.CompanyName;
					result = companyName;
					// A matching vendor file whose description lacks "router" is reported as
					// "NoName". The caller's substring test therefore treats it as another
					// vendor's file.
					if (companyName.ToLower().Contains("agilent"))
					{
						string fileDescription = gpib32Info.FileDescription;
						if (!fileDescription.ToLower().Contains("router"))
							result = "NoName";
					}
				}
				catch
				{
					// Do not output message here as it appears in the log whenever visaconfigureserver.exe is used without data entries in some cases.
				}
				// An existing file always yields a non-empty name, using a placeholder when
				// version info is unreadable. An absent file yields empty.
				if (result == null || result == string.Empty)
					result = @"unknown company name";
			}

			return result;
		}

		/// <summary>Determine the name of the company that made the gpib-32 file associated with this PC OS. (64 or 32 bit OS)</summary>
		public static string GpibDash32CompanyName
		{
			get
			{
				string gpib32path = Environment.SystemDirectory + "\\gpib-32.dll";
				return IocUtility.GetCompanyNameFromGpib32File(gpib32path);
			}
		}
		/// <summary>Determine the name of the company that made the gpib-32 file associated with this PC OS. (32 bit only OS)</summary>
		public static string GpibDash32SysWow64CompanyName
		{
			get
			{
				string gpib32path = IocUtility.Get32BitSystemDirectory() + "\\gpib-32.dll";
				return IocUtility.GetCompanyNameFromGpib32File(gpib32path);
			}
		}

		/// <summary>Determine the name of the company that made the gpib-32.orig file associated with this PC OS. (64 or 32 bit OS)</summary>
		public static string GpibDash32OrigCompanyName
		{
			get
			{
				string gpib32path = Environment.SystemDirectory + "\\gpib-32.orig.dll";
				return IocUtility.GetCompanyNameFromGpib32File(gpib32path);
			}
		}
		/// <summary>Determine the name of the company that made the gpib-32.orig file associated with this PC OS. (32 bit only OS)</summary>
		public static string GpibDash32OrigSysWow64CompanyName
		{
			get
			{
				string gpib32path = IocUtility.Get32BitSystemDirectory() + "\\gpib-32.orig.dll";
				return IocUtility.GetCompanyNameFromGpib32File(gpib32path);
			}
		}

		/// <summary>
		/// Gets the current setting of the popup control feature.
		/// </summary>
		public static PopupOnPlugEventType PopupMenuState82357
		{
			get
			{
				// Get the meaning to the state of the popup menu contrl.
				int popupState = IoRegistry.Agilent82357PopupControlValue;
				PopupOnPlugEventType popupType = PopupOnPlugEventType.AlwaysPopup;
				// Unknown stored values, as well as the default, map to AlwaysPopup.
				switch (popupState)
				{
					case (int) PopupOnPlugEventType.NeverPopup:
						popupType = PopupOnPlugEventType.NeverPopup;
						break;
					case (int) PopupOnPlugEventType.PopupForNewDevices:
						popupType = PopupOnPlugEventType.PopupForNewDevices;
						break;
					case (int) PopupOnPlugEventType.AlwaysPopup:
						popupType = PopupOnPlugEventType.AlwaysPopup;
						break;
					default:
						popupType = PopupOnPlugEventType.AlwaysPopup;
						break;
				}

				return popupType;
			}

			set
			{
				IoRegistry.Agilent82357PopupControlValue = (int) value;
			}
		}

		/// <summary>
		/// To aid the VISA software to successfully support some older interface types like the Ethernet (lan)
		/// and USB/GPIB interfaces:
		///		1. Some external wrapper libraries function differently, so we need to call a special initiliazation function
		///			that the external software would call if they knew we are a compatible device.
		/// </summary>
		/// <param name="intfSection">
		/// The value to place in ResourceDesc for any Registry entry that is found that would negatively 
		/// impact the wrapping.  "NIVISA" is typical.
		/// </param>
		public static void SetupVisaIntf(string intfSection)
		{
			try
			{
				// A zero window handle is passed. Exceptions are logged and not propagated.
				setup_visa_intf(0, intfSection);
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "SetupVisaIntf failed");
			}
		}


		/// <summary>
		/// Create a configuration 'status entry' that can be updated by driver software to indicate whether
		///		all of this instruments programs need to be updated because of a bad configuration.  If one
		///		already exists, this call will not change it's state.
		/// </summary>
		public static IntPtr AddConfigStatusEntry(string sectionName, string driverName, bool valid)
		{
			IntPtr result = IntPtr.Zero;
			try
			{
				// The boolean is passed to the native side as 1 or 0. An exception returns
				// IntPtr.Zero.
				result = add_config_status_entry(sectionName, driverName, valid ? 1 : 0);
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "AddConfigStatusEntry failed");
			}
			return result;
		}

		/// <summary>Show a balloon tip in the notification area.</summary>
		public static void ShowBalloonTip(string message, string caption, WarnLevel warnLevel)
		{
			int useWarnLevel = 0;
			// Each level maps to a numeric code that the native tooltip code expects. Any level
			// not listed stays 0, which is the same as None.
			switch (warnLevel)
			{
				// These must correspond with the values in BalloonTooltips.h
				case WarnLevel.None:
					useWarnLevel = 0;
					break;
				case WarnLevel.Info:
					useWarnLevel = 1;
					break;
				case WarnLevel.Warning:
					useWarnLevel = 2;
					break;
				case WarnLevel.Error:
					useWarnLevel = 3;
					break;
			}
			showBalloonTip(message, caption, useWarnLevel);
		}

		/// <summary>
		/// Returns the value for the specified key name in the specified application name
		/// section in an initialization file.
		/// </summary>
		/// <param name="appName">The application to read from the initialization file.</param>
		/// <param name="keyName">Receives the key from the config file.</param>
		/// <param name="defaultValue">Receives the default value if the key cannot be read.</param>
		/// <param name="returnValue">The string that was retrieved from the initialization file.</param>
		/// <param name="fileName">The fully qualified filename of the file to read data from.</param>
		/// <returns>The number of characters copied to the destination buffer.</returns>
		public static int GetPrivateProfileString(string appName, string keyName, string defaultValue, out string returnValue, string fileName)
		{
			StringBuilder buffer = new StringBuilder(4096);
			// The native side receives the 4096-character capacity, so longer profile values are
			// cut off at that size. The return value is the number of characters copied, not
			// counting the terminator.
			int result = GetPrivateProfileStringRaw(appName, keyName, defaultValue, buffer, buffer.Capacity, fileName);
			returnValue = buffer.ToString();
			return result;
		}

		/// <summary>
		/// Determine whether some interface requested that we perform the special operation following installation
		///		of a new interface.
		/// </summary>
		/// <returns>True if some interface section contains a value 'RebootRequired' that is set.</returns>
		public static bool AnInterfaceRequiresReboot()
		{
			bool result = false;
			// The array starts empty, so an invalid key scans nothing and returns false.
			string[] subkeyNames = new string[0];
			using (IoRegistry rootKey = new IoRegistry())
			{
				if (rootKey.IsValid)
				{
					subkeyNames = rootKey.GetSubKeyNames();
				}
			}
			for (int i = 0; i < subkeyNames.Length; i++)
			{
				if (subkeyNames[i].ToUpper().StartsWith(@"INTF"))
				{
					// Check only the "INTF" subkeys.
					int rebootRequired = IocUtility.ReadSiclConfigInt(subkeyNames[i], "RebootRequired", 0);
					if (rebootRequired != 0)
					{
						// We need to do something special.
						result = true;
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Read a message from the queue immediately.
		/// </summary>
		/// <param name="message">The message that has been read.  If no messages are in the queue, message will be string.Empty.</param>
		/// <returns>true if execution completed successfully, even if a message could not be read; otherwise false.</returns>
		private static bool ConfigEventQueue_ReadMessage(out string message)
		{
			bool result = false;
			message = string.Empty;
			try
			{
				int bufferSize = 1024;
				byte[] buffer = new byte[bufferSize];
				// The buffer size is passed so the native read knows how many bytes it may write.
				result = ConfigEventQueue_readMessageRaw(buffer, bufferSize);
				// The 1024-byte buffer is decoded in full and the trailing NULs are trimmed. An
				// empty queue therefore leaves message as an empty string while result reports
				// whether the native read succeeded.
				message = System.Text.Encoding.ASCII.GetString(buffer);
				char[] terminators =
					{
						(char)0x00
					};
				message = message.TrimEnd(terminators);
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "ConfigEventQueue_ReadMessage failed");
			}
			return result;
		}

		/// <summary>
		/// Read a message from the queue but block while waiting for one to show up.
		/// </summary>
		/// <param name="message">The message that was read or string.Empty if no message could be read.</param>
		/// <param name="timeoutMilliseconds">The number of milliseconds to wait for a message to appear if none are there.</param>
		/// <returns>true if execution completed successfully, even if a message could not be read; otherwise false.</returns>
		public static bool ConfigEventQueue_ReadMessageBlock(out string message, int timeoutMilliseconds)
		{
			bool result = false;
			message = string.Empty;
			try
			{
				int bufferSize = 1024;
				byte[] buffer = new byte[bufferSize];
				// The call blocks for up to timeoutMilliseconds, so it should not run on a thread
				// that has to stay responsive.
				result = ConfigEventQueue_readMessageBlockRaw(buffer, bufferSize, timeoutMilliseconds);
				// This uses the same decoding as the immediate read. If the timeout expires with
				// no message, the buffer stays zero and message ends up empty.
				message = System.Text.Encoding.ASCII.GetString(buffer);
				char[] terminators =
					{
						(char)0x00
					};
				message = message.TrimEnd(terminators);
			}
			catch (Exception e)
			{
				IoLog.Error(e.ToString(), "ConfigEventQueue_ReadMessageBlock failed");
			}
			return result;
		}

		// Abstract Driver Information section

		/// <summary>
		/// Creates a DriverModel object containing summary information for both
		/// installed drivers, and spec files.
		/// </summary>
		public static DriverModel DiscoverInstalledDriverInfo()
		{
			DriverModel model = new DriverModel();
			InstalledDriverModelFactory factory = new InstalledDriverModelFactory();
			factory.DiscoverDrivers(model);

			return model;
		}

		/// <summary>
		/// From an IocElement instance, and a DriverModel instances, create a
		/// list of all drivers capable of controlling the specified instrument.
		/// </summary>
		public static List<SummaryDriverItem> GetSummaryDriverListForInstrument(IocElement element, DriverModel model)
		{
			IocInstrument instr = element as IocInstrument;
			// Non-instrument elements and instruments with a blank model number return an empty
			// list, never null.
			if (instr == null)
			{
				return new List<SummaryDriverItem>();
			}

			// if we don't have a valid model number then there's no drivers for it.
			string modelNumber = instr.IdnModelNumber.Trim();
			if (String.IsNullOrEmpty(modelNumber))
			{
				return new List<SummaryDriverItem>();
			}

			List<SummaryDriverItem> driverItems = CreateSummaryDriverList(modelNumber, model);

			return driverItems;
		}

		/// <summary>
		/// A convenience method, to launch the default SFP should one or more
		/// of those exist.
		/// </summary>
		public static bool LaunchDefaultSfpForInstrument(IocElement element)
		{
			if (element == null)
				return false;

			bool success = true;
			DriverModel model = DiscoverInstalledDriverInfo();
			List<SummaryDriverItem> driverItems = GetSummaryDriverListForInstrument(element, model);
			// Only SFP entries are launchable here. The first one in model order is used.
			var sfps = from s in driverItems
					   where s.SourceItem is SfpInfo
					   select s.SourceItem;

			SfpInfo sfp = (SfpInfo)sfps.FirstOrDefault();
			if (sfp == null)
				return false;

			string path = string.Empty;
			try
			{
				path = sfp.ExecutableSfpPath;
				IocInstrument instr = element as IocInstrument;
				if (instr != null)
				{
					string address = instr.VisaAddress;
					// Instruments receive their VISA address as the only argument. Other elements
					// start the program with no argument.
					System.Diagnostics.Process.Start(path, address);
				}
				else
					System.Diagnostics.Process.Start(path);
			}
			catch (Exception ex)
			{
				success = false;
				IoLog.Message(string.Format("Exception caught while attempting to launch SFP:\nPath: {0}\nError: {1}", path, ex.Message), "IocUtility.LaunchDefaultSfpForInstrument");
			}

			return success;
		}

		public static bool LaunchSpecificSfpForInstrument(SfpInfo sfpInfo, string address)
		{
			if (sfpInfo == null)
				return false;
			if (address == null)
				return false;

			bool success = false;
			string path = string.Empty;
			try
			{
				path = sfpInfo.ExecutableSfpPath;
				System.Diagnostics.Process.Start(path, address);
				success = true;
			}
			catch (Exception ex)
			{
				success = false;
				IoLog.Message(string.Format("Exception caught while attempting to launch MSFP {0}MI:\nPath: {1}\nError: {2}", sfpInfo.ExecutableName, path, ex.Message), "IocUtility.LaunchSpecificSfpForInstrument");
			}

			return success;
		}

		public static bool LaunchMmi(InstalledMmiInfo mmiInfo, string address)
		{
			if (mmiInfo == null)
				return false;

			bool success = false;
			string path = string.Empty;
			try
			{
				// The program path is built from the install directory and the MMI name. A null
				// address starts the program without arguments.
				path = Path.Combine(mmiInfo.InstallDir, mmiInfo.MmiName);
				System.Diagnostics.Process.Start(path, address);
				success = true;
			}
			catch (Exception ex)
			{
				success = false;
				IoLog.Message(string.Format("Exception caught while attempting to launch MMI:\nPath: {0}\nError: {1}", path, ex.Message), "IocUtility.LaunchMmi");
			}

			return success;
		}
		#region Helper methods

		private static List<SummaryDriverItem> CreateSummaryDriverList(string instrumentModel, DriverModel model)
		{
			List<SummaryDriverItem> summaryItems = new List<SummaryDriverItem>();

			List<DriverInfo> driverInfos = model.GetDrivers(instrumentModel);
			// Drivers come first, then SFPs, then MMIs. Only SFP rows get a launch button.
			foreach (DriverInfo di in driverInfos)
			{
				SummaryDriverItem item = new SummaryDriverItem(di.ApiType, di.Version, di.Description);
				item.SourceItem = di;
				item.ShowButton = false;
				summaryItems.Add(item);
			}

			List<SfpInfo> sfpInfos = model.GetSfpsForInstrument(instrumentModel);
			foreach (SfpInfo sfp in sfpInfos)
			{
				SummaryDriverItem item = new SummaryDriverItem("SFP", sfp.Version, sfp.Description);
				item.SourceItem = sfp;
				item.ShowButton = true;
				summaryItems.Add(item);
			}

			List<InstalledMmiInfo> mmiInfos = model.GetMmisForInstrument(instrumentModel);
			foreach (InstalledMmiInfo mmi in mmiInfos)
			{
				SummaryDriverItem item = new SummaryDriverItem("MMI", mmi.Version, mmi.Description);
				item.SourceItem = mmi;
				item.ShowButton = false; // MMI buttons need the MMI path with the visa address
				summaryItems.Add(item);
			}

			return summaryItems;
		}

		#endregion
		#endregion
	}
}
