// Stand-in for the VISA library's constant definitions (status codes and the resource attributes the
// program reads). Values are those of the VISA specification.
namespace Agilent.TMFramework.Connectivity
{
	/// <summary>VISA status codes and attribute ids, over int so that (int) casts keep their value.</summary>
	public enum ViConstants : int
	{
		VI_SUCCESS = 0,
		VI_ERROR_SYSTEM_ERROR = unchecked((int)0xBFFF0000),
		VI_ERROR_RSRC_NFOUND = unchecked((int)0xBFFF0011),
		VI_ERROR_NLOADED = unchecked((int)0xBFFF009E),
		VI_ATTR_RSRC_IMPL_VERSION = 0x3FFF0003,
		VI_ATTR_RSRC_MANF_ID = 0x3FFF0175,
		VI_ATTR_RSRC_MANF_NAME = unchecked((int)0xBFFF0174),
	}
}
