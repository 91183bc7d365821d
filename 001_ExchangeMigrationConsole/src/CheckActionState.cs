namespace ExchangeMigration.Console
{
    /// <summary>
    /// Represents possible states of a check against particular action.
    /// </summary>
    enum CheckActionState
    {
        /// <summary>
        /// Check has not been run.
        /// </summary>
        NotStarted,
        /// <summary>
        /// Check is in progress.
        /// </summary>
        InProgress,
        /// <summary>
        /// Check was successful.
        /// </summary>
        Finished,
        /// <summary>
        /// Check finished with warning(s).
        /// </summary>
        Warning,
        /// <summary>
        /// Check finished with failure(s).
        /// </summary>
        Failure
    }
}
