namespace ExchangeMigration.Console.ViewModels
{
    /// <summary>
    /// Represents a type which describes type of a view for placeholder.
    /// </summary>
    internal enum PlaceholderViewType
    {
        /// <summary>
        /// None means no value is shown for the placeholder.
        /// </summary>
        None,
        FirstName,
        LastName,
        FirstLastName,
        Email,
        DisplayName,
    }
}
