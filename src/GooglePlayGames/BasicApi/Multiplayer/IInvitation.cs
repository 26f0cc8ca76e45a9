namespace GooglePlayGames.BasicApi.Multiplayer
{
    using System;
    using GooglePlayGames.BasicApi;

    /// <summary>
    /// A Delegate used for the new-match callback.
    /// </summary>
    /// <param name="match">The match that the callback is returning, <see cref="TurnBasedMatch"/>.</param>
    /// <param name="shouldAutoLaunch">Whether the match should be launched automatically.</param>
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
