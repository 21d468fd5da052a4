/*
 * Answers every IORemoteClient override here with a fixed failure and uses no hardware or network.
 * SICL open, close, timeout and command calls return the constant named uninitializedAccess, and
 * the SICL query, bus, VXI and USB calls return the one named Sicl_E_NUC_badparam. All Vi, AgVi
 * and VISACM calls return the constant named VI_ERROR_SYSTEM_ERROR, and the device and server
 * checks return false. Out parameters get fixed values and ref arguments are left as passed in.
 * The class keeps no fields of its own, so calls may come in any order.
 */
using System;

namespace Agilent.TMFramework.Connectivity
{
	public class IORemoteClientDummy : IORemoteClient
	{
		public IORemoteClientDummy()
		{
		}
		
		/// <summary>
		/// Each call returns a new object; with no fields of its own, one object answers exactly
		/// like another.
		/// </summary>
		public static IORemoteClientDummy CreateInstance()
		{
			return new IORemoteClientDummy();
		}
		
		#region OVERRIDES
		/// <summary>
		/// Sets hasCompleted to true at once, so nothing waits on the timeout; the address and
		/// timeout are ignored and the result matches the one-argument overload.
		/// </summary>
		public override int SiclOpen( string siclAddress, TimeSpan timeout, out bool hasCompleted )
		{
			const int uninitializedAccess = 0x12;
			hasCompleted = true;
			return uninitializedAccess;
		}
		
		/// <summary>
		/// Returns the error constant instead of an id; any id later passed to SiclClose,
		/// SiclItimeout or SiclIcmd here gets the same constant back.
		/// </summary>
		public override int SiclOpen( string siclAddress )
		{
			const int uninitializedAccess = 0x12;
			return uninitializedAccess;
		}

		public override int SiclClose( int id )
		{
			const int uninitializedAccess = 0x12;
			return uninitializedAccess;
		}

		public override int SiclItimeout( int id, int timeoutval )
		{
			const int uninitializedAccess = 0x12;
			return uninitializedAccess;
		}

		/// <summary>
		/// The ref buffer is neither read nor replaced, so data keeps what the caller passed; the
		/// int[] overload below behaves the same.
		/// </summary>
		public override int SiclIcmd( int id, int docmd, ref byte[] data )
		{
			const int uninitializedAccess = 0x12;
			return uninitializedAccess;
		}

		public override int SiclIcmd( int id, int docmd, ref int[] data )
		{
			const int uninitializedAccess = 0x12;
			return uninitializedAccess;
		}
		
		/// <summary>
		/// Returns the literal 0x12, the same value the SICL calls above return, whatever call came
		/// before.
		/// </summary>
		public override int SiclIgeterrno()
		{
			return 0x12;
		}
		
		/// <summary>
		/// Ignores errno and returns one fixed message for every code, including 0x80 from the
		/// query calls below.
		/// </summary>
		public override string SiclIgeterrstr( int errno )
		{
			return "No Connection to AgilentIOServer";
		}
		
		/// <summary>
		/// These query calls return 0x80, not 0x12, and leave pdata as passed in.
		/// </summary>
		public override int SiclIgetintftype( int id, ref int pdata )
		{
			const int Sicl_E_NUC_badparam = 0x80;
			return Sicl_E_NUC_badparam;
		}

		public override int SiclIgetsesstype( int id, ref int pdata )
		{
			const int Sicl_E_NUC_badparam = 0x80;
			return Sicl_E_NUC_badparam;
		}
		
		public override int SiclIgpibbusstatus( int id, int request, ref int result )
		{
			const int Sicl_E_NUC_badparam = 0x80;
			return Sicl_E_NUC_badparam;
		}

		/// <summary>
		/// info is not filled in; the struct keeps the caller's values.
		/// </summary>
		public override int SiclIvxirminfo( int id, int laddr, ref Sicl.VxiInfo info )
		{
			const int Sicl_E_NUC_badparam = 0x80;
			return Sicl_E_NUC_badparam;
		}

