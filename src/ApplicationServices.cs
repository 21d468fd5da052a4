using Unity;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// The services the program shares with its parts: settings, undo, help and a container of
    /// replaceable services (the start registers them).
    /// </summary>
    public class ApplicationServices
    {
        private readonly SettingsManager m_settingsManager = new SettingsManager();
        private readonly UndoStack m_undoStack = new UndoStack();
        private readonly HelpWrapper m_helpWrapper = new HelpWrapper(IoPaths.HelpFile);
        private readonly IUnityContainer m_container = new UnityContainer();

        public SettingsManager SettingsManager { get { return m_settingsManager; } }
        public UndoStack UndoStack { get { return m_undoStack; } }
        public HelpWrapper HelpWrapper { get { return m_helpWrapper; } }
        public IUnityContainer Container { get { return m_container; } }
    }
}
