namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// The display state of an element in the IO tree (chooses its icon and status text).
	/// </summary>
	public enum IocElementDisplayState
	{
		Default,
		Disabled,
		ParentDisabled,
		New,
		Failed,
		Warning,
		Verified,
		Unknown
	}

	/// <summary>
	/// How far a verified element has been verified.
	/// </summary>
	public enum IocElementVerifiedSubState
	{
		NoSubState,
		NoCheckAllowed,
		RegistryInfoOnly,
		ListenerCheckOnly,
		IdnCheckOnly,
		PlugAndPlayVerified,
		MacAddressVerified,
		WebPageVerified,
		PxiRmVerified,
		FullyVerified,
		AllVerified
	}

	/// <summary>
	/// The primary category of an element.
	/// </summary>
	public enum IocElementType
	{
		Element,
		System,
		Interface,
		Device,
		VisaAlias
	}

	/// <summary>
	/// What happened to an element, as told by IocElementEventArgs.
	/// </summary>
	public enum IocElementEventType
	{
		AddElement,
		DeleteElement,
		ReplaceElement,
		UpdateElement,
		ModifyElement
	}

	/// <summary>
	/// Handler of the element events sent by IocElement and relayed by IocModel.
	/// </summary>
	public delegate void IocElementEventHandler(object sender, IocElementEventArgs e);

	/// <summary>
	/// VISA interface types; the numbers are VISA's interface type codes (0 = not known).
	/// </summary>
	public enum VisaInterfaceType
	{
		unknown = 0,
		Unknown = unknown,
		GPIB = 1,
		VXI = 2,
		GPIBVXI = 3,
		ASRL = 4,
		PXI = 5,
		TCPIP = 6,
		USB = 7,
		RSIB = 8,
		/// <summary>An interface that has no VISA type at all.</summary>
		None = -1
	}

	/// <summary>
	/// The resource class, the last part of a VISA resource string.
	/// </summary>
	public enum VisaResourceClass
	{
		INSTR,
		SOCKET,
		INTFC,
		BACKPLANE,
		MEMACC,
		SERVANT
	}

	/// <summary>
	/// Result of a connection test.
	/// </summary>
	public enum TestStatus
	{
		Unknown,
		Present,
		ResourceNotFound,
		HostNotFound,
		RemoteNameNotFound,
		RemoteNameNotSupported,
		ProtocolNotSupported,
		CannotConnect,
		InvalidResourceName,
		NotInterface,
		NotInstrument,
		PermissionDenied,
		InterfaceTypeMismatch
	}

	/// <summary>
	/// When a USB interface pops up a dialog as a device is plugged in.
	/// </summary>
	public enum UsbPopupOnPlugEventType
	{
		AlwaysPopup,
		NeverPopup,
		PopupForNewDevices
	}

	/// <summary>
	/// When the 82357 USB/GPIB converter pops up a dialog as it is plugged in (stored as its int value).
	/// </summary>
	public enum PopupOnPlugEventType
	{
		AlwaysPopup = 0,
		NeverPopup = 1,
		PopupForNewDevices = 2
	}

	/// <summary>
	/// How this VISA is installed beside another vendor's VISA.
	/// </summary>
	public enum AgilentVisaStatus
	{
		NotInstalled,
		Primary,
		PrimaryAsSecondary,
		PrimaryNoVisa32,
		SecondaryAsPrimary,
		Secondary,
		SecondaryNoVisa32
	}

	/// <summary>
	/// Who installed (or overwrote) gpib-32.dll.
	/// </summary>
	public enum Gpib32Status
	{
		Unknown,
		AgtInstalledFile,
		OverWrtByAgt,
		NIInstalledFile,
		OverWrtByNIRegistryChanged,
		OverWrtByNIRegistryNotChanged,
		NoFile
	}

	/// <summary>
	/// Severity of a balloon tip.
	/// </summary>
	public enum WarnLevel
	{
		None,
		Info,
		Warning,
		Error
	}

	/// <summary>VISA logging destination, stored as OFF, ODS or SICL (VisaOption.Logging).</summary>
	public enum LoggingValue
	{
		Off,
		DebugWindow,
		EventViewer
	}
}
