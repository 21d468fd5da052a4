using System;
using System.Linq;
using System.Windows.Forms;
using Agilent.TMFramework.Connectivity.Model.DerivedElements.PxiChassisMVC;

namespace Agilent.TMFramework.Connectivity.Model.Controls
{
    public partial class ChassisTriggerRouteMaster : UserControl
    {
        /// <summary>
        /// Each row control's position in the array is its zero-based trigger line, so row 1 is
        /// trigger 0 and row 8 is trigger 7. Handlers and InitializeTriggerStates index by that
        /// position.
        /// </summary>
        public ChassisTriggerRouteMaster()
        {
            // This must run before the array is built. Until then the row fields are null, and the
            // array would hold nulls.
            InitializeComponent();

            // Load up array of trigger controls.
            m_triggerControls = new SingleTriggerRouteControl[] { singleTriggerRouteControl1, singleTriggerRouteControl2, 
                singleTriggerRouteControl3, singleTriggerRouteControl4, singleTriggerRouteControl5, singleTriggerRouteControl6, 
                singleTriggerRouteControl7, singleTriggerRouteControl8 };
        }

        /// <summary>
        /// Event raised when single bus segment state changes.
        /// </summary>
        public event SegmentSelectedEventDelegate BusSelected;

        public delegate void SegmentSelectedEventDelegate(object sender, ChassisTriggerBusSelected selection);

        /// <summary>
        /// Event raised when single trigger bridge state changes.
        /// </summary>
        public event BridgeSelectedEventDelegate RouteSelected;
        public delegate void BridgeSelectedEventDelegate(object sender, ChassisTriggerRouteSelected selection);

        /// <summary>
        /// Traditional number of trigger busses in modular PXI chassis.
        /// </summary>
        public int Busses
        {
            get { return m_busses; }
            // This is not validated and not pushed to the rows here. Rows and headers take the
            // value only on Load, so set it before the control is loaded.
            set { m_busses = value; }
        }

        /// <summary>
        /// Indicates control will only show static reservation and routing information (i.e., no 
        /// information about dynamic routes.
        /// </summary>
        public bool StaticInformationOnly
        {
            get { return _staticInformationOnly; }
            // This only affects later InitializeTriggerStates calls. Rows already drawn keep their
            // current states until states are reloaded.
            set { _staticInformationOnly = value;}
        }

        /// <summary>
        /// Sets bus selection for specific trigger.
        /// </summary>
        /// <param name="triggerLine">Trigger line to update.</param>
        /// <param name="busNumber">Selected bus.</param>
        /// <param name="state">Intended state</param>
        public void SetBusSelection(int triggerLine, int busNumber, bool state)
        {
            // Clear current selections.
            foreach (SingleTriggerRouteControl triggerControl in m_triggerControls)
            {
                // Every row is cleared first, so at most one selection exists across the whole
                // panel.
                triggerControl.ClearSelection();
            }

            // Ignore rest if for some reason the trigger line is invalid.
            if (triggerLine < 0 || triggerLine >= m_triggerControls.Length)
            {
                // An out-of-range line still leaves all rows cleared, with no error.
                return;
            }

            // Tell trigger control to set selection.
            m_triggerControls[triggerLine].SetBusSelection(busNumber, state);
        }

        /// <summary>
        /// Sets bridge selection for a specific trigger.
        /// </summary>
        /// <param name="triggerLine">Trigger line to update.</param>
        /// <param name="leftBus">Selected left bus segment bounding bridge.</param>
        /// <param name="rightBus">Selected right bus segment bounding bridge.</param>
        /// <param name="state">Intended routing state.</param>
        public void SetTriggerRouteSelection(int triggerLine, int leftBus, int rightBus, bool state)
        {
            // Clear current selections.
            foreach (SingleTriggerRouteControl triggerControl in m_triggerControls)
            {
                triggerControl.ClearSelection();
            }

            // Make sure trigger line value is legal.
            if (triggerLine < 0 || triggerLine >= m_triggerControls.Length)
            {
                return;
            }

            // Tell control to set selection.
            m_triggerControls[triggerLine].SetTriggerRouteSelection(leftBus, rightBus, state);
        }

