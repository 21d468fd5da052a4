/*
 * Looks up localized strings and objects from an embedded resource set whose base name is this
 * type's namespace plus ".Res", in the assembly that defines ResMgr. One lazily created instance
 * wraps a single ResourceManager, and every static lookup reaches it through GetLoader, which
 * builds it on first use under a lock. Nothing is read from the resources until the first lookup.
 * String lookups return marker text instead of null. The params overloads pass the looked-up text
 * through String.Format with the caller's culture, and the long list of internal constants holds
 * the key names that callers hand to these methods.
 */
namespace Agilent.TMFramework.Connectivity
{
  using System; 
  using System.Globalization;
	using System.Resources;
 
  /// <summary>
  /// Sealed, and its only constructor is private, so the one instance can come only from GetLoader.
  /// Callers never hold an instance; they use the static methods together with the key constants
  /// declared further down.
  /// </summary>
  internal sealed class ResMgr
  {
    #region Private Fields

    /// <summary>
    /// Suffix appended to the namespace to form the manifest base name; with the namespace shown
    /// that gives Agilent.TMFramework.Connectivity.Res. If no embedded resource carries that base
    /// name, the first lookup throws MissingManifestResourceException rather than returning one of
    /// the marker strings.
    /// </summary>
    private const string RESOURCE_FILE_NAME = ".Res" ;
    /// <summary>
    /// Returned by the core GetString only when GetLoader yields no instance. It is a single
    /// character, so it can be told apart on screen from the two-character not-defined marker.
    /// </summary>
    private const string VALUE_WHEN_NOT_FOUND = "?" ;
    /// <summary>
    /// Returned when the resource set loads but holds no string under the requested key, because
    /// ResourceManager then yields null. It contains no braces, so the params overloads pass it
    /// through String.Format unchanged.
    /// </summary>
    private const string VALUE_WHEN_NOT_DEFINED = "??" ;

    /// <summary>
    /// Assigned once in the constructor and shared by every lookup through the single instance.
    /// ResourceManager caches each culture's resource set after first use, so repeated lookups do
    /// not reread the embedded resources.
    /// </summary>
    private System.Resources.ResourceManager m_rm ;
    /// <summary>
    /// Holds the lazily created singleton and stays null until the first lookup. GetLoader reads it
    /// outside the lock for the fast path and writes it only inside the lock.
    /// </summary>
    private static ResMgr s_loader ;

    #endregion

    #region Private Constructor

    /// <summary>
    /// Only GetLoader calls this. Building the ResourceManager here does not read any resources
    /// yet; that happens on the first GetString or GetObject call for a given culture.
    /// </summary>
    ResMgr ( )
    {
        // On this sealed class GetType() always yields ResMgr. The namespace and assembly used
        // below are therefore this class's own, and moving the class to another namespace also
        // changes the resource base name it searches for.
        Type origin = GetType() ; 
        // Example: the namespace Agilent.TMFramework.Connectivity plus ".Res" gives the base name
        // Agilent.TMFramework.Connectivity.Res. ResourceManager combines that name with culture
        // names when it looks for culture-specific resources.
        string resource = origin.Namespace + RESOURCE_FILE_NAME ;
        // Resources are looked up relative to the assembly that defines this type. The .Res
        // resources must therefore be embedded in this assembly, or in satellite assemblies named
        // for it.
        m_rm = new System.Resources.ResourceManager(resource, origin.Module.Assembly);
    }

    #endregion

    /// <summary>
    /// Get the singleton instance.
    /// We don't want to load the resources 
    /// until they are actually needed.
    /// </summary>
    static private ResMgr GetLoader ( )
    {
      // Fast path: once the instance exists, later calls return it without taking the lock.
      if ( s_loader == null )
        {
          // Locks on the ResMgr Type object, so only one thread at a time can run the creation
          // step.
          lock ( typeof(ResMgr) )
            {
              // Checked again inside the lock because another thread may have finished creating
              // the instance after this thread's first test. Without this second test, two
              // instances could be built and one silently replaced.
              if ( s_loader == null )
                s_loader = new ResMgr();
            }
        }
      // If the constructor threw, s_loader is still null, and the exception has already left this
      // method. The next call tries the creation again.
      return s_loader ;
    }

    #region Public Static Methods

    /// <summary>
    /// Looks up name in the current UI culture. The explicit cast on null below makes the choice of
    /// the culture overload plain to the reader, instead of leaving it to overload resolution
    /// between the culture overloads and the params overloads.
    /// </summary>
    static public string GetString(string name)
    {
      // A null culture makes ResourceManager use the thread's CurrentUICulture. It then falls back
      // through parent cultures to the neutral resources when a culture has no entry for the key.
      return ResMgr.GetString((CultureInfo)null, name);
    }

    /// <summary>
    /// Formats the resource text under name with args, using the current culture. Watch the
    /// argument order: a call such as GetString(key, someCulture) resolves to this overload and
    /// treats the CultureInfo as a format argument, because the culture overloads take the culture
    /// first.
    /// </summary>
    public static string GetString(
      string name, 
      params object[] args) 
	    {
	      // Passes a null culture to both steps. ResourceManager then uses the current UI culture
	      // for the lookup, and String.Format uses the current culture for numbers and dates.
	      return ResMgr.GetString(
        (CultureInfo)null, name, args);
	    }

    /// <summary>
    /// Core string lookup that every other GetString overload reaches. It returns the resource
    /// text, or a marker string instead of null, so callers can display the result directly.
    /// </summary>
    public static string GetString(
      CultureInfo culture, 
      string name) 
    {
      // Default for the case where no loader is available; it is overwritten below whenever the
      // loader exists.
      string s = VALUE_WHEN_NOT_FOUND ;
      // The first call to any lookup creates the shared instance here. An exception from that
      // construction reaches the caller as an exception; it is not turned into a marker string.
      ResMgr rm = ResMgr.GetLoader();
      if (rm != null)
        {
          // ResourceManager searches culture, then parent cultures, then neutral resources. Key
          // matching is case-sensitive because IgnoreCase is left unset. A null name throws
          // ArgumentNullException. A key whose resource is not a string throws
          // InvalidOperationException. A missing resource set throws
          // MissingManifestResourceException.
          s = rm.m_rm.GetString(name, culture);
          // Null means the set loaded but has no entry for this key. For example, a constant below
          // whose key text has no matching resource entry ends up here, and the marker makes that
          // visible in the UI.
          if (s == null)
            s = VALUE_WHEN_NOT_DEFINED ;
        }
      // Outcomes: an entry present gives its text, a key absent gives the two-character marker,
      // and a missing loader gives the one-character marker.
      return s;
    }

	    /// <summary>
      /// Get a formatted string from the resources.
      /// </summary>
	    public static string GetString(
      CultureInfo culture, 
      string name, 
      params object[] args) 
	    {
	      // Gets the raw text through the two-argument culture overload. A missing key therefore
	      // already arrives here as the two-character marker, which formatting leaves unchanged.
	      string format = 
          ResMgr.GetString(culture, name);

	      if (format == null)
          return null ;

	      // With args, each placeholder is replaced using culture. For example, a text of the form
	      // "Found {0} of {1}" with args 2 and 5 gives "Found 2 of 5". A placeholder index at or
	      // beyond args.Length throws FormatException. An empty params array or an explicit null
	      // array skips formatting.
	      if (args != null && args.Length > 0)
          return String.Format(culture, format, args);
	  
	      // Reached when no format arguments were supplied. The text comes back exactly as stored:
	      // doubled braces such as {{ are not collapsed on this path, whereas they are when
	      // String.Format runs.
	      return format;
	    }

	    /// <summary>
	    /// Looks up a non-string resource in the current UI culture. Unlike GetString there is no
	    /// marker fallback, so callers get whatever ResourceManager returns.
	    /// </summary>
	    public static object GetObject(string name)
	    {
	      return ResMgr.GetObject((CultureInfo)null, name);
	    }

	    /// <summary>
	    /// Returns the resource exactly as ResourceManager yields it, typed as object, so callers
	    /// must cast to the type they expect. A key with no entry yields null, and an unboxing cast
	    /// of null to a value type throws at the caller.
	    /// </summary>
	    public static object GetObject(CultureInfo culture, string name)
	    {
        // Uses the same lazily built instance as GetString, so whichever kind of lookup runs first
        // pays the creation cost.
        ResMgr rm = ResMgr.GetLoader();
        if ( rm == null )
          return null ;
        else
          return rm.m_rm.GetObject(name, culture);
	    }

    #endregion
    #region Internal String Values

    /// Element UI
    internal const string Element_DialogSynopsis = "Element_DialogSynopsis" ;

    /// View Title and Explanation
    internal const string Element_ViewDescription = "Element_ViewDescription" ;
    /// <summary>
    /// Each constant in this region holds the exact resource key passed to the lookup methods; the
    /// field name is only the C# handle. Because these are const, the key text is copied into every
    /// call site at compile time.
    /// </summary>
    internal const string Element_ViewTitle = "Element_ViewTitle" ;

    /// Text for TreeView Icons
    internal const string Element_TextForIcon_Disabled = "Element_TextForIcon_Disabled" ;
    /// <summary>
    /// For most constants the key text equals the field name, which makes matching them against the
    /// resource entries straightforward. Any change to a key string must be mirrored in the
    /// resource entries, or the lookup returns the two-character marker.
    /// </summary>
    internal const string Element_TextForIcon_Failed = "Element_TextForIcon_Failed" ;
    internal const string Element_TextForIcon_New = "Element_TextForIcon_New" ;
    internal const string Element_TextForIcon_None = "Element_TextForIcon_None" ;
    internal const string Element_TextForIcon_Unknown = "Element_TextForIcon_Unknown" ;
    internal const string Element_TextForIcon_Verified = "Element_TextForIcon_Verified" ;
    internal const string Element_TextForIcon_FullyVerified = "Element_TextForIcon_FullyVerified";
    internal const string Element_TextForIcon_VerifiedListner = "Element_TextForIcon_VerifiedListner";
    internal const string Element_TextForIcon_VerifiedIdn = "Element_TextForIcon_VerifiedIdn";
    internal const string Element_TextForIcon_VerifiedPlugAndPlay = "Element_TextForIcon_VerifiedPlugAndPlay";
    internal const string Element_TextForIcon_RegistryVerifiedOnly = "Element_TextForIcon_RegistryVerifiedOnly";
    internal const string Element_TextForIcon_VerifiedNothing = "Element_TextForIcon_VerifiedNothing";
    internal const string Element_TextForIcon_Warning = "Element_TextForIcon_Warning";
    /// <summary>
    /// Here the key text differs from the field name. Lookups use
    /// Element_TextForIcon_UnknownStateAndChecksOff, so the resource entry must be named after the
    /// string, not after the field.
    /// </summary>
    internal const string Element_TextForIcon_UnknownNoChecks = "Element_TextForIcon_UnknownStateAndChecksOff";
    internal const string Element_TextForIcon_ParentDisabled = "Element_TextForIcon_ParentDisabled";
    internal const string Element_TextForIcon_WebInfoVerified = "Element_TextForIcon_WebInfoVerified";

