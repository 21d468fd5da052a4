/*
 * Plain data row describing a driver by type, version and description, filled through the
 * three-argument constructor or the setters.
 */
namespace Agilent.TMFramework.Connectivity.InstrumentDriverInfo
{
    public class SummaryDriverItem
    {
        public SummaryDriverItem() { }

        public SummaryDriverItem(string type, string version, string description)
        {
            Type = type;
            Version = version;
            Description = description;
        }

        public string Type { get; set; }

        public string Version { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// No constructor sets this or ShowButton, so they start as null and false.
        /// </summary>
        public object SourceItem { get; set; }

        public bool ShowButton { get; set; }
    }
}
