namespace GooglePlayGames
{
    using System;

    /// <summary>
    /// Provides APIs used for retrieval and renewal of security tokens
    /// from platform specific systems.
    /// </summary>
    internal interface TokenClient
    {
        /// <summary>
        /// Returns the email.
        /// </summary>
        String GetEmail();

        /// <summary>
        /// Returns the access token.
        /// </summary>
        String GetAccessToken();

        /// <summary>
        /// Gets the identifier token.
        /// </summary>
        /// <param name="serverClientId">The webclient ID of the project.</param>
        /// <param name="idTokenCallback">A callback which will be invoked when the ID token is retrieved.</param>
        void GetIdToken(string serverClientId, Action<string> idTokenCallback);

        /// <summary>
        /// Sets the rationale to display on the permission prompt, or null if not required.
        /// </summary>
        /// <param name="rationale">The rationale explaining why the token could be required.</param>
        void SetRationale(string rationale);
    }
}
