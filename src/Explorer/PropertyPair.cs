/*
 * Defines a serializable data contract that holds one string key with its string value.
 */
using System;
using System.Runtime.Serialization;

namespace Agilent.TMFramework.Connectivity.Explorer
{
    [DataContract]
    public class PropertyPair
    {
        [DataMember]
        public String Key { get; set; }

        [DataMember]
        public String Value { get; set; }

    }
}
