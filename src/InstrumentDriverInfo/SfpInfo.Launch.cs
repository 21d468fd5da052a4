namespace Agilent.TMFramework.Connectivity.InstrumentDriverInfo
{
    using System.IO;

    /// <summary>
    /// Smart Front Panel (SFP) info.
    /// </summary>
    public partial class SfpInfo
    {
        /// <summary>
        /// Constructs an SFP
        /// </summary>
        public SfpInfo()
        {
            // Every string starts as empty rather than null, so readers and ExecutableSfpPath
            // never see null.
            ProgId = string.Empty;
            Description = string.Empty;
            Path = string.Empty;
            ExecutableName = string.Empty;
            Version = string.Empty;
        }

        /// <summary>
        /// Gets or sets the ProgID for the Sfp
        /// </summary>
        public string ProgId{ get; set; }

        /// <summary>
        /// Gets the SFP description
        /// </summary>
        public string Description { get; set; }
        
        /// <summary>
        /// Gets or sets the path for the Sfp. 
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Gets or sets the Executable name of he Sfp
        /// </summary>
        public string ExecutableName { get; set; }

        /// <summary>
        /// Gets or sets the driver version of the Sfp
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Gets the executable path for the SFP to Launch.
        /// </summary>
        public string ExecutableSfpPath
        {
            // If ExecutableName is a rooted path, Path.Combine returns it unchanged, and Path is
            // ignored.
            get { return System.IO.Path.Combine(Path, ExecutableName);  }
        }
    }
}
