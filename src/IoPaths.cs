using System.IO;
using System.Reflection;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Paths of the files installed beside the program.
    /// </summary>
    public static class IoPaths
    {
        private static string InstallFolder
        {
            get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); }
        }

        /// <summary>
        /// The IO control (the notification-area program of the IO libraries).
        /// </summary>
        public static string IoControl { get { return Path.Combine(InstallFolder, "IoControl.exe"); } }

        /// <summary>
        /// The help file of this program.
        /// </summary>
        public static string HelpFile { get { return Path.Combine(InstallFolder, "IoConfig.chm"); } }

        /// <summary>
        /// The help file on troubleshooting the IO libraries.
        /// </summary>
        public static string TroubleshootingHelpFile { get { return Path.Combine(InstallFolder, "IoTroubleshooting.chm"); } }
    }
}