        /// <summary>
        /// Acquires data from chassis model and sets states accordingly.
        /// </summary>
        /// <param name="chassisNumber">Number of chassis to poll.</param>
        /// <param name="chassisModel">Chassis model from which to acquire states.</param>
        public void InitializeTriggerStates(int chassisNumber, IocChassisModel chassisModel)
        {
            // Update all the trigger coarse bus and bridge states.
            for (int i = 0; i < 8; i++)
            {
                // The loop has a fixed count of eight and assumes the array holds exactly eight
                // rows.
                SingleTriggerRouteControl triggerControl = m_triggerControls[i];

                // Update coarse bus segment states.
                for (int j = 1; j <= (m_busses > 3 ? 3 : m_busses); j++)
                {
                    TriggerBusStates busState = chassisModel.GetBusSegmentState(chassisNumber, i, j);
                    busState = ConvertStateValues(busState);
                    triggerControl.SetBusState(j, busState);
                }

                // Update bridge states.
                if (m_busses >= 2)
                {
                    // Bridges exist only between adjacent segments, so two segments give one
                    // bridge (1-2) and three give two (1-2 and 2-3).
                    TriggerRouteStates routeState = chassisModel.GetTriggerRouteState(chassisNumber, i, 1, 2);
                    routeState = ConvertRouteStateValues(routeState);
                    triggerControl.SetTriggerRouteState(1, 2, routeState);
                }

                if (m_busses >= 3)
                {
                    TriggerRouteStates routeState = chassisModel.GetTriggerRouteState(chassisNumber, i, 2, 3);
                    routeState = ConvertRouteStateValues(routeState);
                    triggerControl.SetTriggerRouteState(2, 3, routeState);
                }
            }
        }

        /// <summary>
        /// Determines if any embellishment on route state values is required.
        /// </summary>
        private TriggerRouteStates ConvertRouteStateValues(TriggerRouteStates routeState)
        {
            // See if just showing static information, if so hide elements below.
            if (StaticInformationOnly)
            {
                // A purely dynamic route is hidden entirely. A route that is both static and
                // dynamic keeps only its static part.
                if (routeState == TriggerRouteStates.DynamicRouteLeft || routeState == TriggerRouteStates.DynamicRouteRight)
                {
                    routeState = TriggerRouteStates.NoBridge;
                }
                else if (routeState == TriggerRouteStates.BothLeft)
                {
                    routeState = TriggerRouteStates.StaticRouteLeft;
                }
                else if (routeState == TriggerRouteStates.BothRight)
                {
                    routeState = TriggerRouteStates.StaticRouteRight;
                }
            }
            return routeState;
        }

        /// <summary>
        /// Determines if any embellishment on bus state values is required.
        /// </summary>
        private TriggerBusStates ConvertStateValues(TriggerBusStates state)
        {
            // See if just showing static information, if so hide elements below.
            if (StaticInformationOnly)
            {
                // A purely dynamic reservation shows as none. A combined reservation shows only
                // its static part.
                if (state == TriggerBusStates.DynamicReservation)
                {
                    state = TriggerBusStates.NoReservation;
                }
                else if (state == TriggerBusStates.Both)
                {
                    state = TriggerBusStates.StaticReservation;
                }
            }

            return state;
        }

        /// <summary>
        /// Just assign busses once control is loaded.
        /// </summary>
        private void ChassisTriggerRouteMaster_Load(object sender, EventArgs e)
        {
            // The bus count reaches the rows and headers only here, so later changes to Busses are
            // not shown.
            InitializeBusses();
        }

