using System;
using System.Diagnostics.CodeAnalysis;

namespace Agilent.TMFramework.Connectivity.InstrumentDriverInfo
{
    /// <summary>
    /// An object containing all pertinent information for an SFP.
    /// </summary>
    public partial class SfpInfo
    {
        /// <summary>
        /// The name of the SFP.
        /// </summary>
        public string SfpName { get; set; }

        /// <summary>
        /// The 64-bit module path of the SFP.
        /// </summary>
        public string ModulePath { get; set; }

        /// <summary>
        /// The list of instruments supported by the SFP.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public string[] SupportedInstruments { get; set; }
    }

}
