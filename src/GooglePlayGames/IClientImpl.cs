namespace GooglePlayGames
{
    using GooglePlayGames.Native.PInvoke;

    /// <summary>
    /// Defines the interface for client implementation instances.
    /// </summary>
    internal interface IClientImpl
    {
        /// <summary>
        /// Each platform implementation supplies both the configuration and the token client.
        /// </summary>
        PlatformConfiguration CreatePlatformConfiguration();

        TokenClient CreateTokenClient(bool reset);
    }
}
