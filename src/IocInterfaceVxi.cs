/*
 * Models a VXI interface as an element of the connectivity model, supplying the VXI-specific
 * answers to the queries, copying and icon lookups defined by IocInterface. The constructor fixes
 * the VISA interface type, the device limit and discovery, and MakeCopy reuses it before CopyData
 * carries the inherited state across. The class adds no data of its own, so equality, equivalence,
 * merging and copying defer to the base class. The only VXI-specific tests are the type check in
 * IsIdentical and the icon resource names. Instruments created under it are IocInstrumentVxi
 * objects passed through the base InitializeNewDevice.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Represents a VXI interface.
    /// </summary>
    public class IocInterfaceVxi : IocInterface
    {
        #region Constructors

        /// <summary>
        /// Constructs an instance of the IocInterfaceVxi class.
        /// </summary>
        public IocInterfaceVxi()
        {
            // Every instance, including each copy made by MakeCopy, starts as a VXI interface with
            // room for 255 devices and discovery switched on.
            VisaInterfaceType = VisaInterfaceType.VXI;
            DeviceCapacity = 255;
            DeviceDiscoveryEnabled = true;
        }

        #endregion Constructors

        #region Inherited members

        /// <inheritdoc/>
        public override bool IsVxiFirewireResource()
        {
            // Returns true for every instance, whatever its state.
            return true;
        }

        /// <inheritdoc/>
        public override bool ManuallyAddingDevicesAllowed
        {
            // Returns false for every instance, so devices under this interface cannot be added by
            // hand.
            get { return false; }
        }

        /// <inheritdoc/>
        public override bool IsRemotelySharable()
        {
            return true;
        }

        /// <inheritdoc/>
        public override bool IsIdentical(IocElement element)
        {
            // Both tests must pass: the base comparison must succeed and the element must be an
            // IocInterfaceVxi. For example, an IocInterfaceVxiGpib that the base comparison
            // accepts still gives false, because that class derives from IocInterface and not from
            // this class.
            bool superRet = base.IsIdentical(element);
            bool retCode = false;
            if (element is IocInterfaceVxi)
            {
                retCode = true;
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
            // There are no VXI-specific fields to compare, so the base result is returned
            // unchanged.
            return base.IsEquivalent(element);
        }

        /// <inheritdoc/>
        public override IocElement MakeCopy()
        {
            // The new instance gets its defaults from the constructor, and CopyData then copies
            // this element's inherited state onto it.
            IocInterfaceVxi tempElement = new IocInterfaceVxi();
            CopyData(tempElement);
            return tempElement;
        }

        /// <inheritdoc/>
        public override void MergeElement(IocElement element)
        {
            base.MergeElement(element);
        }

        /// <inheritdoc/>
        public override IocInstrument NewInstrument()
        {
            // The base helper prepares the new VXI instrument for this interface, and its
            // IocElement result is cast back to IocInstrument.
            IocInstrument retElement = new IocInstrumentVxi();
            return (IocInstrument)InitializeNewDevice(retElement);
        }

        /// <inheritdoc/>
        public override IocElementPropertiesView CreateDefaultPropertiesView(IocModel model, ApplicationServices services)
        {
            // The view is returned hidden, so the caller decides when to show it.
            IocInterfacePropertiesView view = new IocInterfaceVxiPropertiesView(this, model, services);
            view.Hide();
            return view;
        }

        /// <inheritdoc/>
        public override IocElementPropertiesDialog CreateDefaultPropertiesDialog(IocModel model, ApplicationServices services)
        {
            // The dialog is hidden before UpdatePropertiesDialog fills it, so it is populated but
            // not yet shown when returned.
            IocInterfacePropertiesDialog dialog = new IocInterfaceVxiPropertiesDialog(this, model, services);
            dialog.Hide();
            dialog.UpdatePropertiesDialog();
            return dialog;
        }

        /// <inheritdoc/>
        public override Icon GetIcon(IocElementDisplayState State)
        {
            Icon retIcon = null;
            // Each display state maps to its own VXI icon resource. Any state not listed,
            // including values added to the enum later, falls through to the default icon.
            switch (State)
            {
                case IocElementDisplayState.Disabled:
                    retIcon = (Icon)GetLocalResource("Icon_Interface_Vxi_Disabled");
                    break;

                case IocElementDisplayState.New:
                    retIcon = (Icon)GetLocalResource("Icon_Interface_Vxi_New");
                    break;

                case IocElementDisplayState.Verified:
                    retIcon = (Icon)GetLocalResource("Icon_Interface_Vxi_Verified");
                    break;

                case IocElementDisplayState.Unknown:
                    retIcon = (Icon)GetLocalResource("Icon_Interface_Vxi_Unknown");
                    break;

                case IocElementDisplayState.Failed:
                    retIcon = (Icon)GetLocalResource("Icon_Interface_Vxi_Failed");
                    break;

                case IocElementDisplayState.Warning:
                    retIcon = (Icon)GetLocalResource("Icon_Interface_Vxi_Warning");
                    break;

                default:
                    retIcon = (Icon)GetLocalResource("Icon_Interface_Vxi_Default");
                    break;
            }

            return retIcon;
        }

        /// <inheritdoc/>
        public override Icon GetIconWithSharedDecoration(IocElementDisplayState State)
        {
            Icon retIcon = null;
            // Same mapping as GetIcon, but it uses the "_Shared" resource names to give the
            // shared-decorated icons.
            switch (State)
            {
                case IocElementDisplayState.Disabled:
                    retIcon = (Icon)GetLocalResource("Icon_Interface_Vxi_Disabled_Shared");
                    break;

                case IocElementDisplayState.New:
                    retIcon = (Icon)GetLocalResource("Icon_Interface_Vxi_New_Shared");
                    break;

                case IocElementDisplayState.Verified:
                    retIcon = (Icon)GetLocalResource("Icon_Interface_Vxi_Verified_Shared");
                    break;

                case IocElementDisplayState.Unknown:
                    retIcon = (Icon)GetLocalResource("Icon_Interface_Vxi_Unknown_Shared");
                    break;

                case IocElementDisplayState.Failed:
                    retIcon = (Icon)GetLocalResource("Icon_Interface_Vxi_Failed_Shared");
                    break;

                case IocElementDisplayState.Warning:
                    retIcon = (Icon)GetLocalResource("Icon_Interface_Vxi_Warning_Shared");
                    break;

                default:
                    retIcon = (Icon)GetLocalResource("Icon_Interface_Vxi_Default_Shared");
                    break;
            }

            return retIcon;
        }

        /// <inheritdoc/>
        public override string DumpString()
        {
            string ret;
            ret = base.DumpString();
            // Adds only the class name after the base dump, since the class has no fields of its
            // own to report.
            ret += "\nIocInterfaceVxi\n";
            return ret;
        }

        #endregion Inherited members

        #region Helper functions

        /// <summary>
        /// Copy the contents of the current IocInterfaceVxi to the specified IocInterfaceVxi.
        /// </summary>
        /// <param name="element">Element.</param>
        protected void CopyData(IocInterfaceVxi element)
        {
            // Only the inherited state is copied, because this class declares no fields.
            base.CopyData(element);
        }

        #endregion Helper functions
    }
}