    /// <summary>
    /// Keys are plain strings, and nothing at compile time checks that a matching resource exists.
    /// A mismatch shows up only at run time, as the marker text in place of the expected wording.
    /// </summary>
    internal const string Element_TextForIcon_MacAddressVerified = "Element_TextForIcon_MacAddressVerified";

    /// Tool Tips
    internal const string Element_Warnings_FriendlyNameChanged = "Element_Warnings_FriendlyNameChanged" ;
    /// <summary>
    /// Both tool tip keys carry the Element_Warnings prefix. Each is an independent lookup, so each
    /// needs its own resource entry.
    /// </summary>
    internal const string Element_Warnings_ResourceNotFoundByRefresh = "Element_Warnings_ResourceNotFoundByRefresh" ;

    /// WarningsDialog
    internal const string Element_WarningsDialog_ErrorHeader = "Element_WarningsDialog_ErrorHeader" ;
    internal const string Element_WarningsDialog_WarningHeader = "Element_WarningsDialog_WarningHeader" ;
    /// <summary>
    /// Title_Long and Title_Unknown are separate keys. A culture whose resources lack one of them
    /// falls back to the parent or neutral resources for that key alone.
    /// </summary>
    internal const string Element_WarningsDialog_Title_Long = "Element_WarningsDialog_Title_Long" ;
    internal const string Element_WarningsDialog_Title_Unknown = "Element_WarningsDialog_Title_Unknown" ;

    /// System Definitions

    /// System UI
    internal const string System_DialogSynopsis = "System_DialogSynopsis" ;

    /// View Title and Explanation
    internal const string System_ViewDescription = "System_ViewDescription" ;
    /// <summary>
    /// This ViewTitle and ViewDescription pair recurs below with a different prefix for each
    /// element kind. Each pair is two independent keys and can be localized separately.
    /// </summary>
    internal const string System_ViewTitle = "System_ViewTitle" ;

    /// Interfaces UI
    internal const string Interface_AutoDiscoverTooltip = "Interface_AutoDiscoverTooltip" ;
    /// <summary>
    /// Interface keys use the singular Interface prefix, while the interface-type groups further
    /// down use InterfaceAsrl, InterfaceGpib and similar. Each prefix is simply part of the key
    /// text.
    /// </summary>
    internal const string Interface_DialogSynopsis = "Interface_DialogSynopsis" ;

    /// View Title and Explanation
    internal const string Interface_ViewDescription = "Interface_ViewDescription" ;
    internal const string Interface_ViewTitle = "Interface_ViewTitle" ;

    /// Reboot Required Message box
    internal const string Interface_Warnings_RebootRequired = "Interface_Warnings_RebootRequired";
    /// <summary>
    /// The key text equals the field name. Its casing, including Visa, must match the resource
    /// entry exactly, because lookups here are case-sensitive.
    /// </summary>
    internal const string Interface_Warnings_DuplicateVisaInterfaceId = "Interface_Warnings_DuplicateVisaInterfaceId";

    /// Instruments

    internal const string Device_DefaultAliasBase = "Device_DefaultAliasBase" ;

    /// Device definition UI
    internal const string Device_DialogSynopsis = "Device_DialogSynopsis" ;

    /// View Title and Explanation
    internal const string Device_ViewDescription = "Device_ViewDescription" ;
    /// <summary>
    /// The Device group has its own view keys, separate from the Instrument keys that follow, so
    /// the two kinds can carry different wording.
    /// </summary>
    internal const string Device_ViewTitle = "Device_ViewTitle" ;

    /// <summary>
    /// If a key's resource text contains placeholders, it must be fetched through a params overload
    /// with enough arguments; the two-argument overloads return the braces as literal text.
    /// </summary>
    internal const string Instrument_DefaultAliasBase = "Instrument_DefaultAliasBase" ;

    /// <summary>
    /// Instrument Definition UI
    /// </summary>
    internal const string Instrument_DialogSynopsis = "Instrument_DialogSynopsis" ;

    /// View Title and Explanation
    internal const string Instrument_ViewDescription = "Instrument_ViewDescription" ;
    /// <summary>
    /// The Instrument view keys are generic, while the per-interface Instrument groups below repeat
    /// the same pattern under their own prefixes.
    /// </summary>
    internal const string Instrument_ViewTitle = "Instrument_ViewTitle" ;

    /// Tool Tips
    internal const string Instrument_IdnText_NoResult = "Instrument_IdnText_NoResult" ;

    /// Warning Strings
    internal const string Instrument_Warnings_IdnChanged = "Instrument_Warnings_IdnChanged" ;
    /// <summary>
    /// This and the following IdnChanged keys share one prefix but are separate lookups. Adding a
    /// sibling needs both a constant here and a matching resource entry.
    /// </summary>
    internal const string Instrument_Warnings_IdnChanged_Manufacturer = "Instrument_Warnings_IdnChanged_Manufacturer" ;
    internal const string Instrument_Warnings_IdnChanged_ModelCode = "Instrument_Warnings_IdnChanged_ModelCode" ;
    internal const string Instrument_Warnings_IdnChanged_SerialNumber = "Instrument_Warnings_IdnChanged_SerialNumber" ;
    internal const string Instrument_Warnings_IdnChanged_FirmwareRevision = "Instrument_Warnings_IdnChanged_FirmwareRevision" ;
    /// <summary>
    /// Instrument_Warnings_IdnUnrecognizable follows the same prefix but is not part of the
    /// IdnChanged set.
    /// </summary>
    internal const string Instrument_Warnings_IdnUnrecognizable = "Instrument_Warnings_IdnUnrecognizable";

    /// Business Rules Exceptions
    internal const string Instrument_FailureLaunchingSfp = "Instrument_FailureLaunchingSfp";
    /// <summary>
    /// Paired with the key above: one key for a message and one for its title, each fetched with
    /// its own lookup.
    /// </summary>
    internal const string Instrument_FailureLaunchingSfpTitle = "Instrument_FailureLaunchingSfpTitle";

    /// VISA Alias

    /// Agilent VISA Alias
    internal const string VisaAlias_DialogSynopsis = "VisaAlias_DialogSynopsis" ;

    /// View Title and Explanation
    internal const string VisaAlias_ViewDescription = "VisaAlias_ViewDescription" ;
    /// <summary>
    /// The VisaAlias view keys follow the same title-and-description pattern as the element groups
    /// above.
    /// </summary>
    internal const string VisaAlias_ViewTitle = "VisaAlias_ViewTitle" ;

    /// File UI
    internal const string VisaAlias_Name_LengthError = "VisaAlias_Name_LengthError" ;
    /// <summary>
    /// The alias-name keys differ only in their last segment. Each must exist in the resources for
    /// its text to appear instead of the marker.
    /// </summary>
    internal const string VisaAlias_Name_InvalidChar = "VisaAlias_Name_InvalidChar" ;
    /// <summary>
    /// The key text equals the field name, with NonAscii spelled in mixed case; the resource entry
    /// must use the same casing.
    /// </summary>
    internal const string VisaAlias_Name_NonAscii = "VisaAlias_Name_NonAscii";

    /// <summary>
    /// A single VisaAlias icon key, unlike the Element group above, which has one key per icon
    /// state.
    /// </summary>
    internal const string VisaAlias_TextForIcon = "VisaAlias_TextForIcon" ;

    /// <summary>
    /// The collision and tooltip keys also carry the VisaAlias prefix and are looked up the same
    /// way as the name keys above.
    /// </summary>
    internal const string VisaAlias_Name_InterfaceNameCollision = "VisaAlias_Name_InterfaceNameCollision" ;
    internal const string VisaAlias_VisaAddressTooltip = "VisaAlias_VisaAddressTooltip" ;

    /// Interface Asrl UI

    internal const string InterfaceAsrl_AutoDiscoverTooltip = "InterfaceAsrl_AutoDiscoverTooltip" ;
    /// <summary>
    /// Each interface type from here on repeats AutoDiscoverTooltip, DialogSynopsis,
    /// ViewDescription and ViewTitle under its own prefix. Each group therefore needs its own four
    /// resource entries.
    /// </summary>
    internal const string InterfaceAsrl_DialogSynopsis = "InterfaceAsrl_DialogSynopsis" ;

    /// View Title and Explanation
    internal const string InterfaceAsrl_ViewDescription = "InterfaceAsrl_ViewDescription" ;
    /// <summary>
    /// Asrl is used as it stands in the key text.
    /// </summary>
    internal const string InterfaceAsrl_ViewTitle = "InterfaceAsrl_ViewTitle" ;

    /// Interface Gpib UI

    internal const string InterfaceGpib_AutoDiscoverTooltip = "InterfaceGpib_AutoDiscoverTooltip" ;
    /// <summary>
    /// The Gpib group begins like the others and adds board-number conflict keys below.
    /// </summary>
    internal const string InterfaceGpib_DialogSynopsis = "InterfaceGpib_DialogSynopsis" ;

    /// View Title and Explanation
    internal const string InterfaceGpib_ViewDescription = "InterfaceGpib_ViewDescription" ;
    /// <summary>
    /// This closes the standard Gpib view pair.
    /// </summary>
    internal const string InterfaceGpib_ViewTitle = "InterfaceGpib_ViewTitle" ;
    /// <summary>
    /// Two variants of the board-number conflict message exist as separate keys. The caller picks
    /// one constant; this class does not choose between them.
    /// </summary>
    internal const string InterfaceGpib_BoardNumberConflictMessage_UseAgilent = "InterfaceGpib_BoardNumberConflictMessage_UseAgilent" ;
    /// <summary>
    /// The 3rdParty segment is part of the key and must appear the same way in the resource entry.
    /// </summary>
    internal const string InterfaceGpib_BoardNumberConflictMessage_Use3rdParty = "InterfaceGpib_BoardNumberConflictMessage_Use3rdParty" ;

    /// Interface Tcpip UI

    internal const string InterfaceTcpip_AutoDiscoverTooltip = "InterfaceTcpip_AutoDiscoverTooltip" ;
    /// <summary>
    /// The Tcpip interface group extends the standard four keys with protocol and SICL keys.
    /// </summary>
    internal const string InterfaceTcpip_DialogSynopsis = "InterfaceTcpip_DialogSynopsis" ;

    /// View Title and Explanation
    internal const string InterfaceTcpip_ViewDescription = "InterfaceTcpip_ViewDescription" ;
    /// <summary>
    /// The view has two description keys, the plain one and a Default variant; each is looked up
    /// independently.
    /// </summary>
    internal const string InterfaceTcpip_ViewDescriptionDefault = "InterfaceTcpip_ViewDescriptionDefault" ;
    internal const string InterfaceTcpip_ViewTitle = "InterfaceTcpip_ViewTitle" ;
    /// <summary>
    /// This tooltip key is specific to the Tcpip interface. The Pxi group below has a key of the
    /// same shape under its own prefix.
    /// </summary>
    internal const string InterfaceTcpip_SiclInterfaceNameTooltip = "InterfaceTcpip_SiclInterfaceNameTooltip" ;

