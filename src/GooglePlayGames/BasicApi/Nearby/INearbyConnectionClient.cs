namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Represents the result of a nearby connection attempt.
    /// </summary>
    public enum InitializationStatus
    {
        /// <summary>
        /// Nearby initialization succeeded.
        /// </summary>
        Success = 0,

        /// <summary>
        /// This version of the application is not authorized,
        /// and should be upgraded.
        /// </summary>
        VersionUpdateRequired,

        /// <summary>
        /// An internal error occurred.
        /// </summary>
        InternalError,
    }

    /// <summary>
    /// Interface for receiving notifications about discovered endpoints.
    /// </summary>
    public interface IDiscoveryListener
    {
        /// <summary>
        /// Called when an endpoint is lost.
        /// </summary>
        /// <param name="lostEndpointId">An identifier for the endpoint
        /// that was previously discovered and is now lost.</param>
        void OnEndpointLost(string lostEndpointId);

        /// <summary>
        /// Called when an endpoint matching the initialized
        /// endpoint name is found.
        /// </summary>
        /// <param name="discoveredEndpoint">The details about the found endpoint.</param>
        void OnEndpointFound(EndpointDetails discoveredEndpoint);
    }

    /// <summary>
    /// A message listener.
    /// </summary>
    public interface IMessageListener
    {
        /// <summary>
        /// Called when a remote endpoint disconnects from this endpoint.
        /// </summary>
        /// <param name="remoteEndpointId">An identifier for the endpoint
        /// that has disconnected.</param>
        void OnRemoteEndpointDisconnected(string remoteEndpointId);

        /// <summary>
        /// Called when this endpoint receives a message.
        /// </summary>
        /// <param name="remoteEndpointId">The identifier of the remote
        /// endpoint that sent this message.</param>
        /// <param name="data">The binary data sent in this message.</param>
        /// <param name="isReliableMessage">Whether this message
        /// should be sent reliably.  Unreliable messages
        /// are dropped rather than queued if the device is currently busy.</param>
        void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);
    }
}
