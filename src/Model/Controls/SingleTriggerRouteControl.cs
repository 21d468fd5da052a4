/*
 * Draws a row of up to three trigger bus segments joined by two bridge images, and tracks each
 * element's state and selection border. Callers set states through SetBusState and
 * SetTriggerRouteState, which store the state and pick an image at state times three from the
 * designer's image lists. Hovering shows the next image in that group of three and leaving
 * restores the first, both read from the stored state. Clicks raise ElementSelection with the
 * element's number and stored state, and the bus count in Busses decides which elements are shown
 * when the control loads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity.Model.Controls
{
    public partial class SingleTriggerRouteControl : UserControl
    {
        /// <summary>
        /// Handlers get the bus or bridge that was clicked, with -1 for whichever kind was not
        /// clicked.
        /// </summary>
        public delegate void ElementSelectionDelegate(object sender, TriggerRouteControlEventArgs args);
        /// <summary>
        /// Raised only when it has subscribers; no event is built otherwise.
        /// </summary>
        public event ElementSelectionDelegate ElementSelection;

        /// <summary>
        /// Upper bound for the bus numbers that the setters, selection and hover handlers accept,
        /// and for how many segments are shown on load.
        /// </summary>
        private int _maxBusses = 3;

        public SingleTriggerRouteControl()
        {
            InitializeComponent();
            // Bus numbers 1 to 3 are used directly as indexes, so these arrays have four slots and
            // slot 0 is never reached through a bus number.
            _busses = new System.Windows.Forms.PictureBox[] { _pbTrigSegment1, _pbTrigSegment1, _pbTrigSegment2, _pbTrigSegment3 };
            _busStates = new TriggerBusStates[4];
            _routes = new PictureBox[] { _pbBridge1to2, _pbBridge2to3 };
            // One state per bridge: index 0 joins buses 1 and 2, index 1 joins buses 2 and 3.
            _routeStates = new TriggerRouteStates[2];
            _maxBusses = 3;
        }

        /// <summary>
        /// Not checked against the three segment boxes; it is read by InitializeTriggerVisibility
        /// only on Load, so setting it later does not change which elements are shown.
        /// </summary>
        public int Busses { get { return _maxBusses; } set { _maxBusses = value; } }

        public void ClearSelection()
        {
            // Loops over every slot, so borders are removed whatever the current bus count.
            for (int i = 0; i < _busses.Length; i++)
            {
                _busses[i].BorderStyle = BorderStyle.None;
            }
            for (int i = 0; i < _routes.Length; i++)
            {
                _routes[i].BorderStyle = BorderStyle.None;
            }
        }

        public void SetBusSelection(int busNumber, bool state)
        {
            // Passes -1 as the bridge so SetSelection only looks at the bus.
            SetSelection(busNumber, -1, state);
        }

        public void SetTriggerRouteSelection(int leftBus, int rightBus, bool state)
        {
            // An unsupported pair gives -1, which SetSelection ignores, so nothing changes.
            int bridge = GetTriggerRouteIndex(leftBus, rightBus);
            SetSelection(-1, bridge, state);
        }

        public void SetBusState(int busNumber, TriggerBusStates state)
        {
            // Bus numbers outside 1 to _maxBusses are silently ignored.
            if (busNumber < 1 || busNumber > _maxBusses)
            {
                return;
            }
            _busStates[busNumber] = state;
            PictureBox busPictureBox = _busses[busNumber];
            // Each state has three images in a row; the first is the normal image. A state whose
            // integer value is 2 shows image 6 here and image 7 while hovered.
            busPictureBox.Image = _busImageList.Images[(((int)state) * 3)];
        }

        public void SetTriggerRouteState(int leftBus, int rightBus, TriggerRouteStates state)
        {
            int bridge = GetTriggerRouteIndex(leftBus, rightBus);
            // A pair other than (1,2) or (2,3) yields -1 and SetBridgeState returns without
            // change.
            SetBridgeState(bridge, state);
        }

        private void InitializeTriggerVisibility()
        {
            for (int i = 0; i < _busses.Length; i++)
            {
                _busses[i].Visible = false;
            }
            for (int i = 0; i < _routes.Length; i++)
            {
                _routes[i].Visible = false;
            }
            // Everything is hidden first, then shown by count: three buses show segment 3 and the
            // bridge 2 to 3, two add segment 2 and the bridge 1 to 2, one adds segment 1.
            if (_maxBusses >= 3)
            {
                _busses[3].Visible = true;
                _routes[1].Visible = true;
            }
            if (_maxBusses >= 2)
            {
                _busses[2].Visible = true;
                _routes[0].Visible = true;
            }
            if (_maxBusses >= 1)
            {
                _busses[1].Visible = true;
            }
        }
        private void SetBridgeState(int bridge, TriggerRouteStates state)
        {
            if (bridge < 0 || bridge >= _routes.Length)
            {
                return;
            }
            _routeStates[bridge] = state;
            PictureBox pictureBox = _routes[bridge];
            // Uses the same three-images-per-state layout as the bus images, so a state of integer
            // value 5 shows route image 15.
            pictureBox.Image = _routeImageList.Images[(((int)state) * 3)];

        }

        private int GetTriggerRouteIndex(int leftBus, int rightBus)
        {
            int bridge = -1;

            // Only the adjacent left-to-right pairs map to a bridge; reversed or other pairs
            // return -1.
            if (leftBus == 1 && rightBus == 2)
            {
                bridge = 0;
            }
            if (leftBus == 2 && rightBus == 3)
            {
                bridge = 1;
            }
            return bridge;
        }

        private void SetSelection(int busNumber, int bridge, bool state)
        {
            BorderStyle borderStyle = state ? BorderStyle.FixedSingle : BorderStyle.None;
            // A valid bus number takes priority; the bridge is used only when the bus number is
            // out of range, which is why callers pass -1 for the unused one.
            if (busNumber > 0 && busNumber <= _maxBusses)
            {
                _busses[busNumber].BorderStyle = borderStyle;
            }
            else if (bridge >= 0 && bridge < _routes.Length)
            {
                _routes[bridge].BorderStyle = borderStyle;
            }
        }
        #region event handlers

        private void OnSelect(int segment, int bridge)
        {
            if (ElementSelection != null)
            {
                // A click on a bridge passes segment -1, so the default bus state is sent instead
                // of an array lookup.
                TriggerBusStates busState = TriggerBusStates.NoReservation;
                if (segment > 0)
                {
                    busState = _busStates[segment];
                }
                TriggerRouteStates routeState = TriggerRouteStates.NoBridge;
                if (bridge >= 0)
                {
                    routeState = _routeStates[bridge];
                }
                // The event args turn bridge 0 into buses 1 and 2 and bridge 1 into buses 2 and 3.
                ElementSelection(this, new TriggerRouteControlEventArgs(
                    segment, busState, bridge, routeState));
            }
        }

        private void _pbTrigSegment1_Click(object sender, EventArgs e)
        {
            OnSelect(1, -1);
        }

        private void _pbTrigSegment2_Click(object sender, EventArgs e)
        {
            OnSelect(2, -1);
        }

        private void _pbTrigSegment3_Click(object sender, EventArgs e)
        {
            OnSelect(3, -1);
        }

        private void _pbBridge1to2_Click(object sender, EventArgs e)
        {
            OnSelect(-1, 0);
        }

        private void _pbBridge2to3_Click(object sender, EventArgs e)
        {
            OnSelect(-1, 1);
        }

        private void TriggerRouteControl_Load(object sender, EventArgs e)
        {
            // Visibility depends on Busses, so it must be set before the control is loaded.
            InitializeTriggerVisibility();
        }

        private void MouseEnterBus(int busNumber, object sender, EventArgs e)
        {
            if (busNumber < 1 || busNumber > _maxBusses)
            {
                return;
            }
            if (busNumber <= _maxBusses)
            {
                TriggerBusStates state = _busStates[busNumber];
                PictureBox busPictureBox = _busses[busNumber];
                // Adding 1 selects the hover image from the state's group of three.
                busPictureBox.Image = _busImageList.Images[(((int)state) * 3) + 1];
            }
        }

        private void MouseLeaveBus(int busNumber, object sender, EventArgs e)
        {
            if (busNumber < 1 || busNumber > _maxBusses)
            {
                return;
            }
            if (busNumber <= _maxBusses)
            {
                TriggerBusStates state = _busStates[busNumber];
                PictureBox busPictureBox = _busses[busNumber];
                // Restores the normal image for the stored state, so any state change made while
                // hovering shows after leaving.
                busPictureBox.Image = _busImageList.Images[(((int)state) * 3)];
            }
        }

        private void MouseEnterRoute(int route)
        {
            if (route < 0 || route >= _routes.Length)
            {
                return;
            }
            // Hover only changes the image when the bridge is in use: bridge 1 needs at least
            // three buses and bridge 0 at least two, matching InitializeTriggerVisibility.
            if ((route == 1 && _maxBusses >= 3) || (route == 0 && _maxBusses >= 2))
            {
                TriggerRouteStates state = _routeStates[route];
                PictureBox routePictureBox = _routes[route];
                routePictureBox.Image = _routeImageList.Images[(((int)state) * 3) + 1];
            }
        }
        private void MouseLeaveRoute(int route)
        {
            if (route < 0 || route >= _routes.Length)
            {
                return;
            }
            // Same bus-count check as MouseEnterRoute so enter and leave change the same bridges.
            if ((route == 1 && _maxBusses >= 3) || (route == 0 && _maxBusses >= 2))
            {
                TriggerRouteStates state = _routeStates[route];
                PictureBox routePictureBox = _routes[route];
                routePictureBox.Image = _routeImageList.Images[(((int)state) * 3)];
            }
        }
        private void _pbTrigSegment1_MouseEnter(object sender, EventArgs e)
        {
            MouseEnterBus(1, sender, e);
        }

        private void _pbTrigSegment1_MouseLeave(object sender, EventArgs e)
        {
            MouseLeaveBus(1, sender, e);
        }

        private void _pbTrigSegment2_MouseEnter(object sender, EventArgs e)
        {
            MouseEnterBus(2, sender, e);
        }

        private void _pbTrigSegment2_MouseLeave(object sender, EventArgs e)
        {
            MouseLeaveBus(2, sender, e);
        }

        private void _pbTrigSegment3_MouseEnter(object sender, EventArgs e)
        {
            MouseEnterBus(3, sender, e);
        }

        private void _pbTrigSegment3_MouseLeave(object sender, EventArgs e)
        {
            MouseLeaveBus(3, sender, e);
        }

        private void _pbBridge1to2_MouseEnter(object sender, EventArgs e)
        {
            MouseEnterRoute(0);
        }

        private void _pbBridge1to2_MouseLeave(object sender, EventArgs e)
        {
            MouseLeaveRoute(0);
        }

        private void _pbBridge2to3_MouseEnter(object sender, EventArgs e)
        {
            MouseEnterRoute(1);
        }

        private void _pbBridge2to3_MouseLeave(object sender, EventArgs e)
        {
            MouseLeaveRoute(1);
        }

        #endregion
    }
}
