namespace Agilent.TMFramework.Connectivity
{
    using System;
    using System.Collections.Specialized;
    using System.Text;

    /// <summary>
    /// Provides a summary of all the resources available to the framework
    /// </summary>
    public class VisaResource : IComparable
    {
        /// <summary>
        /// Compare this <see cref="VisaResource"/> with another <see cref="VisaResource"/>
        /// </summary>
        /// <param name="obj"><see cref="VisaResource"/> to compare against</param>
        /// <returns>Integer value inicating the relative VISA resource comparison</returns>
        public int CompareTo(object obj)
        {
			// cast to visa resource first
			VisaResource resource = obj as VisaResource;
			// Ordering is interface type (case-insensitive), then interface number, then the whole
			// canonical descriptor (case-insensitive), so resources group by interface before
			// their addresses are compared.
			int ret = 0;
			if (resource != null)
			{
				ret = String.Compare(this.InterfaceType.ToLower(),resource.InterfaceType.ToLower());
				if ( ret == 0 )
				{
					if (this.InterfaceNumber < resource.InterfaceNumber)
						ret = -1;
					else
						if (this.InterfaceNumber > resource.InterfaceNumber)
						ret = 1;
				}
				if ( ret == 0 )
					ret = String.Compare(this.ToString().ToLower(),resource.ToString().ToLower());
				return ret;
			}
			
			// Anything that is not a VisaResource, including null, throws here rather than sorting
			// to one end.
			throw(new System.ArgumentException("object is not a VisaResource"));
        }

        public bool IsEqualTo(VisaResource resource)
        {
            // Because CompareTo throws on null, IsEqualTo(null) throws instead of returning false.
            return CompareTo(resource) == 0;
        }

        #region enumerations
        /// <summary>
        /// Enumeration which represents the low level resource class
        /// </summary>
        public enum ResourceClassEnum
        {
            /// <summary>
            /// Represents an Instrument Resource
            /// </summary>
            Instr = 0,

            /// <summary>
            /// Represents a Memory Access Resource
            /// </summary>
            Memacc = 1,

            /// <summary>
            /// Represents an Interface Resource
            /// </summary>
            Intfc = 2,

            /// <summary>
            /// Represents a Backplane Resource
            /// </summary>
            Backplane = 3,

            /// <summary>
            /// Represents a Socket Resource
            /// </summary>
            Socket = 4,

            /// <summary>
            /// Represents a Servant Resource
            /// </summary>
            Servant = 5,
        }
        #endregion

        #region virtual visa resource definitions
        public static int AgManufacturerId = 4095;
        #endregion

        #region members
        private ResourceClassEnum _resourceClass = 0;
        private int _manufacturerId = 0;
        private bool _exported = false;
        private bool _onComputerStandardInterface = false;
        private string _canonicalResourceDescriptor = String.Empty;
        private string _originalResourceDescriptor = String.Empty;
        private string _interfaceName = String.Empty;
        private int _interfaceNumber = -1;
        private string _interfaceType = String.Empty;
        private string[] _parameter = new string[0];
        private int _expectedMainBoardNumber = -1;
        private string _idnString = String.Empty;
        private IPAddressEX _ipAddressEx;
        private string _matchString;
        private string[] _aliasArray = new string[] { };
        #endregion

        /// <summary>
        /// A <see cref="VisaResource"/> with no resource class or interface number.
        /// </summary>
        protected VisaResource()
        {
        }
        /// <summary>
        /// Constructs a new <see cref="VisaResource"/> with the same contents as the specified instance.
        /// </summary>
        /// <param name="r"><see cref="VisaResource"/> to inherit from.</param>
        public VisaResource(VisaResource r)
        {
            _canonicalResourceDescriptor = r._canonicalResourceDescriptor;
            _originalResourceDescriptor = r._originalResourceDescriptor;
            _interfaceName = r._interfaceName;
            _interfaceNumber = r._interfaceNumber;
            _interfaceType = r._interfaceType;
            _resourceClass = r._resourceClass;
            _parameter = r._parameter;
            _manufacturerId = r._manufacturerId;
            _exported = r._exported;
            _onComputerStandardInterface = r.OnComputerStandardInterface;
            _expectedMainBoardNumber = r._expectedMainBoardNumber;
            _idnString = r._idnString;
            _ipAddressEx = r._ipAddressEx;
            _matchString = r._matchString;
            _aliasArray = r._aliasArray;
        }
        
