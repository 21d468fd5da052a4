using System;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Payload passed around between invoking instrument
    /// explorer and modal dialogs.
    /// </summary>
    /// <remarks>
    /// Members are accessed as public data members.
    /// </remarks>
    internal sealed class IxUndoPayload
    {
        /// <summary>
        /// These defaults are always overwritten by the constructor.
        /// </summary>
        public IxUndoActionType Action = IxUndoActionType.UndoUnknown;
        public bool Select = true;
        public bool Reboot;
        public IocElement Element;

        /// <summary>
        /// The sole public constructor for the element-payload pair returned from
        /// modal dialogs after editing an element.
        /// </summary>
        /// <param name="action">The undo action.</param>
        /// <param name="select">Whether or not to select the element.</param>
        /// <param name="reboot">Whether or not to reboot after editing the element</param>
        /// <param name="element">The <see cref="IocElement"/></param>
        public IxUndoPayload(IxUndoActionType action, 
            bool select, bool reboot, IocElement element)
        {
            Action = action;
            Element = element;
            Select = select;
            Reboot = reboot;
        }
    }
}
