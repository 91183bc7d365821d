namespace C2ExchangeMigration.Common.Settings.Automatch
{
    /// <summary>
    /// One part of an automatch or mailbox-creation pattern.
    /// </summary>
    public interface IPlaceholder
    {
        /// <summary>
        /// Text of the placeholder in a pattern, braces included (e.g. "{FirstName}"); exact text
        /// gives the text itself.
        /// </summary>
        string Name { get; }
    }
}
