using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using Agilent.TMFramework.Connectivity.ApplicationUtilities;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    ///  IocElement represents an entity that can be viewed in the 
    ///  Instrument Configuration Tree.  Other element types include
    ///  InstrumentElement and MetaInstrumentElement.
    ///  IocElements can be associated by parent/child relationships.
    /// </summary>
    /// <remarks>
    ///  IocElement can function as a"container" element.
    ///  In other words, it can have one or more children elements,
    ///  but it may never have an underlying connection (such as an 
    ///  associated physical instrument).
    /// 
    /// It is likely that derived classes will be created for classes that 
    /// represent connections that involve a physical instrument  This can be 
    /// a direct connection (i.e. VXI, PXI, GPIB) or a remote connection (i.e. LAN)
    /// The derived classes should encompasses all of the IO operations for
    /// an instrument connection (such as driver extraction, opening/closing
    /// instrument sessions, executing SCPI).
    ///	These derived classes should  implement the NativeInstrumentInfo interface, 
    /// which is used for getting RSRC level instrument data and for mapping 
    /// instrument connections to physical entities.
    ///    
    /// Child classes are also expected to provide XML support and discovery methods.
    /// 
    /// This class is used by many routines in the IO Configuration and IO Programming
    /// libraries.   Some of the services provided by this class via public methods are:
    /// - Basic device state management (used by Actions to manage currently selected devices)
    /// - Hashing (used for unique identification of Ioc Elements)
    /// - Instantiation and communication methods for instruments devices 
    /// - XML Support for reading and writing data files.
    /// </remarks>
    public class IocElement
    {
        #region "Protected NameSize, Constants"
        /// <summary>
        /// This is the file used to configure the task guide
        /// The descriptor comes from the base class.
        /// </summary>
        protected const string TaskGuideResourceBaseName = "GuideDefinition.xml";
        #endregion

        #region "Private Constants / Members"

        #region "Private Constants"

        /// <summary>
        /// This is only the starting capacity of the duplicate reference table. The Hashtable grows
        /// past it as needed.
        /// </summary>
        private const int s_hashTableSize = 4;
        #endregion

        #region "Private Members"

        /// <summary>
        /// Element state is a catch all for element state characteristics.  It is used 
        /// for purposes of determining element state type and also for affecting 
        /// the outcome of visual styling
        /// </summary>
        private bool m_hidden;
        private bool m_disabled;
        private bool m_failed;
        private bool m_warning;
        private bool m_verified;
        private bool m_ioLibVerified;
        private bool m_visaVerified;
        private bool m_iviVerified;
        private bool m_macVerified;
        private bool m_webVerified;
        private bool m_pxiVerified;
        private bool m_debug;
        private bool m_dirty = true;
        private bool m_new = true;

        /// <summary>
        /// The element's unique fingerprint.
        /// </summary>
        protected string m_hashKey = string.Empty;

        /// <summary>
        /// The HashKey of the element's parent.
        /// </summary>
        private string m_parentHashKey = string.Empty;

        /// <summary>
        /// Friendly name is the user editable name of an element.
        /// </summary>
        protected string m_friendlyName = string.Empty;

        /// <summary>
        /// ExplicitName is a special user editable name that allows the control to persists
        /// the user's chosen Friendly  name so that subsequent... Discover/Verify operations 
        /// don't steal the users chosen name and replace it with a machine generated friendly name.
        /// FriendlyName will always try ExplicitName first so in the case where ExplicitName is set, FriendlyName will never be evaluated.
        /// </summary>
        protected string m_explicitName = string.Empty;
        private string m_description = string.Empty;
        private string m_discoverySources = string.Empty;

        /// <summary>
        /// Element failures are typically the result of information obtained  from Verification 
        /// operations or other element maintenance operations.
        /// </summary>
        protected string m_failedReason = string.Empty;

        /// <summary>
        /// Element warnings are typically the result of information obtained  from Verification 
        /// operations or other element maintenance operations.
        /// </summary>
        protected string m_warningReason = string.Empty;

        /// <summary>
        /// Holds the list of nodes that have utilized the parent element during discovery.
        /// These nodes are replaced with this element when Merge duplicates is called
        /// </summary>
        private Hashtable m_duplicateReferences;
        #endregion
        #endregion

        #region "Constuctors"
        /// <summary>
        ///  Assigns a new unique hash key to this element and creates the duplicate reference table
        /// </summary>
        public IocElement()
        {
            // A new GUID gives each element its own key. Derived classes may replace it through
            // the protected setter so that elements found again can be matched in a merge.
            this.HashKey = System.Guid.NewGuid().ToString();
            // The table is used as a set of hash keys. Each key is stored as both key and value.
            this.m_duplicateReferences = new Hashtable(s_hashTableSize);
        }
        #endregion

        #region "Properties"
        /// <summary>
        /// This is to construct the name of the GuideDefinition resource.
        /// Overrides in the derived class may not be necessary.
        /// </summary>
        public string TaskGuideResourceName
        {
            get
            {
                string baseName = this.GetType().Namespace;
                string resourceName = string.Format("{0}.{1}", baseName, TaskGuideResourceBaseName);
                return resourceName;
            }
        }

        /// <summary>
        /// HashKey is an element's fingerprint and must be unique across the instrument configuration
        /// and must also be unique across different users configurations. 
        /// </summary>
        /// <remarks>
        /// This is a precondition for affecting Merge operations
        /// between a user's configuration and the configuration of another user or if the 
        /// user has restored from a backup.
        /// </remarks>
        public virtual string HashKey
        {
            get
            {
                return this.m_hashKey;
            }
            protected set
            {
                // Keys are stored upper-cased, so IsEquivalent matches keys that differ only in
                // case. A null value throws here. CopyData writes the field directly and keeps the
                // stored case.
                this.m_hashKey = value.ToUpperInvariant();
            }
        }

        /// <summary>
        /// A computed field, FriendlyName is equal to ExplicitName if set, otherwise the assigned
        /// friendly name if set, otherwise DefaultFriendlyName.
        /// </summary>
        public virtual string FriendlyName
        {
            get
            {
                // An empty string counts as unset. Either name falls through to the next one when
                // it is empty. A null name throws here, because Length is read.
                if (this.m_explicitName.Length > 0) return this.m_explicitName;
                if (this.m_friendlyName.Length > 0) return this.m_friendlyName;
                return this.DefaultFriendlyName;
            }
            set
            {
                this.m_friendlyName = value;
            }
        }

        /// <summary>
        /// Get/Set the explicit friendly name
        /// </summary>
        public virtual string ExplicitName
        {
            get { return this.m_explicitName; }
            set { this.m_explicitName = value; }
        }

        /// <summary>
        /// Get the default friendly name.
        /// </summary>
        public virtual string DefaultFriendlyName
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Property defined for GetDisplayName purposes.  This is identical to FriendlyName unless re-defined in derived classes.
        /// </summary>
        public virtual string DisplayName
        {
            get
            {
                return FormatDisplayName(FriendlyName, null);
            }
        }

        /// <summary>
        /// Warning is an element property that is equal to - an element is not commanding instruments, opening connections... and a state exists 
        /// that needs user attention but is not considered a failure.
        /// Warning has a higher state precedence than any state except Disabled, New and Failed.
        /// </summary>
        public virtual bool Warning
        {
            get { return this.m_warning; }
            set
            {
                // A warning clears Verified. Ending the warning empties WarningReason, so set the
                // reason after setting Warning to true.
                if (value) this.m_verified = false;
                else this.m_warningReason = string.Empty;
                this.m_warning = value;
            }
        }

        /// <summary>
        /// Gets or sets the reason why this element is considered a warning.
        /// </summary>
        public virtual string WarningReason
        {
            get { return this.m_warningReason; }
            set { this.m_warningReason = value; }
        }

        /// <summary>
        /// Gets the augmented reason why this element is considered a warning.
        /// </summary>
        public virtual string AugmentedWarningReason
        {
            get { return this.WarningReason; }
        }

        /// <summary>
        /// The most basic and high level, display state of an element.  This reflects the aggregation of Disabled, New, Verified,  Failed, and Warning.
        /// </summary>
        public virtual IocElementDisplayState DisplayState
        {
            get
            {
                // The order of these checks is the precedence: Disabled, then New, Failed,
                // Warning, Verified. Because m_new starts true, a fresh element shows New until
                // something sets New to false.
                if (this.Disabled) return IocElementDisplayState.Disabled;
                else if (this.New) return IocElementDisplayState.New;
                else if (this.Failed) return IocElementDisplayState.Failed;
                else if (this.Warning) return IocElementDisplayState.Warning;
                else if (this.Verified) return IocElementDisplayState.Verified;
                else return IocElementDisplayState.Unknown;
            }
        }

        /// <summary>
        /// Verified from scanning for the RegistryInfo with TM I/O library.
        /// </summary>
        public bool IoLibVerified
        {
            get { return this.m_ioLibVerified; }
            set { this.m_ioLibVerified = value; }
        }

        /// <summary>
        /// Verified from scanning the RegistryInfo with Visa viFindRsrc.
        /// </summary>
        public bool VisaVerified
        {
            get { return this.m_visaVerified; }
            set { this.m_visaVerified = value; }
        }

        /// <summary>
        /// Verified from scanning the hardware "IviID" registry entry under "Hardware" key and NOT under
        /// Subsystems/IoLibraries/IviInstrument0 for TM I/O IVI plug-in
        /// </summary>
        public bool IviVerified
        {
            get { return this.m_iviVerified; }
            set { this.m_iviVerified = value; }
        }
        
        /// <summary>
        /// MAC address verified discovery state
        /// </summary>
        public bool MacVerified
        {
            get { return this.m_macVerified; }
            set { this.m_macVerified = value; }
        }

        /// <summary>
        /// Verified from scanning the RegistryInfo with the PXI RM library.
        /// </summary>
        public bool PxiVerified
        {
            get { return this.m_pxiVerified; }
            set { this.m_pxiVerified = value; }
        }

        /// <summary>
        /// Alternate IDN verified via some other mechanism (*IDN? equivalent).
        /// </summary>
        public bool AlternateIdnVerified
        {
            get { return this.m_webVerified; }
            set { this.m_webVerified = value; }
        }

        /// <summary>
        /// An sub-state relating to the verification status of an element.
        /// </summary>
        public virtual IocElementVerifiedSubState VerifiedState
        {
            get
            {
                // RegistryInfoOnly means the TM I/O registry scan found the element but neither
                // VISA nor PXI did. The IVI, MAC and alternate IDN flags are ignored here.
                if (this.IoLibVerified && !this.VisaVerified && !this.PxiVerified)
                {
                    return IocElementVerifiedSubState.RegistryInfoOnly;
                }
                else
                {
                    return IocElementVerifiedSubState.NoSubState;
                }
            }
        }

        /// <summary>
        /// ParentHashKey is the HashKey of an element's parent (if the element has a parent)
        /// </summary>
        public string ParentHashKey
        {
            get { return this.m_parentHashKey; }
            // The key is upper-cased like HashKey, so a null value throws here. MergeElement only
            // handles a null that was put into the field directly.
            set { this.m_parentHashKey = value.ToUpperInvariant(); }
        }

        /// <summary>
        /// TreeViewKey is used for incremental updates to the Insturment Configuration Tree by defining
        /// a primary lookup key. This method is expected to be overridden; the base implementation returns the HashKey.
        /// </summary>
        public virtual string TreeViewKey
        {
            get { return this.HashKey; }
        }

        /// <summary>
        /// Some elements have two keys that can be used for lookup to resolve to the same node.  This level of indirection
        /// is needed for functions such as Account merging.
        /// </summary>
        public virtual string AlternateTreeViewKey
        {
            get { return this.TreeViewKey; }
        }

        /// <summary>
        /// The most basic of element categories.  
        /// The reason this property is unique from ElementState or GetType is that theoretically an element could be defined 
        /// than is neither an InstrumentElement or a MetaInstrumentElement and therefore additional classification would be lost.
        /// </summary>
        public virtual IocElementType PrimaryElementType
        {
            get { return IocElementType.Element; }
        }

        /// <summary>
        /// This determines the node that is used for processing the various states.
        /// </summary>
        public string TaskGuideStateName
        {
            get
            {
                // The task guide state is a combination of the current state and the element type.
                string elementType = this.GetType().ToString();
                // The result has the form "<full type name>.<display state>". The state part
                // follows the precedence order in DisplayState.
                string elementState = this.DisplayState.ToString();

                return string.Format("{0}.{1}", elementType, elementState);
            }
        }

        /// <summary>
        /// Indicates that the element has changed and needs to be saved.
        /// </summary>
        public bool Dirty
        {
            get { return this.m_dirty; }
            set { this.m_dirty = value; }
        }

        /// <summary>
        /// Hidden = true means no display at all.
        /// </summary>
        public bool Hidden
        {
            get { return this.m_hidden; }
            set { this.m_hidden = value; }
        }

        /// <summary>
        /// Disabled = user has asserted that this element be set into a mode similar to offline.  
        /// Disabled has the highest state precedence of all element states or combinations of substates.
        /// </summary>
        public bool Disabled
        {
            get { return this.m_disabled; }
            set
            {
                if (this.m_disabled == true && value == false)
                {
                    // State is reset only on the change from disabled to enabled. Enabling also
                    // clears New, so the element then shows Failed, Warning, Verified or Unknown
                    // according to later verification. The Failed and Warning setters here also
                    // clear their reasons.
                    this.New = false;
                    this.Verified = false;
                    this.Failed = false;
                    this.Warning = false;
                }
                this.m_disabled = value;
            }
        }

        /// <summary>
        /// Failed is a state that means that an element has reported problems on verification 
        /// or other TM I/O or instrument failure state.
        /// </summary>
        public bool Failed
        {
            get { return this.m_failed; }
            set
            {
                // Failing clears Verified but leaves the reason as it is, so set FailedReason
                // after setting Failed. Clearing the failure empties the reason.
                if (value == true) this.m_verified = false;
                else this.m_failedReason = string.Empty;
                this.m_failed = value;
            }
        }

        /// <summary>
        /// When this element is considered failed, this property indicates why.
        /// </summary>
        public string FailedReason
        {
            get { return this.m_failedReason; }
            set { this.m_failedReason = value; }
        }

        /// <summary>
        /// When this element is considered failed, this property indicates why, with extra information.
        /// </summary>
        public virtual string AugmentedFailedReason
        {
            get { return this.FailedReason; }
        }

        /// <summary>
        /// Verified is a state indicating that an element has responded as expected to verification attempts.
        /// Verified has a very low state precedence, and generally cannot be seen visually from the display in element tree.
        /// </summary>
        public bool Verified
        {
            get { return this.m_verified; }
            set
            {
                this.m_verified = value;
                // Verification clears a failure and its reason. Setting Verified to false leaves
                // Failed as it is.
                if (this.m_verified == true) this.Failed = false;
            }
        }

        /// <summary>
        /// New is a visually displayed and logically displayed state.  New is simply that...a user
        /// action that resulted in element creation but may not be valid.  An element is marked New ...
        /// well...by virtue of being created for the first time.
        /// </summary>
        public bool New
        {
            get { return this.m_new; }
            set { this.m_new = value; }
        }

        /// <summary>
        /// Specifies that this element be treated as a debugElement.
        /// </summary>
        public bool DebugElement
        {
            get { return this.m_debug; }
            set { this.m_debug = value; }
        }

        /// <summary>
        /// Each element has a description field.
        /// </summary>
        public string Description
        {
            get { return this.m_description; }
            set { this.m_description = value; }
        }

        /// <summary>
        /// The sources by which this element has been discovered, separated by new lines.
        /// </summary>
        public string DiscoverySources
        {
            get { return this.m_discoverySources; }
            set { this.m_discoverySources = value; }
        }

        /// <summary>
        /// This returns the task guide resource stream of the element's assembly, or null if it is not available.
        /// </summary>
        public Stream TaskGuideDataStream
        {
            get
            {
                Stream rv = null;
                try
                {
                    // A missing resource or a failure gives null, not an exception, so callers
                    // must check for null. The resource is looked up in the assembly of the
                    // runtime type, under that type's namespace.
                    rv = this.GetType().Assembly.GetManifestResourceStream(this.TaskGuideResourceName);
                }
                catch
                {
                    rv = null;
                }
                return rv;
            }
        }

        /// <summary>
        /// Whether or not an element can be edited is determined by classification.
        /// </summary>
        public virtual bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Whether or not an element is a PXIe module.  Use with caution as this will only report true for MetaInstrumentElements
        /// as well as InstrumentElements who have been extracted or discovered
        /// </summary>
        public virtual bool IsPxi
        {
            get { return false; }
        }
        #endregion

        #region "Public Methods"
        /// <summary>
        /// Whether or not an element can clear its warning state, if it is in a warning state.
        /// </summary>
        /// <returns></returns>
        public virtual bool IsWarningClearable()
        {
            return true;
        }
        
        /// <summary>
        /// Laso known as IsSame, this compares to elements for object equivalence.
        /// </summary>
        /// <param name="element">The element you are comparing with the current class.</param>
        /// <returns>True if the two are references to the same object.</returns>
        public virtual bool IsEqual(IocElement element)
        {
            // This checks whether the two are the same reference. Two separate but equal elements
            // return false.
            return ((object)this == (object)element);
        }

        /// <summary>
        /// Last but not least, a comparison based on member equality.
        /// THIS IS INCREDIBLISIMO IMPORTANT AS ALL ELEMENTS ARE COMPARED ON SAVE AND IF THEY ARE IDENTICAL THE FILE ON DISK IS NOT UPDATED
        /// </summary>
        /// <param name="element">The element you are comparing with this instance of an element.</param>
        public virtual bool IsIdentical(IocElement element)
        {
            // Type names are compared as strings, so a derived type never matches the base type.
            // The three reason and source strings use Contains, not equality. A longer string on
            // this side still counts as identical when it holds the other's text, and an empty
            // string on the other side always matches. The hash key takes no part in the result.
            bool result = this.GetType().ToString() == element.GetType().ToString()
                && this.m_friendlyName == element.m_friendlyName
                && this.m_explicitName == element.m_explicitName
                && this.m_parentHashKey == element.m_parentHashKey
                && this.m_description == element.m_description
                && this.m_dirty == element.m_dirty
                && this.m_hidden == element.m_hidden
                && this.m_disabled == element.m_disabled
                && this.m_discoverySources.Contains(element.m_discoverySources)
                && this.m_failed == element.m_failed
                && this.m_failedReason.Contains(element.m_failedReason)
                && this.m_new == element.m_new
                && this.m_verified == element.m_verified
                && this.m_warning == element.m_warning
                && this.m_warningReason.Contains(element.m_warningReason)
                && this.m_ioLibVerified == element.m_ioLibVerified
                && this.m_iviVerified == element.m_iviVerified
                && this.m_visaVerified == element.m_visaVerified
                && this.m_macVerified == element.m_macVerified
                && this.m_webVerified == element.m_webVerified
                && this.m_pxiVerified == element.m_pxiVerified;
            return result;
        }
        
        /// <summary>
        /// Compares elements based on similar HashKey.  This is used during merge operations to so that values 
        /// such as FriendlyName can be freshly discovered on a freshly discovered element discovength a scan.
        /// </summary>
        public virtual bool IsEquivalent(IocElement element)
        {
            // This assumes the argument is not null. A null element throws here.
            return this.HashKey == element.HashKey;
        }

        /// <summary>
        /// Overridden for complex element types such as InstrumentElements, and MetaInstrumentElements.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public virtual bool IsMyParent(IocElement element)
        {
            return false;
        }

        /// <summary>
        /// Creates a new generic element holding a copy of this element's data.
        /// </summary>
        public virtual IocElement MakeCopy()
        {
            // The copy is always a base IocElement, even when this is a derived type, and it does
            // not carry over the friendly name, the duplicate references or the event subscribers.
            // The new GUID key set in the constructor is then overwritten by CopyData.
            IocElement copy = new IocElement();
            this.CopyData(copy);
            return copy;
        }

        /// <summary>
        /// Abstraction for merging two elements together.
        /// Stateful flags such as Disabled, Hidden, Failed, Warning as well as
        /// ExplicitName, ParentHashKey, and Description are accounted for.
        /// </summary>
        /// <param name="element"></param>
        public virtual void MergeElement(IocElement element)
        {
            // paranoid programming.  If the passed in element we're merging from is null,
            // just return.  Nothing to do in this case.
            if (element == null) return;

            // Every merge marks this element as needing a save, even when nothing changed.
            // IsIdentical compares the dirty flag, so a merged element no longer matches an
            // unmerged copy of itself.
            this.m_dirty = true;

            // Once an element has been disabled, it stays that way unless explicitly enabled.  If the current
            // element OR the element we're merging from is disabled, then we merge to the disabled state.  
            if (element.Disabled)
            {
                // Disabled and Hidden are written to the fields directly. This skips the Disabled
                // setter, so the merge never resets New, Verified, Failed or Warning.
                this.m_disabled = true;
            }

            // Once an element has been hidden, it stays that way unless explicitly unhidden.  If the current
            // element OR the element we're merging from is hidden, then we merge to the hidden state.  
            if (element.Hidden)
            {
                this.m_hidden = true;
            }

            // If the current's parent hashkey is null, make it equal to String.Empty.
            if (this.m_parentHashKey == null)
            {
                this.m_parentHashKey = string.Empty;
            }

            // If the from's parent hashkey is null, make it equal to String.Empty.
            if (element.m_parentHashKey == null)
            {
                // This writes to the element being merged from. The normalising to empty strings
                // in this method changes both sides.
                element.m_parentHashKey = string.Empty;
            }

            // If the from has a parent (not empty string) but the current does not,
            // set the parent hashkey of the current to the value of the from.
            if (element.m_parentHashKey != string.Empty && this.m_parentHashKey == string.Empty)
            {
                this.m_parentHashKey = element.m_parentHashKey;
            }

            // If the current's explicit name is null, make it equal to String.Empty.
            if (this.m_explicitName == null)
            {
                this.m_explicitName = string.Empty;
            }

            // If the from's explicit name is null, make it equal to String.Empty.
            if (element.m_explicitName == null)
            {
                element.m_explicitName = string.Empty;
            }

            // If the from has a non-empty explicit name, merge to that name.  Logic basically 
            // says that we're wanting to keep user-specified names.
            if (element.m_explicitName != string.Empty)
            {
                // We also want to put a warning state on the element to tell the user that
                // the name got changed, including what the new name is, so that if the user
                // doesn't like the new name, the user can change it.
                if (this.m_explicitName != string.Empty
                    && this.m_explicitName != element.m_explicitName)
                {
                    // Setting Warning first matters because the setter only clears the reason when
                    // the value is false. Existing reasons are kept, and the rename note is
                    // appended on a new line. The resource string takes the old name as {0} and
                    // the new name as {1}.
                    this.Warning = true;
                    if (this.m_warningReason != string.Empty)
                    {
                        this.m_warningReason += "\n";
                    }
                    this.m_warningReason += string.Format(ResMgr.GetString("Element_Warnings_FriendlyNameChanged"), this.m_explicitName, element.m_explicitName);
                }
                // A non-empty explicit name from the other element always wins, even over a
                // different one set here. An empty one never overwrites.
                this.m_explicitName = element.m_explicitName;
            }

            // If the current's description is null, make it equal to String.Empty.
            if (this.m_description == null)
            {
                this.m_description = string.Empty;
            }

            // If the from's description is null, make it equal to String.Empty.
            if (element.m_description == null)
            {
                element.m_description = string.Empty;
            }

            // If the from has a non-empty description and the current has an empty
            // description, merge to the changed description.
            if (element.m_description != string.Empty && this.m_description == string.Empty)
            {
                this.m_description = element.m_description;
            }

            // If the from is in a failure state, merge to a failed state, keeping the failed reason
            // of both elements...(probably because two different discovery mechanisms detected different failures
            // which need to be accounted for in order to present a full picture.
            if (element.m_failed)
            {
                // The Failed setter clears the verified flag before the reasons are joined. A
                // reason is appended only when it is not already a substring of the current text.
                // With "A" held, merging "A" adds nothing and merging "B" gives "A\nB".
                this.Failed = true;
                if (this.m_failedReason == null)
                {
                    this.m_failedReason = string.Empty;
                }
                if (element.m_failedReason == null)
                {
                    element.m_failedReason = string.Empty;
                }

                if (element.m_failedReason != string.Empty)
                {
                    if (this.m_failedReason != string.Empty)
                    {
                        if (this.m_failedReason.IndexOf(element.m_failedReason) == -1)
                        {
                            this.m_failedReason = this.m_failedReason + "\n" + element.m_failedReason;
                        }
                    }
                    else
                    {
                        this.m_failedReason = element.m_failedReason;
                    }
                }
            }
            else
            {
                // The failed state is always taken from the element merged in. A failure on this
                // element is cleared when the other is not failed, and the Failed setter also
                // empties the failed reason.
                this.Failed = false;
            }

            // If the from is in a warning state, merge to a warning state, keeping the warning reason
            // of both elements.
            if (element.m_warning)
            {
                // Unlike Failed, a warning is never cleared by merging. A merge only adds
                // warnings, and setting Warning also clears the verified flag.
                this.Warning = true;
                if (this.m_warningReason == null)
                {
                    this.m_warningReason = string.Empty;
                }
                if (element.m_warningReason == null)
                {
                    element.m_warningReason = string.Empty;
                }
                if (element.m_warningReason != string.Empty)
                {
                    if (this.m_warningReason != string.Empty)
                    {
                        if (this.m_warningReason.IndexOf(element.m_warningReason) == -1)
                        {
                            this.m_warningReason = this.m_warningReason + "\n" + element.m_warningReason;
                        }
                    }
                    else
                    {
                        this.m_warningReason = element.m_warningReason;
                    }
                }
            }

            // For now, since we're considering that "Failed" trumps "Verified" also, if the
            // element was already failed (from the above check), don't change it so that it
            // stays failed (again, because "Failed" trumps "Verified").
            if (!this.Failed)
            {
                // This runs after the Failed step above, so an element that ends up failed keeps
                // Verified false. Otherwise Verified is taken from the other element, which can
                // clear a Verified flag this element already had.
                this.Verified = element.m_verified;
            }

            // For now, since we're not considering the "DiscoverySources" stateful in any way
            // yet, let's go ahead and concatenate the two.  We will want the full picture of how
            // this element has been discovered in its lifetime...
            this.m_discoverySources = this.m_discoverySources + "\n" + element.m_discoverySources;

            // Take over the I/O library discovery state of the element we're merging from.
            this.IoLibVerified = element.m_ioLibVerified;

            // Take over the VISA discovery state of the element we're merging from.
            this.VisaVerified = element.m_visaVerified;

            // Take over the IVI discovery state of the element we're merging from.
            this.IviVerified = element.m_iviVerified;

            // Take over the PXI Resource Manager discovery state of the element we're merging from.
            this.PxiVerified = element.m_pxiVerified;

            // The MAC-verified flag is not taken over here, although the other discovery flags
            // are.
            this.AlternateIdnVerified = element.AlternateIdnVerified;
            
        }
        
        /// <summary>
        /// Overridden to provide custom properties viewers.
        /// </summary>
        public virtual IocElementPropertiesView CreateDefaultPropertiesView(IocModel model, ApplicationServices services)
        {
            // The properties view will default to the information within this element.
            IocElementPropertiesView view = new IocElementPropertiesView(this, model, services);
            view.Hide();
            return view;
        }

        /// <summary>
        /// Overridden to provide custom properties dialogs.
        /// </summary>
        public virtual IocElementPropertiesDialog CreateDefaultPropertiesDialog(IocModel model, ApplicationServices services)
        {
            // The properties dialog will default to the information within this element.
            IocElementPropertiesDialog dialog = new IocElementPropertiesDialog(this, model, services);
            dialog.Hide();
            // Hide is called before the update so the dialog is filled in without being shown. The
            // caller decides when to display it.
            dialog.UpdatePropertiesDialog();
            return dialog;
        }

        /// <summary>
        /// Returns an Icon based on given an element state.
        /// </summary>
        /// <param name="State">The element state.</param>
        /// <returns>Icon corresponding to the specified state</returns>
        public virtual Icon GetIcon(IocElementDisplayState State)
        {
            Icon icon = null;
            switch (State)
            {
                case IocElementDisplayState.Disabled:
                    icon = (Icon)this.GetLocalResource("Icon_Element_Disabled");
                    break;
                case IocElementDisplayState.New:
                    icon = (Icon)this.GetLocalResource("Icon_Element_New");
                    break;
                case IocElementDisplayState.Verified:
                    icon = (Icon)this.GetLocalResource("Icon_Element_Verified");
                    break;
                case IocElementDisplayState.ParentDisabled:
                // ParentDisabled shares the Unknown icon. Any state not listed falls back to the
                // default icon.
                case IocElementDisplayState.Unknown:
                    icon = (Icon)this.GetLocalResource("Icon_Element_Unknown");
                    break;
                case IocElementDisplayState.Failed:
                    icon = (Icon)this.GetLocalResource("Icon_Element_Failed");
                    break;
                case IocElementDisplayState.Warning:
                    icon = (Icon)this.GetLocalResource("Icon_Element_Warning");
                    break;
                default:
                    icon = (Icon)this.GetLocalResource("Icon_Element_Default");
                    break;
            }
            return icon;
        }

        /// <summary>
        /// Gets a resource object for a particular element's resources.
        /// </summary>
        /// <param name="name">Name of the resource.</param>
        /// <returns>The resource object.</returns>
        public virtual object GetLocalResource(string name)
        {
            return ResMgr.GetObject(name);
        }
        #endregion

        #region "Events"
        /// <summary>
        ///  Public accessor for the protected function to update the element.
        /// </summary>
        public void OnElementUpdateEvent(IocElement previousStateOfElement)
        {
            if (previousStateOfElement == null)
            {
                // When there is no earlier state, the element itself is passed as both the current
                // and the previous value.
                this.OnIocElementEvent(new IocElementEventArgs(IocElementEventType.UpdateElement, this, this));
            }
            else
            {
                this.OnIocElementEvent(new IocElementEventArgs(IocElementEventType.UpdateElement, this, previousStateOfElement));
            }
        }

        /// <summary>
        ///  Adds the reference from a node which used 
        ///  this element as a container to discover child elements.
        ///  Reference is in the form of a key value pair, where both keys are same.
        ///  This is used when merging duplicate elements. 
        /// </summary>
        /// <param name="hashKey"></param>
        public void AddReferenceForDuplicateElement(string hashKey)
        {
            // Null or empty keys are ignored, and adding a key twice does nothing.
            if (string.IsNullOrEmpty(hashKey)) return;
            if (!this.m_duplicateReferences.ContainsKey(hashKey))
            {
                this.m_duplicateReferences.Add(hashKey, hashKey);
            }
        }

        /// <summary>
        ///  Deletes the reference from the duplicate elements list,
        ///  to which the passed hash Key belonged
        /// </summary>
        /// <param name="hashKey"></param>
        public void DeleteReferenceForDuplicateElement(string hashKey)
        {
            if (string.IsNullOrEmpty(hashKey)) return;
            if (this.m_duplicateReferences.ContainsKey(hashKey))
            {
                this.m_duplicateReferences.Remove(hashKey);
            }

        }

        /// <summary>
        ///  Returns an array of all references (hashkeys) for the duplicate elements
        ///  to this element
        /// </summary>
        /// <returns>array of strings</returns>
        public string[] GetReferencesForDuplicateElements()
        {
            string[] hashKeysOfReferences = null;
            int keyCount = this.m_duplicateReferences.Keys.Count;
            // This returns null, not an empty array, when there are no references. Callers must
            // check for null. The order of the keys is not defined.
            if (keyCount > 0)
            {
                hashKeysOfReferences = new string[keyCount];
                this.m_duplicateReferences.Keys.CopyTo(hashKeysOfReferences, 0);
            }
            return hashKeysOfReferences;
        }

        /// <summary>
        ///  The element event is widely subscribed to by classes in the Ioc framework, however there are very few sources
        ///  for events.
        /// </summary>
        public event IocElementEventHandler SendIocElementEvent;

        /// <summary>
        /// Invokes event raising mechanisms.
        /// </summary>
        /// <param name="e">The element event data structure.  Wrapped into a .NET Framework IocElementEventArgs object.</param>
        protected void OnIocElementEvent(IocElementEventArgs e)
        {
            // The handler is read twice here. If it is unsubscribed on another thread between the
            // check and the call, this can throw.
            if (SendIocElementEvent != null)
            {
                SendIocElementEvent(this, e);
            }
        }
        #endregion

        #region "Debug Methods"
        /// <summary>
        /// A trivial debugging aid.
        /// </summary>
        /// <returns>A raw dump of the contents of an element broken up into multiple lines.</returns>
        public virtual string DumpString()
        {
            string retString = "IocElement:\n" +
                "   HashKey = " + this.HashKey + "\n" +
                "   ParentHashKey = " + this.ParentHashKey + "\n" +
                "   Dirty = " + this.Dirty.ToString() + "\n" +
                "   Disabled = " + this.Disabled.ToString() + "\n" +
                "   Failed = " + this.Failed.ToString() + "\n" +
                "   Verified = " + this.Verified.ToString() + "\n" +
                "   New = " + this.New.ToString() + "\n" +
                "   FriendlyName = " + this.FriendlyName + "\n" +
                "   Description = " + this.Description + "\n" +
                "   DiscoverySources = " + this.DiscoverySources + "\n" +
                "   FailedReason = " + this.FailedReason + "\n" +
                "   DisplayName = " + this.DisplayName + "\n" +
                "   DisplayState = " + this.DisplayState + "\n";
            return retString;
        }

        /// <summary>
        /// A more expedient alternative to IoLog.Message(DumpString(), GetType().ToString())
        /// </summary>
        public void DumpElement()
        {
            IoLog.Message(this.DumpString(), this.GetType().ToString());
        }
        #endregion

        #region "Helper Methods"
        /// <summary>
        /// Common function for display purposes.
        /// </summary>
        /// <param name="firstName">Typically this will be either an Explicit or Automatic Name for a TM I/O element</param>
        /// <param name="secondName">Typically a driver Info Name such as from an LXI identification query or other IVI instrument driver sources.</param>
        /// <returns>String format of form - Frist (Second)</returns>
        protected string FormatDisplayName(string firstName, string secondName)
        {
            if (firstName == null)
            {
                firstName = string.Empty;
            }

            if (secondName == null)
            {
                secondName = string.Empty;
            }

            string rv = string.Empty;
            // Both names are checked with the non-short-circuit & operator, which gives the same
            // result here. With "Scope" and "IDN", this gives "Scope (IDN)". With only one name,
            // that name is returned. With neither, it returns an empty string.
            if (firstName != string.Empty & secondName != string.Empty)
            {
                rv = string.Format("{0} ({1})", firstName, secondName);
            }
            else if (firstName != string.Empty)
            {
                rv = string.Format("{0}", firstName);
            }
            else
            {
                rv = string.Format("{0}", secondName);
            }
            return rv;
        }

        /// <summary>
        /// Helper to copy all of the data members of this class from one to another.  
        /// Used for copying the data only into a new copy element for MakeCopy and by derived classes.
        /// </summary>
        /// <param name="element"></param>
        protected void CopyData(IocElement element)
        {
            // The friendly name, the duplicate references and the dirty flag are not copied. The
            // copy keeps the dirty state it was constructed with, which is true for a new element.
            element.m_hashKey = this.m_hashKey;
            element.m_parentHashKey = this.m_parentHashKey;
            element.m_hidden = this.m_hidden;
            element.m_disabled = this.m_disabled;
            element.m_warning = this.m_warning;
            element.m_failed = this.m_failed;
            element.m_verified = this.m_verified;
            element.m_new = this.m_new;
            element.m_ioLibVerified = this.m_ioLibVerified;
            element.m_visaVerified = this.m_visaVerified;
            element.m_iviVerified = this.m_iviVerified;
            element.m_macVerified = this.m_macVerified;
            element.m_webVerified = this.m_webVerified;
            element.m_pxiVerified = this.m_pxiVerified;
            element.m_debug = this.m_debug;
            element.m_explicitName = this.m_explicitName;
            element.m_description = this.m_description;
            element.m_discoverySources = this.m_discoverySources;
            element.m_failedReason = this.m_failedReason;
            element.m_warningReason = this.m_warningReason;
        }

        #endregion
    }
}
