namespace Agilent.TMFramework.Connectivity.Discovery.WebPageProcessing
{
	/// <summary>
	/// This class is a data vocabulary for instrument information
	/// </summary>
	internal class InstrumentDataVocabulary
	{
		/// <summary>
		/// Title from webpage
		/// </summary>
		public const string TitleFromWeb = "TitleFromWeb";

		/// <summary>
		/// Manufacturer from mdns
		/// </summary>
		public const string ManufacturerFromMdns = "ManufacturerFromMdns";

		/// <summary>
		/// Manufacturer from webpage
		/// </summary>
		public const string ManufacturerFromWeb = "ManufacturerFromWeb";

		/// <summary>
		/// Manufacturer from webpage description
		/// </summary>
		public const string ManufacturerFromWebDescription = "ManufacturerFromWebDescription";

		/// <summary>
		/// Manufacturer from xml file
		/// </summary>
		public const string ManufacturerFromXml = "ManufacturerFromXml";

		/// <summary>
		/// Manufacturer from idn string
		/// </summary>
		public const string ManufacturerFromIdn = "ManufacturerFromIdn";

		/// <summary>
		/// Model from idn string
		/// </summary>
		public const string ModelFromIdn = "ModelFromIdn";

		/// <summary>
		/// Model from mdns
		/// </summary>
		public const string ModelFromMdns = "ModelFromMdns";

		/// <summary>
		/// Model from webpage
		/// </summary>
		public const string ModelFromWeb = "ModelFromWeb";

		/// <summary>
		/// Model from webpage description
		/// </summary>
		public const string ModelFromWebDescription = "ModelFromWebDescription";

		/// <summary>
		/// Model from xml file
		/// </summary>
		public const string ModelFromXml = "ModelFromXml";

		/// <summary>
		/// Serial number from mdns
		/// </summary>
		public const string SerialNumberFromMdns = "SerialNumberFromMdns";

		/// <summary>
		/// Serial number from webpage desccription
		/// </summary>
		public const string SerialNumberFromWeb = "SerialNumberFromWeb";

		/// <summary>
		/// Serial number from webpage desccription
		/// </summary>
		public const string SerialNumberFromWebDescription = "SerialNumberFromWebDescription";

		/// <summary>
		/// Serial number from xml file desccription
		/// </summary>
		public const string SerialNumberFromXml = "SerialNumberFromXml";

		/// <summary>
		/// Serial number from idn string
		/// </summary>
		public const string SerialNumberFromIdn = "SerialNumberFromIdn";

		/// <summary>
		/// Firmware revision from mdns
		/// </summary>
		public const string FirmwareRevFromMdns = "FirmwareRevFromMdns";

		/// <summary>
		/// Firmware revision from webpage description
		/// </summary>
		public const string FirmwareRevFromWeb = "FirwwareRevFromWeb";

		/// <summary>
		/// Firmware revision from webpage description
		/// </summary>
		public const string FirmwareRevFromWebDescription = "FirwwareRevFromWebDescription";

		/// <summary>
		/// Firmware revision from xml file description
		/// </summary>
		public const string FirmwareRevFromXml = "FirwwareRevFromXml";

		/// <summary>
		/// Firmware revision from idn string
		/// </summary>
		public const string FirmwareRevFromIdn = "FirwwareRevFromIdn";

		/// <summary>
		/// Description from webpage
		/// </summary>
		public const string DescriptionFromWeb = "DescriptionFromWeb";

		/// <summary>
		/// Mac address from webpage
		/// </summary>
		public const string MacAddressFromWeb = "MacAddressFromWeb";

		/// <summary>
		/// Is Lxi from webpage
		/// </summary>
		public const string IsLxiFromWeb = "IsLxiFromWeb";

		/// <summary>
		/// Lxi class from webpage
		/// </summary>
		public const string LxiClassFromWeb = "LxiClassFromWeb";

		/// <summary>
		/// Lxi version from webpage
		/// </summary>
		public const string LxiVersionFromWeb = "LxiVersionFromWeb";

		/// <summary>
		/// description from xml 
		/// </summary>
		public const string DescriptionFromXml = "DescriptionFromXml";

		/// <summary>
		/// User description from xml
		/// </summary>
		public const string UserDescriptionFromXml = "UserDescriptionFromXml";

		/// <summary>
		/// Description from mdns
		/// </summary>
		public const string DescriptionFromMdns = "DescriptionFromMdns";

		/// <summary>
		/// Mac address from xml
		/// </summary>
		public const string MacAddressFromXml = "MacAddressFromXml";

		/// <summary>
		/// Is LXI from xml file
		/// </summary>
		public const string IsLxiFromXml = "IsLxiFromXml";

		/// <summary>
		/// Lxi class from xml
		/// </summary>
		public const string LxiClassFromXml = "LxiClassFromXml";

		/// <summary>
		/// Lxi version from xml
		/// </summary>
		public const string LxiVersionFromXml = "LxiVersionFromXml";

		/// <summary>
		/// Driver url from xml
		/// </summary>
		public const string DriverUrlFromXml = "DriverUrlFromXml";

		/// <summary>
		/// Manufacturer derived
		/// </summary>
		public const string ManufacturerDerived = "ManufacturerDerived";

		/// <summary>
		/// Model derived
		/// </summary>
		public const string ModelDerived = "ModelDerived";