    /// <summary>
    /// Each protocol label key below has a matching Tip key, so a further protocol option would
    /// need two new constants and two resource entries.
    /// </summary>
    internal const string InterfaceTcpip_ProtocolAuto = "InterfaceTcpip_ProtocolAuto" ;
    internal const string InterfaceTcpip_ProtocolVxi11 = "InterfaceTcpip_ProtocolVxi11" ;
    internal const string InterfaceTcpip_ProtocolSiclLan = "InterfaceTcpip_ProtocolSiclLan" ;
    /// <summary>
    /// The Tip keys mirror the three protocol labels above in the same order.
    /// </summary>
    internal const string InterfaceTcpip_ProtocolAutoTip = "InterfaceTcpip_ProtocolAutoTip" ;
    internal const string InterfaceTcpip_ProtocolVxi11Tip = "InterfaceTcpip_ProtocolVxi11Tip" ;
    internal const string InterfaceTcpip_ProtocolSiclLanTip = "InterfaceTcpip_ProtocolSiclLanTip" ;
    /// <summary>
    /// The SiclInterfaceIdLabel key is also repeated later under the InterfacePxi prefix.
    /// </summary>
    internal const string InterfaceTcpip_SiclInterfaceIdLabel = "InterfaceTcpip_SiclInterfaceIdLabel" ;

    /// Interface Usb UI

    internal const string InterfaceUsb_AutoDiscoverTooltip = "InterfaceUsb_AutoDiscoverTooltip" ;
    /// <summary>
    /// The Usb interface group has only the standard four keys.
    /// </summary>
    internal const string InterfaceUsb_DialogSynopsis = "InterfaceUsb_DialogSynopsis" ;

    /// View Title and Explanation
    internal const string InterfaceUsb_ViewDescription = "InterfaceUsb_ViewDescription" ;
    /// <summary>
    /// This closes the Usb view pair.
    /// </summary>
    internal const string InterfaceUsb_ViewTitle = "InterfaceUsb_ViewTitle" ;

    /// Interface Vxi UI

    internal const string InterfaceVxi_AutoDiscoverTooltip = "InterfaceVxi_AutoDiscoverTooltip" ;
    /// <summary>
    /// The Vxi interface group has the standard four keys.
    /// </summary>
    internal const string InterfaceVxi_DialogSynopsis = "InterfaceVxi_DialogSynopsis" ;

    /// View Title and Explanation
    internal const string InterfaceVxi_ViewDescription = "InterfaceVxi_ViewDescription" ;
    /// <summary>
    /// This closes the Vxi view pair.
    /// </summary>
    internal const string InterfaceVxi_ViewTitle = "InterfaceVxi_ViewTitle" ;

    /// Interface Vxi UI

    internal const string InterfaceVxiGpib_AutoDiscoverTooltip = "InterfaceVxiGpib_AutoDiscoverTooltip" ;
    /// <summary>
    /// The keys here carry the InterfaceVxiGpib prefix, which is distinct from the InterfaceVxi
    /// keys just above; the prefix in the string decides the lookup.
    /// </summary>
    internal const string InterfaceVxiGpib_DialogSynopsis = "InterfaceVxiGpib_DialogSynopsis" ;

    /// View Title and Explanation
    internal const string InterfaceVxiGpib_ViewDescription = "InterfaceVxiGpib_ViewDescription" ;
    /// <summary>
    /// This closes the VxiGpib view pair.
    /// </summary>
    internal const string InterfaceVxiGpib_ViewTitle = "InterfaceVxiGpib_ViewTitle" ;

    /// Interface Agt488

    internal const string Agt488_EOSRangeError = "Agt488_EOSRangeError";

    /// <summary>
    /// The Agt488 keys use their own prefix instead of an Interface prefix.
    /// </summary>
    internal const string Agt488_ActionDescription = "Agt488_ActionDescription";

    /// <summary>
    /// This key has no underscore after the Agt488 prefix, unlike its neighbours. It is used
    /// exactly as written.
    /// </summary>
    internal const string Agt488BoardNumberConflict = "Agt488BoardNumberConflict";

    /// Instrument Asrl UI

    internal const string InstrumentAsrl_DefaultAliasBase = "InstrumentAsrl_DefaultAliasBase" ;

    /// Instrument Definition UI
    internal const string InstrumentAsrl_DialogSynopsis = "InstrumentAsrl_DialogSynopsis" ;

    /// View Title and Explanation
    internal const string InstrumentAsrl_ViewDescription = "InstrumentAsrl_ViewDescription" ;
    /// <summary>
    /// Instrument groups from here on each carry DefaultAliasBase, DialogSynopsis, ViewDescription
    /// and ViewTitle under their own prefix.
    /// </summary>
    internal const string InstrumentAsrl_ViewTitle = "InstrumentAsrl_ViewTitle" ;

    /// Instrument Gpib UI

    internal const string InstrumentGpib_DefaultAliasBase = "InstrumentGpib_DefaultAliasBase" ;

    /// Instrument Definition UI
    internal const string InstrumentGpib_DialogSynopsis = "InstrumentGpib_DialogSynopsis" ;

    /// View Title and Explanation
    internal const string InstrumentGpib_ViewDescription = "InstrumentGpib_ViewDescription" ;
    /// <summary>
    /// Gpib instruments add a ViewTitle_New variant and a NoneString key beyond the standard set.
    /// </summary>
    internal const string InstrumentGpib_ViewTitle = "InstrumentGpib_ViewTitle" ;
    internal const string InstrumentGpib_ViewTitle_New = "InstrumentGpib_ViewTitle_New";
    /// <summary>
    /// NoneString is an ordinary resource key like the others; the text shown comes from the
    /// resource entry.
    /// </summary>
    internal const string InstrumentGpib_NoneString = "InstrumentGpib_NoneString" ;

    /// Instrument Rsib UI

    internal const string InstrumentRsib_DefaultAliasBase = "InstrumentRsib_DefaultAliasBase" ;

    /// Instrument Definition UI
    internal const string InstrumentRsib_DialogSynopsis = "InstrumentRsib_DialogSynopsis" ;

    /// View Title and Explanation
    internal const string InstrumentRsib_ViewDescription = "InstrumentRsib_ViewDescription" ;
    /// <summary>
    /// The Rsib group has only the standard keys.
    /// </summary>
    internal const string InstrumentRsib_ViewTitle = "InstrumentRsib_ViewTitle" ;

    /// Instrument Tcpip UI

    internal const string InstrumentTcpip_RemoteName_SyntaxError = "InstrumentTcpip_RemoteName_SyntaxError";
    /// <summary>
    /// The remote-interface-name keys are separate lookups for too-long and blank input.
    /// </summary>
    internal const string InstrumentTcpip_RemoteInterfaceName_TooLong = "InstrumentTcpip_RemoteInterfaceName_TooLong" ;
    internal const string InstrumentTcpip_RemoteInterfaceName_Blank = "InstrumentTcpip_RemoteInterfaceName_Blank" ;
    /// <summary>
    /// The Tcpip DefaultAliasBase follows the same pattern as the other instrument groups.
    /// </summary>
    internal const string InstrumentTcpip_DefaultAliasBase = "InstrumentTcpip_DefaultAliasBase" ;

    /// Instrument Definition UI
    internal const string InstrumentTcpip_DialogSynopsis = "InstrumentTcpip_DialogSynopsis" ;

    /// View Title and Explanation
    internal const string InstrumentTcpip_ViewDescription = "InstrumentTcpip_ViewDescription" ;
    /// <summary>
    /// The Tcpip view has a Remote description variant alongside the plain one; the caller picks
    /// which key to fetch.
    /// </summary>
    internal const string InstrumentTcpip_ViewDescriptionRemote = "InstrumentTcpip_ViewDescriptionRemote" ;
    internal const string InstrumentTcpip_ViewTitle = "InstrumentTcpip_ViewTitle" ;

    /// <summary>
    /// The trailing digit is part of the key text.
    /// </summary>
    internal const string InstrumentTcpip_RemoteNameSyntaxWarning1 = "InstrumentTcpip_RemoteNameSyntaxWarning1";

    /// <summary>
    /// Less and More are separate keys for the same button, so each wording is its own resource
    /// entry.
    /// </summary>
    internal const string InstrumentTcpip_Dialog_AdvancedButtonLabelLess = "InstrumentTcpip_Dialog_AdvancedButtonLabelLess";
    internal const string InstrumentTcpip_Dialog_AdvancedButtonLabelMore = "InstrumentTcpip_Dialog_AdvancedButtonLabelMore";

    /// <summary>
    /// The find-instruments list label keys cover different list states. The Searching key's
    /// trailing digit is part of the key.
    /// </summary>
    internal const string InstrumentTcpip_FindInstruments_ListLabel_Available = "InstrumentTcpip_FindInstruments_ListLabel_Available";
    internal const string InstrumentTcpip_FindInstruments_ListLabel_Init = "InstrumentTcpip_FindInstruments_ListLabel_Init";
    internal const string InstrumentTcpip_FindInstruments_ListLabel_Searching1 = "InstrumentTcpip_FindInstruments_ListLabel_Searching1";
    
    /// <summary>
    /// Synopsis and title keys for the find-instruments dialog.
    /// </summary>
    internal const string InstrumentTcpip_FindInstruments_Synopsis = "InstrumentTcpip_FindInstruments_Synopsis";
    internal const string InstrumentTcpip_FindInstruments_Title = "InstrumentTcpip_FindInstruments_Title";

    /// <summary>
    /// A single tooltip key for the address check.
    /// </summary>
    internal const string InstrumentTcpip_AddressCheck_Tooltip = "InstrumentTcpip_AddressCheck_Tooltip";

    internal const string InstrumentTcpip_Gpib_Warning = "InstrumentTcpip_Gpib_Warning" ;
    /// <summary>
    /// Warning and WarningLabel are two distinct keys, each looked up on its own.
    /// </summary>
    internal const string InstrumentTcpip_Gpib_WarningLabel = "InstrumentTcpip_Gpib_WarningLabel" ;

    /// <summary>
    /// This key lacks the InstrumentTcpip prefix, but it is still found only through this exact
    /// string.
    /// </summary>
    internal const string AccessWebInterface_Click = "AccessWebInterface_Click";

    /// <summary>
    /// The two Reason keys are looked up independently.
    /// </summary>
    internal const string InstrumentTcpip_MacAddressesDoNotMatchReason = "InstrumentTcpip_MacAddressesDoNotMatchReason" ;
    internal const string InstrumentTcpip_AlternateInfoDoesNotMatchReason = "InstrumentTcpip_AlternateInfoDoesNotMatchReason" ;
    /// <summary>
    /// The key text reads InstrumentTcpio_NoIdentificationInformation, which differs from the field
    /// name in its prefix. The resource entry must match the string exactly for this lookup to
    /// succeed.
    /// </summary>
    internal const string InstrumentTcpip_NoIdentificationInformation = "InstrumentTcpio_NoIdentificationInformation" ;

