/*
 * Plain data holders for IO library update information: a model that owns a keyed set of download
 * records and a list of compatibility records, each record being a bag of string properties filled
 * in elsewhere.
 */
using System.Collections.Generic;

namespace Agilent.TMFramework.Connectivity.Explorer.Dialogs.IolsVersionUpdate
{
    public class IolsVersionUpdateModel
    {
        /// <summary>
        /// Both collections are created here and their setters are private, so callers always find
        /// them non-null and can only add to them, not replace them.
        /// </summary>
        public IolsVersionUpdateModel()
        {
            DownloadRecords = new Dictionary<string,DownloadRecord>();
            Compatibilities = new List<CompatibilityRecord>();
        }

        public Dictionary<string, DownloadRecord> DownloadRecords { get; private set; }
        public List<CompatibilityRecord> Compatibilities { get; private set; }
    }

    public class DownloadRecord
    {
        public string Name { get; set; }
        public string Version { get; set; }
        public string FrameworkVersion { get; set; }
        public string DownloadUrl { get; set; } 
        public string ReadmeUrl { get; set; }
    }

    public class CompatibilityRecord
    {
        public string Os { get; set; }
        public string Bits { get; set; }
        public string BestVersion { get; set; }
        public string InstalledVersion { get; set; }
    }
}
