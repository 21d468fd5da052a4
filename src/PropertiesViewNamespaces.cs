// Namespaces the properties views and dialogs name in their usings without using any type from
// them; each must exist for the usings to compile.
namespace Agilent.TMFramework.Connectivity.ApplicationUtilities.ValidatedTextBoxes { }
namespace Agilent.TMFramework.Connectivity.Client.Utility { }
namespace Agilent.TMFramework.Connectivity.IoConfigurationModel { }
namespace Agilent.TMFramework.Connectivity.Settings { }