    /// <summary>
    /// The Description keys and the shorter protocol keys below come in pairs, one pair per
    /// protocol.
    /// </summary>
    internal const string InstrumentTcpip_HislipProtocolDescription = "InstrumentTcpip_HislipProtocolDescription" ;
    internal const string InstrumentTcpip_SocketProtocolDescription = "InstrumentTcpip_SocketProtocolDescription" ;
    internal const string InstrumentTcpip_HislipProtocol= "InstrumentTcpip_HislipProtocol" ;
    /// <summary>
    /// This closes the Hislip and Socket pairs.
    /// </summary>
    internal const string InstrumentTcpip_SocketProtocol = "InstrumentTcpip_SocketProtocol" ;

    /// Instrument Usb UI

    internal const string InstrumentUsb_DefaultAliasBase = "InstrumentUsb_DefaultAliasBase" ;

    /// Instrument Definition UI
    internal const string InstrumentUsb_DialogSynopsis = "InstrumentUsb_DialogSynopsis" ;

    /// View Title and Explanation
    internal const string InstrumentUsb_ViewDescription = "InstrumentUsb_ViewDescription" ;
    /// <summary>
    /// Usb instruments add a ViewTitle_Model variant beyond the standard view keys.
    /// </summary>
    internal const string InstrumentUsb_ViewTitle = "InstrumentUsb_ViewTitle" ;
    internal const string InstrumentUsb_ViewTitle_Model = "InstrumentUsb_ViewTitle_Model" ;

    /// <summary>
    /// The trailing digit is part of the key text.
    /// </summary>
    internal const string InstrumentUsb_VistaAugmentedErrorMessage1 = "InstrumentUsb_VistaAugmentedErrorMessage1" ;

    /// Instrument Pxi UI

    internal const string InstrumentPxi_DefaultAliasBase = "InstrumentPxi_DefaultAliasBase" ;

    /// Instrument Definition UI
    internal const string InstrumentPxi_DialogSynopsis = "InstrumentPxi_DialogSynopsis" ;

    /// View Title and Explanation
    internal const string InstrumentPxi_ViewDescription = "InstrumentPxi_ViewDescription" ;
    /// <summary>
    /// The Pxi instrument group mirrors the Usb one, including the ViewTitle_Model variant.
    /// </summary>
    internal const string InstrumentPxi_ViewTitle = "InstrumentPxi_ViewTitle" ;
    internal const string InstrumentPxi_ViewTitle_Model = "InstrumentPxi_ViewTitle_Model" ;

    /// <summary>
    /// The Pxi status keys below are independent lookups.
    /// </summary>
    internal const string InstrumentPxi_UnknownValue = "InstrumentPxi_UnknownValue" ;
    internal const string InstrumentPxi_AgilentDriverRequired = "InstrumentPxi_AgilentDriverRequired";

    /// <summary>
    /// A separate key for the simulated-device text.
    /// </summary>
    internal const string InstrumentPxi_SimulatedDevice = "InstrumentPxi_SimulatedDevice" ;

    internal const string InstrumentPxi_ManuallyEnteredDevice = "InstrumentPxi_ManuallyEnteredDevice" ;
    /// <summary>
    /// NoDriver here is distinct from DriverUpdateDialog_NoDriver further down; the two prefixes
    /// make them different keys.
    /// </summary>
    internal const string InstrumentPxi_NoDriver = "InstrumentPxi_NoDriver";

    /// Instrument Vxi UI

    internal const string InstrumentVxi_DefaultAliasBase = "InstrumentVxi_DefaultAliasBase" ;

    /// Instrument Definition UI
    internal const string InstrumentVxi_DialogSynopsis = "InstrumentVxi_DialogSynopsis" ;

    /// View Title and Explanation
    internal const string InstrumentVxi_ViewDescription = "InstrumentVxi_ViewDescription" ;
    /// <summary>
    /// The Vxi instrument group's standard view keys.
    /// </summary>
    internal const string InstrumentVxi_ViewTitle = "InstrumentVxi_ViewTitle" ;

    /// File UI
    internal const string InstrumentVxi_DeviceResourceInfoLabel = "InstrumentVxi_DeviceResourceInfoLabel" ;

    /// <summary>
    /// One key per device-class value plus an Unknown key. The caller maps a class to a constant;
    /// no mapping happens in this class.
    /// </summary>
    internal const string InstrumentVxi_DeviceClass_Extended = "InstrumentVxi_DeviceClass_Extended" ;
    internal const string InstrumentVxi_DeviceClass_Memory = "InstrumentVxi_DeviceClass_Memory" ;
    internal const string InstrumentVxi_DeviceClass_Messagebased = "InstrumentVxi_DeviceClass_Messagebased" ;
    internal const string InstrumentVxi_DeviceClass_Registerbased = "InstrumentVxi_DeviceClass_Registerbased" ;
    internal const string InstrumentVxi_DeviceClass_Unknown = "InstrumentVxi_DeviceClass_Unknown" ;
    /// <summary>
    /// The slot-number keys follow the same one-key-per-case pattern.
    /// </summary>
    internal const string InstrumentVxi_SlotNumber_Unknown = "InstrumentVxi_SlotNumber_Unknown" ;
    internal const string InstrumentVxi_SlotNumber_MXI = "InstrumentVxi_SlotNumber_MXI" ;

    /// Interface Pxi UI

    internal const string InterfacePxi_AutoDiscoverTooltip = "InterfacePxi_AutoDiscoverTooltip" ;
    /// <summary>
    /// The Pxi interface keys mirror the Tcpip interface group: the standard four keys plus
    /// protocol and SICL keys.
    /// </summary>
    internal const string InterfacePxi_DialogSynopsis = "InterfacePxi_DialogSynopsis" ;

    /// View Title and Explanation
    internal const string InterfacePxi_ViewDescription = "InterfacePxi_ViewDescription" ;
    /// <summary>
    /// As with Tcpip, there is a Default description variant next to the plain one.
    /// </summary>
    internal const string InterfacePxi_ViewDescriptionDefault = "InterfacePxi_ViewDescriptionDefault" ;
    internal const string InterfacePxi_ViewTitle = "InterfacePxi_ViewTitle" ;
    internal const string InterfacePxi_SiclInterfaceNameTooltip = "InterfacePxi_SiclInterfaceNameTooltip" ;

    /// <summary>
    /// The protocol labels and their Tip keys repeat the Tcpip set under the InterfacePxi prefix,
    /// so each has its own resource entries.
    /// </summary>
    internal const string InterfacePxi_ProtocolAuto = "InterfacePxi_ProtocolAuto" ;
    internal const string InterfacePxi_ProtocolVxi11 = "InterfacePxi_ProtocolVxi11" ;
    internal const string InterfacePxi_ProtocolSiclLan = "InterfacePxi_ProtocolSiclLan" ;
    internal const string InterfacePxi_ProtocolAutoTip = "InterfacePxi_ProtocolAutoTip" ;
    internal const string InterfacePxi_ProtocolVxi11Tip = "InterfacePxi_ProtocolVxi11Tip" ;
    internal const string InterfacePxi_ProtocolSiclLanTip = "InterfacePxi_ProtocolSiclLanTip" ;
    /// <summary>
    /// This closes the InterfacePxi protocol and SICL keys.
    /// </summary>
    internal const string InterfacePxi_SiclInterfaceIdLabel = "InterfacePxi_SiclInterfaceIdLabel" ;

    /// LAN Pxi Verified State Enumerations

    internal const string PxiVerifiedState_ResourceManager = "PxiVerifiedState_ResourceManager" ;

    #region Chassis resources
    /// <summary>
    /// The chassis keys include separate Chassis0 variants of the description and the view title.
    /// </summary>
    internal const string ChassisPxi_DefaultAliasBase = "ChassisPxi_DefaultAliasBase";
    internal const string ChassisPxi_ViewTitle = "ChassisPxi_ViewTitle" ; 
    internal const string ChassisPxi_ViewDescription = "ChassisPxi_ViewDescription" ;
    /// <summary>
    /// Description and ViewDescription are distinct keys.
    /// </summary>
    internal const string ChassisPxi_Description = "ChassisPxi_Description" ;
    internal const string ChassisPxi_Chassis0_Description = "ChassisPxi_Chassis0_Description";
    /// <summary>
    /// Chassis0 keys are fetched through their own constants rather than by inserting a number into
    /// a general key.
    /// </summary>
    internal const string ChassisPxi_Chassis0_ViewTitle = "ChassisPxi_Chassis0_ViewTitle" ;


    /// Chassis detail Dialog
    internal const string ChassisPxiDialog_DialogSynopsis = "ChassisPxiDialog_DialogSynopsis";
    /// <summary>
    /// The chassis dialog keys use the ChassisPxiDialog prefix, separate from the ChassisPxi keys
    /// above.
    /// </summary>
    internal const string ChassisPxiDialog_ViewTitle = "ChassisPxiDialog_ViewTitle";

    /// <summary>
    /// This completes the Chassis0 key set.
    /// </summary>
    internal const string ChassisPxi_Chassis0_Name = "ChassisPxi_Chassis0_Name";
    #endregion

    #region Properties Panel strings
    /// <summary>
    /// A key pair for the two log-errors states; the caller picks the constant that matches the
    /// value it shows.
    /// </summary>
    internal const string LogErrorsTrue = "LogErrorsTrue";
    internal const string LogErrorsFalse = "LogErrorsFalse";
    #endregion

    #region HostnameIpAddress Control values

    // For the multilist view
    internal const string HostnameIpAddress_ListView_IpHeaderName = "HostnameIpAddress_ListView_IpHeaderName";
    /// <summary>
    /// List-view column header keys, one per column.
    /// </summary>
    internal const string HostnameIpAddress_ListView_RemoteNameHeaderName = "HostnameIpAddress_ListView_RemoteNameHeaderName";
    internal const string HostnameIpAddress_ListView_HostNameHeaderName = "HostnameIpAddress_ListView_HostNameHeaderName";

    /// <summary>
    /// The control validation keys below each name one input problem, and each needs its own entry.
    /// </summary>
    internal const string HostnameIpAddress_ListView_WrongType = "HostnameIpAddress_ListView_WrongType";
    internal const string HostnameIpAddress_Control_FieldTooLong = "HostnameIpAddress_Control_FieldTooLong";
    internal const string HostnameIpAddress_Control_NonNumeric = "HostnameIpAddress_Control_NonNumeric";
    internal const string HostnameIpAddress_Control_HostnameSyntaxError = "HostnameIpAddress_Control_HostnameSyntaxError";
    /// <summary>
    /// This key carries the InstrumentTcpip prefix although it is declared in the HostnameIpAddress
    /// region; the region has no effect on the lookup.
    /// </summary>
    internal const string InstrumentTcpip_RemoteInterfaceName_SyntaxError = "InstrumentTcpip_RemoteInterfaceName_SyntaxError";
    internal const string InstrumentTcpip_RemoteInterfaceName_ReservedName = "InstrumentTcpip_RemoteInterfaceName_ReservedName";
    internal const string HostnameIpAddress_Control_EmptyHostname = "HostnameIpAddress_Control_EmptyHostname";
    /// <summary>
    /// EmptyHostname and EmptyIPAddress are separate keys. IPAddress is capitalized in this key,
    /// unlike IpHeaderName above, and the match is case-sensitive.
    /// </summary>
    internal const string HostnameIpAddress_Control_EmptyIPAddress = "HostnameIpAddress_Control_EmptyIPAddress";
    #endregion

