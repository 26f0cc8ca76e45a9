namespace GooglePlayGames.BasicApi.Quests {

    /// <summary>
    /// Milestone state values.
    /// </summary>
    public enum MilestoneState
    {
        /// <summary>
        /// Milestone states run from 1 to 4. A value of 0 matches none of them.
        /// </summary>
        NotStarted = 1,

        /// <summary>
        /// A milestone in this state does not meet the CompletedNotClaimed requirement for
        /// claiming.
        /// </summary>
        NotCompleted = 2,

        /// <summary>
        /// This is the only state from which a milestone claim can succeed, per
        /// QuestClaimMilestoneStatus.MilestoneClaimFailed.
        /// </summary>
        CompletedNotClaimed = 3,

        /// <summary>
        /// A claim attempt on a milestone in this state reports
        /// QuestClaimMilestoneStatus.MilestoneAlreadyClaimed.
        /// </summary>
        Claimed = 4
    }

    /// <summary>
    /// Quest state values.
    /// </summary>
    public enum QuestState
    {
        /// <summary>
        /// Constant indicating that the quest is upcoming
        /// </summary>
        Upcoming = 1,

        /// <summary>
        /// Constant indicating that the quest is open for acceptance and completion
        /// </summary>
        Open = 2,

        /// <summary>
        /// Constant indicating that the quest has been accepted by the player
        /// and can now be completed
        /// </summary>
        Accepted = 3,

        /// <summary>
        /// Constant indicating that the quest has been completed this can be
        /// either manual or automatic
        /// </summary>
        Completed = 4,

        /// <summary>
        /// Constant indicating that the quest is expired
        /// </summary>
        Expired = 5,

        /// <summary>
        /// Constant indicating that play has failed the quest
        /// </summary>
        Failed = 6
    }

    /// <summary>
    /// Quest accept status.
    /// </summary>
    public enum QuestAcceptStatus
    {
        /// <summary>
        /// Constant indicating that the quest has been successfully accepted.
        /// No other QuestAcceptStatus will result in changes to the underlying
        /// Quest Resource.
        /// </summary>
        Success = 0,

        /// <summary>
        /// Constant indicating that the request failed due to an invalid input.
        /// This can include the Quest Id being invalid, the Quest being in an
        /// invalid state for acceptance, or the account being invalid.
        /// </summary>
        BadInput = 1,

        /// <summary>
        /// Constant indicating that the request failed because of an internal
        /// error. There was a problem contacting the server, or retrieving the
        /// result from the server. It is not known whether the Quest was started.
        /// </summary>
        InternalError = 2,

        /// <summary>
        /// Constant indicating that the request failed because the player wasn't
        /// logged into the game. The player should be signed in before
        /// re-attempting this call.
        /// </summary>
        NotAuthorized = 3,

        /// <summary>
        /// Constant indicating that the request failed because of a timeout.
        /// There is no indication on if the call succeeded or not on the server
        /// side. Before any callbacks are invoked, QuestUpdated events will be
        /// dispatched with the latest information as to the Quest's state. If
        /// the quest is still in QuestState.Upcoming or QuestState.Open, then
        /// the call should be retried to make sure the Quest is accepted.
        /// </summary>
        Timeout = 4,

        /// <summary>
        /// Constant indicating that the request failed because the quest is no
        /// longer available. This could be because it has expired, or the game
        /// is no longer accepting unplayed quests.
        /// </summary>
        QuestNoLongerAvailable = 5,

        /// <summary>
        /// Constant indicating that the request failed because the quest has
        /// not been started.
        /// </summary>
        QuestNotStarted = 6,
    }

    /// <summary>
    /// Quest claim milestone status.
    /// </summary>
    public enum QuestClaimMilestoneStatus
    {
        /// <summary>
        /// Constant indicating that the quest milestone have been successfully claimed.
        /// No other QuestClaimMilestoneStatus value will result in changes to the
        /// underlying Quest Resource.
        /// </summary>
        Success = 0,

        /// <summary>
        /// Constant indicating that the request failed due to an invalid input.
        /// This can include the Quest Id being invalid, the Milestone being invalid,
        /// or the account being invalid.
        /// </summary>
        BadInput = 1,

        /// <summary>
        /// Constant indicating that the request failed because of an internal
        /// error. There was a problem contacting the server, or retrieving the
        /// result from the server. It is not known whether the milestone was
        /// successfully claimed.
        /// </summary>
        InternalError = 2,

        /// <summary>
        /// Constant indicating that the request failed because the player wasn't
        /// logged into the game. The player should be signed in before
        /// re-attempting this call.
        /// </summary>
        NotAuthorized = 3,

        /// <summary>
        /// Constant indicating that the request failed because of a timeout.
        /// </summary>
        Timeout = 4,

        /// <summary>
        /// Constant indicating that the milestone has already been claimed. This can
        /// happen in a race between multiple game instance on the game. The caller
        /// should update the snapshot of the quest and use this information.
        /// </summary>
        MilestoneAlreadyClaimed = 5,

        /// <summary>
        /// Constant indicating that the request failed because the milestone wasn't
        /// successfully claimed. The game should handle this case gracefully
        /// by retrying the call, since this error can be fixed by re-attempting
        /// the ClaimMilestone call. The milestone must be in the
        /// MilestoneState.CompletedNotClaimed state for this to succeed.
        /// </summary>
        MilestoneClaimFailed = 6,
    }
}
