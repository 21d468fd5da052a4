/*
 * Six thin classes, a panel and a dialog each for sessions, drivers and logical names. Each
 * constructor only forwards its arguments to the base view or dialog. None of them adds rows, sets
 * a help topic or overrides an update method.
 */
namespace Agilent.TMFramework.Connectivity
{
    // Sessions, drivers and logical names carry nothing beyond the element itself: their panels
    // and dialogs show its title and state only.

    public class IocSessionPropertiesView : IocElementPropertiesView
    {
        public IocSessionPropertiesView(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services) { }
    }

    public class IocSessionPropertiesDialog : IocElementPropertiesDialog
    {
        /// <summary>
        /// No HelpLinkName is set here, unlike the interface and alias dialogs, so this dialog
        /// keeps whatever help topic the base gives it.
        /// </summary>
        public IocSessionPropertiesDialog(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services) { }
    }

    public class IocDriverPropertiesView : IocElementPropertiesView
    {
        public IocDriverPropertiesView(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services) { }
    }

    public class IocDriverPropertiesDialog : IocElementPropertiesDialog
    {
        public IocDriverPropertiesDialog(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services) { }
    }

    public class IocLogicalNamePropertiesView : IocElementPropertiesView
    {
        public IocLogicalNamePropertiesView(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services) { }
    }

    public class IocLogicalNamePropertiesDialog : IocElementPropertiesDialog
    {
        public IocLogicalNamePropertiesDialog(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services) { }
    }
}
