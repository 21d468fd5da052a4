using System;

namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// Summary description for IocElementEventArgs
	/// </summary>
	public class IocElementEventArgs : EventArgs
	{
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="eventType">event type</param>
        /// <param name="element">the element that the event refers to</param>
		public IocElementEventArgs(IocElementEventType eventType, IocElement element)
		{
            m_eventType = eventType;
            m_element = element;
            // With no earlier state given, the previous state is the same element, so handlers can
            // always read PreviousStateOfElement without a null check for this case.
            m_previousStateOfElement = element;
		}


        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="newStateOfElement"></param>
        /// <param name="previousStateOfElement"></param>
        public IocElementEventArgs(IocElementEventType eventType, IocElement newStateOfElement, IocElement previousStateOfElement)
        {
            m_eventType = eventType;
            m_element = newStateOfElement;
            // The two states may be different objects; handlers compare them to see what changed.
            m_previousStateOfElement = previousStateOfElement;
        }

        /// <summary>
        /// Public read-only property
        /// </summary>
        public IocElementEventType EventType
        {
            get { return m_eventType; }
        }
        /// <summary>
        /// Public read-only property
        /// </summary>
        public IocElement Element
        {
            // Holds the new state when the three-argument constructor was used.
            get { return m_element; }
        }
        /// <summary>
        /// Public read-only property
        /// </summary>        
        public IocElement PreviousStateOfElement
        {
            // Equals Element unless a separate earlier state was passed in.
            get { return m_previousStateOfElement; }
        }

        /// <summary>
        /// member data
        /// </summary>
        IocElementEventType m_eventType;
        /// <summary>
        /// member data
        /// </summary>
        IocElement          m_element;
        /// <summary>
        /// member data
        /// </summary>
        IocElement          m_previousStateOfElement;

	}
}
