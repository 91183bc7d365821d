namespace ExchangeMigration.Console.ViewModels.Csv
{
    /// <summary>
    /// A placeholder offered for insertion into a pattern: what the user reads, and the pattern text inserted.
    /// </summary>
    internal class PlaceholderModel
    {
        public PlaceholderModel(string strDescription, string strPlaceholdersText)
        {
            Description = strDescription;
            PlaceholdersText = strPlaceholdersText;
        }

        public string Description { get; private set; }

        public string PlaceholdersText { get; private set; }
    }
}
