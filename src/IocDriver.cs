namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// Summary description for IocDriver.
	/// </summary>
	public class IocDriver : IocElement
	{
		public IocDriver()
		{}


        /// <summary>
        /// factory for creating appropriate default view on this element type
        /// </summary>
        /// <param name="model"></param>
        /// <param name="services"></param>
        /// <returns></returns>
        public override IocElementPropertiesView CreateDefaultPropertiesView(IocModel model, ApplicationServices services)
        {
            // The view is created hidden, so the caller decides when and where it is shown.
            IocDriverPropertiesView iocDriverView = new IocDriverPropertiesView(this, model, services);
            iocDriverView.Hide();
            return iocDriverView;
        }

        /// <summary>
        /// factory for creating appropriate default dialog on this element type
        /// </summary>
        /// <param name="model"></param>
        /// <param name="services"></param>
        /// <returns></returns>
        public override IocElementPropertiesDialog CreateDefaultPropertiesDialog(IocModel model, ApplicationServices services)
        {
            // The dialog is created hidden and filled from this driver before it is returned, so
            // it already shows current values when first displayed.
            IocDriverPropertiesDialog iocDriverDialog = new IocDriverPropertiesDialog(this, model, services);
            iocDriverDialog.Hide();
            iocDriverDialog.UpdatePropertiesDialog();
            return iocDriverDialog;
        }

	}

}
