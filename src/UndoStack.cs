using System.Collections.Generic;
using Agilent.TMFramework.ApplicationUtilities.ComponentModel;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// The kinds of change the explorer records for undo.
    /// </summary>
    public enum IxUndoActionType
    {
        UndoUnknown,
        UndoSelect,
        UndoReboot,
        UndoAdd,
        UndoModify,
        UndoDelete
    }

    /// <summary>
    /// A stack of undoable operations. The actions recorded between RecordUndoBegin and the matching
    /// RecordUndoEnd make one operation; an action recorded outside of them is an operation by
    /// itself. Undo takes back the last operation, its actions in the reverse order of recording.
    /// </summary>
    public class UndoStack
    {
        private readonly Stack<List<UndoAction>> m_operations = new Stack<List<UndoAction>>();
        private List<UndoAction> m_open;
        private int m_depth;

        public void RecordUndoBegin()
        {
            if (m_depth++ == 0)
            {
                m_open = new List<UndoAction>();
            }
        }

        public void RecordUndoEnd()
        {
            if (m_depth > 0 && --m_depth == 0)
            {
                if (m_open.Count > 0)
                {
                    m_operations.Push(m_open);
                }
                m_open = null;
            }
        }

        public void RecordUndoAction(UndoAction action)
        {
            if (m_depth > 0)
            {
                m_open.Add(action);
            }
            else
            {
                m_operations.Push(new List<UndoAction> { action });
            }
        }

        /// <summary>
        /// Forget every recorded operation.
        /// </summary>
        public void Clear()
        {
            m_operations.Clear();
            m_open = null;
            m_depth = 0;
        }

        /// <summary>
        /// Undo the last operation; nothing happens when there is none.
        /// </summary>
        public void Undo()
        {
            if (m_operations.Count == 0)
            {
                return;
            }
            List<UndoAction> operation = m_operations.Pop();
            for (int i = operation.Count - 1; i >= 0; i--)
            {
                operation[i].Perform();
            }
        }
    }
}