    #region LanTimeouts Control values
    /// <summary>
    /// One key per timeout validation error.
    /// </summary>
    internal const string LanTimeouts_ConnectTimeoutError = "LanTimeouts_ConnectTimeoutError";
    internal const string LanTimeouts_InfiniteTimeoutError = "LanTimeouts_InfiniteTimeoutError";
    internal const string LanTimeouts_ClientDeltaTimeoutError = "LanTimeouts_ClientDeltaTimeoutError";
    #endregion

    #region SiclAddressInput Control values
    /// <summary>
    /// The SICL address input has two error keys, one for syntax and one for uniqueness.
    /// </summary>
    internal const string SiclAddressInput_SiclIdSyntaxError = "SiclAddressInput_SiclIdSyntaxError";
    internal const string SiclAddressInput_SiclIdNotUnique = "SiclAddressInput_SiclIdNotUnique";
    #endregion

    #region Instrument Identification Control values
    /// <summary>
    /// A single error key for the identification control.
    /// </summary>
    internal const string InstrumentIdentificationControl_BadIdnString = "InstrumentIdentificationControl_BadIdnString";
    #endregion

    #region LAN Instrument Connection Test
    /// <summary>
    /// ConnectionTest_Testing and ConnectionTest_CannotConnect keep the same text in the field name
    /// and the key.
    /// </summary>
    internal const string ConnectionTest_Testing = "ConnectionTest_Testing";
    /// <summary>
    /// In this region most field names drop an underscore that the keys keep; for example,
    /// ConnectionTestInterface_Present looks up ConnectionTest_Interface_Present. The lookup uses
    /// the string, not the field name.
    /// </summary>
    internal const string ConnectionTestInterface_Present = "ConnectionTest_Interface_Present";
    internal const string ConnectionTestInstrument_Present = "ConnectionTest_Instrument_Present";
    internal const string ConnectionTestInterface_ResourceNotFound = "ConnectionTest_Interface_ResourceNotFound";
    internal const string ConnectionTestInstrument_ResourceNotFound = "ConnectionTest_Instrument_ResourceNotFound";
    internal const string ConnectionTestInterface_HostNotFound = "ConnectionTest_Interface_HostNotFound";
    internal const string ConnectionTestInterface_RemoteNameNotFound = "ConnectionTest_Interface_RemoteNameNotFound";
    /// <summary>
    /// The keys without an Interface or Instrument segment keep the same text in the field and the
    /// key.
    /// </summary>
    internal const string ConnectionTest_RemoteNameNotSupported = "ConnectionTest_RemoteNameNotSupported";
    internal const string ConnectionTestInterface_ProtocolNotSupported = "ConnectionTest_Interface_ProtocolNotSupported";
    internal const string ConnectionTest_CannotConnect = "ConnectionTest_CannotConnect";
    internal const string ConnectionTestInstrument_InvalidResourceName = "ConnectionTest_Instrument_InvalidResourceName";
    internal const string ConnectionTestInterface_NotInterface = "ConnectionTest_Interface_NotInterface";
    internal const string ConnectionTestInstrument_NotInstrument = "ConnectionTest_Instrument_NotInstrument";
    internal const string ConnectionTestInterface_InterfaceTypeMismatch = "ConnectionTest_Interface_InterfaceTypeMismatch";
    /// <summary>
    /// This closes the connection-test keys. Each outcome has its own constant, so a further
    /// outcome needs a new constant and resource entry.
    /// </summary>
    internal const string ConnectionTest_UnexpectedError = "ConnectionTest_UnexpectedError";
    #endregion

    #region RemoteIo Find Interfaces Dialog
    /// <summary>
    /// The list-label keys for this dialog follow the same three-state pattern as the
    /// find-instruments dialog above, under their own prefix.
    /// </summary>
    internal const string RemoteIoFindInterfacesDlg_ListLabel_Available = "RemoteIoFindInterfacesDlg_ListLabel_Available";
    internal const string RemoteIoFindInterfacesDlg_ListLabel_Init = "RemoteIoFindInterfacesDlg_ListLabel_Init";
    internal const string RemoteIoFindInterfacesDlg_ListLabel_Searching1 = "RemoteIoFindInterfacesDlg_ListLabel_Searching1";

    internal const string RemoteIoFindInterfacesDlg_Synopsis = "RemoteIoFindInterfacesDlg_Synopsis";
    /// <summary>
    /// Title and synopsis keys for the remote interface finder.
    /// </summary>
    internal const string RemoteIoFindInterfacesDlg_Title = "RemoteIoFindInterfacesDlg_Title";
    #endregion
    #region Common strings for adding new instruments
    /// <summary>
    /// Separate title keys for the add-interface and add-instrument dialogs.
    /// </summary>
    internal const string AddInterfaceDialog_Title = "AddInterfaceDialog_Title";

    internal const string AddInstrumentDialog_Title = "AddInstrumentDialog_Title";
	
    internal const string AddInstrumentDialog_Synopsis = "AddInstrumentDialog_Synopsis";

    /// <summary>
    /// The Short keys here have matching Long keys below, so each interface state has two
    /// independently localized texts.
    /// </summary>
    internal const string AddInstrumentDialog_InterfaceAvailableShort = "AddInstrumentDialog_InterfaceAvailableShort";
    internal const string AddInstrumentDialog_InterfaceMaxedShort = "AddInstrumentDialog_InterfaceMaxedShort";
    internal const string AddInstrumentDialog_InterfaceNoManualAddShort = "AddInstrumentDialog_InterfaceNoManualAddShort";
    /// <summary>
    /// The field says InterfaceError, but the key is
    /// AddInstrumentDialog_InvalidInterfaceStateShort. The Long counterpart below follows the same
    /// mapping.
    /// </summary>
    internal const string AddInstrumentDialog_InterfaceErrorShort = "AddInstrumentDialog_InvalidInterfaceStateShort" ;

    internal const string AddInstrumentDialog_InterfaceAvailableLong = "AddInstrumentDialog_InterfaceAvailableLong";
    internal const string AddInstrumentDialog_InterfaceMaxedLong = "AddInstrumentDialog_InterfaceMaxedLong";
    internal const string AddInstrumentDialog_InterfaceNoManualAddLong = "AddInstrumentDialog_InterfaceNoManualAddLong";
    /// <summary>
    /// The key is AddInstrumentDialog_InvalidInterfaceStateLong, matching the Short mapping above.
    /// </summary>
    internal const string AddInstrumentDialog_InterfaceErrorLong = "AddInstrumentDialog_InvalidInterfaceStateLong" ;

    internal const string AddInstrumentDialog_AddLanInstrument = "AddInstrumentDialog_AddLanInstrument";
    /// <summary>
    /// The local and remote LAN add-instrument keys are separate entries.
    /// </summary>
    internal const string AddInstrumentDialog_AddRemoteLanInstrument = "AddInstrumentDialog_AddRemoteLanInstrument";
    #endregion

    #region Add LAN Instrument Dialog
    /// <summary>
    /// The key is AddLxiInstruments_ActionText, without the Dialog part that the field name
    /// carries.
    /// </summary>
    internal const string AddLxiInstrumentsDialog_ActionText = "AddLxiInstruments_ActionText";
    internal const string AddLxiInstrumentsDialog_NoDataAvailable = "AddLxiInstrumentsDialog_NoDataAvailable";
    internal const string AddLxiInstrumentsDialog_InstrumentPresent = "AddLxiInstrumentsDialog_InstrumentPresent";
    internal const string AddLxiInstrumentsDialog_CouldNotConnect = "AddLxiInstrumentsDialog_CouldNotConnect";
    internal const string AddLxiInstrumentsDialog_HostnameNotFound = "AddLxiInstrumentsDialog_HostnameNotFound";
    internal const string AddLxiInstrumentsDialog_NoTcpipInterface = "AddLxiInstrumentsDialog_NoTcpipInterface";
    internal const string AddLxiInstrumentsDialog_ResourceNotFound = "AddLxiInstrumentsDialog_ResourceNotFound";
    internal const string AddLxiInstrumentsDialog_ErrorOpening = "AddLxiInstrumentsDialog_ErrorOpening";
    /// <summary>
    /// Each status key below is a separate lookup, so the caller picks the key for each outcome.
    /// </summary>
    internal const string AddLxiInstrumentsDialog_BeginAsyncInfoFetch = "AddLxiInstrumentsDialog_BeginAsyncInfoFetch";
    internal const string AddLxiInstrumentsDialog_NoIdnResponse = "AddLxiInstrumentsDialog_NoIdnResponse";

    internal const string AddLxiInstrumentsDialog_ManualSearchProgressMessage = "AddLxiInstrumentsDialog_ManualSearchProgressMessage";
    internal const string AddLxiInstrumentsDialog_BadAddress = "AddLxiInstrumentsDialog_BadAddress";
    internal const string AddLxiInstrumentsDialog_MissingHostname = "AddLxiInstrumentsDialog_MissingHostname";
    /// <summary>
    /// The address-input error keys are split by problem: bad address, missing hostname and bad
    /// port.
    /// </summary>
    internal const string AddLxiInstrumentsDialog_BadPortNumber = "AddLxiInstrumentsDialog_BadPortNumber";

    /// <summary>
    /// This key uses AddLxiInstrumentDialog, singular, unlike the AddLxiInstrumentsDialog keys
    /// around it; the string is used as written.
    /// </summary>
    internal const string AddLxiInstrumentDialog_SocketValueError = "AddLxiInstrumentDialog_SocketValueError";


    internal const string AddLxiInstrumentsDialog_NoDevicesFound_Auto = "AddLxiInstrumentsDialog_NoDevicesFound_Auto";
    /// <summary>
    /// The three Found keys are independent lookups, and the one shown depends on which constant
    /// the caller passes.
    /// </summary>
    internal const string AddLxiInstrumentsDialog_FoundOneInstrumentDisplay= "AddLxiInstrumentsDialog_FoundOneInstrumentDisplay";
    internal const string AddLxiInstrumentsDialog_FoundInstrumentsDisplay = "AddLxiInstrumentsDialog_FoundInstrumentsDisplay";
    internal const string AddLxiInstrumentsDialog_NoFoundInstrumentsDisplay = "AddLxiInstrumentsDialog_NoFoundInstrumentsDisplay";
    internal const string AddLxiInstrumentsDialog_SearchRangeError = "AddLxiInstrumentsDialog_SearchRangeError";
    /// <summary>
    /// SearchRangeError and SearchRangeEmpty are distinct keys for the range input.
    /// </summary>
    internal const string AddLxiInstrumentsDialog_SearchRangeEmpty = "AddLxiInstrumentsDialog_SearchRangeEmpty";
    /// <summary>
    /// This closes the LAN dialog keys.
    /// </summary>
    internal const string AddLxiInstrumentsDialog_BadlyFormedDeviceName = "AddLxiInstrumentsDialog_BadlyFormedDeviceName";

