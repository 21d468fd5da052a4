// Namespaces the explorer's controller names in its usings without using any type from them;
// each must exist for the usings to compile.
namespace Agilent.TMFramework.Connectivity.IOLibrary { }
namespace Agilent.TMFramework.Connectivity.IOLibrary.Interop { }
namespace Agilent.TMFramework.Connectivity.ClassHandler.DataContracts { }
