namespace Agilent.TMFramework.Connectivity {
    /// <summary>
    /// The trigger reservation and routing calls of the PXI resource library (agModInst) that a
    /// chassis model works through. Each returns true when the library reports success.
    /// </summary>
    public interface IModInstDiscovery {
        bool PxiTrigRoutingStateGet(int chassisNumber, int trigNumber, int trigBusNumber, ref int sourceNumber, ref int routingState);
        bool PxiTrigRoutingStaticSet(int chassisNumber, int trigNumber, int trigBusNumber, int sourceNumber, bool routed);
        bool PxiTrigRoutingStaticCouldSet(int chassisNumber, int trigNumber, int trigBusNumber, int sourceNumber, bool routed);
        bool PxiTrigReserveStateGet(int chassisNumber, int trigNumber, int trigBusNumber, ref int reserveState);
        bool PxiTrigReserveStaticSet(int chassisNumber, int trigNumber, int trigBusNumber, bool reserve);
        bool PxiTrigReserveStaticCouldSet(int chassisNumber, int trigNumber, int trigBusNumber, bool reserve);
    }
}
