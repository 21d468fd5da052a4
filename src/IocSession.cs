/*
 * IocSession is an IocElement whose two overrides build a session-specific properties view and
 * properties dialog for a given model and application services, each hidden before it is returned.
 */
namespace Agilent.TMFramework.Connectivity
{
    using System.Resources;

    public class IocSession : IocElement
    {
        public IocSession()
            : base()
        {
        }

        public override IocElementPropertiesView CreateDefaultPropertiesView(IocModel model, ApplicationServices services)
        {
            IocSessionPropertiesView result = new IocSessionPropertiesView(this, model, services);
            result.Hide();
            return result;
        }

        public override IocElementPropertiesDialog CreateDefaultPropertiesDialog(IocModel model, ApplicationServices services)
        {
            IocSessionPropertiesDialog result = new IocSessionPropertiesDialog(this, model, services);
            result.Hide();
            // Unlike the view, the dialog also has UpdatePropertiesDialog called before it is
            // returned.
            result.UpdatePropertiesDialog();
            return result;
        }
    }
}
