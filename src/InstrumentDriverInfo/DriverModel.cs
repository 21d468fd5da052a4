/*
 * Holds in-memory lists of IVI driver, SFP, instrument-to-MMI and installed-MMI records, and
 * answers lookups by instrument name. Records are only appended, never deduplicated, until Clear
 * empties all four lists. The SFP and MMI lookups join two lists on each call, so results reflect
 * whatever has been added so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Agilent.TMFramework.Connectivity.InstrumentDriverInfo
{
    /// <summary>
    /// Objects for the driver discovery
    /// </summary>
    public class DriverModel
    {
        /// <summary>
        /// Removes all driver, SFP and MMI records.
        /// </summary>
        public void Clear()
        {
            iviDrivers.Clear();
            sfpDrivers.Clear();
            installedMmiDrivers.Clear();
            instrumentMmiDrivers.Clear();
        }

        /// <summary>
        /// Returns the internal list itself, so changes made through it alter the model.
        /// </summary>
        public List<DriverInfo> Drivers
        {
            get
            {
                return iviDrivers;
            }
        }

        public void AddDriver(DriverInfo info)
        {
            iviDrivers.Add(info);
        }

        public void AddSfpRecord(SfpInfo sfp)
        {
            sfpDrivers.Add(sfp);
        }

        public void AddInstrumentMmiRecord(InstrumentMmiInfo mmi)
        {
            instrumentMmiDrivers.Add(mmi);
        }

        public void AddInstalledMmiRecord(InstalledMmiInfo mmi)
        {
            installedMmiDrivers.Add(mmi);
        }

        public DriverInfo GetDriver(string instrumentName)
        {
            // Matching is exact and case-sensitive; FirstOrDefault yields null when no driver has
            // this instrument name, and the earliest added wins when several do.
            var found = from d in iviDrivers where d.InstrumentName == instrumentName select d;
            if (found == null)
            {
                return null;
            }
            return found.FirstOrDefault();
        }

        public List<DriverInfo> GetDrivers(string instrumentName)
        {
            // Returns every match in insertion order, or an empty list when none match.
            var found = from d in iviDrivers where d.InstrumentName == instrumentName select d;
            return found.ToList();
        }

        public List<SfpInfo> GetSfpsForInstrument(string instrumentName)
        {
            // An inner join on ProgId drops unpaired records and returns an SFP once per matching
            // driver, so two drivers with this instrument name and the same ProgId yield it twice.
            var sfpList = from d in iviDrivers
                          join sfp in sfpDrivers on d.ProgId equals sfp.ProgId
                          select new { d, sfp };

            var found = from a in sfpList 
                        where (a.d.InstrumentName == instrumentName) 
                          select a.sfp;
            return found.ToList();
        }

        public List<InstalledMmiInfo> GetMmisForInstrument(string instrumentName)
        {
            // Joins instrument MMI records to installed ones by MmiName, then keeps those whose
            // ModelName equals the whole instrumentName string; MMIs that are referenced but not
            // installed are left out.
            var mmiList = from i in instrumentMmiDrivers
                          join installed in installedMmiDrivers on i.MmiName equals installed.MmiName
                          select new { i, installed };

            var found = from a in mmiList
                        where (a.i.ModelName == instrumentName)
                        select a.installed;
            return found.ToList();
        }

        private InstalledMmiInfo CombineVersion(InstalledMmiInfo mmi, DriverInfo driverInfo)
        {
            if (driverInfo != null)
            {
                mmi.Version = driverInfo.Version;
            }
            return mmi;
        }

        List<DriverInfo> iviDrivers = new List<DriverInfo>();
        List<SfpInfo> sfpDrivers = new List<SfpInfo>();
        List<InstrumentMmiInfo> instrumentMmiDrivers = new List<InstrumentMmiInfo>();
        List<InstalledMmiInfo> installedMmiDrivers = new List<InstalledMmiInfo>();
    }
}
