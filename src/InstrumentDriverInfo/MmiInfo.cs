using System;
using System.Diagnostics.CodeAnalysis;

namespace Agilent.TMFramework.Connectivity.InstrumentDriverInfo
{
    /// <summary>
    /// The installed MMI information.
    /// </summary>
    public class InstalledMmiInfo
    {
        /// <summary>
        /// The name of the MMI.
        /// </summary>
        public string MmiName { get; set; }

        /// <summary>
        /// The description of the MMI.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The installation directory of the MMI.
        /// </summary>
        public string InstallDir { get; set; }

        /// <summary>
        /// The installed version of the MMI.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// A list of models this MMI works with. This field is only used if the MMI doesn't list a ModelList key.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public string[] ModelList { get; set; }
    }

    /// <summary>
    /// Information about an instrument's MMI.
    /// </summary>
    public class InstrumentMmiInfo
    {
        /// <summary>
        /// The ProgID of the instrument to which this MMI applies.
        /// </summary>
        public string ProgId { get; set; }

        /// <summary>
        /// The name of the MMI.
        /// </summary>
        public string MmiName { get; set; }

        /// <summary>
        /// A semicolon-separated list of models that this MMI supports.
        /// </summary>
        public string ModelName { get; set; }
    }
}
