namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Encapsulates data to be provided with IocExplorer control event.
    /// </summary>
    public sealed class IocExplorerEventArgs
    {
        /// <summary>
        /// The type of the payload depends on EventType, and callers must cast it to match.
        /// </summary>
        public IocExplorerEventType EventType;
        public object EventPayload;

        public IocExplorerEventArgs(IocExplorerEventType eventType, object eventPayload)
        {
            this.EventType = eventType;
            this.EventPayload = eventPayload;
        }
    }
}