		/// <summary>
		/// Serial number derived
		/// </summary>
		public const string SerialNumberDerived = "SerialNumberDerived";

		/// <summary>
		///  Firmware revision derived
		/// </summary>
		public const string FirmwareRevDerived = "FirwwareRevDerived";
		
		/// <summary>
		/// IDn derived (modified, if alt-IDN is true).
		/// </summary>
		public const string IdnDerived = "IdnDerived";

		/// <summary>
		/// Indicates IDN? was requested from an instrument .
		/// </summary>
		public const string RealIdnRequested = "RealIdnRequested";
		
		/// <summary>
		/// Indicates *IDN? was requested from an instrument .
		/// </summary>
		public const string AltIdnRequested = "AltIdnRequested";

		/// <summary>
		/// Indicates IDN? Succeeded 
		/// </summary>
		public const string RealIdnDone = "RealIdnDone";

		/// <summary>
		/// The un-alterted IDN string.
		/// </summary>
		public const string RealIdnString = "RealIdnString";

		/// <summary>
		/// Description derived
		/// </summary>
		public const string DescriptionDerived = "DescriptionDerived";

		/// <summary>
		/// Mac address derived
		/// </summary>
		public const string MacAddressDerived = "MacAddressDerived";

		/// <summary>
		/// Is LXI derived
		/// </summary>
		public const string IsLxiDerived = "IsLxiDerived";

		/// <summary>
		/// Is Lxi from mdns
		/// </summary>
		public const string IsLxiFromMdns = "IsLxiFromMdns";

		/// <summary>
		/// Lxi class derived
		/// </summary>
		public const string LxiClassDerived = "LxiClassDerived";

		/// <summary>
		/// Lxi class from mdns
		/// </summary>
		public const string LxiClassFromMdns = "LxiClassFromMdns";

		/// <summary>
		/// Lxi version derived
		/// </summary>
		public const string LxiVersionDerived = "LxiVersionDerived";

		/// <summary>
		/// Is Socket Connection
		/// </summary>
		public const string IsSocketConnection = "IsSocketConnection";

		/// <summary>
		/// Is Socket From Mdns
		/// </summary>
		public const string IsSocketFromMdns = "IsSocketFromMdns";

		/// <summary>
		/// Is Socket From Xml
		/// </summary>
		public const string IsSocketFromXml = "IsSocketFromXml";

		/// <summary>
		/// Is Hislip Connection
		/// </summary>
		public const string IsHislipConnection = "IsHislipConnection";

		/// <summary>
		/// Is Hislip From Mdns
		/// </summary>
		public const string IsHislipFromMdns = "IsHislipFromMdns";

		/// <summary>
		/// Is Bonjour From Mdns
		/// </summary>
		public const string IsBonjour = "IsBonjour";

		/// <summary>
		/// Is Instr Connection
		/// </summary>
		public const string IsInstrConnection = "IsInstrConnection";

		/// <summary>
		/// Socket Port Number
		/// </summary>
		public const string SocketPortNumber = "SocketPortNumber";

		/// <summary>
		/// Hostname From Mdns
		/// </summary>
		public const string HostnameFromMdns = "HostnameFromMdns";

		/// <summary>
		/// Hostname from Web
		/// </summary>
		public const string HostnameFromWeb = "HostnameFromWeb";

		/// <summary>
		/// Hostname from Xml
		/// </summary>
		public const string HostnameFromXml = "HostnameFromXml";

		/// <summary>
		/// Hostname derived
		/// </summary>
		public const string HostnameDerived = "HostnameDerived";

		/// <summary>
		/// Manual Discovery State
		/// </summary>
		public const string ManualVerificationState = "ManualVerificationState";

		/// <summary>
		/// Manual Discovery Failure Reason
		/// </summary>
		public const string ManualVerificationFailureReason = "ManualVerificationFailureReason";

		/// <summary>
		/// Indicates if the device being verified is a different instrument than was selected in the UI for verification.
		/// </summary>
		public const string OtherInstrumentAdded = "OtherInstrumentAdded";

		/// <summary>
		/// LanDevice name from Mdns
		/// </summary>
		public const string LanDeviceNameFromMdns = "LanDeviceNameFromMdns";

		/// <summary>
		/// LanDevice name derived
		/// </summary>
		public const string LanDeviceNameDerived = "LanDeviceNameDerived";

		/// <summary>
		/// LanDevice name from manual discovery
		/// </summary>
		public const string LanDeviceNameFromManual = "LanDeviceNameFromManual";

		/// <summary>
		/// Verfication state - unknown
		/// </summary>
		public const string VerificationValueUnknown = "unknown";

		/// <summary>
		/// Verfication state - failed
		/// </summary>
		public const string VerificationValueFailed = "failed";

		/// <summary>
		/// Verfication state - verified
		/// </summary>
		public const string VerificationValueVerified = "verified";

		/// <summary>
		/// Verfication state - verified IDN
		/// </summary>
		public const string VerificationValueVerifiedIdn = "verified-IDN";

		/// <summary>
		/// Verfication state - verified XML
		/// </summary>
		public const string VerificationValueVerifiedXml = "verified-XML";

		/// <summary>
		/// Verfication state - verified scrape
		/// </summary>
		public const string VerificationValueVerifiedScrape = "verified-Scrape";

		/// <summary>
		/// Verfication state - verified title
		/// </summary>
		public const string VerificationValueVerifiedTitle = "verified-Web page title";
	}
}
