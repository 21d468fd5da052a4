/*
 * Holds one parsed driver entry as strings; SupportedInstrumentModels keeps the raw
 * comma-separated list that is later split into instrument records.
 */
using System;

namespace Agilent.TMFramework.Connectivity.DriverUpdate
{
    public class DownloadDriverRecord
    {
        public string Id { get; set; }

        public string Type { get; set; }

        public string Version { get; set; }

        public string Url { get; set; }

        public string Description { get; set; }

        public string SupportedInstrumentModels { get; set; }
    }

}