		public override int SiclIvxiwaitnormop( int id)
		{
			const int Sicl_E_NUC_badparam = 0x80;
			return Sicl_E_NUC_badparam;
		}
				
		public override void Sicl_read_hw_info()
		{
			// do nothing
		}
		
		/// <summary>
		/// Returns false with controllerAddress set to 0, a definite value for the out parameter,
		/// not an address that was found.
		/// </summary>
		public override bool GPIBSearchInitialize( int id, out int controllerAddress )
		{
			controllerAddress = 0;
			return false;
		}

		public override void GPIBSearchUninitialize( int id )
		{
			// do nothing
		}

		/// <summary>
		/// Every probed address reports no device, so a scan over any GPIB or VXI range finds
		/// nothing.
		/// </summary>
		public override bool GPIBDevFound( int id, int ctlrPrimAddr, int primAddr, int secAddr )
		{
			return false;
		}
		
		public override bool VXIDevFound( int id, int logicalAddress)
		{
			return false;
		}
		
		public override int USBFindDevice( int id, ref byte[] findData )
		{
			const int Sicl_E_NUC_badparam = 0x80;
			return Sicl_E_NUC_badparam;
		}
		
		/// <summary>
		/// No connection is tried: address, protocol and timeout are ignored and false comes back
		/// without waiting timeoutMilliSecs.
		/// </summary>
		public override bool IsServerPresent(IPAddressEX ipAddressEX, IPAddressEX.LanProtocolEnum protocol, int timeoutMilliSecs)
		{
			return false;
		}

		public override bool IsInst0Present(IPAddressEX ipAddressEX)
		{
			return false;
		}

		/// <summary>
		/// 0xBFFF0000 is above int.MaxValue, so the cast needs unchecked; the bits are kept and the
		/// int is negative: 3221159936 - 4294967296 = -1073807360. session is set to 0.
		/// </summary>
		public override int ViOpenDefaultRM(out int session)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked( ( int ) 0xBFFF0000 );
			session = 0;
			return VI_ERROR_SYSTEM_ERROR;
		}
		
