namespace ExchangeMigration.Console.ViewModels
{
    /// <summary>
    /// Represents the side of a migration a placeholder belongs to.
    /// </summary>
    internal enum PlaceholderSide
    {
        /// <summary>
        /// A placeholder value comes either from the source side or from the target side of a
        /// migration.
        /// </summary>
        Source,
        Target
    }
}
