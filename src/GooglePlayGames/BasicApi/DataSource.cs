namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// The Data Source to use for reading data.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Per the FetchAllEvents notes, ReadNetworkOnly fails when the player has no network
        /// connection.
        /// </summary>
        ReadCacheOrNetwork,
        ReadNetworkOnly,
    }
}
