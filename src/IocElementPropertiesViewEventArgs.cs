namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// Summary description for IocElementPropertiesViewEventArgs
	/// </summary>
	public class IocElementPropertiesViewEventArgs
	{
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="eventType">the type of event</param>
        public IocElementPropertiesViewEventArgs(IocElementPropertiesViewEventType eventType) 
        {
            // The event type is a public field and can be changed after construction.
            EventType = eventType;
        }

        /// <summary>
        /// event type member data
        /// </summary>
        public IocElementPropertiesViewEventType EventType;
	}
}
