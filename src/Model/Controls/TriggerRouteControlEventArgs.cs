using System;

namespace Agilent.TMFramework.Connectivity.Model.Controls
{
    /// <summary>
    /// Provides additional information for event SingleTriggerRouteControl.ElementSelection
    /// </summary>
    public class TriggerRouteControlEventArgs : EventArgs
    {
        /// <summary>
        /// The selected bus number. Value -1 is for no selected bus.
        /// </summary>
        public int SelectedBus { get; set; }
        /// <summary>
        /// The selected route.
        /// </summary>
        public int SelectedRoute { get; set; }
        /// <summary>
        /// The selected left route.
        /// </summary>
        public int SelectedRouteLeft { get; set; }
        /// <summary>
        /// The selected right route.
        /// </summary>
        public int SelectedRouteRight { get; set; }
        /// <summary>
        /// The selected bus state.
        /// </summary>
        public TriggerBusStates BusState { get; set; }
        /// <summary>
        /// The select route state.
        /// </summary>
        public TriggerRouteStates RouteState { get; set; }
        /// <summary>
        /// Constructor
        /// </summary>
        public TriggerRouteControlEventArgs(int busNumber, TriggerBusStates busState, int route, TriggerRouteStates routeState)
        {
            SelectedBus = busNumber;
            BusState = busState;
            SelectedRoute = route;
            // Any route other than 0 or 1, such as -1 when a bus was clicked, leaves both ends at
            // 0.
            SelectedRouteLeft = 0;
            SelectedRouteRight = 0;
            // Route 0 joins buses 1 and 2 and route 1 joins buses 2 and 3, matching the bridge
            // indexes of SingleTriggerRouteControl.
            if (route == 0)
            {
                SelectedRouteLeft = 1;
                SelectedRouteRight = 2;
            }
            else if (route == 1)
            {
                SelectedRouteLeft = 2;
                SelectedRouteRight = 3;
            }
            RouteState = routeState;
        }
    }
}
