using System;
using Agilent.TMFramework.AppUtil;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Defines constants used to access core library settings.
    /// </summary>
    internal sealed class SettingsConstants
    {
        #region User settings

        /// <summary>
        /// True if detailed view is enabled in the properties view
        /// </summary>
        public const string UserSetting_PropertiesViewDetailedViewEnabled = "IoConfiguration.PropertiesViewDetailedViewEnabled";

        /// <summary>
        /// Values are stored as strings, so this default is the text "true" rather than a bool, and
        /// it is parsed wherever the setting is read.
        /// </summary>
        private const string UserSetting_PropertiesViewDetailedViewEnabled_DefaultValue = "true";
        /// <summary>
        /// User scope, unlike the version update settings below, which are stored at Application
        /// scope even though they go through UserSettings.
        /// </summary>
        private const SettingsScope UserSetting_PropertiesViewDetailedViewEnabled_SettingsScope = SettingsScope.User;

        // Version Update settings

        /// <summary>
        /// True if version update checking is disabled by default.
        /// </summary>
        public const string UserSetting_VersionUpdate_UpdatesDisabled = "VersionUpdates.UpdatesDisabled";

        /// <summary>
        /// With "false" as the default, version update checking stays on until the setting is
        /// changed.
        /// </summary>
        private const string UserSetting_VersionUpdate_UpdatesDisabled_DefaultValue = "false";
        /// <summary>
        /// The lookup in InitializeUserSettings passes this same scope, so a value stored under a
        /// different scope is not found and the default is added alongside it.
        /// </summary>
        private const SettingsScope UserSetting_VersionUpdate_UpdatesDisabled_SettingsScope = SettingsScope.Application;

        /// <summary>
        /// The time of the previous Web check for a newer software version.
        /// </summary>
        public const string UserSetting_VersionUpdate_PreviousUpdateTime = "VersionUpdates.PreviousUpdateTime";

        /// <summary>
        /// An empty string stands for "no previous check recorded" until a check stores a time.
        /// </summary>
        private const string UserSetting_VersionUpdate_PreviousUpdateTime_DefaultValue = "";
        private const SettingsScope UserSetting_VersionUpdate_PreviousUpdateTime_SettingsScope = SettingsScope.Application;

        /// <summary>
        /// The version that the end user skipped when the last update check occurred.
        /// </summary>
        public const string UserSetting_VersionUpdate_SkippedVersion = "VersionUpdate.SkippedVersion";

        /// <summary>
        /// An empty string stands for "no version skipped".
        /// </summary>
        private const string UserSetting_VersionUpdate_SkippedVersion_DefaultValue = "";
        private const SettingsScope UserSetting_VersionUpdate_SkippedVersion_SettingsScope = SettingsScope.Application;

        #endregion

        #region Config settings

        /// <summary>
        /// Defines whether the IO Library should try a ping to confirm the TCPIP address is valid.
        /// </summary>
        public const string ConfigSetting_TcpipInstrument_AllowPing = "TcpipInstrumentVerification.AllowPing";

        /// <summary>
        /// This default is not applied by InitializeConfigSettings, so the setting exists only if
        /// it is written elsewhere.
        /// </summary>
        private const string ConfigSetting_TcpipInstrument_AllowPing_DefaultValue = "true";

        /// <summary>
        /// Defines the number of seconds that must pass without a response before a host is declared "non-responding".
        /// </summary>
        public const string ConfigSetting_NonResponsiveHostTimeoutSeconds = "LanDiscovery.NonResponsiveHostTimeoutSeconds";

        /// <summary>
        /// The host limit of 10 seconds is half the device limit of 20 seconds below.
        /// </summary>
        private const string ConfigSetting_NonResponsiveHostTimeoutSeconds_DefaultValue = "10";

        /// <summary>
        /// Defines the number of seconds that must pass without a response before a LAN Device is declared "non-responding".
        /// </summary>
        public const string ConfigSetting_NonResponsiveDeviceTimeoutSeconds = "LanDiscovery.NonResponsiveDeviceTimeoutSeconds";

        private const string ConfigSetting_NonResponsiveDeviceTimeoutSeconds_DefaultValue = "20";

        /// <summary>
        /// Defines the number of seconds after which a remote client is destroyed if it is suspected "non-responding".
        /// </summary>
        public const string ConfigSetting_RemoteClientTimeoutSeconds = "LanDiscovery.RemoteClientTimeoutSeconds";

        /// <summary>
        /// In seconds, like the other LanDiscovery timeouts. Only the names show the units; the
        /// stored values are plain numbers.
        /// </summary>
        private const string ConfigSetting_RemoteClientTimeoutSeconds_DefaultValue = "30";

        /// <summary>
        /// Defines the number of seconds the local host will wait for an available remote client before throwing an exception.
        /// </summary>
        public const string ConfigSetting_WaitForAvailableRemoteClientSeconds = "LanDiscovery.WaitForAvailableRemoteClientSeconds";

        /// <summary>
        /// The wait of 60 seconds is twice the remote client timeout of 30 seconds.
        /// </summary>
        private const string ConfigSetting_WaitForAvailableRemoteClientSeconds_DefaultValue = "60";
 
        /// <summary>
        /// Defines the maximum number of remote clients that may be associated with the local host.
        /// </summary>
        public const string ConfigSetting_RemoteClientCountMax = "LanDiscovery.RemoteClientCountMax";

        private const string ConfigSetting_RemoteClientCountMax_DefaultValue = "6";

        /// <summary>
        /// Defines the number of milliseconds to pause after sending an interface theshold message.
        /// </summary>
        public const string ConfigSetting_ScanDelayMilliseconds = "LanDiscovery.ScanDelayMilliseconds";

        /// <summary>
        /// This value is in milliseconds, while the timeouts above are in seconds.
        /// </summary>
        private const string ConfigSetting_ScanDelayMilliseconds_DefaultValue = "300";

        /// <summary>
        /// Defines the maximum number of INSTR sockets to test on a device.
        /// </summary>
        public const string ConfigSetting_MaxInstNumber = "LanDiscovery.MaxInstNumber";

        private const string ConfigSetting_MaxInstNumber_DefaultValue = "3";

        /// <summary>
        /// Defines the maximum number of GPIB resources to test on a device.
        /// </summary>
        public const string ConfigSetting_MaxGpibNumber = "LanDiscovery.MaxGpibNumber";

        private const string ConfigSetting_MaxGpibNumber_DefaultValue = "3";

        /// <summary>
        /// Defines the maximum number of VXI resources to test on a device.
        /// </summary>
        public const string ConfigSetting_MaxVxiNumber = "LanDiscovery.MaxVxiNumber";

        private const string ConfigSetting_MaxVxiNumber_DefaultValue = "3";

        /// <summary>
        /// Defines the maximum number of SERIAL resources to test on a device.
        /// </summary>
        public const string ConfigSetting_MaxSerialNumber = "LanDiscovery.MaxSerialNumber";

        /// <summary>
        /// SERIAL allows 4 resources per device, while INST, GPIB, VXI and USB allow 3 each.
        /// </summary>
        private const string ConfigSetting_MaxSerialNumber_DefaultValue = "4";

        /// <summary>
        /// Defines the maximum number of USB resources to test on a device.
        /// </summary>
        public const string ConfigSetting_MaxUsbNumber = "LanDiscovery.MaxUsbNumber";

        private const string ConfigSetting_MaxUsbNumber_DefaultValue = "3";

        /// <summary>
        /// Defines the amount of time to allow for VISA connection testing.  If connection attempt
        /// to a IOPort takes longer than this, it is assumed that no VISA driver was found.
        /// </summary>
        public const string ConfigSetting_ConnectTimeoutMilliseconds = "LanDiscovery.ConnectTimeoutMilliseconds";

        /// <summary>
        /// A value of 1000 means one second per connection attempt.
        /// </summary>
        private const string ConfigSetting_ConnectTimeoutMilliseconds_DefaultValue = "1000";

        /// <summary>
        /// Defines the absolute path to an LXI device's XML information file.
        /// </summary>
        public const string ConfigSetting_LxiXmlInfoFilePath = "LxiInfoXml.InfoFilePath";

        /// <summary>
        /// This is a path on the device, not a local file, so it begins with a slash and has no
        /// host.
        /// </summary>
        private const string ConfigSetting_LxiXmlInfoFilePath_DefaultValue = "/lxi/identification.xml";

        /// <summary>
        /// Defines the amount of time to allow for the LXI XML information file retrieval.  If connection attempt
        /// takes longer than this, the web page will not be loaded.
        /// </summary>
        public const string ConfigSetting_LxiXmlInfoTimeout = "LxiInfoXml.Timeout";

        /// <summary>
        /// A value of 5000 means five seconds.
        /// </summary>
        private const string ConfigSetting_LxiXmlInfoTimeout_DefaultValue = "5000";

        /// <summary>
        /// Defines the amount of time to allow for Web title parsing.  If connection attempt
        /// to a website takes longer than this, the web page title will default to "None".
        /// </summary>
        public const string ConfigSetting_WebTitleRequestTimeout = "WebTitleRequest.Timeout";

        /// <summary>
        /// A value of 10000 means ten seconds. This default is not applied by
        /// InitializeConfigSettings.
        /// </summary>
        private const string ConfigSetting_WebTitleRequestTimeout_DefaultValue = "10000";

        /// <summary>
        /// Defines the default socket number to be used when creating a LanSocketInstrument.
        /// </summary>
        public const string ConfigSetting_LanSocketInstrumentDefaultSocket = "LanSocketInstrument.DefaultSocket";

        /// <summary>
        /// This socket number is used when a LanSocketInstrument is created without one.
        /// </summary>
        private const string ConfigSetting_LanSocketInstrumentDefaultSocket_DefaultValue = "5025";

        /// <summary>
        /// Defines the maximum amount of time to spend performing a VISA device discovery. 
        /// </summary>
        public const string ConfigSettings_VisaDiscoveryTimeoutSeconds = "VisaDiscovery.TimeoutSeconds";

        /// <summary>
        /// Defines the default amount of time to allow for VISA resource discovery.
        /// </summary>
        public const string ConfigSettings_VisaDiscoveryTimeoutSeconds_DefaultValue = "180"; // 3 min
 
        // Vxi11 Settings

        /// <summary>
        /// Specifies the maximum time to wait once TCPIP instrument ping has completed
        /// </summary>
        public const string ConfigSetting_TcpipInstrumentPingDelay = "VisaDiscovery.TcpipInstrumentPingDelay";

        /// <summary>
        /// A value of 1000 means one second. This default is not applied by
        /// InitializeConfigSettings.
        /// </summary>
        private const string ConfigSetting_TcpipInstrumentPingDelay_DefaultValue = "1000";

        // DNS lookup settings 

        /// <summary>
        /// Logic threshold for TCPIP host Ping ICMP failure.  Used to mark an TCPIP host as "non-responsive".
        /// </summary>
        public const string ConfigSetting_DnsLookup_MaxFailureThreshold = "DNSLookup.MaxFailureThreshold";

        /// <summary>
        /// A value of 3 means three ping failures.
        /// </summary>
        private const string ConfigSetting_DnsLookup_MaxFailureThreshold_DefaultValue = "3";

        /// <summary>
        /// Amount of time that DNS Lookup results are valid.  A comma-separated list of
        /// values that define soft hours, soft minutes, soft seconds, hard hours, hard
        /// minutes and hard seconds from lookup.  The 3rd Soft value is non-zero
        /// to ensure that the lookups are eventually great.
        /// </summary>
        public const string ConfigSetting_DnsLookup_MaxCacheAgeSeconds = "DNSLookup.MaxCacheAgeSeconds";

        /// <summary>
        /// Only three of the six listed fields are given, so the soft age is 0 hours, 0 minutes and
        /// 30 seconds, and the hard values are left to whatever parses this string.
        /// </summary>
        private const string ConfigSetting_DnsLookup_MaxCacheAgeSeconds_DefaultValue = "0,0,30";

        // Version Update Settings

        /// <summary>
        /// Amount of time in milliseconds to wait for the web version update response.
        /// </summary>
        public const string ConfigSetting_VersionUpdate_WebTimeoutMilliseconds = "VersionUpdate.WebTimeoutMilliseconds";

        /// <summary>
        /// A value of 5000 means five seconds.
        /// </summary>
        private const string ConfigSetting_VersionUpdate_WebTimeoutMilliseconds_DefaultValue = "5000";

        /// <summary>
        /// Number of days between automatic checks for updates.
        /// </summary>
        public const string ConfigSetting_VersionUpdate_AutoCheckInterval = "VersionUpdate.AutoCheckInterval";

        /// <summary>
        /// A value of 7 means one week. This default is not applied by InitializeConfigSettings.
        /// </summary>
        private const string ConfigSetting_VersionUpdate_AutoCheckInterval_DefaultValue = "7";

        /// <summary>
        /// URL for the software info web address.
        /// </summary>
        public const string ConfigSetting_VersionUpdate_WebUrl = "VersionUpdate.VersionUpdateUrl";

        private const string ConfigSetting_VersionUpdate_WebUrl_DefaultValue = "http://www.instrumentvendor.example/find/iosuiteversioninfo";

        /// <summary>
        /// URL for the driver info web address.
        /// </summary>
        public const string ConfigSetting_DriverUpdate_DriverInfoUrl = "DriverUpdate.DriverInformationDownload";

        private const string ConfigSetting_DriverUpdate_DriverInfoUrl_DefaultValue = "http://www.instrumentvendor.example/find/driverversioninfo";

        /// <summary>
        /// URL for the main IO Libraries Suite driver distribution web image.
        /// </summary>
        public const string ConfigSetting_DriverUpdate_MainDriverUrl = "DriverUpdate.MainDriverUrl";

        private const string ConfigSetting_DriverUpdate_MainDriverUrl_DefaultValue = "http://www.instrumentvendor.example/find/iosuite";

        #endregion

        /// <summary>
        /// Initializes any common settings if they do not already exist.
        /// </summary>
        public static void InitializeSettings(SettingsManager settings)
        {
            // User settings are seeded before config settings. Each group is independent, so the
            // order does not affect the result.
            InitializeUserSettings(settings);
            InitializeConfigSettings(settings);
        }

        /// <summary>
        /// Private method to initialize any common settings if they do not already exist.
        /// </summary>
        private static void InitializeUserSettings(SettingsManager settings)
        {
            // Check if detailed view is enabled in the properties view
            if (!settings.UserSettings.FindSetting(UserSetting_PropertiesViewDetailedViewEnabled, UserSetting_PropertiesViewDetailedViewEnabled_SettingsScope))
            {
                // A value is added only when the setting is missing, so a stored user choice is
                // never overwritten, and calling this again makes no change.
                settings.UserSettings.AddSetting(UserSetting_PropertiesViewDetailedViewEnabled,
                                                 UserSetting_PropertiesViewDetailedViewEnabled_DefaultValue,
                                                 UserSetting_PropertiesViewDetailedViewEnabled_SettingsScope);
            }

            // Check if the version updates are disabled
            if (!settings.UserSettings.FindSetting(UserSetting_VersionUpdate_UpdatesDisabled, UserSetting_VersionUpdate_UpdatesDisabled_SettingsScope))
            {
                // The same find-then-add rule applies, so an existing "true" stays in place.
                settings.UserSettings.AddSetting(UserSetting_VersionUpdate_UpdatesDisabled,
                                                 UserSetting_VersionUpdate_UpdatesDisabled_DefaultValue,
                                                 UserSetting_VersionUpdate_UpdatesDisabled_SettingsScope);
            }

            // Check if the previous update time is set
            if (!settings.UserSettings.FindSetting(UserSetting_VersionUpdate_PreviousUpdateTime, UserSetting_VersionUpdate_PreviousUpdateTime_SettingsScope))
            {
                // An existing timestamp is kept. Only a missing setting gets the empty default.
                settings.UserSettings.AddSetting(UserSetting_VersionUpdate_PreviousUpdateTime,
                                                 UserSetting_VersionUpdate_PreviousUpdateTime_DefaultValue,
                                                 UserSetting_VersionUpdate_PreviousUpdateTime_SettingsScope);
            }

            // Check if the skipped version is set
            if (!settings.UserSettings.FindSetting(UserSetting_VersionUpdate_SkippedVersion, UserSetting_VersionUpdate_SkippedVersion_SettingsScope))
            {
                // A skipped version that is already stored is preserved.
                settings.UserSettings.AddSetting(UserSetting_VersionUpdate_SkippedVersion,
                                                 UserSetting_VersionUpdate_SkippedVersion_DefaultValue,
                                                 UserSetting_VersionUpdate_SkippedVersion_SettingsScope);
            }
        }

        /// <summary>
        /// Private method to initialize any common settings if they do not already exist.
        /// </summary>
        private static void InitializeConfigSettings(SettingsManager settings)
        {
            //
            // LanDiscovery settings
            //

            if (!settings.ConfigSettings.FindSetting(ConfigSetting_NonResponsiveHostTimeoutSeconds))
            {
                // Config settings use SetValue without a scope, unlike the user settings above.
                // SetValue is reached only when FindSetting reports the key missing, so existing
                // values are never replaced.
                settings.ConfigSettings.SetValue(ConfigSetting_NonResponsiveHostTimeoutSeconds, ConfigSetting_NonResponsiveHostTimeoutSeconds_DefaultValue);
            }

            if (!settings.ConfigSettings.FindSetting(ConfigSetting_NonResponsiveDeviceTimeoutSeconds))
            {
                settings.ConfigSettings.SetValue(ConfigSetting_NonResponsiveDeviceTimeoutSeconds, ConfigSetting_NonResponsiveDeviceTimeoutSeconds_DefaultValue);
            }

            if (!settings.ConfigSettings.FindSetting(ConfigSetting_RemoteClientTimeoutSeconds))
            {
                settings.ConfigSettings.SetValue(ConfigSetting_RemoteClientTimeoutSeconds, ConfigSetting_RemoteClientTimeoutSeconds_DefaultValue);
            }

            if (!settings.ConfigSettings.FindSetting(ConfigSetting_WaitForAvailableRemoteClientSeconds))
            {
                settings.ConfigSettings.SetValue(ConfigSetting_WaitForAvailableRemoteClientSeconds, ConfigSetting_WaitForAvailableRemoteClientSeconds_DefaultValue);
            }

            if (!settings.ConfigSettings.FindSetting(ConfigSetting_RemoteClientCountMax))
            {
                // The class name prefix on this default is redundant inside the class and has no
                // effect.
                settings.ConfigSettings.SetValue(ConfigSetting_RemoteClientCountMax, SettingsConstants.ConfigSetting_RemoteClientCountMax_DefaultValue);
            }

            if (!settings.ConfigSettings.FindSetting(ConfigSetting_ScanDelayMilliseconds))
            {
                settings.ConfigSettings.SetValue(ConfigSetting_ScanDelayMilliseconds, ConfigSetting_ScanDelayMilliseconds_DefaultValue);
            }

            if (!settings.ConfigSettings.FindSetting(ConfigSetting_MaxInstNumber))
            {
                settings.ConfigSettings.SetValue(ConfigSetting_MaxInstNumber, SettingsConstants.ConfigSetting_MaxInstNumber_DefaultValue);
            }

            if (!settings.ConfigSettings.FindSetting(ConfigSetting_MaxGpibNumber))
            {
                settings.ConfigSettings.SetValue(ConfigSetting_MaxGpibNumber, SettingsConstants.ConfigSetting_MaxGpibNumber_DefaultValue);
            }

            if (!settings.ConfigSettings.FindSetting(ConfigSetting_MaxVxiNumber))
            {
                settings.ConfigSettings.SetValue(ConfigSetting_MaxVxiNumber, SettingsConstants.ConfigSetting_MaxVxiNumber_DefaultValue);
            }

            if (!settings.ConfigSettings.FindSetting(ConfigSetting_MaxSerialNumber))
            {
                settings.ConfigSettings.SetValue(ConfigSetting_MaxSerialNumber, SettingsConstants.ConfigSetting_MaxSerialNumber_DefaultValue);
            }

            if (!settings.ConfigSettings.FindSetting(ConfigSetting_MaxUsbNumber))
            {
                settings.ConfigSettings.SetValue(ConfigSetting_MaxUsbNumber, SettingsConstants.ConfigSetting_MaxUsbNumber_DefaultValue);
            }

            // The timeout default is seeded together with the per-type resource limits above it.
            if (!settings.ConfigSettings.FindSetting(ConfigSetting_ConnectTimeoutMilliseconds))
            {
                settings.ConfigSettings.SetValue(ConfigSetting_ConnectTimeoutMilliseconds, SettingsConstants.ConfigSetting_ConnectTimeoutMilliseconds_DefaultValue);
            }

            if (!settings.ConfigSettings.FindSetting(ConfigSetting_LxiXmlInfoFilePath))
            {
                settings.ConfigSettings.SetValue(ConfigSetting_LxiXmlInfoFilePath, ConfigSetting_LxiXmlInfoFilePath_DefaultValue);
            }

            if (!settings.ConfigSettings.FindSetting(ConfigSetting_LxiXmlInfoTimeout))
            {
                settings.ConfigSettings.SetValue(ConfigSetting_LxiXmlInfoTimeout, SettingsConstants.ConfigSetting_LxiXmlInfoTimeout_DefaultValue);
            }

            if (!settings.ConfigSettings.FindSetting(ConfigSetting_LanSocketInstrumentDefaultSocket))
            {
                settings.ConfigSettings.SetValue(ConfigSetting_LanSocketInstrumentDefaultSocket, ConfigSetting_LanSocketInstrumentDefaultSocket_DefaultValue);
            }


            // Version Update Settings
            if (!settings.ConfigSettings.FindSetting(ConfigSetting_VersionUpdate_WebTimeoutMilliseconds))
            {
                // Version update config values are seeded here, apart from the user-scope version
                // settings.
                settings.ConfigSettings.SetValue(ConfigSetting_VersionUpdate_WebTimeoutMilliseconds, SettingsConstants.ConfigSetting_VersionUpdate_WebTimeoutMilliseconds_DefaultValue);
            }

            if (!settings.ConfigSettings.FindSetting(ConfigSetting_VersionUpdate_WebUrl))
            {
                settings.ConfigSettings.SetValue(ConfigSetting_VersionUpdate_WebUrl, ConfigSetting_VersionUpdate_WebUrl_DefaultValue);
            }

            if (!settings.ConfigSettings.FindSetting(ConfigSetting_DriverUpdate_DriverInfoUrl))
            {
                settings.ConfigSettings.SetValue(ConfigSetting_DriverUpdate_DriverInfoUrl, ConfigSetting_DriverUpdate_DriverInfoUrl_DefaultValue);
            }

            if (!settings.ConfigSettings.FindSetting(ConfigSetting_DriverUpdate_MainDriverUrl))
            {
                settings.ConfigSettings.SetValue(ConfigSetting_DriverUpdate_MainDriverUrl, ConfigSetting_DriverUpdate_MainDriverUrl_DefaultValue);
            }
        }
    }
}
