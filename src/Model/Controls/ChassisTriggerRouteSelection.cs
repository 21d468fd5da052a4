using System;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity.Model.Controls
{
    /// <summary>
    /// Arguments that summarize a request for a specific trigger line bus selection.
    /// </summary>
    public class ChassisTriggerBusSelected : EventArgs
    {
        /// <summary>
        /// This is the zero-based trigger line, 0 to 7, taken from the row that raised the
        /// selection.
        /// </summary>
        public int Trigger { get; set; }

        public int Bus { get; set; }

        public TriggerBusStates State { get; set; }
    }

    /// <summary>
    /// Arguments that summarize a request for a specific trigger line bridge selection.
    /// </summary>
    public class ChassisTriggerRouteSelected : EventArgs
    {
        public int Trigger { get; set; }

        public int LeftBus { get; set; }

        public int RightBus { get; set; }

        public TriggerRouteStates State { get; set; }
    }
}
