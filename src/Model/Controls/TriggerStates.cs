namespace Agilent.TMFramework.Connectivity.Model.Controls
{
    /// <summary>
    /// State of one trigger bus segment on one trigger line. The value times 3 is the index of its
    /// picture in SingleTriggerRouteControl's bus image list (normal, hover, selected).
    /// </summary>
    public enum TriggerBusStates
    {
        NoReservation = 0,
        StaticReservation = 1,
        DynamicReservation = 2,
        /// <summary> Reserved statically and dynamically. </summary>
        Both = 3,
        /// <summary> The segment is the source or the destination of a trigger route. </summary>
        Routed = 4
    }

    /// <summary>
    /// State of the bridge between two adjacent bus segments on one trigger line: the direction
    /// the trigger is routed (Left = into the left segment) and whether the route is static,
    /// dynamic or both. The value times 3 is the index of its picture in SingleTriggerRouteControl's
    /// route image list.
    /// </summary>
    public enum TriggerRouteStates
    {
        NoBridge = 0,
        DynamicRouteLeft = 1,
        DynamicRouteRight = 2,
        StaticRouteLeft = 3,
        StaticRouteRight = 4,
        BothLeft = 5,
        BothRight = 6
    }
}
