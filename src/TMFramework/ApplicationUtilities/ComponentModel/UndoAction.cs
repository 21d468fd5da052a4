namespace Agilent.TMFramework.ApplicationUtilities.ComponentModel
{
    /// <summary>
    /// What an undo action restores: the state of the view or the result of an action.
    /// </summary>
    public enum UndoActionType
    {
        View,
        Action
    }

    /// <summary>
    /// Called with the recorded payload when the action is undone.
    /// </summary>
    public delegate void UndoActionHandler(object payload);

    /// <summary>
    /// One recorded step: the handler that undoes it and the payload it needs.
    /// </summary>
    public class UndoAction
    {
        private readonly UndoActionType m_type;
        private readonly object m_payload;
        private readonly UndoActionHandler m_handler;

        public UndoAction(UndoActionType type, object payload, UndoActionHandler handler)
        {
            m_type = type;
            m_payload = payload;
            m_handler = handler;
        }

        /// <summary>
        /// Undo this step.
        /// </summary>
        public void Perform()
        {
            m_handler(m_payload);
        }
    }
}
