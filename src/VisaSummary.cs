/*
 * Builds one combined list of VISA resource records from two discovery passes, the main (public)
 * VISA and the Ag discovery, and classifies each record by status, collision state and
 * reachability flags. CreateInstance attaches a discovery provider and runs DiscoverAndSummarize.
 * That method collects both record sets, stamps them with the main VISA manufacturer ID and hands
 * them to MergeVisaRecordArrays. The merge derives PassportState, pairs main records with Ag
 * records by resource name, appends Ag-only records, sorts the result into PublicVisaRecordArray
 * and logs every record with its case numbers. The provider field must be set before
 * DiscoverAndSummarize runs; subclasses use the protected constructor to supply their own
 * provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Ivi.ConfigServer.Interop;

namespace Agilent.TMFramework.Connectivity
{
    public class VisaSummary
    {
        /// <summary>
        /// Unknown is the starting value. The merge treats Unknown the same as Disabled wherever it
        /// tests for "not Enabled".
        /// </summary>
        public enum PassportStateEnum { Enabled, Disabled, Unknown };
        /// <summary>
        /// Starts empty so PublicVisaRecordArray is never null, even when discovery throws before
        /// the merge assigns it.
        /// </summary>
        VisaRecord[] _publicVisaRecordArray = new VisaRecord[0];
        PassportStateEnum _passportState = PassportStateEnum.Unknown;
        /// <summary>
        /// These fields and the manufacturer name are filled through out parameters of
        /// MainVisaDiscovery, so they hold the main VISA values as soon as that call returns.
        /// </summary>
        int _publicVisaImplVersion;
        int _publicVisaManufacturerId;
        Boolean _publicVisaViFindError;
        string _publicVisaManufacturerName = "<uninitialized>";
        /// <summary>
        /// Must be assigned before DiscoverAndSummarize. Both CreateInstance and the XML-backed
        /// subclass set it right after construction.
        /// </summary>
        protected VisaOpenDiscovery m_visaOpenDiscoveryProvider;

        protected VisaSummary()
        {
        }
        /// <summary>
        /// Discovery runs inside the factory, so the returned summary is already populated and no
        /// separate call fills it.
        /// </summary>
        public static VisaSummary CreateInstance(IocModel iocm, ApplicationServices services)
        {
            VisaSummary summary = new VisaSummary();
            summary.m_visaOpenDiscoveryProvider = new VisaOpenDiscovery(services);
            summary.DiscoverAndSummarize(iocm);
            return summary;
        }
        public VisaRecord[] PublicVisaRecordArray
        {
            get { return _publicVisaRecordArray; }
            set { _publicVisaRecordArray = value; }
        }
        public PassportStateEnum PassportState
        {
            get { return _passportState; }
            set { _passportState = value; }
        }
        public int PublicVisaImplVersion
        {
            get { return _publicVisaImplVersion; }
            set { _publicVisaImplVersion = value; }
        }
        public int PublicVisaManufacturerId
        {
            get { return _publicVisaManufacturerId; }
            set { _publicVisaManufacturerId = value; }
        }
        public string PublicVisaManufacturerName
        {
            get { return _publicVisaManufacturerName; }
            set { _publicVisaManufacturerName = value; }
        }
        public bool PublicVisaIsAgilent
        {
            get
            {
                // Selects between the single-source path and the two-source merge in
                // MergeVisaRecordArrays.
                return _publicVisaManufacturerId == VisaResource.AgManufacturerId;
            }
        }
        public bool PublicVendorIsMissing
        {
            get
            {
                // A zero ID marks a missing vendor. When the ID is zero, ComputerStandardInterface
                // is cleared on every record before case numbers are computed, and manually
                // configured Ag-only records become Unreachable.
                return _publicVisaManufacturerId == 0;
            }
        }
        /// <summary>
        /// When set, this flag forces PassportState to Enabled, and the merge builds an estimated
        /// main list from Ag records.
        /// </summary>
        public bool PublicVisaViFindError
        {
            get { return _publicVisaViFindError; }
            set { _publicVisaViFindError = value; }
        }
        /// <summary>
        /// Maps a main VISA interface name to the Ag interface name that hides it. Only the first
        /// mapping for each name is kept, and entries accumulate across merges on the same
        /// instance.
        /// </summary>
        Dictionary<string, string> _HiddenInterfaceDictionary = new Dictionary<string, string>();
        public Dictionary<string, string> HiddenInterfaceDictionary
        {
            get { return _HiddenInterfaceDictionary; }
        }

        protected void DiscoverAndSummarize(IocModel iocm)
        {
            try
            {
                // The out parameters write straight into the backing fields, so
                // PublicVisaManufacturerId on the next line already holds the main VISA value.
                VisaRecord[] mainRecordArray = m_visaOpenDiscoveryProvider.MainVisaDiscovery(out _publicVisaImplVersion, out _publicVisaManufacturerId, out _publicVisaManufacturerName);
                // The flag is raised only when main discovery returns no records and the vendor ID
                // is 4086. So whenever it is set, the main list handed to the merge is empty.
                if (PublicVisaManufacturerId == 4086 && mainRecordArray.Length == 0)
                {
                    PublicVisaViFindError = true;
                }

                // Amend the records with this provider's ID which exposed the interfaces for them to VISA
                foreach (VisaRecord vr in mainRecordArray)
                {
                    vr.PublicVisaManufacturerId = this.PublicVisaManufacturerId;
                }

                {
                    VisaRecord[] agRecordArray = m_visaOpenDiscoveryProvider.AgilentVisaDiscovery(iocm);

                    // Amend the records with this provider's ID which exposed the interfaces for them to VISA
                    foreach (VisaRecord vr in agRecordArray)
                    {
                        vr.PublicVisaManufacturerId = this.PublicVisaManufacturerId;
                    }

                    // When the main VISA ID equals AgManufacturerId, the main discovery records
                    // are dropped. The Ag records are then merged alone, with an empty second
                    // list.
                    if (_publicVisaManufacturerId != VisaResource.AgManufacturerId)
                    {
                        // In "normal" mode we want to intermingle the 'main' and 'ag' records from our primany and secondary sources.
                        MergeVisaRecordArrays(mainRecordArray, agRecordArray);
                    }
                    else
                    {
                        // In Agilent VISA, we don't need to sort any records; 'main' and 'ag' from the same source.
                        MergeVisaRecordArrays(agRecordArray, new VisaRecord[0]);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are reported through IoLog and swallowed. The summary keeps whatever
                // state it reached, and the record array stays empty if the merge never assigned
                // it.
                IoLog.Message(String.Format("VisaSummary.DiscoverAndSummarize: Error trapped during summary generation \n{0}", e.Message), "Internal Error");
            }
        }

        void MergeVisaRecordArrays(VisaRecord[] mainArray, VisaRecord[] agArray)
        {
            // Copies the arrays into lists so the estimate step can replace mainList without
            // touching the caller's array.
            List<VisaRecord> mainList = new List<VisaRecord>(mainArray);
            List<VisaRecord> agList = new List<VisaRecord>(agArray);
            List<VisaRecord> finalList = new List<VisaRecord>();

            // If we are using Agilent VISA, we will only be working with Agilent VISA Discovery records 
            // We will also have one quick way to resolve the PassportState
            if (this.PublicVisaIsAgilent)
            {
				// Every record here is marked as seen by both discoveries, configured, reachable,
				// not exported and free of collisions, because main and Ag data come from one
				// source.
				foreach (VisaRecord vr in mainList)
				{
					vr.MainDiscovered = true;
				    vr.ReachableFromMain = true;
				    vr.VisibleInViFindRsrc = true;
				    vr.AgDiscovered = true;
				    vr.AgExported = false;
					vr.AgConfigured = true;
				    vr.ComputerStandardInterface = vr.DiscoveredResource.OnComputerStandardInterface;
                    vr.ResourceStatus = VisaRecord.StatusEnum.OK;
				    vr.CollisionState = VisaRecord.CollisionStateEnum.None;
                    finalList.Add(vr);
                }
            }
            else  // Vendor's ViOpen is not Agilent
            {
				// The first step is to determine the PassportState
                GetPassportState(mainList, agList);

                // Before sorting, let's try resurrecting main records if the vendor's non-configured resources are not exposed by vifindrsrc
                if (PublicVisaViFindError && mainList.Count == 0)
                {
                    IoLog.Message("MainVisaDiscovery found no devices - generate an estimated list:", String.Empty);
                    IoLog.Indent();
                    // Builds main records from the Ag records that have a predicted resource. A
                    // record is kept when its predicted name equals its discovered name, or when
                    // it is unexported on an ASRL interface, TCPIP0 or USB0; in that second case
                    // it also takes the main VISA manufacturer ID. For example, an unexported
                    // TCPIP0 instrument is kept even when its two names differ.
                    mainList = new List<VisaRecord>();
                    foreach (VisaRecord agRecord in agList)
                    {
                        if (agRecord.PredictedResource != null)
                        {
                            string rsrcName = agRecord.PredictedResource.CanonicalResourceDescriptor;
                            string idnName = agRecord.DiscoveredResource.CanonicalResourceDescriptor;
                            bool onComputerStandardInterface = false;
                            int manufacturerId = agRecord.DiscoveredResource.ManufacturerId;

                            // If we are accessing an Agilent instrument at a resource description that VISA doesn't
                            // know how to handle, the Agilent manufacturerId will remain with this record.
                            // But if this record represents an instrument located on a computerStandardInterface
                            // then we can overwrite the manufacturerId with that of the public VISA.
                            if (agRecord.DiscoveredResource.Exported == false)
                            {
                                if ((agRecord.DiscoveredResource.InterfaceType == "ASRL") || (agRecord.DiscoveredResource.InterfaceName == "TCPIP0") || (agRecord.DiscoveredResource.InterfaceName == "USB0"))
                                {
                                    onComputerStandardInterface = true;
                                    manufacturerId = this.PublicVisaManufacturerId;
                                }
                            }

                            if (agRecord.PredictedResource != null)
                            {
                                if (onComputerStandardInterface || (rsrcName == idnName))
                                {
                                    VisaResource vr = VisaResource.Parse(agRecord.PredictedResource.CanonicalResourceDescriptor, manufacturerId, false, agRecord.ComputerStandardInterface, -1, new string[0], null, String.Empty);
                                    VisaRecord foundRecord = VisaRecord.CreateInstanceMain(vr);
                                    foundRecord.PublicVisaManufacturerId = this.PublicVisaManufacturerId;
                                    mainList.Add(foundRecord);
                                    IoLog.Message(String.Format("mid={0,4}, exp={1,-5}, csi={2,-5}, bd#={3,3}: {4}",
                                        foundRecord.DiscoveredResource.ManufacturerId,
                                        foundRecord.DiscoveredResource.Exported,
                                        foundRecord.DiscoveredResource.OnComputerStandardInterface,
                                        foundRecord.DiscoveredResource.ExpectedMainBoardNumber,
                                        foundRecord.DiscoveredResource.ToString()),
                                        String.Empty);
                                }
                            }
                        }
                    }
                    IoLog.Unindent();
                }

                // For each record found from MainVisaDiscovery, 
				foreach (VisaRecord mainRecord in mainList)
				{
				    string tmp = mainRecord.DiscoveredResource.ToString();

					// Each main record starts as OK with no collision and is then compared with
					// every Ag record. Each match adds a separate copy to the final list, so one
					// main record can yield several entries.
					mainRecord.MainDiscovered = true;
				    mainRecord.ReachableFromMain = true;
				    mainRecord.VisibleInViFindRsrc = true;
				    mainRecord.ComputerStandardInterface = mainRecord.DiscoveredResource.OnComputerStandardInterface;
					mainRecord.ResourceStatus = VisaRecord.StatusEnum.OK;
				    mainRecord.CollisionState = VisaRecord.CollisionStateEnum.None;

                    // Search through AG Visa Discovery Data from VisaOpen to see if it can find an
                    // identical match or a matching computer standard interface
                    bool addUnmatchedMain = true;
                    for (int ar = 0; ar < agList.Count; ar++)
                    {
                        VisaRecord agRecord = agList[ar];
                        string tmp0 = agRecord.DiscoveredResource.ToString();
                        string tmp1 = String.Empty;
                        if (agRecord.PredictedResource != null)
                        {
                            tmp1 = agRecord.PredictedResource.ToString();
                        }
                        // A match on either the Ag record's predicted name or its discovered name
                        // counts.
                        if ((mainRecord.DiscoveredResource.ResourceNameMatch(agRecord.PredictedResource)) ||
                            (mainRecord.DiscoveredResource.ResourceNameMatch(agRecord.DiscoveredResource)))
                        {
                            VisaRecord newRecord = new VisaRecord(mainRecord);
                            newRecord.AgConfigured = true;
                            newRecord.AgDiscovered = true;
                            newRecord.AgExported = agRecord.AgExported;
                            newRecord.ComputerStandardInterface = agRecord.ComputerStandardInterface;
                            newRecord.DiscoveredResource.OnComputerStandardInterface = agRecord.DiscoveredResource.OnComputerStandardInterface;

                            addUnmatchedMain = false;
                            // Records whose main-side manufacturer ID is AgManufacturerId or 0
                            // take the Ag discovered resource as their prediction. If the Ag
                            // record's own two names disagree, the record is marked AgHides and
                            // loses its reachability flags. It also gets manufacturer ID 0, and
                            // its interface is noted in HiddenInterfaceDictionary.
                            if ((newRecord.DiscoveredResource.ManufacturerId == VisaResource.AgManufacturerId) ||
                                (newRecord.DiscoveredResource.ManufacturerId == 0)) // this case is for TekVISA/Tektronix
                            {
                                newRecord.PredictedResource = agRecord.DiscoveredResource;
                                if (agRecord.DiscoveredResource.ResourceNameMatch(agRecord.PredictedResource))
                                {
                                    newRecord.ResourceStatus = VisaRecord.StatusEnum.OK;
                                }
                                else
                                {
                                    newRecord.ReachableFromMain = false;
                                    newRecord.VisibleInViFindRsrc = false;
                                    newRecord.AgConfigured = false;
                                    newRecord.MainDiscovered = false;
				                    newRecord.AgExported = false;
                                    newRecord.ResourceStatus = VisaRecord.StatusEnum.AgHides;
                                    newRecord.CollisionState = VisaRecord.CollisionStateEnum.DifferentHardwareSameName;
                                    // Not configured by Lab ViEW, not exported by Passport, not visible in VISA
                                    // There may be an Alias for this resource which will allow it to be seen in VISA
                                    newRecord.DiscoveredResource.ManufacturerId = 0;
                                    if (!HiddenInterfaceDictionary.ContainsKey(newRecord.DiscoveredResource.InterfaceName))
                                    {
                                        HiddenInterfaceDictionary.Add(newRecord.DiscoveredResource.InterfaceName, newRecord.PredictedResource.InterfaceName);
                                    }
                                }
                                finalList.Add(newRecord);
                            }
                            else
                            {
                                // For other vendors, the cases below are checked only when the
                                // main name matches the Ag predicted name. A match on the Ag
                                // discovered name alone leaves the record OK and unconfigured.
                                newRecord.AgConfigured = false;
                                if (newRecord.DiscoveredResource.ResourceNameMatch(agRecord.PredictedResource))
                                {
                                    // Note: Discovered and predicted resource names match, clearly there's no issue
                                    if (newRecord.ComputerStandardInterface)
                                    {
                                        // If we're at a computer standard interface, this resource is exposed properly
                                        if (agRecord.DiscoveredResource.ResourceNameMatch(agRecord.PredictedResource))
                                        {
                                            newRecord.ResourceStatus = VisaRecord.StatusEnum.OK;
                                        }
                                        else
                                        {
                                            newRecord.ResourceStatus = VisaRecord.StatusEnum.VisaNameChanges;
                                            newRecord.CollisionState = VisaRecord.CollisionStateEnum.DifferentNameSameHardware;
                                        }
                                    }
                                    else if (agRecord.AgExported == false)
                                    {
                                        // Not exported means AG Visa has no control over this resource
                                        if (agRecord.DiscoveredResource.ResourceNameMatch(agRecord.PredictedResource))
                                        {
                                            newRecord.ResourceStatus = VisaRecord.StatusEnum.OK;
                                        }
                                        else
                                        {
                                            newRecord.ResourceStatus = VisaRecord.StatusEnum.VisaNameChanges;
                                            newRecord.CollisionState = VisaRecord.CollisionStateEnum.DifferentNameSameHardware;
                                        }
                                    }
                                    else // we are exported, so AG Visa treats us like its own.
                                    {
                                        if (agRecord.DiscoveredResource.ResourceNameMatch(agRecord.PredictedResource))
                                        {
                                            // Only Enabled is excluded here, so Unknown also takes
                                            // this branch. With PassportState Enabled and no
                                            // ViFind error, neither branch runs and the record
                                            // stays OK from its defaults.
                                            if (this.PassportState != PassportStateEnum.Enabled)
                                            {
                                                // We would see this resource in VISA, but passport is hiding it.
                                                // This is not an error, even if vifindrsrc doesn't see it.
                                                newRecord.ResourceStatus = VisaRecord.StatusEnum.MainHides;
                                                newRecord.CollisionState = VisaRecord.CollisionStateEnum.DifferentHardwareSameName;
                                                newRecord.ReachableFromMain = false;
                                                newRecord.VisibleInViFindRsrc = false;
                                                newRecord.MainDiscovered = false;
                                                newRecord.AgConfigured = true;
                                            }
                                            else if (this.PublicVisaViFindError)
                                            {
                                                // The Vendor supplies no information that can lead us to know the instragems are there
                                                // but they are there and we know it
                                                newRecord.ResourceStatus = VisaRecord.StatusEnum.Unknown;
                                                newRecord.CollisionState = VisaRecord.CollisionStateEnum.DifferentHardwareSameName;
                                                newRecord.ReachableFromMain = true;
                                                newRecord.VisibleInViFindRsrc = true;
                                                newRecord.MainDiscovered = true;
                                                newRecord.AgConfigured = true;
                                                // With a ViFind error the main list was estimated
                                                // from these same Ag records, so a match here is
                                                // logged as a duplicate.
                                                IoLog.Message(String.Format("Duplicate resource {0} in estimated MainVisaDiscovery list.", newRecord.DiscoveredResource.CanonicalResourceDescriptor), String.Empty);
                                            }
                                        }
                                        else // Vendor naming does not match Agilent Naming .. VISA names change to non-standard
                                        {
                                            if (this.PassportState != PassportStateEnum.Enabled)
                                            {
                                                // if passport is not enabled, and this device is exported, we could expect to see it in the main list
                                                // with a shortened name.
                                                newRecord.ResourceStatus = VisaRecord.StatusEnum.VisaNameChanges;
                                                newRecord.CollisionState = VisaRecord.CollisionStateEnum.DifferentNameSameHardware;
                                            }
                                            else
                                            {
                                                // if passport is enabled, and vendor says something is there, we should be seeing it in the vifindrsrc results
                                                newRecord.ResourceStatus = VisaRecord.StatusEnum.AgHides;
                                                newRecord.ReachableFromMain = false;
                                                newRecord.VisibleInViFindRsrc = false;
                                                newRecord.MainDiscovered = false;
                                            }
                                        }
                                    }
                                }

                                // In this branch the prediction always ends up as the Ag
                                // discovered resource, whichever case applied above.
                                newRecord.PredictedResource = agRecord.DiscoveredResource;
                                finalList.Add(newRecord);
                            }
                            // Marks the Ag record so the Ag-only pass below skips it. One Ag
                            // record may still match several main records.
                            agRecord.HasBeenMatched = true;
                        }
                    }
                    // A main record with no Ag counterpart keeps its OK defaults and carries no
                    // predicted resource.
                    if (addUnmatchedMain)
                    {
                        mainRecord.PredictedResource = null;
                        finalList.Add(mainRecord);
                    }
                }
            }

            // Now we add in the Ag-Only hardware
            if (!PublicVisaIsAgilent)
            {
                // On the single-source path the Ag list is empty and this pass is skipped, so it
                // applies only to the two-source merge.
                foreach(VisaRecord foundRecord in agList)
                {
                    if(foundRecord.HasBeenMatched == false)
                    {
                        foundRecord.ReachableFromMain = false;
                        foundRecord.VisibleInViFindRsrc = false;
                        foundRecord.MainDiscovered = false;
                        // Swaps the two resources so that PredictedResource holds what the Ag
                        // discovery found and DiscoveredResource holds the name it predicted. The
                        // exported state is then read from the Ag side.
                        VisaResource tmp = foundRecord.PredictedResource;
                        foundRecord.PredictedResource = foundRecord.DiscoveredResource;
                        foundRecord.DiscoveredResource = tmp;
                        foundRecord.AgDiscovered = true;
                        foundRecord.AgExported = foundRecord.PredictedResource.Exported;
                        // Exported records are marked unreachable. Unexported ones are classified
                        // as manually configured devices.
                        if (foundRecord.AgExported)
                        {
                            AgRecordUnreachableDevice(foundRecord);
                        }
                        else
                        {
                            AgRecordManualConfiguredDevice(foundRecord);
                        }

                        finalList.Add(foundRecord);
                    }
                }
            }

            _publicVisaRecordArray = finalList.ToArray();
            // Array.Sort with no comparer orders records by VisaRecord's own comparison, so the
            // final order does not follow discovery order.
            Array.Sort(_publicVisaRecordArray);

            IoLog.Message("MergeVisaRecordArrays", "VisaSummary");
            IoLog.Message(String.Format("   Main VISA manufacturer is {0} ({1}).",
                this.PublicVisaManufacturerName,
                this.PublicVisaManufacturerId), 
                String.Empty);
            IoLog.Message(String.Format("   Main Visa version is {0}.", 
                this.PublicVisaImplVersion), 
                String.Empty);
            IoLog.Message(String.Format("   PassportState = {0}", PassportState), String.Empty);
            IoLog.Indent();
            foreach (VisaRecord vr in PublicVisaRecordArray)
            {
                string mainVisaName = String.Empty;
                string agilentVisaName = String.Empty;
                int mainManufacturerId = 0;
                int agilentManufacturerId = 0;
                string idnString = String.Empty;
                // The flag is cleared here, before the case numbers are computed, so every record
                // scores as off the computer standard interface when the vendor is missing.
                if (this.PublicVendorIsMissing == true)
                {
                    vr.ComputerStandardInterface = false;

                }
                ComputeOldCaseNumber(vr);
                ComputeNewCaseNumber(vr);
                // DiscoveredResource is null for exported Ag-only records and PredictedResource is
                // null for unmatched main records, so both are checked before logging.
                if (vr.DiscoveredResource != null)
                {
                    mainVisaName = vr.DiscoveredResource.ToString();
                    mainManufacturerId = vr.DiscoveredResource.ManufacturerId;
                    idnString = vr.DiscoveredResource.IdnString;
                }
                if (vr.PredictedResource != null)
                {
                    agilentVisaName = vr.PredictedResource.ToString();
                    agilentManufacturerId = vr.PredictedResource.ManufacturerId;
                }
                IoLog.Message(String.Format("VisaRecord: case#=0x{0:x} (old case#={1})", vr.NewCaseNumber, vr.CaseNumber), String.Empty);
                IoLog.Message(String.Format("   Main VISA Name    = '{0}'", mainVisaName), String.Empty);
                IoLog.Message(String.Format("   Agilent VISA Name = '{0}'", agilentVisaName), String.Empty);
                IoLog.Message(String.Format("     MfgId               = {0}, {1}", mainManufacturerId, agilentManufacturerId), String.Empty);
                IoLog.Message(String.Format("     ResourceStatus      = {0}", vr.ResourceStatus), String.Empty);
                IoLog.Message(String.Format("     CollisionState      = {0}", vr.CollisionState), String.Empty);
                IoLog.Message(String.Format("     VisibleInViFindRsrc = {0}", vr.VisibleInViFindRsrc), String.Empty);
                IoLog.Message(String.Format("     ComputerStandard    = {0}", vr.ComputerStandardInterface), String.Empty);
                IoLog.Message(String.Format("     AgilentConfigured   = {0}", vr.AgConfigured), String.Empty);
                IoLog.Message(String.Format("     ReachableFromMain   = {0}", vr.ReachableFromMain), String.Empty);
                IoLog.Message(String.Format("     MainDiscovered      = {0}", vr.MainDiscovered), String.Empty);
                IoLog.Message(String.Format("     AgDiscovered        = {0}", vr.AgDiscovered), String.Empty);
                IoLog.Message(String.Format("     AgExported          = {0}", vr.AgExported), String.Empty);
                IoLog.Message(String.Format("     PublicVisaMfgId     = {0}", vr.PublicVisaManufacturerId), String.Empty);
                IoLog.Message(String.Format("     ManagedBy           = {0}", vr.ManagedBy), String.Empty);
                IoLog.Message(String.Format("     IdnString           = {0}", idnString), String.Empty);

                if (vr.DiscoveredResource != null)
                {
                    if (vr.DiscoveredResource.AliasArray.Length > 0)
                    {
                        IoLog.Message(String.Format("     Main Alias(s):"), String.Empty);
                        foreach (string resourceAlias in vr.DiscoveredResource.AliasArray)
                        {
                            IoLog.Message(String.Format("        '{0}'", resourceAlias), String.Empty);
                        }
                    }
                }

                if (vr.PredictedResource != null)
                {
                    if (vr.PredictedResource.AliasArray.Length > 0)
                    {
                        IoLog.Message(String.Format("     Agilent Alias(s):"), String.Empty);
                        foreach (string resourceAlias in vr.PredictedResource.AliasArray)
                        {
                            IoLog.Message(String.Format("        '{0}'", resourceAlias), String.Empty);
                        }
                    }
                }
            }
            IoLog.Unindent();
            // Write out debug information if any Vendor interfaces are being hidden by AG interfaces
            if (HiddenInterfaceDictionary.Count > 0)
            {
                IoLog.Message(String.Format("Public VISA Interfaces that are hidden by Agilent Interfaces with the same name:"), String.Empty);
                IoLog.Indent();
                foreach (string s in HiddenInterfaceDictionary.Keys)
                {
                    IoLog.Message(String.Format("{0,-15} (This interface maps to {1} in ACE.)", s, HiddenInterfaceDictionary[s]), String.Empty);
                }
                IoLog.Unindent();
            }
        }


        /// <summary>
        /// A record whose predicted and discovered names differ, ignoring case, becomes a
        /// name-change collision. Otherwise it has no collision. It is then OK and configured on a
        /// computer standard interface, Unreachable but configured on GPIB-VXI, USB or PXI, and OK
        /// but unconfigured elsewhere.
        /// </summary>
        static void AgRecordManualConfiguredDevice(VisaRecord agRecord)
        {
            // This appears to be a manually configured instrument
            if (agRecord.DiscoveredResource != null && agRecord.PredictedResource.ToString().ToLower() != agRecord.DiscoveredResource.ToString().ToLower())
            {
                agRecord.ResourceStatus = VisaRecord.StatusEnum.VisaNameChanges;
                agRecord.CollisionState = VisaRecord.CollisionStateEnum.DifferentNameSameHardware;
                agRecord.AgConfigured = false;
            }
            else
            {
                agRecord.CollisionState = VisaRecord.CollisionStateEnum.None;
                if (agRecord.ComputerStandardInterface)
                {
                    agRecord.ResourceStatus = VisaRecord.StatusEnum.OK;
                    agRecord.AgConfigured = true; // we could use "isShared" to determine whether to show an importable SICL/DAQ() alias
                }
                else if ((agRecord.PredictedResource.InterfaceType == "GPIB-VXI")
                    || (agRecord.PredictedResource.InterfaceType == "USB")
                    || (agRecord.PredictedResource.InterfaceType == "PXI"))
                {
                    agRecord.ResourceStatus = VisaRecord.StatusEnum.Unreachable;
                    agRecord.AgConfigured = true; // we could use "isShared" to determine whether to show an importable SICL/DAQ() alias
                }
                else
                {
                    agRecord.ResourceStatus = VisaRecord.StatusEnum.OK;
                    agRecord.AgConfigured = false;
                }
            }
            // This runs after the name checks, so a main VISA manufacturer ID of 0 makes the
            // record Unreachable with no collision, whatever those checks decided.
            if (agRecord.PublicVisaManufacturerId == 0)
            {
                // Can't use this instrument from this VISA
                agRecord.ResourceStatus = VisaRecord.StatusEnum.Unreachable;
                agRecord.CollisionState = VisaRecord.CollisionStateEnum.None;
                agRecord.AgConfigured = true;
            }
        }

        static void AgRecordUnreachableDevice(VisaRecord agRecord)
        {
            agRecord.ResourceStatus = VisaRecord.StatusEnum.Unreachable;
            agRecord.AgConfigured = true;
            // Clearing DiscoveredResource leaves only the Ag-side resource on the record, which
            // the log loop handles through its null check.
            agRecord.DiscoveredResource = null;
        }

        /// <summary>
        /// Starts from a collision base: 10 for different name, 20 for different hardware,
        /// otherwise 0. It adds 1 if Ag-configured, 2 if PassportState is Enabled and 4 on a
        /// computer standard interface. A total of 3 that is not visible in ViFindRsrc becomes 43.
        /// For example, a configured name-change record on a computer standard interface scores 10
        /// + 1 + 4 = 15.
        /// </summary>
        void ComputeOldCaseNumber(VisaRecord vRecord)
        {
            int caseNumber = 0;
            switch (vRecord.CollisionState)
           {
                case VisaRecord.CollisionStateEnum.DifferentNameSameHardware:
                    caseNumber = 10;
                    break;
                case VisaRecord.CollisionStateEnum.DifferentHardwareSameName:
                    caseNumber = 20;
                    break;
                case VisaRecord.CollisionStateEnum.None:
                default:
                    caseNumber = 0;
                    break;
            }
            if (vRecord.AgConfigured)
            {
                caseNumber++;
            }
            if (PassportState == PassportStateEnum.Enabled)
            {
                caseNumber += 2;
            }
            if( vRecord.ComputerStandardInterface )
            {
                caseNumber += 4;
            }
            if ((caseNumber == 3) && (vRecord.VisibleInViFindRsrc == false))
            {
                caseNumber += 40;
            }
            vRecord.CaseNumber = caseNumber;
        }

        /// <summary>
        /// Packs the record into bit flags: 32 different hardware, 16 different name, 8 visible in
        /// ViFindRsrc, 4 computer standard interface, 2 PassportState Enabled and 1 Ag-configured.
        /// For example, a visible, configured record on a computer standard interface with
        /// PassportState not Enabled scores 8 + 4 + 1 = 13, logged as 0xd.
        /// </summary>
        void ComputeNewCaseNumber(VisaRecord vRecord)
        {
            int newCaseNumber = 0x0;

            switch (vRecord.CollisionState)
            {
                case VisaRecord.CollisionStateEnum.DifferentNameSameHardware:
                    newCaseNumber += 16;
                    break;
                case VisaRecord.CollisionStateEnum.DifferentHardwareSameName:
                    newCaseNumber += 32;
                    break;
                case VisaRecord.CollisionStateEnum.None:
                default:
                    break;
            }
            if (vRecord.VisibleInViFindRsrc)
            {
                newCaseNumber += 8;
            }
            if (vRecord.ComputerStandardInterface)
            {
                newCaseNumber += 4;
            }
            if (PassportState == PassportStateEnum.Enabled)
            {
                newCaseNumber += 2;
            }
            if (vRecord.AgConfigured)
            {
                newCaseNumber += 1;
            }
            int osVer = System.Environment.OSVersion.Version.Major;

            // Values 5 and 7 mean a configured, invisible record on a computer standard interface
            // with no collision. With a USB0 interface and OS major version 6, they are rewritten
            // to 3.
            if ((newCaseNumber == 5) || (newCaseNumber == 7))
            {
                if (vRecord.DiscoveredResource != null && (vRecord.DiscoveredResource.InterfaceName == "USB0") && (osVer == 6))
                {
                    // on Vista, we can find "USB0" at the CSI, but it isn't really easy to use for instruments.
                    // This resource is merly for controlling establishing connections, not instruments.
                    newCaseNumber = 3;
                }
            }

            // This is really a case of "VISA as a Service" 
            if (newCaseNumber == 1)
            {
                // A record that is only Ag-configured (value 1) on a PXI interface is rewritten to
                // 3, the value it would have with PassportState Enabled.
                if (vRecord.VisaInterfaceType == "PXI")
                {
                    newCaseNumber = 3;
                }
            }

            vRecord.NewCaseNumber = newCaseNumber;
        }

        /// <summary>
        /// Called at the start of the two-source merge, before the estimate and the matching loop
        /// that read PassportState. A ViFind error sets Enabled at once. Otherwise, any exported Ag
        /// record sets Disabled, and Disabled becomes Enabled if any main record carries
        /// AgManufacturerId. With no exported Ag records, the state stays Unknown whatever the main
        /// list holds.
        /// </summary>
        private void GetPassportState(List<VisaRecord> mainList, List<VisaRecord> agList)
        {
            PassportState = PassportStateEnum.Unknown;
            if (PublicVisaViFindError)
            {
                PassportState = PassportStateEnum.Enabled;
                return;
            }
            foreach (VisaRecord agRecord in agList)
            {
                if (agRecord.DiscoveredResource.Exported)
                {
                    PassportState = PassportStateEnum.Disabled;
                    break;
                }
            }
            if (PassportState == PassportStateEnum.Disabled)
            {
                foreach (VisaRecord mainRecord in mainList)
                {
                    if (mainRecord.DiscoveredResource.ManufacturerId == VisaResource.AgManufacturerId)
                    {
                        PassportState = PassportStateEnum.Enabled;
                        break;
                    }
                }
            }
        }
    }
}