        /// <summary>
        /// Parses a s standard visa resource string into a visa resource object
        /// </summary>
        /// <param name="name">String to parse</param>
        /// <returns>Parsed visa resource string</returns>
        public static VisaResource Parse(string name)
        {
            // Parse returns null for a descriptor that fails the basic "::" checks; a null name
            // throws, since ParseResourceDescriptor calls methods on it.
            return Parse(name, 0, false, false, -1, new string[] { }, null, String.Empty);
        }

        public static VisaResource Parse(string name, int manfId)
        {
            return Parse(name, manfId, false, false, -1, new string[] { }, null, String.Empty);
        }

        public static VisaResource Parse(string name, int manfId, bool exported, bool standardIntfc, int mainBoardNumber)
        {
            return Parse(name, manfId, exported, standardIntfc, mainBoardNumber, new string[] { }, null, String.Empty);
        }

        public static VisaResource Parse(
            string name,
            int manfId,
            bool exported,
            bool standardIntfc,
            int mainBoardNumber,
            string[] aliasArray,
            IPAddressEX ipAddressEx,
            string idnString)
        {
            var r = new VisaResource();
            var ok = r.ParseResourceDescriptor(name);
            if (ok)
            {
                r.ManufacturerId = manfId;
                r.Exported = exported;
                r.OnComputerStandardInterface = standardIntfc;
                r.ExpectedMainBoardNumber = mainBoardNumber;
                r.AliasArray = aliasArray;
                r.IpAddressEx = ipAddressEx;
                r.IdnString = idnString;
            }
            else
            {
                r = null;
            }

            return r;
        }

