/*
 * Starts the Windows Forms program: Main sets the visual style and text rendering defaults before
 * any window exists, then runs the main window with the services CreateServices builds.
 * CreateServices registers the PXI resource discovery type in the container, loads the settings
 * stores and adds defaults only for keys not stored yet, so values saved on an earlier start are
 * kept.
 */
using System;
using System.Windows.Forms;
using Agilent.TMFramework.AppUtil;
using Unity;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// The start of the program.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Config setting: the base address of the explorer's remote interface (a loopback URL).
        /// </summary>
        public const string RemoteInterfaceAddressSetting = "RemoteInterface.BaseAddress";

        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            // This must run before the first window is created, or Windows Forms throws.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainWindow(CreateServices()));
        }

        /// <summary>
        /// Build the application services: persisted settings with their defaults, undo, help and
        /// the container with the PXI resource service.
        /// </summary>
        public static ApplicationServices CreateServices()
        {
            ApplicationServices services = new ApplicationServices();
            services.Container.RegisterType<IDiscoverPxiResources, DiscoverPxiResources>();

            SettingsManager settings = services.SettingsManager;
            SettingsConstants.InitializeSettings(settings);
            Seed(settings.ConfigSettings, "ApplicationUtilities.ProgressDialogTimeDelay", "500");
            Seed(settings.ConfigSettings, "ApplicationUtilities.ProgressDialogMinimumDisplayTime", "1000");
            Seed(settings.ConfigSettings, RemoteInterfaceAddressSetting, "http://127.0.0.1:8731/IoConfig");
            // Only the User scope is checked, so a value held just in the Application store still
            // gets a User value of "true", which reads then take first.
            if (!settings.UserSettings.FindSetting("ApplicationUtilities.AutoConfigurationEnabled", SettingsScope.User))
            {
                settings.UserSettings.AddSetting("ApplicationUtilities.AutoConfigurationEnabled", "true", SettingsScope.User);
            }
            if (!settings.UserSettings.FindSetting("ApplicationUtilities.AutoDiscoveryEnabled", SettingsScope.User))
            {
                settings.UserSettings.AddSetting("ApplicationUtilities.AutoDiscoveryEnabled", "true", SettingsScope.User);
            }
            return services;
        }

        private static void Seed(ConfigSettings settings, string key, string value)
        {
            // A key stored with an empty value counts as set and is kept; skipping it also avoids
            // a file write, since SetValue saves at once.
            if (!settings.FindSetting(key))
            {
                settings.SetValue(key, value);
            }
        }
    }
}
