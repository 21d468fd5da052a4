// Stand-in for the contract of the out-of-process IO server (AgilentIOServer.exe), the .NET remoting
// object that IORemoteClient reaches over an IPC channel. Only the contract lives here: the server
// process cannot pass WaitForInputIdle under Mono, so IORemoteClient keeps its own
// IORemoteClientDummy in charge and no live proxy is ever used.
using System;
using System.Text;

namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// Remote object published by the IO server: SICL calls, bus search helpers, LAN presence checks,
	/// the main VISA (Vi*) and the own VISA (AgVi*) calls, and the VISA conflict manager (VISACM_*).
	/// </summary>
	public abstract class AgilentIOServerInterface : MarshalByRefObject
	{
		/// <summary>Start of the IPC port name; the client appends its process id and a counter.</summary>
		public const string ipcPortNameBase = "IoServer_";
		/// <summary>Object URI of the published remote object on that port.</summary>
		public const string ipcURIName = "IoServer.rem";

		public abstract bool Ready();

		public abstract int SiclOpen(string siclAddress);
		public abstract int SiclClose(int id);
		public abstract int SiclItimeout(int id, int timeoutval);
		public abstract int SiclIcmd(int id, int docmd, ref byte[] data);
		public abstract int SiclIcmd(int id, int docmd, ref int[] data);
		public abstract int SiclIgeterrno();
		public abstract string SiclIgeterrstr(int errno);
		public abstract int SiclIgetintftype(int id, ref int pdata);
		public abstract int SiclIgetsesstype(int id, ref int pdata);
		public abstract int SiclIgpibbusstatus(int id, int request, ref int result);
		public abstract int SiclIvxirminfo(int id, int laddr, ref Sicl.VxiInfo info);
		public abstract int SiclIvxiwaitnormop(int id);
		public abstract void Sicl_read_hw_info();
		public abstract bool GPIBSearchInitialize(int id, out int controllerAddress);
		public abstract void GPIBSearchUninitialize(int id);
		public abstract bool GPIBDevFound(int id, int ctlrPrimAddr, int primAddr, int secAddr);
		public abstract bool VXIDevFound(int id, int logicalAddress);
		public abstract int USBFindDevice(int id, ref byte[] findData);
		public abstract bool IsServerPresent(IPAddressEX ipAddressEX, IPAddressEX.LanProtocolEnum protocol, int timeoutMilliSecs);
		public abstract bool IsInst0Present(IPAddressEX ipAddressEX);

		public abstract int ViOpenDefaultRM(out int session);
		public abstract int ViOpen(int sesn, string viDesc, int mode, int timeout, out int vi);
		public abstract int ViClose(int vi);
		public abstract int ViFindRsrc(int sesn, string expr, out int vi, out int retCount, ref StringBuilder desc);
		public abstract int ViFindNext(int vi, ref StringBuilder desc);
		public abstract int ViParseRsrcEx(int sesn, string desc, ref short intfType, ref short intfNum, ref StringBuilder rsrcClass, ref StringBuilder expandedUnaliasedName, ref StringBuilder aliasIfExists);
		public abstract int ViGetAttribute(int vi, int attrName, out byte attrValue);
		public abstract int ViGetAttribute(int vi, int attrName, out short attrValue);
		public abstract int ViGetAttribute(int vi, int attrName, out int attrValue);
		public abstract int ViGetAttribute(int vi, int attrName, ref StringBuilder attrValue);
		public abstract int ViSetAttribute(int vi, int attrName, byte attrValue);
		public abstract int ViSetAttribute(int vi, int attrName, short attrValue);
		public abstract int ViSetAttribute(int vi, int attrName, int attrValue);
		public abstract int ViRead(int vi, ref byte[] buffer, int count, out int retCount);
		public abstract int ViRead(int vi, out string asciiResults, int maxCount);
		public abstract int ViWrite(int vi, byte[] buffer, int count, out int retCount);
		public abstract int ViPrintf(int vi, string writeFmt);
		public abstract int ViStatusDesc(int vi, int status, ref StringBuilder desc);

		public abstract int AgViOpenDefaultRM(out int session);
		public abstract int AgViOpen(int sesn, string viDesc, int mode, int timeout, out int vi);
		public abstract int AgViClose(int vi);
		public abstract int AgViFindRsrc(int sesn, string expr, out int vi, out int retCount, ref StringBuilder desc);
		public abstract int AgViFindNext(int vi, ref StringBuilder desc);
		public abstract int AgViParseRsrcEx(int sesn, string desc, ref short intfType, ref short intfNum, ref StringBuilder rsrcClass, ref StringBuilder expandedUnaliasedName, ref StringBuilder aliasIfExists);
		public abstract int AgViGetAttribute(int vi, int attrName, out byte attrValue);
		public abstract int AgViGetAttribute(int vi, int attrName, out short attrValue);
		public abstract int AgViGetAttribute(int vi, int attrName, out int attrValue);
		public abstract int AgViGetAttribute(int vi, int attrName, ref StringBuilder attrValue);
		public abstract int AgViSetAttribute(int vi, int attrName, byte attrValue);
		public abstract int AgViSetAttribute(int vi, int attrName, short attrValue);
		public abstract int AgViSetAttribute(int vi, int attrName, int attrValue);
		public abstract int AgViRead(int vi, ref byte[] buffer, int count, out int retCount);
		public abstract int AgViRead(int vi, out string asciiResults, int maxCount);
		public abstract int AgViWrite(int vi, byte[] buffer, int count, out int retCount);
		public abstract int AgViPrintf(int vi, string writeFmt);
		public abstract int AgViStatusDesc(int vi, int status, ref StringBuilder desc);

		public abstract int VISACM_Initialize();
		public abstract int VISACM_Close();
		public abstract int VISACM_SetStoreConflictsOnly(short storeConflicts);
		public abstract int VISACM_GetStoreConflictsOnly(out short conflictSetting);
		public abstract int VISACM_GetConflictTableFilename(ref StringBuilder filename);
		public abstract int VISACM_GetResourceCount(out int numberRsrcs);
		public abstract int VISACM_ClearResourceHandlersFromTable();
		public abstract int VISACM_CreateHandler(short interfaceType, short interfaceNumber, string sessionType, string guid_SRM, short conflictHandlerType, string comments);
		public abstract int VISACM_DeleteHandler(short interfaceType, short interfaceNumber, string sessionType, string guid_SRM);
		public abstract int VISACM_DeleteHandlerByGUID(string guid_SRM);
		public abstract int VISACM_DeleteResourceByIndex(int resourceIndex);
		public abstract int VISACM_FindChosenHandler(short interfaceType, short interfaceNumber, string sessionType, ref StringBuilder guid_SRM, out short conflictHandlerType);
		public abstract int VISACM_QueryResource(int resourceIndex, out short interfaceType, out short interfaceNumber, ref StringBuilder sessionType, out short numHandlers);
		public abstract int VISACM_QueryResourceHandler(int resourceIndex, int handlerIndex, ref StringBuilder guid_SRM, out short conflictHandlerType, ref StringBuilder comments);
		public abstract int VISACM_GetVisaPreferred(ref StringBuilder guid_SRM);
		public abstract int VISACM_SetVisaPreferred(string guid_SRM);
		public abstract int VISACM_GetInstalledVisaCount(out int numberOfVisas);
		public abstract int VISACM_GetInstalledVisa(int index, out short vendorID, ref StringBuilder guid_SRM, ref StringBuilder visaPathLocation, ref StringBuilder visaFriendlyName, ref StringBuilder comments);
		public abstract int VISACM_GetVisaEnabled(string guid_SRM, out short enabled);
		public abstract int VISACM_SetVisaEnabled(string guid_SRM, short enabled);
		public abstract int VISACM_FlushConflictFile(short behavior, out short fileOnDiskWasNewer);
		public abstract int VISACM_GetIsDirty(out short isDirty);
		public abstract int VISACM_ReloadFile();
		public abstract int VISACM_ClearEntireTable();
	}
}
