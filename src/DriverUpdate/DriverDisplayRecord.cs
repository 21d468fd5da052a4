/*
 * Wraps one DownloadInstrumentRecord as read-only properties that flatten the instrument name,
 * installed flag and driver fields into one object.
 */
using System;

namespace Agilent.TMFramework.Connectivity.DriverUpdate
{
    public class DriverDisplayRecord
    {
        private DownloadInstrumentRecord _rec;

        public DriverDisplayRecord(DownloadInstrumentRecord download)
        {
            // A null record is rejected here, at construction, instead of failing on the first
            // property read.
            if (download == null)
            {
                throw new ApplicationException("DriverDisplayRecord instance must be constructed with a non-null DownloadInstrumentRecord");
            }

            _rec = download;
        }


        /// <summary>
        /// Getters read through at call time, so later edits to the wrapped record or its shared
        /// driver show up here.
        /// </summary>
        public string Id
        {
            get { return _rec.Driver.Id; }
        }

        public string Type
        {
            get { return _rec.Driver.Type; }
        }

        public string Version
        {
            get { return _rec.Driver.Version; }
        }

        public string Description
        {
            get { return _rec.Driver.Description; }
        }

        public string Url
        {
            get { return _rec.Driver.Url; }
        }

        public string SupportedInstrumentModels
        {
            get { return _rec.Driver.SupportedInstrumentModels; }
        }

        public string InstrumentName
        {
            get { return _rec.InstrumentName; }
        }

        public bool Installed
        {
            get { return _rec.IsInstalled; }
        }
    }
}
