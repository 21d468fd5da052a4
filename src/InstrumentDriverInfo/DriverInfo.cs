using System.Collections.Generic;

namespace Agilent.TMFramework.Connectivity.InstrumentDriverInfo
{
    /// <summary>
    /// Information about an API in a driver.
    /// </summary>
    public class ApiInfo
    {
        /// <summary>
        /// All fields start as empty strings, so a new record never returns null unless a caller
        /// assigns null.
        /// </summary>
        public ApiInfo()
        {
        }

        /// <summary>
        /// The name of the API.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// The type of the API (high level or low level).
        /// </summary>
        public string Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        /// <summary>
        /// The major version of the API.
        /// </summary>
        public string MajorVersion
        {
            get
            {
                return _majorVersion;
            }
            set
            {
                _majorVersion = value;
            }
        }

        /// <summary>
        /// The minor version of the API.
        /// </summary>
        public string MinorVersion
        {
            get
            {
                return _minorVersion;
            }
            set
            {
                _minorVersion = value;
            }
        }

        /// <summary>
        /// The unique ID for the API (see SCPIAPI_ID_xxx in TMIcDefs.h). 
        /// </summary>
        public string Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        private string _name = string.Empty;
        private string _type = string.Empty;
        private string _majorVersion = string.Empty;
        private string _minorVersion = string.Empty;
        private string _id = string.Empty;

    }

    /// <summary>
    /// An object containing the description and model number of the instrument
    /// </summary>
    public class DriverInfo
    {
        #region Public Properties
        
        /// <summary>
        /// Driver Name: &lt;vendor&gt; 0000x: Description
        /// </summary>
        public string DriverName { get; set; }

        /// <summary>
        /// Model Number: M9900A-001, N5181A, E44xxB, ...
        /// </summary>
        public string ModelNumber { get; set; }

        /// <summary>
        /// Instrument Name: Same as description - does not include model number and is unique.
        /// </summary>
        public string InstrumentName { get; set; }

        /// <summary>
        /// Instrument Prefix: &lt;vendor&gt;&lt;prefix&gt;&lt;number&gt;: E44xxB
        /// </summary>
        public string Prefix { get; set; }

        /// <summary>
        /// Version number: 16.1.10.0
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Path for 32 bit driver location: C:\Program Files (x86)\IVI Foundation\IVI\Bin\KXXXXX_32.dll
        /// </summary>
        public string ModulePath { get; set; }

        /// <summary>
        /// Path for 64 bit driver location: C:\Program Files\IVI Foundation\IVI\Bin\KXXXXX.dll
        /// </summary>
        public string ModulePath64 { get; set; }

        /// <summary>
        /// Driver desctiption
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Prog id: &lt;vendor&gt;.KXXXXX.16.0 or &lt;vendor&gt;.KXXXXX.16.1
        /// </summary>
        public string ProgId { get; set; }

        /// <summary>
        /// Supported instruments list: M9900,M9900A,M9903,M9903A,...
        /// </summary>
        public string SupportedInstruments { get; set; }

        /// <summary>
        /// Driver type: Specific or Class
        /// </summary>
        public string ApiType { get; set; }

        /// <summary>
        /// List of APIs the driver supports (Class and/or types)
        /// </summary>
        public List<ApiInfo> Apis { get; set; }
        
        #endregion

        /// <summary>
        /// Constructor 
        /// </summary>
        public DriverInfo()
        {
            Apis = new List<ApiInfo>();
        }

        /// <summary>
        /// Scalar fields are copied by value, but the ApiInfo entries are shared with the original,
        /// so editing an API entry through the copy also changes the source.
        /// </summary>
        public DriverInfo Copy()
        {
            var dupe = new DriverInfo();
            dupe.DriverName = DriverName;
            dupe.ModelNumber = ModelNumber;
            dupe.InstrumentName = InstrumentName;
            dupe.Prefix = Prefix;
            dupe.Version = Version;
            dupe.ModulePath = ModulePath;
            dupe.ModulePath64 = ModulePath64;
            dupe.Description = Description;
            dupe.ProgId = ProgId;
            dupe.SupportedInstruments = SupportedInstruments;
            dupe.ApiType = ApiType;
            CopyApiInfos(dupe);
            return dupe;
        }

        /// <summary>
        /// Only the references are added; the copy gets its own list but the same ApiInfo objects.
        /// </summary>
        private void CopyApiInfos(DriverInfo copy)
        {
            foreach (var api in Apis)
            {
                copy.Apis.Add(api);
            }
        }
    }
}