        /// <summary>
        /// Set up the bus count.
        /// </summary>
        private void InitializeBusses()
        {
            // Update all the associated bus count properties.
            foreach (Control control in Controls)
            {
                // Only the row controls get the count. Labels in the same collection are skipped.
                if (control is SingleTriggerRouteControl)
                {
                    SingleTriggerRouteControl single = control as SingleTriggerRouteControl;
                    single.Busses = m_busses;
                }
            }

            // Make sure all headers are set correctly.
            lblBus3.Visible = m_busses >= 3;
            lblBus2.Visible = m_busses >= 2;
            lblBus1.Visible = m_busses >= 1; // Not all base chassis have multiple segments.
        }

        /// <summary>
        /// Send event for bus selection.
        /// </summary>
        private void OnBusSelection(int trigger, int busNumber, TriggerBusStates state)
        {
            ChassisTriggerBusSelected selection;
            // With no subscribers, no event arguments are built.
            if (BusSelected != null)
            {
                selection = new ChassisTriggerBusSelected();
                selection.Trigger = trigger;
                selection.Bus = busNumber;
                selection.State = state;
                BusSelected(this, selection);
            }
        }

        /// <summary>
        /// Sends event for route selection.
        /// </summary>
        private void OnRouteSelection(int trigger, int leftBus, int rightBus, TriggerRouteStates state)
        {
            ChassisTriggerRouteSelected selection;
            // With no subscribers, no event arguments are built.
            if (RouteSelected != null)
            {
                selection = new ChassisTriggerRouteSelected();
                selection.Trigger = trigger;
                selection.LeftBus = leftBus;
                selection.RightBus = rightBus;
                selection.State = state;
                RouteSelected(this, selection);
            }
        }

        /// <summary>
        /// Method that handles a change to a selection on a trigger route control row.
        /// </summary>
        private void triggerSelectionChanged(int trigger, TriggerRouteControlEventArgs args)
        {
            // Deal with bus selection.
            if (args.SelectedBus >= 0)
            {
                OnBusSelection(trigger, args.SelectedBus, args.BusState);
            }
            else if (args.SelectedRoute >= 0)
            {
                OnRouteSelection(trigger, args.SelectedRouteLeft, args.SelectedRouteRight, args.RouteState);
            }
        }

        #region Event handling.
        /// <summary>
        /// Handle change in selection.
        /// </summary>
        private void singleTriggerRouteControl1_ElementSelection(object sender, TriggerRouteControlEventArgs args)
        {
            // Each handler passes its row's zero-based trigger line, matching the "Trigger 0" to
            // "Trigger 7" labels.
            triggerSelectionChanged(0, args);
        }

        private void singleTriggerRouteControl2_ElementSelection(object sender, TriggerRouteControlEventArgs args)
        {
            triggerSelectionChanged(1, args);
        }

        private void singleTriggerRouteControl3_ElementSelection(object sender, TriggerRouteControlEventArgs args)
        {
            triggerSelectionChanged(2, args);
        }

        private void singleTriggerRouteControl4_ElementSelection(object sender, TriggerRouteControlEventArgs args)
        {
            triggerSelectionChanged(3, args);
        }

        private void singleTriggerRouteControl5_ElementSelection(object sender, TriggerRouteControlEventArgs args)
        {
            triggerSelectionChanged(4, args);
        }

        private void singleTriggerRouteControl6_ElementSelection(object sender, TriggerRouteControlEventArgs args)
        {
            triggerSelectionChanged(5, args);
        }

        private void singleTriggerRouteControl7_ElementSelection(object sender, TriggerRouteControlEventArgs args)
        {
            triggerSelectionChanged(6, args);
        }

        private void singleTriggerRouteControl8_ElementSelection(object sender, TriggerRouteControlEventArgs args)
        {
            triggerSelectionChanged(7, args);
        }
        #endregion

        private SingleTriggerRouteControl[] m_triggerControls;

        private bool _staticInformationOnly;

        private int m_busses;



    }
}
