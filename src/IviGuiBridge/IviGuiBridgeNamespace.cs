// DiscoverPxiResources names this namespace in a using; none of its types are used in this program.
namespace Agilent.TMFramework.Connectivity.IviGuiBridge
{
}
