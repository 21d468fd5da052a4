/*
 * Declares a WCF service contract. Only methods marked OperationContract are exposed by the host,
 * so a new remote operation needs that attribute as well as a place here. Operations address
 * interfaces and resources by string id and pass properties as PropertyPair lists.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace Agilent.TMFramework.Connectivity.Explorer
{
    /// <summary>
    /// The operations that other programs call on the explorer through its service host.
    /// </summary>
    [ServiceContract]
    public interface IRemoteInterface
    {
        [OperationContract]
        List<string> DeleteInterfaceRemote(string interfaceId);

        [OperationContract]
        List<string> DeleteResourceRemote(string visaId);

        [OperationContract]
        void AddInterfaceRemote(string interfaceId, List<PropertyPair> properties);

        [OperationContract]
        void AddInstrumentRemote(string interfaceId, string visaAddress, List<PropertyPair> properties);

        [OperationContract]
        StatusList GetInterfacesRemote();

        [OperationContract]
        StatusList GetDevicesRemote();

        [OperationContract]
        List<PropertyPair> GetPropertiesRemote(string visaId);

        [OperationContract]
        void SetPropertiesRemote(string visaId, List<PropertyPair> properties);

        [OperationContract]
        void RefreshRemote(string visaId);

        /// <summary>
        /// Takes no id. Because it is a void operation that is not marked one-way, a WCF caller
        /// still waits for the service's reply.
        /// </summary>
        [OperationContract]
        void ExitConnectionExpert();
    }
}