    #endregion
    #region Discover Dialog
    /// <summary>
    /// Two progress title keys: one for discovering everything and one for a single element.
    /// </summary>
    internal const string ProgressTitle_DiscoverAll = "ProgressTitle_DiscoverAll";
    internal const string ProgressTitle_DiscoverElement = "ProgressTitle_DiscoverElement";

    internal const string ProgressDescription_Default = "ProgressDescription_Default";

    /// For send to DiscoverProgressDialog
    internal const string ProgressPhase_UpdatingFromFauxDiscovery = "ProgressPhase_UpdatingFromFauxDiscovery" ;
    internal const string ProgressPhase_UpdatingFromConfiguration = "ProgressPhase_UpdatingFromConfiguration" ;
    internal const string ProgressPhase_SearchingForNewInterfaces = "ProgressPhase_SearchingForNewInterfaces" ;
    internal const string ProgressPhase_VerifyingConnectedInstruments = "ProgressPhase_VerifyingConnectedInstruments" ;
    internal const string ProgressPhase_UpdatingFromDebugConfiguration = "ProgressPhase_UpdatingFromDebugConfiguration" ;
    /// <summary>
    /// This closes the phase keys.
    /// </summary>
    internal const string ProgressPhase_UpdatingFromIviConfigStore = "ProgressPhase_UpdatingFromIviConfigStore" ;

    /// For progress dialogs
    internal const string Progress_InterfaceScan = "Progress_InterfaceScan";
    /// <summary>
    /// The InterfaceScan keys cover the start, exclusion, done and canceled steps, each as its own
    /// entry.
    /// </summary>
    internal const string Progress_InterfaceScanStart = "Progress_InterfaceScanStart";
    internal const string Progress_InterfaceExclude = "Progress_InterfaceExclude";
    internal const string Progress_InterfaceNotIncluded = "Progress_InterfaceNotIncluded";
    internal const string Progress_InterfaceScanDone = "Progress_InterfaceScanDone";
    internal const string Progress_InterfaceScanCanceled = "Progress_InterfaceScanCanceled";
	
    /// <summary>
    /// A single key for the LAN server scan.
    /// </summary>
    internal const string Progress_LanServerScan = "Progress_LanServerScan";
    
    internal const string Progress_InterfaceAutoConfigureScan = "Progress_InterfaceAutoConfigureScan";
    internal const string Progress_InterfaceAutoConfigureScanStarted = "Progress_InterfaceAutoConfigureScanStarted" ;
    internal const string Progress_InterfaceAutoConfigureScanDone = "Progress_InterfaceAutoConfigureScanDone" ;
    /// <summary>
    /// This key uses AutoConfigScan, while its siblings use AutoConfigureScan; each string is used
    /// exactly as written.
    /// </summary>
    internal const string Progress_InterfaceAutoConfigScanCanceled = "Progress_InterfaceAutoConfigScanCanceled";


    /* VISA Acces Wizard */
    internal const string Progress_VisaDiscoveryStart = "Progress_VisaDiscoveryStart";
    internal const string Progress_VisaDiscoveryDone = "Progress_VisaDiscoveryDone";
    internal const string Progress_VisaDiscoveryCanceled = "Progress_VisaDiscoveryCanceled";
    internal const string Progress_VisaDiscovery = "Progress_VisaDiscovery";

    /// <summary>
    /// The address-check keys: start, failed and done.
    /// </summary>
    internal const string Progress_AddressCheck = "Progress_AddressCheck" ;
    internal const string Progress_AddressCheckFailed = "Progress_AddressCheckFailed" ;
    internal const string Progress_AddressCheckDone = "Progress_AddressCheckDone" ;

    /// <summary>
    /// The IDN-check keys follow the same three-step pattern.
    /// </summary>
    internal const string Progress_IdnCheck = "Progress_IdnCheck";
    internal const string Progress_IdnCheckDone = "Progress_IdnCheckDone";
    internal const string Progress_IdnCheckFailed = "Progress_IdnCheckFailed";

    internal const string Progress_InterfaceVerify = "Progress_InterfaceVerify";

    /// <summary>
    /// A begin and end pair for configuration sync.
    /// </summary>
    internal const string Progress_SyncConfigBegin = "Progress_SyncConfigBegin" ;
    internal const string Progress_SyncConfigEnd = "Progress_SyncConfigEnd" ;

    internal const string Progress_CheckingForInstruments = "Progress_CheckingForInstruments";
    /// <summary>
    /// The Found, FoundPrimary and FoundPrimaryPlusSecondary keys are separate texts, so the caller
    /// picks one.
    /// </summary>
    internal const string Progress_Found = "Progress_Found";
    internal const string Progress_FoundPrimary = "Progress_FoundPrimary";
    internal const string Progress_FoundPrimaryPlusSecondary = "Progress_FoundPrimaryPlusSecondary";
    internal const string Progress_GettingHostName = "Progress_GettingHostName";
    internal const string Progress_Testing = "Progress_Testing";
    internal const string Progress_Waiting = "Progress_Waiting";
    internal const string Progress_CreatingIpAddressList = "Progress_CreatingIpAddressList";
    internal const string Progress_CreatingHostNameList = "Progress_CreatingHostNameList";
    /// <summary>
    /// One Searching key per interface type for instruments, and further below one per type for
    /// servers.
    /// </summary>
    internal const string Progress_SearchingForAsrlInstruments = "Progress_SearchingForAsrlInstruments";
    internal const string Progress_SearchingForGpibInstruments = "Progress_SearchingForGpibInstruments";
    internal const string Progress_SearchingForTcpipInstruments = "Progress_SearchingForTcpipInstruments";
    internal const string Progress_SearchingForUsbInstruments = "Progress_SearchingForUsbInstruments";
    internal const string Progress_SearchingForVxiInstruments = "Progress_SearchingForVxiInstruments";
    internal const string Progress_SearchingForAsrlServers = "Progress_SearchingForAsrlServers";
    internal const string Progress_SearchingForGpibServers = "Progress_SearchingForGpibServers";
    internal const string Progress_SearchingForUsbServers = "Progress_SearchingForUsbServers";

    /// <summary>
    /// A separate LAN-wide search key.
    /// </summary>
    internal const string Progress_SearchingForInstrumentsOnLan = "Progress_SearchingForInstrumentsOnLan";

    internal const string Progress_SearchingForRemoteIoServers = "Progress_SearchingForRemoteIoServers";

    /// <summary>
    /// A default description key distinct from ProgressDescription_Default above; the two strings
    /// differ.
    /// </summary>
    internal const string Progress_DefaultDescription = "Progress_DefaultDescription";
    #endregion
    #region IOC Agent Resources
    /// <summary>
    /// The IocAgent keys below are looked up like all others. They carry no behaviour of their own.
    /// </summary>
    internal const string IocAgent_RegistryEntryNotFound = "IocAgent_RegistryEntryNotFound";
    internal const string IocAgent_AgentNotFound = "IocAgent_AgentNotFound";
    internal const string IocAgent_InvalidRegistryEntry = "IocAgent_InvalidRegistryEntry";



    internal const string IocAgent_InvalidInterfaceEntryMessage = "IocAgent_InvalidInterfaceEntryMessage" ;

    /// For Duplicates.  Used in IocAgent for VisaException when UpdateConfigurationFromServer fails.
    internal const string IocAgent_InterfaceNameConflict = "IocAgent_InterfaceNameConflict";
    /// <summary>
    /// Duplicate-value keys come in Header and Detail pairs, with the Detail keys ending in a digit
    /// that is part of the key.
    /// </summary>
    internal const string IocAgent_DuplicateSiclInterfaceIdHeader = "IocAgent_DuplicateSiclInterfaceIdHeader";
    internal const string IocAgent_DuplicateSiclInterfaceIdDetail1 = "IocAgent_DuplicateSiclInterfaceIdDetail1";
    internal const string IocAgent_DuplicateLogicalUnitHeader = "IocAgent_DuplicateLogicalUnitHeader";
    internal const string IocAgent_DuplicateLogicalUnitDetail1 = "IocAgent_DuplicateLogicalUnitDetail1";
    internal const string IocAgent_DuplicateBoardNumberHeader = "IocAgent_DuplicateBoardNumberHeader";
    internal const string IocAgent_DuplicateBoardNumberDetail1 = "IocAgent_DuplicateBoardNumberDetail1";
    internal const string IocAgent_DuplicateValuesHeader = "IocAgent_DuplicateValuesHeader" ;
    /// <summary>
    /// The Reason keys parallel the Header and Detail pairs above, one per duplicated value.
    /// </summary>
    internal const string IocAgent_DuplicateSiclIdReason = "IocAgent_DuplicateSiclIdReason";
    internal const string IocAgent_DuplicateLogicalUnitReason = "IocAgent_DuplicateLogicalUnitReason";
    internal const string IocAgent_DuplicateBoardNumberReason = "IocAgent_DuplicateBoardNumberReason";
    internal const string IocAgent_InterfaceNameChangeFriendly = "IocAgent_InterfaceNameChangeFriendly";
    /// <summary>
    /// Interface-name change keys split by naming scheme: Friendly, Visa and, below, Sicl.
    /// </summary>
    internal const string IocAgent_InterfaceNameChangeVisa = "IocAgent_InterfaceNameChangeVisa";

    internal const string IocAgent_InterfaceNameConflictSicl = "IocAgent_InterfaceNameConflictSicl";

    internal const string IocAgent_InterfaceNameChangeSicl = "IocAgent_InterfaceNameChangeSicl";
    /// <summary>
    /// The key text is IocAgent_LogicalUnitConfilct, spelled differently from the field. The lookup
    /// uses the string, so the resource entry must carry exactly that spelling.
    /// </summary>
    internal const string IocAgent_LogicalUnitConflict = "IocAgent_LogicalUnitConfilct";

    internal const string IocAgent_LogicalUnitChange = "IocAgent_LogicalUnitChange";
    internal const string IocAgent_BoardNumberConflict = "IocAgent_BoardNumberConflict";

    internal const string IocAgent_BoardNumberChange = "IocAgent_BoardNumberChange";
    /// <summary>
    /// This closes the IocAgent keys.
    /// </summary>
    internal const string IocAgent_Agilent488BoardNumberReconciled = "IocAgent_Agilent488BoardNumberReconciled" ;
    #endregion

    #region Lan Discovery Helper
    /// For LANInstrumentHelper
    internal const string LanDiscovery_HostNameDefault = "LanDiscovery_HostNameDefault";
    /// <summary>
    /// The LAN discovery keys carry the LanDiscovery prefix.
    /// </summary>
    internal const string LanDiscovery_DoneCheckingForInstruments = "LanDiscovery_DoneCheckingForInstruments";

