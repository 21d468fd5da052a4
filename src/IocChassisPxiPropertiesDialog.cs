/*
 * Shows and edits the static trigger reservations and static trigger routes of one PXI chassis.
 * The constructor builds a fresh IocChassisModel and sizes the route-master control from the
 * chassis' comma-separated trigger bus list. On Load the route master draws its trigger states
 * from that model. Clicking a bus segment or a route stores the selection in shared fields, plus a
 * flag that records which kind it was, and the set control then shows what the model allows.
 * Picking an action in the set control applies it to the model, reads the resulting state back and
 * redraws both controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Agilent.TMFramework.Connectivity.Model.Controls;
using Agilent.TMFramework.Connectivity.Model.DerivedElements.PxiChassisMVC;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// A PropertiesDialog for the PXI chassis
    /// </summary>
    public class IocChassisPxiPropertiesDialog : IocDevicePropertiesDialog
    {
        private IocChassisPxi m_iocChassis;
        private IocChassisModel m_chassisModel;
        /// <summary>
        /// Number of entries in the trigger bus list; for example "0,1,2" gives 3, and an empty
        /// string still gives 1.
        /// </summary>
        private int m_numBusses;
        private int m_chassisNumber;
        /// <summary>
        /// Selection fields below are written by the two selection handlers and read by the
        /// SelectionMade handler, so they always describe the last clicked bus segment or route.
        /// </summary>
        private int m_currentTrigger;
        private int m_currentBus;
        private int m_currentLeft;
        private int m_currentRight;
        private TriggerBusStates m_currentBusState;
        private TriggerRouteStates m_currentTriggerRouteState;
        /// <summary>
        /// True after a bus segment click, false after a route click, and false before any click;
        /// it picks which branch the SelectionMade handler runs.
        /// </summary>
        private bool m_busIsSelected;
        private IContainer components;
        private ChassisTriggerRouteMaster chassisTriggerRouteMaster1;
        private ChassisDialogTriggerSetControl chassisDialogTriggerSetControl1;



        /// <summary>
        /// Default constructor for IOC Config designer support
        /// </summary>
        /// <remarks>Obsolete attribute suppresses 618 Compiler Warning.
        /// This suppresses Default Constructor Warning for Visual Studio Designer Support</remarks>
        [Obsolete]
        public IocChassisPxiPropertiesDialog()
        {
            // Builds only the designer layout, leaving the chassis and model fields null.
            InitializeComponent();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public IocChassisPxiPropertiesDialog(IocElement element, IocModel model, ApplicationServices services) : base(element, model, services)
        {
            InitializeComponent();
            // The element must be an IocChassisPxi; otherwise the cast yields null and
            // InitializeChassisTriggerView fails when it reads ChassisInfo.
            m_iocChassis = element as IocChassisPxi;
            m_chassisModel = new IocChassisModel();

            // Must run after InitializeComponent because it writes to the route-master control
            // created there.
            InitializeChassisTriggerView();
        }

        /// <summary>
        /// UpdatePropertiesDialog
        /// </summary>
        public override void UpdatePropertiesDialog()
        {
            base.UpdatePropertiesDialog();
        }

        void InitializeChassisTriggerView()
        {
            m_numBusses = m_iocChassis.ChassisInfo.triggerBusList.Split(',').Length;
            m_chassisNumber = m_iocChassis.ChassisNumber;
            
            // Replaces the designer default of three busses with the count from the chassis.
            this.chassisTriggerRouteMaster1.Busses = m_numBusses;
        }

        /// <summary>
        /// Load handler that sets the synopsis and title and then has the route master draw the
        /// trigger states for this chassis from the shared model.
        /// </summary>
        void IocChassisPropertiesDialog_Load(object sender, EventArgs e)
        {
            this.DialogAction = ResMgr.GetString("ChassisPxiDialog_DialogSynopsis");

            string untitled = ResMgr.GetString("ChassisPxiDialog_ViewTitle");
            this.FormatPropertyDialogTitleWithDisplayName(untitled, m_iocChassis);

            //Initialize triggerstates and model
            this.chassisTriggerRouteMaster1.InitializeTriggerStates(m_chassisNumber, m_chassisModel);
        }

        /// <summary>
        /// Highlights the clicked segment, stores it as the current selection, switches
        /// SelectionMade to bus mode and shows the segment's reservation options.
        /// </summary>
        void chassisTriggerRouteMaster1_BusSelected(object sender, ChassisTriggerBusSelected selection)
        {
            this.chassisTriggerRouteMaster1.SetBusSelection(selection.Trigger, selection.Bus, true);
            m_currentTrigger = selection.Trigger;
            m_currentBus = selection.Bus;
            m_currentBusState = selection.State;
            m_busIsSelected = true;
            SetCurrentBusReservationState(m_currentTrigger, m_currentBus, m_currentBusState);
        }


        /// <summary>
        /// Asks the model whether the segment could be reserved and whether it could be unreserved,
        /// enables the button when either is possible, and lets the state pick the message and
        /// flags. NoReservation and DynamicReservation show as not reserved, while
        /// StaticReservation, Both and Routed show as reserved. Any other state keeps the false and
        /// empty defaults.
        /// </summary>
        private void SetCurrentBusReservationState(int triggerLine, int busNumber, TriggerBusStates state)
        {
            // The final argument chooses the operation tested: true for reserve, false for
            // unreserve.
            bool possibleReserve = m_chassisModel.BusSegmentStaticCouldSet(m_chassisNumber, triggerLine, busNumber, true);
            bool possibleUnreserve = m_chassisModel.BusSegmentStaticCouldSet(m_chassisNumber, triggerLine, busNumber, false);
            bool buttonEnabled = false; 
            bool isReserved = false;
            bool isInRoute = false;
            string message = string.Empty;
            switch (state)
            {
                case TriggerBusStates.NoReservation:
                    buttonEnabled = possibleReserve | possibleUnreserve;
                    message = "Can be reserved";
                    isReserved = false;
                    break;
                case TriggerBusStates.StaticReservation:
                    buttonEnabled = possibleReserve | possibleUnreserve;
                    message = "Can be unreserved";
                    isReserved = true;
                    break;
                case TriggerBusStates.DynamicReservation:
                    buttonEnabled = possibleReserve | possibleUnreserve;
                    message = "Can be reserved";
                    isReserved = false;
                    break;
                case TriggerBusStates.Both:
                    buttonEnabled = possibleReserve | possibleUnreserve;
                    message = "Can be unreserved";
                    isReserved = true;
                    break;
                case TriggerBusStates.Routed:
                    buttonEnabled = possibleReserve | possibleUnreserve;
                    message = "Cannot be reserved because it is part of a trigger route";
                    isReserved = true;
                    isInRoute = true;
                    break;
            }

            this.chassisDialogTriggerSetControl1.TriggerReservation(isReserved, isInRoute, buttonEnabled, message, possibleReserve, possibleUnreserve);
        }

        /// <summary>
        /// Tests the three static route operations for the clicked bridge, turns the answers into a
        /// message, and passes them to the set control together with the unchanged route state.
        /// </summary>
        private void SetCurrentTriggerRouteState(int triggerLine, int left, int right, TriggerRouteStates state)
        {
            bool possibleStaticRouteLeft = m_chassisModel.TriggerRouteStaticCouldSet(m_chassisNumber, triggerLine, left, right, true);
            // Left and right are swapped because the model takes destination before source:
            // left-then-right tests a route toward the left bus, right-then-left a route toward
            // the right.
            bool possibleStaticRouteRight = m_chassisModel.TriggerRouteStaticCouldSet(m_chassisNumber, triggerLine, right, left, true);
            bool possibleStaticRouteRemove = m_chassisModel.TriggerRouteStaticCouldSet(m_chassisNumber, triggerLine, left, right, false);

            // Packs the answers into 0 to 7, with left worth 4, right 2 and remove 1; for example,
            // left and remove possible but not right gives 4+0+1 = 5, "cannot be routed right".
            int possibilityCode = ((possibleStaticRouteLeft ? 1 : 0) << 2) + ((possibleStaticRouteRight ? 1 : 0) << 1) + (possibleStaticRouteRemove ? 1 : 0);


            bool buttonEnabled = false; 
            string message = string.Empty;

            switch (possibilityCode)
            {
                case 0:
                    message = "This trigger cannot be statically routed";
                    break;
                case 1:
                    message = "The static route can only be removed";
                    break;
                case 2:
                    message = "The trigger can only be routed right";
                    break;
                case 3:
                    message = "The trigger cannot be routed left";
                    break;
                case 4:
                    message = "The trigger can only be routed left";
                    break;
                case 5:
                    message = "The trigger cannot be routed right";
                    break;
                case 6:
                    message = "The trigger must be routed left or right";
                    break;
                case 7:
                    message = "This trigger route is unrestricted";
                    break;
            }

            this.chassisDialogTriggerSetControl1.TriggerRouting(state, buttonEnabled, message, possibleStaticRouteLeft, possibleStaticRouteRight, possibleStaticRouteRemove);
            
        }

        /// <summary>
        /// Clears the bus flag so the next SelectionMade takes the route branch, stores the bridge
        /// and its state, highlights it, and shows its routing options.
        /// </summary>
        void chassisTriggerRouteMaster1_RouteSelected(object sender, ChassisTriggerRouteSelected selection)
        {
            m_busIsSelected = false;
            m_currentLeft = selection.LeftBus;
            m_currentRight = selection.RightBus;
            m_currentTrigger = selection.Trigger;
            m_currentTriggerRouteState = selection.State;
            this.chassisTriggerRouteMaster1.SetTriggerRouteSelection(m_currentTrigger, m_currentLeft, m_currentRight, true);
            SetCurrentTriggerRouteState(m_currentTrigger, m_currentLeft, m_currentRight, m_currentTriggerRouteState);
        }

        /// <summary>
        /// Applies the chosen action to the model for whichever kind of item was clicked last.
        /// </summary>
        void chassisDialogTriggerSetControl1_SelectionMade(object sender, int selectionIndex)
        {
            if (m_busIsSelected)
            {
                // Index 0 reserves the segment; any other index unreserves it, and the change is
                // made only when the model allows it.
                bool set = selectionIndex == 0;
                if (m_chassisModel.BusSegmentStaticCouldSet(m_chassisNumber, m_currentTrigger, m_currentBus, set))
                {
                    m_chassisModel.BusSegmentStaticSet(m_chassisNumber, m_currentTrigger, m_currentBus, set);
                }

                // The state is read back from the model, not assumed, so the display matches what
                // was actually applied.
                m_currentBusState = m_chassisModel.GetBusSegmentState(m_chassisNumber, m_currentTrigger, m_currentBus);
                SetCurrentBusReservationState(m_currentTrigger, m_currentBus, m_currentBusState);

            }
            else
            {
                // Remove current route
                int dest = GetTriggerDestination(m_currentTriggerRouteState, m_currentLeft, m_currentRight);
                // The existing route is removed first, using the destination and source derived
                // from the current state; for NoBridge and any other non-route state both are 0.
                // Example: StaticRouteLeft with left 1 and right 2 gives dest 1, src 2.
                int src = GetTriggerSource(m_currentTriggerRouteState, m_currentLeft, m_currentRight);

                // This removal is not checked with TriggerRouteStaticCouldSet.
                m_chassisModel.TriggerRouteStaticSet(m_chassisNumber, m_currentTrigger, dest, src, false);

                // Index 2 only removes the route; 0 routes toward the left bus and 1 toward the
                // right. Any other index keeps the dest and src of the removed route, so that
                // route is applied again if allowed.
                bool set = !(selectionIndex == 2);
                if (set)
                {
                    if (selectionIndex == 0)
                    {
                        dest = m_currentLeft;
                        src = m_currentRight;
                    }
                    else if (selectionIndex == 1)
                    {
                        dest = m_currentRight;
                        src = m_currentLeft;
                    }
                   
                    // If the model refuses the new route, the old one stays removed, so the bridge
                    // is left without a static route.
                    if (m_chassisModel.TriggerRouteStaticCouldSet(m_chassisNumber, m_currentTrigger, dest, src, set))
                    {
                        m_chassisModel.TriggerRouteStaticSet(m_chassisNumber, m_currentTrigger, dest, src, set);
                    }

                }

                m_currentTriggerRouteState =m_chassisModel.GetTriggerRouteState(m_chassisNumber, m_currentTrigger, m_currentLeft, m_currentRight);
                SetCurrentTriggerRouteState(m_currentTrigger, m_currentLeft, m_currentRight, m_currentTriggerRouteState);
            }
            
            // Runs after either branch, so the route master redraws every trigger state from the
            // updated model.
            this.chassisTriggerRouteMaster1.InitializeTriggerStates(m_chassisNumber, m_chassisModel);


        }

        /// <summary>
        /// The source is the bus opposite the destination: the right bus for a left route and the
        /// left bus for a right route; any other state gives 0.
        /// </summary>
        private int GetTriggerSource(TriggerRouteStates currentState, int currentLeft, int currentRight)
        {
            int source = 0;
            switch (currentState)
            {
                case TriggerRouteStates.StaticRouteLeft:
                case TriggerRouteStates.BothLeft:
                    source = currentRight;
                    break;
                case TriggerRouteStates.StaticRouteRight:
                case TriggerRouteStates.BothRight:
                    source = currentLeft;
                    break;
                case TriggerRouteStates.NoBridge:
                    source = 0;
                    break;
                default:
                    source = 0;
                    break;
            }
            return source;
        }

        /// <summary>
        /// The destination is the bus on the side the state names; any other state gives 0.
        /// </summary>
        private int GetTriggerDestination(TriggerRouteStates currentState, int currentLeft, int currentRight)
        {
            int destination = 0;
            switch (currentState)
            {
                case TriggerRouteStates.StaticRouteLeft:
                case TriggerRouteStates.BothLeft:
                    destination = currentLeft;
                    break;
                case TriggerRouteStates.StaticRouteRight:
                case TriggerRouteStates.BothRight:
                    destination = currentRight;
                    break;
                case TriggerRouteStates.NoBridge:
                    destination = 0;
                    break;
                default:
                    destination = 0;
                    break;
            }
            return destination;
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the designer component container before the base dialog disposes the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout that positions the inherited buttons and hides Cancel, which shares OK's
        /// location. It creates the two trigger controls and wires their events, plus the Load
        /// event.
        /// </summary>
        private void InitializeComponent()
        {
            this.chassisTriggerRouteMaster1 = new Agilent.TMFramework.Connectivity.Model.Controls.ChassisTriggerRouteMaster();
            this.chassisDialogTriggerSetControl1 = new Agilent.TMFramework.Connectivity.Model.Controls.ChassisDialogTriggerSetControl();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(227, 563);
            this.m_toolTips.SetToolTip(this.buttonOK, "Accept the changes in this dialog and close it");
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(227, 563);
            this.m_toolTips.SetToolTip(this.buttonCancel, "Discard the changes in this dialog and close it");
            this.buttonCancel.Visible = false;
            // 
            // m_helpButton
            // 
            this.m_helpButton.Location = new System.Drawing.Point(315, 563);
            this.m_toolTips.SetToolTip(this.m_helpButton, "Show the help topic for this dialog");
            // 
            // chassisTriggerRouteMaster1
            // 
            this.chassisTriggerRouteMaster1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.chassisTriggerRouteMaster1.Busses = 3;
            this.chassisTriggerRouteMaster1.Location = new System.Drawing.Point(12, 45);
            this.chassisTriggerRouteMaster1.Name = "chassisTriggerRouteMaster1";
            this.chassisTriggerRouteMaster1.Size = new System.Drawing.Size(379, 337);
            this.chassisTriggerRouteMaster1.TabIndex = 103;
            this.chassisTriggerRouteMaster1.BusSelected += new Agilent.TMFramework.Connectivity.Model.Controls.ChassisTriggerRouteMaster.SegmentSelectedEventDelegate(this.chassisTriggerRouteMaster1_BusSelected);
            this.chassisTriggerRouteMaster1.RouteSelected += new Agilent.TMFramework.Connectivity.Model.Controls.ChassisTriggerRouteMaster.BridgeSelectedEventDelegate(this.chassisTriggerRouteMaster1_RouteSelected);
            // 
            // chassisDialogTriggerSetControl1
            // 
            this.chassisDialogTriggerSetControl1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.chassisDialogTriggerSetControl1.Location = new System.Drawing.Point(13, 396);
            this.chassisDialogTriggerSetControl1.Message = "";
            this.chassisDialogTriggerSetControl1.MinimumSize = new System.Drawing.Size(240, 150);
            this.chassisDialogTriggerSetControl1.Name = "chassisDialogTriggerSetControl1";
            this.chassisDialogTriggerSetControl1.SetButtonEnabled = true;
            this.chassisDialogTriggerSetControl1.Size = new System.Drawing.Size(378, 152);
            this.chassisDialogTriggerSetControl1.TabIndex = 104;
            this.chassisDialogTriggerSetControl1.SelectionMade += new Agilent.TMFramework.Connectivity.Model.Controls.ChassisDialogTriggerSetControl.SelectionMadeDelegate(this.chassisDialogTriggerSetControl1_SelectionMade);
            // 
            // IocChassisPropertiesDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(407, 596);
            this.Controls.Add(this.chassisDialogTriggerSetControl1);
            this.Controls.Add(this.chassisTriggerRouteMaster1);
            this.DialogActionVisible = true;
            this.DialogTitle = "IocChassisPropertiesDialog";
            this.Name = "IocChassisPxiPropertiesDialog";
            this.Text = "IocChassisPropertiesDialog";
            this.Load += new System.EventHandler(this.IocChassisPropertiesDialog_Load);
            this.Controls.SetChildIndex(this.buttonOK, 0);
            this.Controls.SetChildIndex(this.chassisTriggerRouteMaster1, 0);
            this.Controls.SetChildIndex(this.chassisDialogTriggerSetControl1, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.m_helpButton, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
