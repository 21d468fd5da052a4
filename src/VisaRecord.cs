using System;
using System.Collections.Generic;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Class representing one visa resource
    /// </summary>
    public sealed class VisaRecord : IComparable
    {
        #region Enums
        /// <summary>
        /// The collision state enumeration.
        /// </summary>
        public enum CollisionStateEnum
        {
            /// <summary>
            /// Collision does not exist
            /// </summary>
            None,

            /// <summary>
            /// Collision exists when the resource name predicted by the driver is different from
            /// the resource name predicted by IO.
            /// </summary>
            DifferentNameSameHardware,

            /// <summary>
            /// Collision exists when the resource name predicted by the driver is the same as the one predicted by IO,
            /// but the hardware differs.  i.e. serial number mismatch
            /// </summary>
            DifferentHardwareSameName
        }

        /// <summary>
        /// Defines who managed this instrument's vend.driver.
        /// </summary>
        public enum ManagedByEnum
        {
            /// <summary>
            /// Not specified.
            /// </summary>
            Unknown,

            /// <summary>
            /// Managed by Agilent
            /// </summary>
            Agilent,

            /// <summary>
            /// Managed by National
            /// </summary>
            National,

            /// <summary>
            /// Managed by other vendor
            /// </summary>
            Other
        }

        /// <summary>
        /// Status of a <see cref="VisaRecord"/> after a refresh.
        /// </summary>
        public enum StatusEnum
        {
            /// <summary>
            /// ok
            /// </summary>
            OK,

            /// <summary>
            /// the VISA resource is not in the list of resource known by viFindRsrc
            /// </summary>
            NotInViFindRsrc,

            /// <summary>
            /// The VISA resource is reachable from Main but it hides to AG Vi
            /// </summary>
            AgHides,

            /// <summary>
            /// The VISA resource is reachable from AG but it hides to main
            /// </summary>
            MainHides,

            /// <summary>
            /// The VISA resource is not reachable
            /// </summary>
            Unreachable,

            /// <summary>
            /// The Ag Vi name is different from the name                          
            /// predicted by viParseRsrc
            /// </summary>
            VisaNameChanges,

            /// <summary>
            /// Unknown state.  Generally implies the discovery hasn't been performed.
            /// </summary>
            Unknown,
        }
        #endregion

        #region default constructor
        /// <summary>
        /// private constructor
        /// </summary>
        VisaRecord()
        {
        }
        #endregion

        #region copy constructor
        /// <summary>
        /// copy constructor
        /// </summary>
        /// <param name="r">record to copy</param>
        public VisaRecord(VisaRecord r)
        {
            // copy all the fields but descriptors
            this._discoveredResource = r._discoveredResource;
            // _newCaseNumber is not assigned here, so a copy keeps the default of -1.
            this._predictedResource = r._predictedResource;
            this._agConfigured = r._agConfigured;
            this._computerStandardInterface = r.ComputerStandardInterface;
            this._mainDiscovered = r._mainDiscovered;
            this._agDiscovered = r._agDiscovered;
            this._agExported = r._agExported;
            this._visibleInViFindRsrc = r.VisibleInViFindRsrc;
            this._reachableFromMain = r._reachableFromMain;
            this._collisionState = r._collisionState;
            this._status = r._status;
            this._hasBeenMatched = r._hasBeenMatched;
            this._publicVisaManufacturerId = r.PublicVisaManufacturerId;
            this._caseNumber = r._caseNumber;
        }
        #endregion

        #region two factory methods

        /// <summary>
        /// create a VisaRecord object using only the Main VISA manufacturer
        /// </summary>
        /// <param name="r">r</param>
        /// <returns>A new instance</returns>
        public static VisaRecord CreateInstanceMain(VisaResource r)
        {         
            // The private constructor leaves status Unknown, collision None and case number -1.
            VisaRecord record = new VisaRecord();
            record._mainDiscovered = true;
            record._visibleInViFindRsrc = true;         
            record._discoveredResource = r;
            // The setter is used here, so the predicted resource is the same object as the
            // discovered one, and DescriptorsMatch is true for Main records.
            record.PredictedResource = r;
            record._reachableFromMain = true;

            return record;

        }

        /// <summary>
        /// create a VisaRecord object using only the Agilent VISA manufacturer
        /// </summary>
        /// <param name="r">r</param>
        /// <returns></returns>
        public static VisaRecord CreateInstanceAg(VisaResource r)
        {                     
            VisaRecord record = new VisaRecord();
            record._agDiscovered = true;
            // Unlike Main records, reachability and viFindRsrc visibility stay false here.
            record._agExported = r.Exported; 
            record._discoveredResource = r;
            // The predicted resource is built separately, so it may differ from the discovered
            // one. That difference is what DescriptorsMatch reports.
            record._predictedResource = VisaResource.ConstructPredictedResource(r);      
            record._computerStandardInterface = r.OnComputerStandardInterface;

            return record;
        }
        #endregion

        #region properties 

        /// <summary>
        /// the collision state of a visa resource
        /// </summary>
        public CollisionStateEnum CollisionState
        {
            get { return _collisionState; }
            set { _collisionState = value; }
        }

        /// <summary>
        /// indicates whether a resource is located on the local computer standard interface
        /// This can be HPIB, GPIB or VXI.
        /// </summary>
        public bool ComputerStandardInterface
        {
            get { return _computerStandardInterface; }
            set { _computerStandardInterface = value; }
        }

        /// <summary>
        /// indicates whether a resource has been configured persistently with AG VISA
        /// This value is obtained from the viGetAttribute VI_ATTR_RSRC_EXPORRTED
        /// </summary>
        public bool AgConfigured
        {
            get { return _agConfigured; }
            set { _agConfigured = value;}
        }

        /// <summary>
        /// indicates whether a resource is reachable from the VISA Main manufacturer or not.
        /// </summary>
        public bool ReachableFromMain
        {
            get { return _reachableFromMain; }
            set { _reachableFromMain = value; }
        }

        /// <summary>
        /// indicates whether a resource is in the list of resource known by viFindRsrc.
        /// </summary>
        public bool VisibleInViFindRsrc
        {
            get { return _visibleInViFindRsrc; }
            set { _visibleInViFindRsrc = value; }
        }
        /// <summary>
        /// The resource name discovered by a Visa driver
        /// </summary>
        public VisaResource DiscoveredResource
        {
            get { return _discoveredResource; }
            set { _discoveredResource = value; }
        }

        /// <summary>
        /// The resource name predicted by VISA viParseRsrc
        /// based on other information, like the resource class.
        /// Using these assumptions, one can predict what the resource name should be.
        /// </summary>
        public VisaResource PredictedResource
        {
            get { return _predictedResource; }
            set { _predictedResource = value; }
        }


        /// <summary>
        /// The status  of a VisaRecord. After a refresh, the status is set to one of the value
        /// of StatusEnum.
        /// </summary>
        public StatusEnum ResourceStatus
        {
            get { return _status; }
            set { _status = value; }
        }

        /// <summary>
        /// indicates whether the Main has discovered this resource
        /// </summary>
        public bool MainDiscovered
        {
            get { return _mainDiscovered; }
            set { _mainDiscovered = value; }
        }

        /// <summary>
        /// indicates whether the Ag has discovered this resource
        /// </summary>
        public bool AgDiscovered
        {
            get { return _agDiscovered; }
            set { _agDiscovered = value; }
        }

        /// <summary>
        /// indicates if the Ag has exported this resource
        /// </summary>
        public bool AgExported
        {
            get { return _agExported; }
            set { _agExported = value; }
        }

        /// <summary>
        /// Returns the VISA descriptor predicted by the driver using the 
        /// discovered Visa resource string.  If the discovered resource
        /// is null, this property attempts to return the predicted resource
        /// string.
        /// </summary>
        public string DiscoveredResourceDescriptor
        {
            get
            {
                string result = string.Empty;
                // The fallback reads PredictedResource without a null check, so at least one of
                // the two resources must be set.
                if (this.DiscoveredResource != null)
                {
                    result = this.DiscoveredResource.ToString();
                }
                else
                {
                    result = this.PredictedResource.ToString();
                }
                return result;
            }
        }

        /// <summary>
        /// Returns the VISA descriptor predicted by the driver using the 
        /// predicted VISA resource string.
        /// </summary>
        public string PredictedResourceDescriptor
        {
            get
            {
                // Returns empty text when there is no predicted resource. For a record with
                // neither resource, DiscoveredResourceDescriptor would throw instead.
                string result = string.Empty;
                if (this.PredictedResource != null)
                {
                    result = this.PredictedResource.ToString();
                }
                return result;
            }
        }

        /// <summary>
        /// Returns true if the predicted and discovered VISA resource string
        /// match; otherwise false.
        /// </summary>
        public bool DescriptorsMatch
        {
            get
            {
                // The comparison is by string, with ordinal equality.
                bool isMatch = this.DiscoveredResourceDescriptor == this.PredictedResourceDescriptor;
                return isMatch;
            }
        }

        /// <summary>
        /// indicates when a Visa resource has been matched to a VicpDevice required for the COM layer to work.
        /// </summary>
        public bool HasBeenMatched
        {
            get { return _hasBeenMatched; }
            set { _hasBeenMatched = value; }
        }

        /// <summary>
        /// The VISA used to report resource class
        /// </summary>
        public VisaResource.ResourceClassEnum ResourceClass
        {
            get 
            {
                // Instr is only the initial value. Either branch replaces it, and the else branch
                // needs PredictedResource to be non-null.
                VisaResource.ResourceClassEnum retVal = VisaResource.ResourceClassEnum.Instr;
                if (this.DiscoveredResource != null)
                {
                    retVal = this.DiscoveredResource.ResourceClass;
                }
                else
                {
                    retVal = this.PredictedResource.ResourceClass;
                }
                return retVal;
            }
        }

        /// <summary>
        /// The VISA interface type
        /// </summary>
        public string VisaInterfaceType
        {
            get
            {
                string retVal = string.Empty;
                if (this.DiscoveredResource != null)
                {
                    retVal = this.DiscoveredResource.InterfaceType;
                }
                else
                {
                    retVal = this.PredictedResource.InterfaceType;
                }
                return retVal;

            }
        }

        /// <summary>
        /// The public manufacturer Id of the VISA library that was used to perform the discovery.
        /// </summary>
        public int PublicVisaManufacturerId
        {
            get 
            {
                return this._publicVisaManufacturerId;
            }
            set
            {
                this._publicVisaManufacturerId = value;
            }
        }

        /// <summary>
        /// Returns a value of National if the 
        /// visa driver specifies it; otherwise returns Agilent or Other.
        /// </summary>
        public ManagedByEnum ManagedBy
        {
            get 
            {
                ManagedByEnum mgByEnum = ManagedByEnum.Unknown;
                // A null discovered resource is reported as Agilent without checking any id.
                if (DiscoveredResource == null)
                {
                    // Can't specify manufacturer since driver failed to see it
                    mgByEnum = ManagedByEnum.Agilent;
                }
                else if (this.AgConfigured)
                {
                    // If Agilent config driver claims this resource, it trumps
                    // anything else the vendor says.
                    mgByEnum = ManagedByEnum.Agilent;
                }
                else
                {
                    // The order matters: AgConfigured is checked first, then the resource's own
                    // id, and only when that id is 0 the public id of the library is consulted.
                    int manufacturerId = DiscoveredResource.ManufacturerId;
                    switch (manufacturerId)
                    {
                        case 4086:
                            // National VISA implementation, manufacturer id one
                            mgByEnum = ManagedByEnum.National;
                            break;
                        case 0:
                            // For example, a resource id of 0 with a public id of 4086 gives
                            // National, and a resource id of 0 with any other public id gives
                            // Other.
                            if (PublicVisaManufacturerId == 4086)
                            {
                                // National VISA implementation, manufacturer id two
                                mgByEnum = ManagedByEnum.National;
                            }
                            else
                            {
                                mgByEnum = ManagedByEnum.Other;
                            }
                            break;
                        case 4095:
                            mgByEnum = ManagedByEnum.Agilent;
                            break;
                        default:
                            mgByEnum = ManagedByEnum.Other;
                            break;
                    }
                }

                return mgByEnum;
            }
        }

        /// <summary>
        /// This value represents the 1-based index of a VisaRecord in the
        /// applicationlist of records after having performed a resource discovery using a VISA
        /// driver.  Discovery is performed using the driver's discovery API.  Using
        /// IOLib terminology, this is the IoDescriptor value.
        /// </summary>
        public int CaseNumber
        {
            get
            {
                return this._caseNumber;
            }
            set
            {
                this._caseNumber = value;
            }
        }
        /// <summary>
        /// This value represents the 1-based index of a VisaRecord in the
        /// application if this particular record had resolved its case number
        /// collision.  If this value is zero, no resolution was achieved or
        /// the current value is discarded.  This value is never meant to be
        /// saved in the data store.  This value is used in the user interface
        /// layers to determine the appropriate data to show to a user when
        /// performing a resource rename operation.
        /// </summary>
        public int NewCaseNumber
        {
            get
            {
                return this._newCaseNumber;
            }
            set
            {
                this._newCaseNumber = value;
            }
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Provides an implementation of a sorting algorithm to enable sorting
        /// for VisaDescriptor objects.  Actually wraps up the work of two different
        /// implementations of CompareTo in VisaResource objects.
        /// </summary>
        /// <param name="obj">An object which should be of type VisaRecord object.</param>
        /// <returns>-1 indicates less than; 0 indicates equal; 1 indicates greater than.</returns>
        public int CompareTo(object obj)
        {
            // With nullIsBigger false, retValForNullObject is +1, so records whose resource is
            // null sort after records that have one.
            bool nullIsBigger = false;

            int retValForNullObject = (nullIsBigger) ? -1 : +1;
            VisaRecord record = obj as VisaRecord;
            if (record != null)
            {
                int result = 0;
                // For example, if this record's discovered resource is null and the other's is
                // set, the result is +1, so this record sorts later.
                if (this.DiscoveredResource == null)
                {
                    if (record.DiscoveredResource != null)
                    {
                        result = retValForNullObject;
                    }
                    else
                    {
                        result = PredictedRecordCompareTo(retValForNullObject, record);
                    }
                }
                else
                {
                    if (record.DiscoveredResource != null)
                    {
                        // When the discovered resources are equal, the predicted resources break
                        // the tie.
                        result = DiscoveredResource.CompareTo(record.DiscoveredResource);
                        if (result == 0)
                        {
                            result = PredictedRecordCompareTo(retValForNullObject, record);
                        }
                    }
                    else
                    {
                        // The sign is negated so that the non-null record sorts before the null
                        // one, keeping the comparison antisymmetric.
                        result = -retValForNullObject;
                    }
                }
                return result;
            }
            else
            {
                // A null argument also lands here, because "as" yields null.
                throw new ArgumentException("object is not a VisaRecord");
            }
        }

        /// <summary>
        /// Performs comparison using the predicted resource rather than the
        /// discovered resource.  This method is invoked when either: 1) the
        /// discovered resources are null, or 2) the discovered resources
        /// are equal.
        /// </summary>
        /// <param name="retValForNullObject">A value to use if an object is null.</param>
        /// <param name="record">The record to compare to.</param>
        /// <returns></returns>
        private int PredictedRecordCompareTo(int retValForNullObject, VisaRecord record)
        {
            int retVal = 0;
            // The same null ordering is used as in CompareTo. Two null predicted resources compare
            // as equal.
            if (this.PredictedResource == null)
            {
                if (record.PredictedResource != null)
                {
                    retVal = retValForNullObject;
                }
                else
                {
                    retVal = 0;
                }
            }
            else
            {
                if (record.PredictedResource != null)
                {
                    retVal = PredictedResource.CompareTo(record.PredictedResource);
                }
                else
                {
                    retVal = -retValForNullObject;
                }
            }

            return retVal;
        }

        #endregion

        /// <summary>
        /// Returns an array of string aliases.  Based on the passport
        /// enable flag and other VISA record attributes, this
        /// method will return all available aliases.  Otherwise
        /// it might return a subset of available aliases.
        /// </summary>
        /// <param name="passportEnabled">Flag to indicate desire for 
        /// passport aliases.</param>
        /// <returns>An array of alias string, possibly zero-length.</returns>
        public string[] GetAliasArray(bool passportEnabled)
        {
             // Return data will be inserted into this list.
            List<string> aliases = new List<string>();

            // Discovered aliases are added whether or not passportEnabled is set.
            if (this.DiscoveredResource != null)
            {
                // The discovered resource is guaranteed to not be
                // a passport alias.  A USB device that is not
                // connected would be an exception to this.  Once
                // connected, the VISA resource should be recognized
                // and no longer produce a null discovered resource.
                foreach (string alias in this.DiscoveredResource.AliasArray)
                {
                    // Empty aliases are skipped. Duplicates within the discovered list are not
                    // removed.
                    if (alias != string.Empty)
                    {
                        aliases.Add(alias);
                    }
                }
            }

            if (this.PredictedResource != null)
            {
                // The interface name must match exactly, so only "USB0" qualifies and "USB1" does
                // not.
                bool isUsbInterface = this.PredictedResource.InterfaceName == "USB0";

                // Add the predicted resource's alias values
                foreach (string alias in this.PredictedResource.AliasArray)
                {
                    // When passportEnabled is false, no predicted aliases are added at all.
                    if (passportEnabled)
                    {
                        // Add passport aliases only if they are eligible to appear.
                        if (isUsbInterface || (this.PredictedResource.InterfaceName == "TCPIP0") || this.PredictedResource.Exported)
                        {
                            // Predicted aliases that are already present are skipped, so each
                            // appears once beside the discovered aliases.
                            if (alias != string.Empty && !aliases.Contains(alias))
                            {
                                aliases.Add(alias);
                            }
                        }
                    }
                }
            }
            return aliases.ToArray();
        }

        #region private variables
        private VisaResource _discoveredResource;
        private VisaResource _predictedResource;
        private StatusEnum _status = StatusEnum.Unknown;
        private bool _agConfigured;
        private bool _computerStandardInterface;
        private bool _mainDiscovered;
        private bool _agDiscovered;
        private bool _agExported;
        private bool _visibleInViFindRsrc;
        private bool _reachableFromMain;
        private CollisionStateEnum _collisionState = CollisionStateEnum.None;
        private bool _hasBeenMatched;
        /// <summary>
        /// -1 marks a case number that has not been assigned. Valid case numbers are 1-based.
        /// </summary>
        private int _caseNumber = -1;
        /// <summary>
        /// -1 is the initial value. The NewCaseNumber docs give zero as the marker for no
        /// resolution.
        /// </summary>
        private int _newCaseNumber = -1;
        private int _publicVisaManufacturerId;
        #endregion
    }
}