        /// <summary>
        /// Parse a canonical VISA resource string
        /// </summary>
        /// <param name="name">Resource string to parse</param>
        /// <returns>Boolean value indicating whether the resource string is valid or not</returns>
        protected bool ParseResourceDescriptor(string name)
        {
            // Set up up original resource descriptor string
            _originalResourceDescriptor = name;

            // Check for invalid sequences in the resource name
            if (name.IndexOf(":::") >= 0)
                return false;
            // A leading or trailing "::" would produce an empty first or last component, so it is
            // rejected early.
            if (name.EndsWith("::") || name.StartsWith("::"))
                return false;
            
            // Get names of the various resource classes
            string[] resClassNames = System.Enum.GetNames(typeof(ResourceClassEnum));
            int index;
            for (index = 0; index < resClassNames.Length; ++index)
                resClassNames[index] = resClassNames[index].ToUpper();
            name = name.Trim();
			
			// Break the resource descriptor into components.
            StringCollection components = new StringCollection();
            string resource = name;
			int iSeparator,iBegSq,iEndSq;
            // Splits on "::" except where the "::" lies between "[" and "]", so an alias written
            // in brackets such as "x[a::b]" stays one component. Only the first bracket pair in
            // the remaining text is considered on each pass.
            while (true)
            {
				// semi colon index
                iSeparator = resource.IndexOf("::");
				// beginning square bracket index
				iBegSq = resource.IndexOf("[");
				// end square bracket index
				iEndSq = iBegSq >= 0 ? resource.IndexOf("]") : -1;
				// assure that index to beg == -1 when [ and ] don't exist
				iBegSq = iEndSq >= 0 ? iBegSq : -1;
                if (iSeparator < 0)
                {
                    components.Add(resource);
                    break;
                }
				else
				{
					// is this index considered any of the alias array?
					if ((iBegSq < 0) || (iSeparator < iBegSq) || (iSeparator > iEndSq))
					{
						components.Add(resource.Substring(0, iSeparator));
						resource = resource.Substring(iSeparator + 2, resource.Length - iSeparator - 2);
					}
					else
					{
						// reset iSeparator to be the semi colon
						iSeparator = resource.IndexOf("::",iEndSq);
						// END SQ bracket before semi colon
						if (iSeparator < 0)
						{
							components.Add(resource);
							break;
						}
						components.Add(resource.Substring(0, iSeparator));
						resource = resource.Substring(iSeparator + 2, resource.Length - iSeparator - 2);
					}
				}
            }

            // Get the interface type and number
            var digits = new [] {'0', '1', '2', '3', '4', '5', '6', '7', '8', '9'};
            var firstToken = components[0].ToUpper();
            _interfaceType = String.Empty;
            var interfaceNumAsString = String.Empty;
            // "GPIB0" gives type "GPIB" and number "0"; "TCPIP" with no digit becomes "TCPIP0".
            // Everything from the first digit on is the number text, so "GPIB-VXI2" gives type
            // "GPIB-VXI" and number "2".
            if (firstToken.IndexOfAny(digits) >= 0)
            {
                _interfaceType = firstToken.Substring(0, firstToken.IndexOfAny(digits));
                interfaceNumAsString = firstToken.Substring(firstToken.IndexOfAny(digits));
            }
            else
            {
                // First token had no digits.  
                // Default interface number to 0 and stuff "0" in the string as well.
                _interfaceType = firstToken;
                interfaceNumAsString = "0";
                components.RemoveAt(0);
                components.Insert(0, _interfaceType + interfaceNumAsString);
            }

            _interfaceName = components[0].ToUpper();
            // If the number text does not convert (for example "12A"), the exception is swallowed
            // and the interface number stays -1.
            try
            {
                _interfaceNumber = Convert.ToInt32(interfaceNumAsString);
            }
            catch { }

            // Get the resource class
            // If there are just two components, then the resource class defaults to INSTR.
            bool found = false;
            // If the last component is not a resource class name, INSTR is appended. A descriptor
            // with no class, like "GPIB0::5", is therefore treated as "GPIB0::5::INSTR".
            foreach (string s in resClassNames)
                if (s.ToUpper() == components[components.Count - 1].ToUpper())
                    found = true;
            if ((found == false))
                components.Add("INSTR");
            _resourceClass = (ResourceClassEnum)System.Enum.Parse(typeof(ResourceClassEnum), components[components.Count - 1], true);
   
            // Get any parameters on the middle of the resource string
            var middleParams = new System.Collections.Generic.List<string>();
			
			// here we need to account for nodes that have "::" in the alias directly (not in brackets)
			// we shouldn't include the NDS in the middle params
			// but we do want all other instances of the "::"
			
            for (var index2 = 1; index2 < components.Count - 1; ++index2)
                middleParams.Add(components[index2]);

            // Set the individual parameters and add the defaults for the various interfaces.
            switch (_resourceClass)
            {
                default:
                    break;

                case ResourceClassEnum.Instr:
                    switch (_interfaceType)
                    {
                        // A TCPIP instrument with only a host gets the default device name
                        // "inst0", so "TCPIP0::host" and "TCPIP0::host::inst0::INSTR" canonicalize
                        // alike.
                        case "TCPIP":
                            if (middleParams.Count < 2)
                                middleParams.Add("inst0");
                            break;
                            
                        case "USB":
                            // Vendor and product ids are normalized to four-digit upper-case hex,
                            // so "2391" (decimal) and "0x0957" both become "0x0957". Unparsable
                            // text becomes "0x0000".
                            if (middleParams.Count >= 2)
                            {
                                for(int i=0;i<2;i++)
                                {
                                	var s = middleParams[i].ToLower();
                                	middleParams[i] = s;
                                    var val = 0;
                                	if(!s.StartsWith("0x"))
                                	{
                                    	try
                                    	{
                                        	// USB vendor id as numeric string converted to hex while parsing
                                        	// Interpet empty string and convert to hex
                                        	val = int.Parse(s);
                                    	}
                                    	catch { }
                                	}
                                	else
                                	{
                                    	try
                                    	{
                                        	// Interpet 0x#### and convert to hex
                                        	val = Convert.ToInt32(s, 16);
                                    	}
                                    	catch (Exception) {}
                                	}     
                                    middleParams[i] = $"0x{val:X4}";
                                }
                            }
                            
                            // A missing USB interface number is defaulted to "0", but only one
                            // parameter is added, so a USB descriptor with fewer than three
                            // parameters does not reach four.
                            if (middleParams.Count < 4)
                                middleParams.Add("0");
                            break;

                        case "PXI":
                        case "VXI":
                        case "GPIB-VXI":
                        case "GPIB":
                        case "ASRL":
                        case "RSIB":
                            break;
                    }
                    break;

                case ResourceClassEnum.Servant:
                    switch (_interfaceType)
                    {
                        case "TCPIP":
                            if (middleParams.Count < 1)
                                middleParams.Add("inst0");
                            break;
                        default:
                            break;
                    }
                    break;
            }

            _parameter = middleParams.ToArray();

            // Construct the canonical resource descriptor
            StringBuilder s2 = new StringBuilder(1024);
            s2.Append(_interfaceName);
            for (int index2 = 0; index2 < _parameter.Length; ++index2)
            {
                s2.Append("::");
                s2.Append(_parameter[index2]);
            }
            s2.Append("::");
            s2.Append(_resourceClass.ToString().ToUpper());
            _canonicalResourceDescriptor = s2.ToString();

            return true;
        }

