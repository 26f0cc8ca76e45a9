namespace GooglePlayGames.BasicApi
{
    using GooglePlayGames.BasicApi.Multiplayer;
    using UnityEngine;

    /// <summary>
    /// Leaderboard collection.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// Leaderboard visible to the public.
        /// </summary>
        Public = 1,

        /// <summary>
        /// Leaderboard visible to social circle.
        /// </summary>
        Social = 2
    }

    /// <summary>
    /// The values start at 1, so default(LeaderboardTimeSpan), which is 0, matches no member.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// Leaderboard scores over the past day.
        /// </summary>
        Daily = 1,

        /// <summary>
        /// Leaderboard scores over the past week.
        /// </summary>
        Weekly = 2,

        /// <summary>
        /// Leaderboard scores over all time.
        /// </summary>
        AllTime = 3
    }

    /// <summary>
    /// TopScores is 1 and PlayerCentered is 2, regardless of declaration order. Keep the explicit
    /// values if members are reordered.
    /// </summary>
    public enum LeaderboardStart
    {
        /// <summary>
        /// Specifies that the player's current score should be centered on the scores near it.
        /// </summary>
        PlayerCentered = 2,

        /// <summary>
        /// Specifies that the leaderboard's top scores should be display.
        /// </summary>
        TopScores = 1
    }
}
