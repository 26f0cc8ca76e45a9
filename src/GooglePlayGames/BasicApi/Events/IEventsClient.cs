namespace GooglePlayGames.BasicApi.Events
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The values start at 1, so an unset EventVisibility of 0 matches no member.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// Constant indicating that the event should be hidden to clients
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// Constant indicating that the event should be visible to clients
        /// </summary>
        Revealed = 2,
    }
    /// <summary>
    /// Interface for the Play Game Services events API.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Fetches all events. If the data source is REMOTE_ONLY,
        /// and the current player does not have a network connection, this call will fail.
        /// </summary>
        /// <param name="source">The data source to read from.</param>
        void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// This follows the same data-source rule as FetchAllEvents, for a single event ID.
        /// </summary>
        void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Adds one to the 'current steps' count for a particular event.
        /// </summary>
        /// <param name="eventId">Event identifier.</param>
        /// <param name="stepsToIncrement">The number of steps to increment by.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
