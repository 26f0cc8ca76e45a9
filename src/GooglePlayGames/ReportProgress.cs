namespace GooglePlayGames
{
    using System;

    /// <summary>
    /// Represents the network/platform specific task of sending
    /// progress reports to network services, such as achievement
    /// and leaderboard services. It is the responsibility of network/platform
    /// specific components (e.g. client implementations) to provide proper
    /// instances of this upon initialization.
    /// </summary>
    /// <param name="id">An ID of an achievement or leaderboard.</param>
    /// <param name="progress">An amount of progress made to the achievement or leaderboard.</param>
    /// <param name="callback">A method invoked when a progress report is sent.</param>
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