        /// <summary>
        /// Get the resource name
        /// </summary>
        public string CanonicalResourceDescriptor
        {
            get { return _canonicalResourceDescriptor; }
        }

        /// <summary>
        /// Get the original resource name
        /// </summary>
        public string OriginalResourceDescriptor
        {
            get { return _originalResourceDescriptor; }
        }

        /// <summary>
        /// Get the interface name
        /// </summary>
        public string InterfaceName
        {
            get { return _interfaceName; }
        }

        /// <summary>
        /// Get the interface number or -1 for none
        /// </summary>
        public int InterfaceNumber
        {
            get { return _interfaceNumber; }
        }

        /// <summary>
        /// Get the interface type
        /// </summary>
        public string InterfaceType
        {
            get { return _interfaceType; }
        }

        /// <summary>
        /// Get parameter array
        /// </summary>
        public string[] ParameterArray
        {
            get { return _parameter; }
        }

        /// <summary>
        /// Get the parameter count
        /// </summary>
        public int ParameterCount
        {
            get { return _parameter.Length; }
        }

        /// <summary>
        /// Get the resource class
        /// </summary>
        public ResourceClassEnum ResourceClass
        {
            get { return _resourceClass; }
        }

        /// <summary>
        /// Get a value indicating if the Vendor (Manufacturer) ID indicates that
        /// this is an Agilent instrument driver.
        /// </summary>
        public bool ManufacturerIsAgilent
        {
            get { return _manufacturerId == AgManufacturerId; }
        }

        /// <summary>
        /// Manufacturer's Id
        /// </summary>
        public int ManufacturerId
        {
            get { return _manufacturerId; }
            set { _manufacturerId = value; }
        }

        /// <summary>
        /// Get or set the expected main board number
        /// </summary>
        public int ExpectedMainBoardNumber
        {
            get { return _expectedMainBoardNumber; }
            set { _expectedMainBoardNumber = value; }
        }

        /// <summary>
        /// Is resource on a standard computer interface
        /// </summary>
        public bool OnComputerStandardInterface
        {
            get { return _onComputerStandardInterface; }
            set { _onComputerStandardInterface = value; }
        }

        /// <summary>
        /// Is resource exported?
        /// </summary>
        public bool Exported
        {
            get { return _exported; }
            set { _exported = value; }
        }

        public string IdnString
        {
            get { return _idnString; }
            set { _idnString = value; }
        }

        public IPAddressEX IpAddressEx
        {
            get { return _ipAddressEx; }
            set { _ipAddressEx = value; }
        }
        
        /// <summary>
        /// The match string is computed once and cached. It is the lower-cased canonical
        /// descriptor, except that for TCPIP0 the host is replaced by its IP address string so that
        /// hostname and IP forms of the same instrument match. Assigning it overrides the cache,
        /// and it is not recomputed afterwards.
        /// </summary>
        public string MatchString
        {
            get
            {
                if (_matchString == null)
                {
                    _matchString = this.ToString().ToLower();

                    if (InterfaceName == "TCPIP0")
                    {
                        if (IpAddressEx == null)
                        {
                            // This getter can resolve and store IpAddressEx as a side effect. An
                            // address that is not a valid IP is discarded, and the plain
                            // descriptor is kept.
                            IpAddressEx = IPAddressEX.ParseIPAddressOrHostname(Parameter(0));
                            if (!IpAddressEx.IsValidIpAddress)
                                IpAddressEx = null;
                        }
                        if (IpAddressEx != null)
                        {
                            StringBuilder s = new StringBuilder(1024);
                            s.Append(String.Format("{0}::{1}", InterfaceName, IpAddressEx.IpAddressString));
                            for (var i = 1; i < ParameterCount; i++)
                                s.Append(String.Format("::{0}", Parameter(i)));
                            s.Append(String.Format("::{0}", ResourceClass.ToString()));

                            _matchString = s.ToString().ToLower();
                        }
                    }
                }
                return _matchString;
            }
            set { _matchString = value; }
        }

        public string[] AliasArray
        {
            get { return _aliasArray; }
            set { _aliasArray = value; }
        }

        /// <summary>
        /// Gets the canonical resource descriptor
        /// </summary>
        /// <returns><see cref="string"/> representation of this resource</returns>
        public override string ToString()
        {
            return _canonicalResourceDescriptor;
        }

        /// <summary>
        /// Returns one of the middle parameters in the resource name
        /// </summary>
        /// <param name="index">Zero based index of the middle parameter</param>
        public string Parameter(int index)
        {
            string s = String.Empty;
            if (index >= 0 && index < _parameter.Length)
                s = _parameter[index];

            return s;
        }