		/// <summary>
		/// vi is set to 0; the descriptor, mode and timeout are not examined.
		/// </summary>
		public override int ViOpen(int sesn, string viDesc, int mode, int timeout, out int vi)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked( ( int ) 0xBFFF0000 );
			vi = 0;
			return VI_ERROR_SYSTEM_ERROR;
		}
		
		public override int ViClose( int vi )
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked( ( int ) 0xBFFF0000 );
			return VI_ERROR_SYSTEM_ERROR;
		}
		
		/// <summary>
		/// vi and retCount are 0, so a caller counting matches sees none; desc is left as passed.
		/// </summary>
		public override int ViFindRsrc( int sesn, string expr, out int vi, out int retCount, ref System.Text.StringBuilder desc )
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked( ( int ) 0xBFFF0000 );
			vi = 0;
			retCount = 0;
			return VI_ERROR_SYSTEM_ERROR;
		}
		
		public override int ViFindNext( int vi, ref System.Text.StringBuilder desc )
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked( ( int ) 0xBFFF0000 );
			return VI_ERROR_SYSTEM_ERROR;
		}
		
		/// <summary>
		/// None of the ref arguments is written, so intfType, intfNum and the three builders keep
		/// the caller's values.
		/// </summary>
		public override int ViParseRsrcEx( int sesn, string desc, ref short intfType, ref short intfNum,
		                            ref System.Text.StringBuilder rsrcClass, ref System.Text.StringBuilder expandedUnaliasedName,
		                            ref System.Text.StringBuilder aliasIfExists)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked( ( int ) 0xBFFF0000 );
			return VI_ERROR_SYSTEM_ERROR;
		}
		
		/// <summary>
		/// The three value overloads set attrValue to 0 of their type; the StringBuilder overload
		/// leaves its builder unchanged.
		/// </summary>
		public override int ViGetAttribute( int vi, int attrName, out byte attrValue )
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked( ( int ) 0xBFFF0000 );
			attrValue = 0;
			return VI_ERROR_SYSTEM_ERROR;
		}
		
		public override int ViGetAttribute( int vi, int attrName, out short attrValue )
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked( ( int ) 0xBFFF0000 );
			attrValue = 0;
			return VI_ERROR_SYSTEM_ERROR;
		}
		
		public override int ViGetAttribute( int vi, int attrName, out int attrValue )
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked( ( int ) 0xBFFF0000 );
			attrValue = 0;
			return VI_ERROR_SYSTEM_ERROR;
		}
		
		public override int ViGetAttribute( int vi, int attrName, ref System.Text.StringBuilder attrValue )
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked( ( int ) 0xBFFF0000 );
			return VI_ERROR_SYSTEM_ERROR;
		}
		
		/// <summary>
		/// The value is discarded, so a later ViGetAttribute still yields 0.
		/// </summary>
		public override int ViSetAttribute( int vi, int attrName, byte attrValue )
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked( ( int ) 0xBFFF0000 );
			return VI_ERROR_SYSTEM_ERROR;
		}
		
		public override int ViSetAttribute( int vi, int attrName, short attrValue )
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked( ( int ) 0xBFFF0000 );
			return VI_ERROR_SYSTEM_ERROR;
		}
		
		public override int ViSetAttribute( int vi, int attrName, int attrValue )
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked( ( int ) 0xBFFF0000 );
			return VI_ERROR_SYSTEM_ERROR;
		}
		
		/// <summary>
		/// retCount is 0 and buffer is untouched, so no bytes are reported read whatever count is.
		/// </summary>
		public override int ViRead( int vi, ref byte[] buffer, int count, out int retCount )
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked( ( int ) 0xBFFF0000 );
			retCount = 0;
			return VI_ERROR_SYSTEM_ERROR;
		}
		
		/// <summary>
		/// asciiResults becomes String.Empty instead of null, so it can be used as a string at
		/// once; maxCount is ignored.
		/// </summary>
		public override int ViRead( int vi, out string asciiResults, int maxCount )
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked( ( int ) 0xBFFF0000 );
			asciiResults = String.Empty;
			return VI_ERROR_SYSTEM_ERROR;
		}
		
		/// <summary>
		/// Nothing is sent; retCount is 0 whatever count says.
		/// </summary>
		public override int ViWrite( int vi, byte[] buffer, int count, out int retCount )
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked( ( int ) 0xBFFF0000 );
			retCount = 0;
			return VI_ERROR_SYSTEM_ERROR;
		}
		
		public override int ViPrintf( int vi, string writeFmt )
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked( ( int ) 0xBFFF0000 );
			return VI_ERROR_SYSTEM_ERROR;
		}
		
		/// <summary>
		/// Unlike SiclIgeterrstr, no text is produced: desc stays as passed for any status value.
		/// </summary>
		public override int ViStatusDesc( int vi, int status, ref System.Text.StringBuilder desc )
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked( ( int ) 0xBFFF0000 );
			return VI_ERROR_SYSTEM_ERROR;
		}

		/// <summary>
		/// The AgVi methods mirror the Vi methods above one for one: same constant, same out
		/// values, same untouched ref arguments.
		/// </summary>
		public override int AgViOpenDefaultRM(out int session)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			session = 0;
			return VI_ERROR_SYSTEM_ERROR;
		}

		public override int AgViOpen(int sesn, string viDesc, int mode, int timeout, out int vi)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			vi = 0;
			return VI_ERROR_SYSTEM_ERROR;
		}

		public override int AgViClose(int vi)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			return VI_ERROR_SYSTEM_ERROR;
		}

		public override int AgViFindRsrc(int sesn, string expr, out int vi, out int retCount, ref System.Text.StringBuilder desc)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			vi = 0;
			retCount = 0;
			return VI_ERROR_SYSTEM_ERROR;
		}

		public override int AgViFindNext(int vi, ref System.Text.StringBuilder desc)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			return VI_ERROR_SYSTEM_ERROR;
		}

		public override int AgViParseRsrcEx(int sesn, string desc, ref short intfType, ref short intfNum, 
							ref System.Text.StringBuilder rsrcClass, ref System.Text.StringBuilder expandedUnaliasedName, 
							ref System.Text.StringBuilder aliasIfExists)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			return VI_ERROR_SYSTEM_ERROR;
		}

		public override int AgViGetAttribute(int vi, int attrName, out byte attrValue)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			attrValue = 0;
			return VI_ERROR_SYSTEM_ERROR;
		}

		public override int AgViGetAttribute(int vi, int attrName, out short attrValue)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			attrValue = 0;
			return VI_ERROR_SYSTEM_ERROR;
		}

		public override int AgViGetAttribute(int vi, int attrName, out int attrValue)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			attrValue = 0;
			return VI_ERROR_SYSTEM_ERROR;
		}

		public override int AgViGetAttribute(int vi, int attrName, ref System.Text.StringBuilder attrValue)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			return VI_ERROR_SYSTEM_ERROR;
		}

		public override int AgViSetAttribute(int vi, int attrName, byte attrValue)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			return VI_ERROR_SYSTEM_ERROR;
		}

		public override int AgViSetAttribute(int vi, int attrName, short attrValue)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			return VI_ERROR_SYSTEM_ERROR;
		}

		public override int AgViSetAttribute(int vi, int attrName, int attrValue)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			return VI_ERROR_SYSTEM_ERROR;
		}

		public override int AgViRead(int vi, ref byte[] buffer, int count, out int retCount)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			retCount = 0;
			return VI_ERROR_SYSTEM_ERROR;
		}

		/// <summary>
		/// asciiResults is set to an empty string, as in ViRead.
		/// </summary>
		public override int AgViRead(int vi, out string asciiResults, int maxCount)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			asciiResults = string.Empty;
			return VI_ERROR_SYSTEM_ERROR;
		}
		public override int AgViWrite(int vi, byte[] buffer, int count, out int retCount)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			retCount = 0;
			return VI_ERROR_SYSTEM_ERROR;
		}
		
		public override int AgViPrintf(int vi, string writeFmt)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			return VI_ERROR_SYSTEM_ERROR;
		}
		
		public override int AgViStatusDesc(int vi, int status, ref System.Text.StringBuilder desc)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			return VI_ERROR_SYSTEM_ERROR;
		}
		
		/// <summary>
		/// Later VISACM calls answer the same whether or not this was called, since nothing records
		/// it.
		/// </summary>
		public override int VISACM_Initialize()
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			return VI_ERROR_SYSTEM_ERROR;
		}
		public override int VISACM_Close()
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			return VI_ERROR_SYSTEM_ERROR;
		}

		public override int VISACM_SetStoreConflictsOnly(short storeConflicts)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			return VI_ERROR_SYSTEM_ERROR;
		}

		/// <summary>
		/// conflictSetting is 0; VISACM_SetStoreConflictsOnly stores nothing, so this never
		/// reflects a value that was set.
		/// </summary>
		public override int VISACM_GetStoreConflictsOnly(out short conflictSetting)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			conflictSetting = 0;
			return VI_ERROR_SYSTEM_ERROR;
		}

		public override int VISACM_GetConflictTableFilename(ref System.Text.StringBuilder filename)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			return VI_ERROR_SYSTEM_ERROR;
		}

		/// <summary>
		/// numberRsrcs is 0, so a loop from 0 to numberRsrcs - 1 over VISACM_QueryResource makes no
		/// passes.
		/// </summary>
		public override int VISACM_GetResourceCount(out int numberRsrcs)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			numberRsrcs = 0;
			return VI_ERROR_SYSTEM_ERROR;
		}

		public override int VISACM_ClearResourceHandlersFromTable()
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			return VI_ERROR_SYSTEM_ERROR;
		}

		/// <summary>
		/// The arguments are discarded, so VISACM_FindChosenHandler and VISACM_QueryResourceHandler
		/// never see a created handler.
		/// </summary>
		public override int VISACM_CreateHandler(short interfaceType, short interfaceNumber, string sessionType, string guid_SRM, short conflictHandlerType, string comments)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			return VI_ERROR_SYSTEM_ERROR;
		}

		public override int VISACM_DeleteHandler(short interfaceType, short interfaceNumber, string sessionType, string guid_SRM)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			return VI_ERROR_SYSTEM_ERROR;
		}

		public override int VISACM_DeleteHandlerByGUID(string guid_SRM)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			return VI_ERROR_SYSTEM_ERROR;
		}

		public override int VISACM_DeleteResourceByIndex(int resourceIndex)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			return VI_ERROR_SYSTEM_ERROR;
		}

		public override int VISACM_FindChosenHandler(short interfaceType, short interfaceNumber, string sessionType, ref System.Text.StringBuilder guid_SRM, out short conflictHandlerType)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			conflictHandlerType = 0;
			return VI_ERROR_SYSTEM_ERROR;
		}

		/// <summary>
		/// All three short outputs are 0 and sessionType is left as passed in.
		/// </summary>
		public override int VISACM_QueryResource(int resourceIndex, out short interfaceType, out short interfaceNumber, ref System.Text.StringBuilder sessionType, out short numHandlers)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			interfaceType = 0;
			interfaceNumber = 0;
			numHandlers = 0;
			return VI_ERROR_SYSTEM_ERROR;
		}

		public override int VISACM_QueryResourceHandler(int resourceIndex, int handlerIndex, ref System.Text.StringBuilder guid_SRM, out short conflictHandlerType, ref System.Text.StringBuilder comments)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			conflictHandlerType = 0;
			return VI_ERROR_SYSTEM_ERROR;
		}

		public override int VISACM_GetVisaPreferred(ref System.Text.StringBuilder guid_SRM)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			return VI_ERROR_SYSTEM_ERROR;
		}

		public override int VISACM_SetVisaPreferred(string guid_SRM)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			return VI_ERROR_SYSTEM_ERROR;
		}

		/// <summary>
		/// numberOfVisas is 0; VISACM_GetInstalledVisa below still returns the error with vendorID
		/// 0 for any index.
		/// </summary>
		public override int VISACM_GetInstalledVisaCount(out int numberOfVisas)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			numberOfVisas = 0;
			return VI_ERROR_SYSTEM_ERROR;
		}

		public override int VISACM_GetInstalledVisa(int	index, out short vendorID, ref System.Text.StringBuilder guid_SRM, 
				ref System.Text.StringBuilder visaPathLocation, ref System.Text.StringBuilder visaFriendlyName, ref System.Text.StringBuilder comments)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			vendorID = 0;
			return VI_ERROR_SYSTEM_ERROR;
		}

		/// <summary>
		/// enabled is 0 for any GUID, and VISACM_SetVisaEnabled stores nothing, so it stays 0 after
		/// a set.
		/// </summary>
		public override int VISACM_GetVisaEnabled(string guid_SRM, out short enabled)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			enabled = 0;
			return VI_ERROR_SYSTEM_ERROR;
		}

		public override int VISACM_SetVisaEnabled(string guid_SRM, short enabled)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			return VI_ERROR_SYSTEM_ERROR;
		}

		public override int VISACM_FlushConflictFile(short behavior, out short fileOnDiskWasNewer)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			fileOnDiskWasNewer = 0;
			return VI_ERROR_SYSTEM_ERROR;
		}

		/// <summary>
		/// isDirty is 0 even after calls that would change the table, since none of them stores
		/// anything.
		/// </summary>
		public override int VISACM_GetIsDirty(out short isDirty)
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			isDirty = 0;
			return VI_ERROR_SYSTEM_ERROR;
		}

		public override int VISACM_ReloadFile()
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			return VI_ERROR_SYSTEM_ERROR;
		}

		public override int VISACM_ClearEntireTable()
		{
			const int VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000);
			return VI_ERROR_SYSTEM_ERROR;
		}
		#endregion OVERRIDES

		private delegate int SiclOpenDelegate(string siclAddress);
	}
}
