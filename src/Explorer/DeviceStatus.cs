/*
 * Defines a serializable data contract for one device's VISA id, state and description, whose
 * ToString joins them with commas. It also defines StatusList, a plain list of those records.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace Agilent.TMFramework.Connectivity.Explorer
{
    [DataContract]
    public class DeviceStatus
    {
        [DataMember]
        public string VisaId { get; set; }

        [DataMember]
        public string State { get; set; }

        [DataMember]
        public string Description { get; set; }

        public override string ToString()
        {
            return String.Format("{0}, {1}, {2}", VisaId, State, Description);
        }


    }

    public class StatusList : List<DeviceStatus>
    {

    }
}
