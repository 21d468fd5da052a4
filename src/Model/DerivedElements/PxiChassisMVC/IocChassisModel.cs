using Agilent.TMFramework.Connectivity.Model.Controls;

namespace Agilent.TMFramework.Connectivity.Model.DerivedElements.PxiChassisMVC
{
    /// <summary>
    /// The trigger reservations and routes of PXI chassis, as the PXI resource library keeps them,
    /// and the slot map of a chassis. Only static reservations and routes are changed here; the
    /// states read combine static and dynamic ones.
    /// </summary>
    public class IocChassisModel
    {
        /// <summary>
        /// Bits of the reservation and routing states the library reports.
        /// </summary>
        private const int StaticBit = 1;
        private const int DynamicBit = 2;

        private IModInstDiscovery m_modInstDiscovery;

        public IocChassisModel()
        {
            m_modInstDiscovery = new ModInstDiscovery();
            ChassisMap = new SlotRecords();
            UnknownList = new SlotRecords();
        }

        /// <summary>
        /// One record per chassis slot.
        /// </summary>
        public SlotRecords ChassisMap { get; set; }

        /// <summary>
        /// The modules of the chassis whose slot is unknown.
        /// </summary>
        public SlotRecords UnknownList { get; set; }

        /// <summary>
        /// True when a static reservation of the segment can be made (reserve) or released.
        /// </summary>
        public bool BusSegmentStaticCouldSet(int chassis, int trigger, int bus, bool reserve)
        {
            return m_modInstDiscovery.PxiTrigReserveStaticCouldSet(chassis, trigger, bus, reserve);
        }

        public void BusSegmentStaticSet(int chassis, int trigger, int bus, bool reserve)
        {
            m_modInstDiscovery.PxiTrigReserveStaticSet(chassis, trigger, bus, reserve);
        }

        /// <summary>
        /// A segment that a route drives or that drives a route shows Routed; otherwise its
        /// reservations.
        /// </summary>
        public TriggerBusStates GetBusSegmentState(int chassis, int trigger, int bus)
        {
            int source = 0;
            int routing = 0;
            m_modInstDiscovery.PxiTrigRoutingStateGet(chassis, trigger, bus, ref source, ref routing);
            if (routing != 0 || RouteState(chassis, trigger, bus - 1, bus) != 0 || RouteState(chassis, trigger, bus + 1, bus) != 0)
            {
                return TriggerBusStates.Routed;
            }
            int reserve = 0;
            m_modInstDiscovery.PxiTrigReserveStateGet(chassis, trigger, bus, ref reserve);
            switch (reserve & (StaticBit | DynamicBit))
            {
                case StaticBit:
                    return TriggerBusStates.StaticReservation;
                case DynamicBit:
                    return TriggerBusStates.DynamicReservation;
                case StaticBit | DynamicBit:
                    return TriggerBusStates.Both;
                default:
                    return TriggerBusStates.NoReservation;
            }
        }

        /// <summary>
        /// True when a static route from segment src into segment dest can be made (routed) or
        /// removed.
        /// </summary>
        public bool TriggerRouteStaticCouldSet(int chassis, int trigger, int dest, int src, bool routed)
        {
            return m_modInstDiscovery.PxiTrigRoutingStaticCouldSet(chassis, trigger, dest, src, routed);
        }

        public void TriggerRouteStaticSet(int chassis, int trigger, int dest, int src, bool routed)
        {
            m_modInstDiscovery.PxiTrigRoutingStaticSet(chassis, trigger, dest, src, routed);
        }

        /// <summary>
        /// The bridge between two adjacent segments: routed into the left one (from the right one)
        /// or into the right one, statically, dynamically or both.
        /// </summary>
        public TriggerRouteStates GetTriggerRouteState(int chassis, int trigger, int left, int right)
        {
            switch (RouteState(chassis, trigger, left, right))
            {
                case StaticBit:
                    return TriggerRouteStates.StaticRouteLeft;
                case DynamicBit:
                    return TriggerRouteStates.DynamicRouteLeft;
                case StaticBit | DynamicBit:
                    return TriggerRouteStates.BothLeft;
            }
            switch (RouteState(chassis, trigger, right, left))
            {
                case StaticBit:
                    return TriggerRouteStates.StaticRouteRight;
                case DynamicBit:
                    return TriggerRouteStates.DynamicRouteRight;
                case StaticBit | DynamicBit:
                    return TriggerRouteStates.BothRight;
            }
            return TriggerRouteStates.NoBridge;
        }

        /// <summary>
        /// The static/dynamic bits of the route from segment src into segment dest (0 when there is
        /// none or a segment does not exist).
        /// </summary>
        private int RouteState(int chassis, int trigger, int dest, int src)
        {
            int source = 0;
            int routing = 0;
            if (!m_modInstDiscovery.PxiTrigRoutingStateGet(chassis, trigger, dest, ref source, ref routing) || source != src)
            {
                return 0;
            }
            return routing & (StaticBit | DynamicBit);
        }
    }
}
