/*
 * Keeps downloadable driver records in one list, one entry per instrument name, and looks them up
 * by exact name.
 */
using System.Collections.Generic;
using System.Linq;

namespace Agilent.TMFramework.Connectivity.DriverUpdate
{
    public class DriverDownloadModel
    {
        private List<DownloadInstrumentRecord> _instruments;

        public DriverDownloadModel()
        {
            _instruments = new List<DownloadInstrumentRecord>();
        }

        public void AddInstrument(DownloadInstrumentRecord instr)
        {
            _instruments.Add(instr);
        }

        public List<DownloadInstrumentRecord> GetInstruments(string instrumentModel)
        {
            // == is ordinal and case-sensitive; parsed names are upper-cased, so "abc" finds no
            // "ABC" record.
            var query = from i in _instruments
                        where i.InstrumentName == instrumentModel
                        select i;
            return query.ToList();
        }

        public List<DownloadInstrumentRecord> GetAllInstruments()
        {
            // Returns the internal list itself, so edits by the caller change the model.
            return _instruments;
        }
    }
}
