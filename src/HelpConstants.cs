/*
 * Holds help topic keywords as fixed string constants, grouped by the interface, instrument,
 * alias, chassis or dialog screen each one belongs to. Each is a const, so its text is copied into
 * every use at build time, and a change takes effect only after those uses are rebuilt. The sealed
 * internal class has no state or behaviour besides these values.
 */
namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Provides fixed, static help link names.
    /// </summary>
    /// <remarks>
    /// Hard-coded static help topic keywords.
    /// </remarks>
    internal sealed class HelpConstants
    {
        #region Help Links
        /// <summary>
        /// InstrumentExplorerViewHelpLink holds the same keyword text, so if only one of the two is
        /// changed they lead to different topics.
        /// </summary>
        public const string ApplicationWindowHelpLink = "Explorer";

        /// <summary>
        /// Each Dialog keyword ends in "changing properties", while the matching View keyword below
        /// names the plain properties topic, so every pair keeps two separate keywords.
        /// </summary>
        public const string InterfaceAsrlDialogHelpLink =
            "serial interface: changing properties";
        /// <summary>
        /// This dialog keyword says "LAN interface" but the matching view keyword says "TCP/IP
        /// interface"; each must keep the exact wording of its own topic.
        /// </summary>
        public const string InterfaceTcpipDialogHelpLink =
            "LAN interface: changing properties";
        public const string InterfaceUsbDialogHelpLink =
            "USB interface: changing properties";
        public const string InterfaceVxiGpibDialogHelpLink =
            "GPIB-VXI interface: changing properties";
        public const string InterfacePxiGpibDialogHelpLink =
            "PXI interface: changing properties";

        public const string InterfaceAsrlViewHelpLink =
            "serial interface properties";
        public const string InterfaceTcpipViewHelpLink =
            "TCP/IP interface properties";
        public const string InterfaceUsbViewHelpLink =
            "USB interface properties";
        public const string InterfaceVxiGpibViewHelpLink =
            "GPIB-VXI interface properties";
        public const string InterfacePxiGpibViewHelpLink =
            "PXI interface properties";

        /// <summary>
        /// Instruments have seven dialog and view pairs, one for each bus type listed, while
        /// interfaces above have five pairs.
        /// </summary>
        public const string InstrumentAsrlDialogHelpLink =
            "serial instrument: changing properties";
        public const string InstrumentGpibDialogHelpLink =
            "GPIB instrument: changing properties";
        public const string InstrumentRsibDialogHelpLink =
            "RSIB instrument: changing properties";
        public const string InstrumentTcpipDialogHelpLink =
            "TCP/IP instrument: changing properties";
        public const string InstrumentUsbDialogHelpLink =
            "USB instrument: changing properties";
        public const string InstrumentVxiDialogHelpLink =
            "VXI instrument: changing properties";
        public const string InstrumentPxiDialogHelpLink =
            "PXI instrument: changing properties";
        
        public const string InstrumentAsrlViewHelpLink =
            "serial instrument properties";
        public const string InstrumentGpibViewHelpLink =
            "GPIB instrument properties";
        public const string InstrumentRsibViewHelpLink =
            "RSIB instrument properties";
        public const string InstrumentTcpipViewHelpLink =
            "TCP/IP instrument properties";
        public const string InstrumentUsbViewHelpLink =
            "USB instrument properties";
        public const string InstrumentVxiViewHelpLink =
            "VXI instrument properties";
        public const string InstrumentPxiViewHelpLink =
            "PXI instrument properties";

        /// <summary>
        /// The chassis has only a view keyword, with no matching dialog constant.
        /// </summary>
        public const string ChassisPxiViewHelpLink =
            "chassis properties, PXI chassis";

        public const string VisaAliasDialogHelpLink = "VISA alias: changing properties";
        public const string VisaAliasViewHelpLink = "VISA alias properties";

        /// <summary>
        /// Keywords from here down belong to single dialogs rather than to dialog and view pairs
        /// for one element type.
        /// </summary>
        public const string AddInstrumentDialogHelpLink =
            "add instrument: manual";
        public const string InstrumentTcpipFindDialogHelpLink =
            "discover LAN instruments";
        public const string InterfaceInstancesDialogHelpLink =
            "Select an Interface dialog box";
        public const string InterfaceRemoteIoFindDialogHelpLink =
            "discover remote interfaces";
        public const string InstrumentClearWarningsDialogHelpLink =
            "instrument: clear warning";
        public const string InterfaceClearWarningsDialogHelpLink =
            "interface: clear warning";
        public const string AddInterfaceDialogHelpLink =
            "interface: adding";
        public const string InterfaceDependenciesDialogHelpLink =
            "interface dependencies";

        public const string InstrumentExplorerViewHelpLink =
            "Explorer";

        
        public const string RebootRequiredDialogHelpLink =
            "reboot required";
        public const string UnclearableWarningsDialogHelpLink =
            "unclearable warnings";

        public const string Agilent488PropertiesDialogHelpLink =
            "Agilent 488 properties";

        public const string AddLanInstrumentDialogHelpLink =
            "Auto Find LAN Instruments";
        public const string LanAddressRangeGuessDialogHelpLink =
            "Search For LAN Instruments";
        /// <summary>
        /// Holds the same text as AddInterfaceDialogHelpLink, so both of these dialogs open one
        /// topic.
        /// </summary>
        public const string DetermineLanInstrumentTypeDialogHelpLink = 
            "interface: adding";
        /// <summary>
        /// Ends in Help rather than HelpLink, unlike the other names, which matters when searching
        /// for uses by name.
        /// </summary>
        public const string InstrumentUsbViewVistaHelp =
            "Vista USB Driver Incompatibility";
        public const string IolsVersionUpdateHelpLink =
            "version: update";
        public const string DriverUpdateHelpLink =
            "driver: update";
        #endregion
    }
}
