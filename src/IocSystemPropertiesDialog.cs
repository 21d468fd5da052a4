using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>System panel: the computer whose IO configuration the tree shows.</summary>
    public class IocSystemPropertiesView : IocElementPropertiesView
    {
        private PropertyRowControl m_systemNameRow;

        public IocSystemPropertiesView(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services)
        {
            m_systemNameRow = PropertyRowControl.AddTo(this, "Computer name:", 0);
        }

        public override void UpdatePropertiesView()
        {
            base.UpdatePropertiesView();
            m_systemNameRow.Value = ((IocSystem)m_IocElement).SystemName;
        }
    }

    /// <summary>
    /// System dialog. The computer name comes from the operating system, so it is shown and
    /// not changed here.
    /// </summary>
    public class IocSystemPropertiesDialog : IocElementPropertiesDialog
    {
        private TextBox m_systemNameTextBox;

        public IocSystemPropertiesDialog(IocElement element, IocModel model, ApplicationServices services)
            : base(element, model, services)
        {
            HelpLinkName = "System properties";
            m_systemNameTextBox = AddRow("Computer name:", new TextBox());
            m_systemNameTextBox.ReadOnly = true;
        }

        public override void UpdatePropertiesDialog()
        {
            base.UpdatePropertiesDialog();
            m_systemNameTextBox.Text = ((IocSystem)m_IocElement).SystemName;
        }
    }
}
