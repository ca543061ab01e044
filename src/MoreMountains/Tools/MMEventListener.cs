namespace MoreMountains.Tools
{
    /// <summary>
    /// An interface used for all event listeners. Lets you define a type of MMEvent.
    /// </summary>
    /// <typeparam name="T">The MMEvent type you're listening to.</typeparam>
    public interface MMEventListener<T> : MMEventListenerBase
    {
        /// <summary>
        /// Describes what should happen when an MMEvent of type T gets triggered
        /// </summary>
        /// <param name="eventType">The MMEvent that gets triggered.</param>
        void OnMMEvent(T eventType);
    }
}