    /// UI elements
    internal const string LanDiscovery_TestButton_Caution = "LanDiscovery_TestButton_Caution";
    /// <summary>
    /// The UI keys for the LAN discovery test button and label.
    /// </summary>
    internal const string LanDiscovery_GpibCautionLabel = "LanDiscovery_GpibCautionLabel";

    #endregion

    /// Elements

    internal const string VisaDiscovery_HandshakeFailed = "VisaDiscovery_HandshakeFailed";
    /// <summary>
    /// Failure keys for VISA discovery.
    /// </summary>
    internal const string VisaDiscovery_IdentifyFailed = "VisaDiscovery_IdentifyFailed";

    internal const string VisaDiscovery_TcpipInstrument_NoPingResponse = "VisaDiscovery_TcpipInstrument_NoPingResponse";
    internal const string VisaDiscovery_TcpipInstrument_CouldNotResolveHostname = "VisaDiscovery_TcpipInstrument_CouldNotResolveHostname";
    internal const string VisaDiscovery_TcpipInstrument_BadIpAddress = "VisaDiscovery_TcpipInstrument_BadIpAddress";
    /// <summary>
    /// The Tcpip instrument failure keys, one per cause, plus an UnknownError fallback key.
    /// </summary>
    internal const string VisaDiscovery_TcpipInstrument_UnknownError = "VisaDiscovery_TcpipInstrument_UnknownError";

    #region IOC Utility
    /// <summary>
    /// Validation keys: missing, duplicate and not-valid values.
    /// </summary>
    internal const string IocUtility_ValueMissing = "IocUtility_ValueMissing";
    internal const string IocUtility_ValueDuplicate = "IocUtility_ValueDuplicate";
    internal const string IocUtility_ValueNotValid = "IocUtility_ValueNotValid";
    internal const string IocUtility_NoVisaNamesAvailable = "IocUtility_NoVisaNamesAvailable";

    internal const string IocUtility_DuplicateSiclInterfaceId = "IocUtility_DuplicateSiclInterfaceId";
    internal const string IocUtility_DuplicateLogicalUnit = "IocUtility_DuplicateLogicalUnit";
    /// <summary>
    /// The duplicate-specific keys parallel the IocAgent duplicate keys but use the IocUtility
    /// prefix, so they are separate entries.
    /// </summary>
    internal const string IocUtility_DuplicateBoardNumber = "IocUtility_DuplicateBoardNumber";
    #endregion

    internal const string VersionUpdate_ServerUnavailable = "VersionUpdate_ServerUnavailable";
    internal const string VersionUpdate_HaveLatest = "VersionUpdate_HaveLatest";
    internal const string VersionUpdate_NewUpdateAvailable = "VersionUpdate_NewUpdateAvailable";
    internal const string VersionUpdate_UpdatesDisabled = "VersionUpdate_UpdatesDisabled";
    /// <summary>
    /// One key per version-update outcome.
    /// </summary>
    internal const string VersionUpdate_VersionSkipped = "VersionUpdate_VersionSkipped";

    #region Driver Update Dialog Box
    internal const string DriverUpdateDialog_NoDriver = "DriverUpdateDialog_NoDriver";
    /// <summary>
    /// The driver-update dialog keys.
    /// </summary>
    internal const string DriverUpdateDialog_NoModel = "DriverUpdateDialog_NoModel";
    #endregion

    internal const string DialogTitle_ConnectionExpert = "DialogTitle_ConnectionExpert";
    internal const string DialogMessage_DuplicateInstrument = "DialogMessage_DuplicateInstrument";
    /// <summary>
    /// The dialog title and message keys.
    /// </summary>
    internal const string DialogMessage_DuplicateVisaAlias = "DialogMessage_DuplicateVisaAlias" ;

    #region Context Menus
    /// <summary>
    /// One key per context menu item; a menu entry shows the marker if its key has no resource
    /// entry.
    /// </summary>
    internal const string MenuText_DiscoverAll = "MenuText_DiscoverAll" ;
    internal const string MenuText_AddInstrument = "MenuText_AddInstrument";
    internal const string MenuText_AddInterface = "MenuText_AddInterface";
    internal const string MenuText_RefreshThisInstrument = "MenuText_RefreshThisInstrument" ;
    internal const string MenuText_RefreshThisInterface = "MenuText_RefreshThisInterface" ;
    internal const string MenuText_ClearWarning = "MenuText_ClearWarning";
    internal const string MenuText_ChangeProperties = "MenuText_ChangeProperties";
    internal const string MenuText_StopIgnoring = "MenuText_StopIgnoring";
    internal const string MenuText_Ignore = "MenuText_Ignore";
    internal const string MenuText_ChangeLabel = "MenuText_ChangeLabel";
    internal const string MenuText_Delete = "MenuText_Delete" ;
    /// <summary>
    /// Even the separator has a key, so its text comes from the resources like any other item.
    /// </summary>
    internal const string MenuText_Separator = "MenuText_Separator";
    internal const string MenuText_AddVisaAlias = "MenuText_AddVisaAlias";
    /// <summary>
    /// This closes the menu keys.
    /// </summary>
    internal const string MenuText_RefreshThisChassis = "MenuText_RefreshThisChassis";

    /* AccessWizard added for Driver Update */
    internal const string DriverUpdate_Click = "DriverUpdate_Click";

    #endregion

    /// <summary>
    /// The case codes in these names are part of the key text and are not interpreted here. Each
    /// case has its own Status, Short and Detail keys, some with _NI and Button variants.
    /// </summary>
    internal const string VisaOpen_Case08_StatusDescription = "VisaOpen_Case08_StatusDescription";
    internal const string VisaOpen_Case08_ShortDescription = "VisaOpen_Case08_ShortDescription";
    internal const string VisaOpen_Case08_DetailDescription = "VisaOpen_Case08_DetailDescription";
    internal const string VisaOpen_Case08_DetailDescription_NI = "VisaOpen_Case08_DetailDescription_NI";

    internal const string VisaOpen_Case01_StatusDescription = "VisaOpen_Case01_StatusDescription";
    internal const string VisaOpen_Case01_ShortDescription = "VisaOpen_Case01_ShortDescription";
    internal const string VisaOpen_Case01_DetailDescription = "VisaOpen_Case01_DetailDescription";
    /// <summary>
    /// _NI variants are separate keys beside the plain ones; the caller decides which to fetch.
    /// </summary>
    internal const string VisaOpen_Case01_DetailDescription_NI = "VisaOpen_Case01_DetailDescription_NI";
    internal const string VisaOpen_Case01_Button1_Name = "VisaOpen_Case01_Button1_Name";
    internal const string VisaOpen_Case01_Button1_Name_NI = "VisaOpen_Case01_Button1_Name_NI";
    /// <summary>
    /// Button1 and Button2 are separate label keys within a case.
    /// </summary>
    internal const string VisaOpen_Case01_Button2_Name = "VisaOpen_Case01_Button2_Name";

    internal const string VisaOpen_Case0b_StatusDescription = "VisaOpen_Case0b_StatusDescription";
    internal const string VisaOpen_Case0b_ShortDescription = "VisaOpen_Case0b_ShortDescription";
    /// <summary>
    /// Case0b has no Button keys; only the three description keys exist for it.
    /// </summary>
    internal const string VisaOpen_Case0b_DetailDescription = "VisaOpen_Case0b_DetailDescription";

    internal const string VisaOpen_Case05_StatusDescription = "VisaOpen_Case05_StatusDescription";
    internal const string VisaOpen_Case05_ShortDescription = "VisaOpen_Case05_ShortDescription";
    internal const string VisaOpen_Case05_DetailDescription = "VisaOpen_Case05_DetailDescription";
    /// <summary>
    /// Case05 has a single Button1 key.
    /// </summary>
    internal const string VisaOpen_Case05_Button1_Name = "VisaOpen_Case05_Button1_Name";

    internal const string VisaOpen_Case18_StatusDescription = "VisaOpen_Case18_StatusDescription";
    internal const string VisaOpen_Case18_ShortDescription = "VisaOpen_Case18_ShortDescription";
    internal const string VisaOpen_Case18_DetailDescription = "VisaOpen_Case18_DetailDescription";
    internal const string VisaOpen_Case18_Button1_Name = "VisaOpen_Case18_Button1_Name";

    internal const string VisaOpen_Case11_StatusDescription = "VisaOpen_Case11_StatusDescription";
    internal const string VisaOpen_Case11_ShortDescription = "VisaOpen_Case11_ShortDescription";
    internal const string VisaOpen_Case11_DetailDescription = "VisaOpen_Case11_DetailDescription";
    /// <summary>
    /// Case11 follows the same four-key shape as Case18 above.
    /// </summary>
    internal const string VisaOpen_Case11_Button1_Name = "VisaOpen_Case11_Button1_Name";

    internal const string VisaOpen_Case28_StatusDescription = "VisaOpen_Case28_StatusDescription";
    internal const string VisaOpen_Case28_ShortDescription = "VisaOpen_Case28_ShortDescription";
    internal const string VisaOpen_Case28_DetailDescription = "VisaOpen_Case28_DetailDescription";
    internal const string VisaOpen_Case28_DetailDescription_NI = "VisaOpen_Case28_DetailDescription_NI";
    /// <summary>
    /// Case28 adds a _NI detail variant before its Button1 key.
    /// </summary>
    internal const string VisaOpen_Case28_Button1_Name = "VisaOpen_Case28_Button1_Name";

    internal const string VisaOpen_Case21_StatusDescription = "VisaOpen_Case21_StatusDescription";
    internal const string VisaOpen_Case21_ShortDescription = "VisaOpen_Case21_ShortDescription";
    internal const string VisaOpen_Case21_ShortDescription_NI = "VisaOpen_Case21_ShortDescription_NI"; 
    internal const string VisaOpen_Case21_DetailDescription = "VisaOpen_Case21_DetailDescription";
    internal const string VisaOpen_Case21_DetailDescription_NI = "VisaOpen_Case21_DetailDescription_NI";
    internal const string VisaOpen_Case21_Button1_Name = "VisaOpen_Case21_Button1_Name";
    internal const string VisaOpen_Case21_Button1_Name_NI = "VisaOpen_Case21_Button1_Name_NI";
    /// <summary>
    /// Case21 has _NI variants for the short description, the detail description and both buttons.
    /// </summary>
    internal const string VisaOpen_Case21_Button2_Name_NI = "VisaOpen_Case21_Button2_Name_NI";

    internal const string VisaOpen_Case22_StatusDescription = "VisaOpen_Case22_StatusDescription";
    internal const string VisaOpen_Case22_ShortDescription = "VisaOpen_Case22_ShortDescription";
    internal const string VisaOpen_Case22_DetailDescription = "VisaOpen_Case22_DetailDescription";
    internal const string VisaOpen_Case22_DetailDescription_NI = "VisaOpen_Case22_DetailDescription_NI";
    internal const string VisaOpen_Case22_Button1_Name = "VisaOpen_Case22_Button1_Name";
    internal const string VisaOpen_Case22_Button1_Name_NI = "VisaOpen_Case22_Button1_Name_NI";
    /// <summary>
    /// Case22 has the same shape as Case21 apart from the short-description _NI variant.
    /// </summary>
    internal const string VisaOpen_Case22_Button2_Name_NI = "VisaOpen_Case22_Button2_Name_NI";