        /// <summary>
        /// Determine if two resource names match
        /// </summary>
        /// <param name="resource"><see cref="VisaResource"/> to compare</param>
        /// <returns>Boolean value indicating whether a match was indicated or not</returns>
        public bool ResourceNameMatch(VisaResource resource)
        {
            bool match = false;

            if (resource != null)
            {
                // Two resources whose match strings are both null would compare equal here,
                // although the getter never leaves its own value null.
                match = resource.MatchString == this.MatchString;
            }

            return match;
        }

        /// <summary>
        /// Construct the predicted resources and store them in the configuration
        /// </summary>
        public static VisaResource ConstructPredictedResource(VisaResource inRsrc)
        {
            VisaResource rsrc = null;

            if (inRsrc.Exported)
            {
                // An exported resource keeps its descriptor, but it is re-parsed with the Agilent
                // manufacturer id, and its other settings reset to the Parse defaults.
                rsrc = VisaResource.Parse(inRsrc.ToString(), VisaResource.AgManufacturerId);
            }
            else
            {

                if (inRsrc.OnComputerStandardInterface)
                {
                    switch (inRsrc.InterfaceType)
                    {
                        case "ASRL":
                            {
                                int expectedMainBoardNumber = inRsrc.ExpectedMainBoardNumber;
                                // On a standard computer interface, a serial port is renumbered to
                                // the expected main-board number. A negative number means unknown,
                                // and no resource is predicted.
                                if (expectedMainBoardNumber >= 0)
                                {
                                    string resourceName = String.Format("{0}{1}::{2}", inRsrc.InterfaceType, expectedMainBoardNumber, inRsrc.ResourceClass);
                                    rsrc = VisaResource.Parse(resourceName);
                                }
                                
                            }

                            break;
                        
                        case "USB":
                            {
                                int expectedMainBoardNumber = inRsrc.ExpectedMainBoardNumber;
                                if(expectedMainBoardNumber >= 0)
                                {
                                    // USB keeps its four parameters and swaps only the interface
                                    // number, for example "USB3::0x0957::0x1234::SN1::0::INSTR"
                                    // with board 0 becomes "USB0::0x0957::0x1234::SN1::0::INSTR".
                                    string resourceName = String.Format("{0}{1}::{2}::{3}::{4}::{5}::{6}", inRsrc.InterfaceType,
                                    				expectedMainBoardNumber, 
                                        			inRsrc.Parameter(0),
                                            		inRsrc.Parameter(1),
	                                            	inRsrc.Parameter(2),
	                                            	inRsrc.Parameter(3), 
	                                            	inRsrc.ResourceClass);
	                                rsrc = VisaResource.Parse(resourceName);
                                }
                                else
                                {
                                    rsrc = VisaResource.Parse(inRsrc.ToString());
                                }
                            }

                            break;
                            
                        default:
                            rsrc = VisaResource.Parse(inRsrc.ToString());
                            break;
                    }

                }
                else
                {
                    // Off the standard interface, only GPIB is predicted, and only when the board
                    // number is known; any other type returns null.
                    switch (inRsrc.InterfaceType)
                    {
                        case "GPIB":
                            {
                                int expectedMainBoardNumber = inRsrc.ExpectedMainBoardNumber;
                                if (expectedMainBoardNumber >= 0)
                                {
                                    string resourceName = String.Empty;

                                    if (inRsrc.ParameterCount == 0)
                                    {
                                        resourceName = String.Format("{0}{1}::{2}", inRsrc.InterfaceType, expectedMainBoardNumber, inRsrc.ResourceClass);
                                    }
                                    else
                                        if (inRsrc.ParameterCount == 1)
                                        {
                                            resourceName = String.Format("{0}{1}::{2}::{3}", inRsrc.InterfaceType, expectedMainBoardNumber, inRsrc.Parameter(0), inRsrc.ResourceClass);
                                        }
                                        else
                                        {
                                            // Only the first two parameters are carried over; any
                                            // further GPIB parameters are dropped from the
                                            // prediction.
                                            resourceName = String.Format("{0}{1}::{2}::{3}::{4}", inRsrc.InterfaceType, expectedMainBoardNumber, inRsrc.Parameter(0), inRsrc.Parameter(1), inRsrc.ResourceClass);
                                        }
                                    rsrc = VisaResource.Parse(resourceName);
                                }
                            }
                            break;
                    }
                }
            }

            return rsrc;
        }
    }
}
