using System.Net.NetworkInformation;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// An alias entry that supplies its own property view and dialog through the element factory
    /// methods.
    /// </summary>
    public class IocLogicalName : IocElement
    {

        public IocLogicalName()
        {
        }


        /// <summary>
        /// factory for creating appropriate default view on this element type
        /// </summary>
        /// <param name="model"></param>
        /// <param name="services"></param>
        /// <returns></returns>
        public override IocElementPropertiesView CreateDefaultPropertiesView(IocModel model, ApplicationServices services)
        {
            // The alias view is created hidden; showing it is left to the caller.
            IocLogicalNamePropertiesView iocLogicalNameView = new IocLogicalNamePropertiesView(this, model, services);
            iocLogicalNameView.Hide();
            return iocLogicalNameView;
        }

        /// <summary>
        /// factory for creating appropriate default dialog on this element type
        /// </summary>
        /// <param name="model"></param>
        /// <param name="services"></param>
        /// <returns></returns>
        public override IocElementPropertiesDialog CreateDefaultPropertiesDialog(IocModel model, ApplicationServices services)
        {
            // The dialog is hidden and loaded from this alias entry before it is returned, so it
            // is populated before it is first shown.
            IocLogicalNamePropertiesDialog iocLogicalNameDialog = new IocLogicalNamePropertiesDialog(this, model, services);
            iocLogicalNameDialog.Hide();
            iocLogicalNameDialog.UpdatePropertiesDialog();
            return iocLogicalNameDialog;
        }
    }
}
