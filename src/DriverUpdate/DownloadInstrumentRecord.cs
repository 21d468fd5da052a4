/*
 * Pairs one instrument name with the driver record that supports it; the constructor leaves
 * IsInstalled false until a caller sets it.
 */
namespace Agilent.TMFramework.Connectivity.DriverUpdate
{
    public class DownloadInstrumentRecord
    {
        public DownloadInstrumentRecord(string instrumentName, DownloadDriverRecord driver)
        {
            InstrumentName = instrumentName;
            Driver = driver;
        }

        public string InstrumentName { get; set; }

        public bool IsInstalled { get; set; }

        public DownloadDriverRecord Driver { get; set; }
    }

}
