/*
 * Wraps one VisaRecord together with a passport flag and exposes the values that VisaOpenRollup
 * turns into table rows. Every property computes its result from the wrapped record each time it
 * is read, and nothing is cached at construction. The public status, description and button fields
 * start empty, and the status symbol starts as Unknown, until the caller sets them. CreateRows
 * reads the properties and fields as they stand when it runs.
 */
namespace Agilent.TMFramework.Connectivity
{
    // Trim the main VisaRecord struct down to the essentials needed by VisaOpenDialog.
    public sealed class VisaOpenRollupStruct
    {
        /// <summary>
        /// NiConfigured compares the discovered resource's ManufacturerId against this id.
        /// </summary>
        private const int NIMfgId = 4086;

        /// <summary>
        /// Every property getter dereferences this record, so it must be non-null before any
        /// property is read.
        /// </summary>
        private VisaRecord _original;
        /// <summary>
        /// Passed to GetAliasArray on every read of Aliases.
        /// </summary>
        private bool _passportEnabled;

        /// <summary>
        /// Defaults to the first enum member, Unknown, which GetIconBitmap maps to image 5.
        /// </summary>
        public VisaOpenRollup.DisplayedStatus StatusSymbol;

        public string StatusDescription = string.Empty;

        public int RecordId = -1;

        /// <summary>
        /// CreateRows copies this field and DetailDescription into the Discussion and Detail
        /// columns. Backslash-n pairs in the detail text become line breaks only when read through
        /// GetRowDetailedDiscussion.
        /// </summary>
        public string ShortDescription = string.Empty;

        public string DetailDescription = string.Empty;

        public string Button1Name = string.Empty;

        public string Button1Action = string.Empty;

        public string Button2Name = string.Empty;

        public string Button2Action = string.Empty;

        public string Button3Name = string.Empty;

        public string Button3Action = string.Empty;

        /// <summary>
        /// Only stores the record and the flag; all derived values are worked out later, in the
        /// getters.
        /// </summary>
        public VisaOpenRollupStruct(VisaRecord visaRecord, bool passportEnabled)
        {
            _original = visaRecord;
            _passportEnabled = passportEnabled;
        }

        public VisaRecord.CollisionStateEnum CollisionState
        {
            get
            {
                // VisaOpenRollup stores this value in the CollisionStateCol column as the enum
                // member name.
                return _original.CollisionState;
            }
        }

        public bool ComputerStandardInterface
        {
            get
            {
                return _original.ComputerStandardInterface;
            }
        }

        public bool AgConfigured
        {
            get
            {
                return _original.AgConfigured;
            }
        }

        public bool NiConfigured
        {
            // Unlike most properties here, this is not a direct pass-through: it is true only when
            // the ManufacturerId equals NIMfgId.
            get
            {
                return _original.DiscoveredResource.ManufacturerId == NIMfgId;
            }
        }

        public bool ReachableFromMain
        {
            get
            {
                return _original.ReachableFromMain;
            }
        }

        /// <summary>
        /// Indicates whether the current VISA resource is visible to viFindRsrc.
        /// </summary>
        public bool VisibleInViFindRsrc
        {
            get
            {
                return _original.VisibleInViFindRsrc;
            }
        }

        /// <summary>
        /// Gets the string representation of this record's closed resource descriptor.
        /// </summary>
        public string ResourceDescriptor
        {
            get
            {
                return _original.DiscoveredResourceDescriptor;
            }
        }

        public string AlternateResourceDescriptor
        {
            // VisaOpenRollup stores this predicted descriptor in RelatedVisaIdCol, next to the
            // discovered descriptor.
            get
            {
                return _original.PredictedResourceDescriptor;
            }
        }

        public VisaRecord.StatusEnum ResourceStatus
        {
            // Written into the table as its enum name by CreateRows.
            get
            {
                return _original.ResourceStatus;
            }
        }

        public bool MainDiscovered
        {
            get
            {
                return _original.MainDiscovered;
            }
        }

        public bool AgDiscovered
        {
            get
            {
                return _original.AgDiscovered;
            }
        }

        public bool AgExported
        {
            get
            {
                return _original.AgExported;
            }
        }

        public bool DescriptorsMatch
        {
            get
            {
                return _original.DescriptorsMatch;
            }
        }

        /// <summary>
        /// Gets the discovered interface name.
        /// </summary>
        public string DiscoveredResourceInterfaceName
        {
            get
            {
                return _original.DiscoveredResource.InterfaceName;
            }
        }

        /// <summary>
        /// Gets the discovered interface number.
        /// </summary>
        public int DiscoveredResourceInterfaceNumber
        {
            get
            {
                return _original.DiscoveredResource.InterfaceNumber;
            }
        }

        public string AlternateResourceInterfaceName
        {
            get
            {
                return _original.PredictedResource.InterfaceName;
            }
        }

        public int AlternateResourceInterfaceNumber
        {
            get
            {
                return _original.PredictedResource.InterfaceNumber;
            }
        }

        public string[] Aliases
        {
            // Each read calls GetAliasArray again. GetAliasRepresentation treats a null or empty
            // result as having no aliases.
            get
            {
                return _original.GetAliasArray(_passportEnabled);
            }
        }

        public VisaResource.ResourceClassEnum ResourceClass
        {
            // CreateRows keeps only records whose class is Instr or Socket and skips all others.
            get
            {
                return _original.ResourceClass;
            }
        }

        public string VisaInterfaceType
        {
            get
            {
                return _original.VisaInterfaceType;
            }
        }

        public VisaResource DiscoveredVisaResource
        {
            get
            {
                return _original.DiscoveredResource;
            }
        }

        /// <summary>
        /// Indicates which party manages this record's VISA resource.
        /// </summary>
        public VisaRecord.ManagedByEnum ManagedBy
        {
            // CreateRows maps two of these values to resource strings and uses the primary
            // manufacturer name for all the rest.
            get
            {
                return _original.ManagedBy;
            }
        }

        /// <summary>
        /// Provides a case number representation of this record.
        /// </summary>
        public int CaseNumber
        {
            get
            {
                return _original.NewCaseNumber;
            }
        }

    }
}