    internal const string VisaOpen_Case2b_StatusDescription = "VisaOpen_Case2b_StatusDescription";
    internal const string VisaOpen_Case2b_ShortDescription = "VisaOpen_Case2b_ShortDescription";
    internal const string VisaOpen_Case2b_DetailDescription = "VisaOpen_Case2b_DetailDescription";
    internal const string VisaOpen_Case2b_DetailDescription_NI = "VisaOpen_Case2b_DetailDescription_NI";
    internal const string VisaOpen_Case2b_Button1_Name = "VisaOpen_Case2b_Button1_Name";
    internal const string VisaOpen_Case2b_Button1_Name_NI = "VisaOpen_Case2b_Button1_Name_NI";
    /// <summary>
    /// Case2b matches Case22's shape.
    /// </summary>
    internal const string VisaOpen_Case2b_Button2_Name_NI = "VisaOpen_Case2b_Button2_Name_NI";

    internal const string VisaOpen_Case25_StatusDescription = "VisaOpen_Case25_StatusDescription";
    internal const string VisaOpen_Case25_ShortDescription = "VisaOpen_Case25_ShortDescription";
    internal const string VisaOpen_Case25_ShortDescription_NI = "VisaOpen_Case25_ShortDescription_NI";
    internal const string VisaOpen_Case25_DetailDescription = "VisaOpen_Case25_DetailDescription";
    internal const string VisaOpen_Case25_DetailDescription_NI = "VisaOpen_Case25_DetailDescription_NI";
    internal const string VisaOpen_Case25_Button1_Name = "VisaOpen_Case25_Button1_Name";
    internal const string VisaOpen_Case25_Button1_Name_NI = "VisaOpen_Case25_Button1_Name_NI";
    /// <summary>
    /// Case25 matches Case21's full set of variants.
    /// </summary>
    internal const string VisaOpen_Case25_Button2_Name_NI = "VisaOpen_Case25_Button2_Name_NI";

    internal const string VisaOpen_Case26_StatusDescription = "VisaOpen_Case26_StatusDescription";
    internal const string VisaOpen_Case26_ShortDescription = "VisaOpen_Case26_ShortDescription";
    internal const string VisaOpen_Case26_ShortDescription_NI = "VisaOpen_Case26_ShortDescription_NI";
    internal const string VisaOpen_Case26_DetailDescription = "VisaOpen_Case26_DetailDescription";
    internal const string VisaOpen_Case26_DetailDescription_NI = "VisaOpen_Case26_DetailDescription_NI";
    internal const string VisaOpen_Case26_Button1_Name = "VisaOpen_Case26_Button1_Name";
    internal const string VisaOpen_Case26_Button1_Name_NI = "VisaOpen_Case26_Button1_Name_NI";
    /// <summary>
    /// Case26 also matches Case21's shape.
    /// </summary>
    internal const string VisaOpen_Case26_Button2_Name_NI = "VisaOpen_Case26_Button2_Name_NI";

    internal const string VisaOpen_Case2f_Message = "VisaOpen_Case2f_Message";
    /// <summary>
    /// Case2f and Case00 each have only a Message key.
    /// </summary>
    internal const string VisaOpen_Case00_Message = "VisaOpen_Case00_Message";

    internal const string VisaOpen_Case03_ShortDescription = "VisaOpen_Case03_ShortDescription";
    /// <summary>
    /// The Case03 keys use DetailedDescription, unlike the DetailDescription of the other cases.
    /// They cannot be produced by the naming pattern the other cases follow, so refer to them
    /// through these constants.
    /// </summary>
    internal const string VisaOpen_Case03_DetailedDescription_NI = "VisaOpen_Case03_DetailedDescription_NI";
    internal const string VisaOpen_Case03_DetailedDescription = "VisaOpen_Case03_DetailedDescription";
    /// <summary>
    /// This Impossible variant exists only for Case03.
    /// </summary>
    internal const string VisaOpen_Case03_DetailedDescription_Impossible = "VisaOpen_Case03_DetailedDescription_Impossible";

    internal const string VisaOpen_InvalidStatus_StatusDescription = "VisaOpen_InvalidStatus_StatusDescription";
    /// <summary>
    /// Keys for an invalid status, outside the numbered cases.
    /// </summary>
    internal const string VisaOpen_InvalidStatus_ShortDescription = "VisaOpen_InvalidStatus_ShortDescription";

    /// <summary>
    /// A key for the invalid-case log text.
    /// </summary>
    internal const string VisaOpen_InvalidCaseLog = "VisaOpen_InvalidCaseLog";

    /// For VisaOpen_Dialog Box
    internal const string VisaOpenDialog_Creating = "VisaOpenDialog_Creating";
    /// <summary>
    /// If this text carries a date placeholder, the culture passed to a params overload decides how
    /// the date is rendered, because String.Format formats with that culture.
    /// </summary>
    internal const string VisaOpenDialog_DateTime = "VisaOpenDialog_DateTime";
    internal const string VisaOpenDialog_AgilentOnly = "VisaOpenDialog_AgilentOnly";
    /// <summary>
    /// The MultiVendor header and vendor keys are independent entries; Vendor1_1 is a separate key,
    /// not a variant chosen here.
    /// </summary>
    internal const string VisaOpenDialog_MultiVendor_Header = "VisaOpenDialog_MultiVendor_Header";
    internal const string VisaOpenDialog_MultiVendor_Vendor1 = "VisaOpenDialog_MultiVendor_Vendor1";
    internal const string VisaOpenDialog_MultiVendor_Vendor1_1 = "VisaOpenDialog_MultiVendor_Vendor1_1";
    internal const string VisaOpenDialog_MultiVendor_Vendor2 = "VisaOpenDialog_MultiVendor_Vendor2";
    internal const string VisaOpenDialog_PassportEnabled = "VisaOpenDialog_PassportEnabled";
    /// <summary>
    /// The Passport state keys cover enabled, disabled and unknown.
    /// </summary>
    internal const string VisaOpenDialog_PassportDisabled = "VisaOpenDialog_PassportDisabled";
    internal const string VisaOpenDialog_PassportUnknown = "VisaOpenDialog_PassportUnknown";
    internal const string VisaOpenDialog_ManagedbyACE = "VisaOpenDialog_ManagedbyACE";
    /// <summary>
    /// ManagedbyACE and ManagedbyMAX are used as they stand in the key text.
    /// </summary>
    internal const string VisaOpenDialog_ManagedbyMAX = "VisaOpenDialog_ManagedbyMAX";
    internal const string VisaOpenDialog_ViFindRsrcYes = "VisaOpenDialog_ViFindRsrcYes";
    /// <summary>
    /// The ViFindRsrc keys are a yes and no pair.
    /// </summary>
    internal const string VisaOpenDialog_ViFindRsrcNo = "VisaOpenDialog_ViFindRsrcNo";
    internal const string VisaOpenDialog_NoPrimaryVendor = "VisaOpenDialog_NoPrimaryVendor";
    internal const string VisaOpenDialog_NoPrimaryVendorDiscussion = "VisaOpenDialog_NoPrimaryVendorDiscussion";
    /// <summary>
    /// A key named Template, like those ending in Format below, only gets placeholders filled when
    /// fetched through a params overload with arguments.
    /// </summary>
    internal const string VisaOpenDialog_ConflictListTemplate = "VisaOpenDialog_ConflictListTemplate";
    internal const string VisaOpenDialog_UndeterminedConflict = "VisaOpenDialog_UndeterminedConflict";

    /// For Visa64ConflictDialog
    internal const string Visa64ConflictDialog_ManuallySelectedVisa = "Visa64ConflictDialog_ManuallySelectedVisa";
    /// <summary>
    /// The conflict-dialog keys for the selected and default VISA cases.
    /// </summary>
    internal const string Visa64ConflictDialog_DefaultVisa = "Visa64ConflictDialog_DefaultVisa";
    internal const string Visa64ConflictDialog_CanBeSelected = "Visa64ConflictDialog_CanBeSelected";
    internal const string Visa64ConflictDialog_NoPreference = "Visa64ConflictDialog_NoPreference";
    /// <summary>
    /// The DescriptionFormat keys need matching arguments if their texts hold placeholders; a
    /// missing argument index throws FormatException in the params overload.
    /// </summary>
    internal const string Visa64ConflictDialog_SelectedVisaDescriptionFormat = "Visa64ConflictDialog_SelectedVisaDescriptionFormat";
    internal const string Visa64ConflictDialog_DefaultVisaDescriptionFormat = "Visa64ConflictDialog_DefaultVisaDescriptionFormat";
    internal const string Visa64ConflictDialog_NoVisaProviderDescriptionFormat = "Visa64ConflictDialog_NoVisaProviderDescriptionFormat";
    /// <summary>
    /// The field and key share this spelling, so the resource entry must use it as well.
    /// </summary>
    internal const string Visa64ConflictDialog_SeectedVisaCheckedDescriptionFormat = "Visa64ConflictDialog_SeectedVisaCheckedDescriptionFormat";
    internal const string Visa64ConflictDialog_SeectedVisaUncheckedDescriptionFormat = "Visa64ConflictDialog_SeectedVisaUncheckedDescriptionFormat";
    internal const string Visa64ConflictDialog_DetailMessage_InterfaceNotImplemented = "Visa64ConflictDialog_DetailMessage_InterfaceNotImplemented";
    /// <summary>
    /// The DetailMessage keys are one per provider situation.
    /// </summary>
    internal const string Visa64ConflictDialog_DetailMessage_SelectedProvider = "Visa64ConflictDialog_DetailMessage_SelectedProvider";
    internal const string Visa64ConflictDialog_DetailMessage_DefaultProvider = "Visa64ConflictDialog_DetailMessage_DefaultProvider";
    /// <summary>
    /// This closes the Visa64 conflict keys.
    /// </summary>
    internal const string Visa64ConflictDialog_DetailMessage_SelectableProvider = "Visa64ConflictDialog_DetailMessage_SelectableProvider";

    /// For LanAddressGuessDialog.Show
    internal const string LanAddressGuessDialog_Description = "LanAddressGuessDialog_Description";

    #region Common strings for the identify dialog    
    /// <summary>
    /// The identify-dialog keys for description and title.
    /// </summary>
    internal const string DetermineLanInstrumentTypeDialog_Description = "DetermineLanInstrumentTypeDialog_Description";
    /// <summary>
    /// This is the last key. A new key goes inside these regions as another const whose string
    /// matches a resource entry.
    /// </summary>
    internal const string DetermineLanInstrumentTypeDialog_Title = "DetermineLanInstrumentTypeDialog_Title";
    #endregion
    #endregion
  }
}
