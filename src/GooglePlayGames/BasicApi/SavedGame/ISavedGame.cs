namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// A resolution strategy to be used when a conflict can not be automatically resolved.
    /// </summary>
    public enum ConflictResolutionStrategy
    {
        /// <summary>
        /// Instructs the API to automatically choose the save with the
        /// longest playtime.
        /// </summary>
        UseLongestPlaytime = 0,

        /// <summary>
        /// Instructs the API to automatically choose the save that is the original
        /// save data.
        /// </summary>
        UseOriginal = 1,

        /// <summary>
        /// Instructs the API to resolve the conflict by using the save that is the
        /// unmerged save data.
        /// </summary>
        UseUnmerged = 2,
    }

    /// <summary>
    /// Conflict callback. This is passed an IConflictResolver when
    /// there is a conflict when opening a saved game this will inform the
    /// game about the problems. Use UpdateMetadata to resolve the conflict
    /// If you cannot resolve the conflict by changing the meta data you
    /// can use the CommitUpdate function to create a new saved game that
    /// contain the merged changes. The saved game you are trying to resolve.
    /// the data contained within that save game. The unmerged save game and the
    /// data contained within that save game.
    /// </summary>
    public delegate void ConflictCallback(
        IConflictResolver resolver,
        ISavedGameMetadata original,
        byte[] originalData,
        ISavedGameMetadata unmerged,
        byte[] unmergedData);

    /// <summary>
    /// Conflict Resolver. This allows the game to resolve the conflict by either
    /// choosing one of the two saved games or by creating a new one.
    /// </summary>
    public interface IConflictResolver
    {
        /// <summary>
        /// Resolves the conflict by changing the metadata.
        /// </summary>
        /// <param name="chosenMetadata">The chosen data to turn into the saved game.
        /// This can be the original,the unmerged, or a combination thereof. If this
        /// game data is not available a new one can be created with the Metadata.Prototype
        /// function. The name of the saved game can not be changed.
        /// </param>
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);
    }
}
