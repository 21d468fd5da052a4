/*
 * Copies an interface's VISA and SICL identifiers, friendly name and VISA interface type into a
 * serializable record of strings. The parameterless constructor leaves every field empty.
 */
using System;

namespace Agilent.TMFramework.Connectivity
{
    [Serializable]
    public class IoResourceSummaryInterface
    {
        public string VisaName = string.Empty;
        public string SiclName = string.Empty;
        public string FriendlyName = string.Empty;
        public string InterfaceType = string.Empty;

        public IoResourceSummaryInterface(IocInterface dev)
        {
            this.VisaName = dev.VisaInterfaceId;
            this.SiclName = dev.SiclInterfaceId;
            this.FriendlyName = dev.FriendlyName;
            // The interface type is stored as its ToString text.
            this.InterfaceType = dev.VisaInterfaceType.ToString();
        }

        public IoResourceSummaryInterface()
        {
        }
    }
}
