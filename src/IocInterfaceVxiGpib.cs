/*
 * Models a GPIB-VXI interface, which reaches VXI devices through a command module identified by
 * two strings: the VISA interface id of the GPIB interface it sits on, and a primary address.
 * These strings take part in identity checks, merging, copying and the debug dump. The link to the
 * GPIB interface is tested by IsDependentOn and set by UpdateDependencies when a GPIB interface is
 * supplied. Unlike IocInterfaceVxi, it cannot be shared remotely, but it uses the same VXI icon
 * resources and creates the same IocInstrumentVxi instruments.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Represents a VXI interface using VXI Commander.
    /// </summary>
    public class IocInterfaceVxiGpib : IocInterface
    {
        #region Fields

        /// <summary>
        /// Holds the VISA interface id of the GPIB interface that hosts the command module. It
        /// starts empty, and MergeElement reads an empty value as not yet set.
        /// </summary>
        private string m_CmdModInterface = s_CmdModInterface_InitialValue;
        /// <summary>
        /// The initial value for the CmdModInterface property.
        /// </summary>
        private const string s_CmdModInterface_InitialValue = "";

        /// <summary>
        /// Holds the command module's primary address as a string. It starts empty and is filled by
        /// MergeElement only while it is still empty.
        /// </summary>
        private string m_CmdModPrimaryAddress = s_CmdModPrimaryAddress_InitialValue;
        /// <summary>
        /// The initial value for the CmdModPrimaryAddress property.
        /// </summary>
        private const string s_CmdModPrimaryAddress_InitialValue = "";

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Constructs an instance of the IocInterfaceVxiGpib class.
        /// </summary>
        public IocInterfaceVxiGpib()
        {
            // Each instance, including each copy, starts with the GPIB-VXI VISA type, room for 255
            // devices and discovery on.
            VisaInterfaceType = VisaInterfaceType.GPIBVXI;
            DeviceCapacity = 255;
            DeviceDiscoveryEnabled = true;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The CmdModInterface property.
        /// </summary>
        public string CmdModInterface
        {
            get { return this.m_CmdModInterface; }
            set { this.m_CmdModInterface = value; }
        }

        /// <summary>
        /// The CmdModPrimaryAddress property.
        /// </summary>
        public string CmdModPrimaryAddress
        {
            get { return this.m_CmdModPrimaryAddress; }
            set { this.m_CmdModPrimaryAddress = value; }
        }

        #endregion Properties

        #region Inherited members

        /// <inheritdoc/>
        public override bool ManuallyAddingDevicesAllowed
        {
            get { return false; }
        }

        /// <inheritdoc/>
        public override bool IsRemotelySharable()
        {
            // Returns false for every instance, the opposite of IocInterfaceVxi.
            return false;
        }

        /// <inheritdoc/>
        public override bool IsDependentOn(IocInterface element)
        {
            // The dependency is a plain string comparison between the stored command-module
            // interface id and the candidate's VISA interface id. A match means this interface
            // hangs off that one.
            return this.CmdModInterface == element.VisaInterfaceId;
        }

        /// <inheritdoc/>
        public override void UpdateDependencies(IocInterface sourceInterface)
        {
            // Only a GPIB source updates the link; any other interface type leaves CmdModInterface
            // unchanged. The GPIB interface's current VISA id is copied in, so afterwards
            // IsDependentOn on that interface gives true.
            if (sourceInterface is IocInterfaceGpib)
            {
                this.CmdModInterface = sourceInterface.VisaInterfaceId;
            }
        }

        /// <inheritdoc/>
        public override bool IsIdentical(IocElement element)
        {
            // Returns true only when the base comparison succeeds, the element is an
            // IocInterfaceVxiGpib, and both command-module strings match exactly. For example, two
            // otherwise identical interfaces whose primary addresses differ give false.
            bool superRet = base.IsIdentical(element);
            bool retCode = false;
            if (element is IocInterfaceVxiGpib)
            {
                IocInterfaceVxiGpib tempElement = (IocInterfaceVxiGpib)element;
                if ((this.m_CmdModInterface == tempElement.m_CmdModInterface) &&
                    (this.m_CmdModPrimaryAddress == tempElement.m_CmdModPrimaryAddress))
                {
                    retCode = true;
                }
            }

            if (superRet)
            {
                return retCode;
            }

            return false;
        }

        /// <inheritdoc/>
        public override bool IsEquivalent(IocElement element)
        {
            return base.IsEquivalent(element);
        }

        /// <inheritdoc/>
        public override IocElement MakeCopy()
        {
            IocInterfaceVxiGpib tempElement = new IocInterfaceVxiGpib();
            this.CopyData(tempElement);
            return tempElement;
        }

        /// <inheritdoc/>
        public override void MergeElement(IocElement element)
        {
            // Runs the base merge first, then merges the two command-module fields on their own. A
            // value already set here is kept, and only an empty field takes the other element's
            // value. If the other element is not an IocInterfaceVxiGpib, only the base merge takes
            // place.
            base.MergeElement(element);

            // Properties specific for IocInterfaceVxiGpib.
            if (element is IocInterfaceVxiGpib)
            {
                IocInterfaceVxiGpib vxiIfc = (IocInterfaceVxiGpib)element;
                // The two fields are merged separately, so one can be taken from the other element
                // while the other is kept.
                if (m_CmdModInterface == "")
                {
                    m_CmdModInterface = vxiIfc.m_CmdModInterface;
                }

                if (m_CmdModPrimaryAddress == "")
                {
                    m_CmdModPrimaryAddress = vxiIfc.m_CmdModPrimaryAddress;
                }
            }
        }

        /// <inheritdoc/>
        public override IocInstrument NewInstrument()
        {
            // Creates the same instrument type as IocInterfaceVxi, prepared for this interface by
            // the base helper.
            IocInstrument retElement = new IocInstrumentVxi();
            return (IocInstrument)this.InitializeNewDevice(retElement);
        }

        /// <inheritdoc/>
        public override IocElementPropertiesView CreateDefaultPropertiesView(IocModel model, ApplicationServices services)
        {
            // The view is returned hidden, for the caller to show.
            IocInterfacePropertiesView view = new IocInterfaceVxiGpibPropertiesView(this, model, services);
            view.Hide();
            return view;
        }

        /// <inheritdoc/>
        public override IocElementPropertiesDialog CreateDefaultPropertiesDialog(IocModel model, ApplicationServices services)
        {
            // The dialog is filled by UpdatePropertiesDialog while hidden and returned unshown.
            IocInterfacePropertiesDialog dialog = new IocInterfaceVxiGpibPropertiesDialog(this, model, services);
            dialog.Hide();
            dialog.UpdatePropertiesDialog();
            return dialog;
        }

        /// <inheritdoc/>
        public override Icon GetIcon(IocElementDisplayState State)
        {
            Icon retIcon = null;
            // Uses the same VXI resource names as IocInterfaceVxi, so both interface kinds show
            // identical icons. Any state not listed falls through to the default icon.
            switch (State)
            {
                case IocElementDisplayState.Disabled:
                    retIcon = (Icon)this.GetLocalResource("Icon_Interface_Vxi_Disabled");
                    break;

                case IocElementDisplayState.New:
                    retIcon = (Icon)this.GetLocalResource("Icon_Interface_Vxi_New");
                    break;

                case IocElementDisplayState.Verified:
                    retIcon = (Icon)this.GetLocalResource("Icon_Interface_Vxi_Verified");
                    break;

                case IocElementDisplayState.Unknown:
                    retIcon = (Icon)this.GetLocalResource("Icon_Interface_Vxi_Unknown");
                    break;

                case IocElementDisplayState.Failed:
                    retIcon = (Icon)this.GetLocalResource("Icon_Interface_Vxi_Failed");
                    break;

                case IocElementDisplayState.Warning:
                    retIcon = (Icon)this.GetLocalResource("Icon_Interface_Vxi_Warning");
                    break;

                default:
                    retIcon = (Icon)this.GetLocalResource("Icon_Interface_Vxi_Default");
                    break;
            }

            return retIcon;
        }

        /// <inheritdoc/>
        public override Icon GetIconWithSharedDecoration(IocElementDisplayState State)
        {
            Icon retIcon = null;
            // The shared-decorated counterpart of GetIcon, using the "_Shared" resource names.
            switch (State)
            {
                case IocElementDisplayState.Disabled:
                    retIcon = (Icon)this.GetLocalResource("Icon_Interface_Vxi_Disabled_Shared");
                    break;

                case IocElementDisplayState.New:
                    retIcon = (Icon)this.GetLocalResource("Icon_Interface_Vxi_New_Shared");
                    break;

                case IocElementDisplayState.Verified:
                    retIcon = (Icon)this.GetLocalResource("Icon_Interface_Vxi_Verified_Shared");
                    break;

                case IocElementDisplayState.Unknown:
                    retIcon = (Icon)this.GetLocalResource("Icon_Interface_Vxi_Unknown_Shared");
                    break;

                case IocElementDisplayState.Failed:
                    retIcon = (Icon)this.GetLocalResource("Icon_Interface_Vxi_Failed_Shared");
                    break;

                case IocElementDisplayState.Warning:
                    retIcon = (Icon)this.GetLocalResource("Icon_Interface_Vxi_Warning_Shared");
                    break;

                default:
                    retIcon = (Icon)this.GetLocalResource("Icon_Interface_Vxi_Default_Shared");
                    break;
            }

            return retIcon;
        }

        /// <inheritdoc/>
        public override string DumpString()
        {
            string ret;
            ret = base.DumpString();
            // Appends the class name and both command-module fields, one per line, after the base
            // dump. The last line has no trailing newline.
            ret = ret + "\nIocInterfaceVxiGpib\n" +
                "   CmdModInterface = " + CmdModInterface + "\n" +
                "   CmdModPrimaryAddress = " + CmdModPrimaryAddress;
            return ret;
        }

        #endregion Inherited members

        #region Helper functions

        /// <summary>
        /// Copy the contents of the current IocInterfaceVxiGpib to the specified IocInterfaceVxiGpib.
        /// </summary>
        /// <param name="element">Element.</param>
        protected void CopyData(IocInterfaceVxiGpib element)
        {
            // The base state is copied first, then both command-module fields are assigned
            // directly, so MakeCopy's result passes the field checks in IsIdentical.
            base.CopyData(element);

            element.m_CmdModInterface = this.m_CmdModInterface;
            element.m_CmdModPrimaryAddress = this.m_CmdModPrimaryAddress;
        }

        #endregion Helper functions
    }
}
