namespace ExchangeMigration.Console.Data
{
    /// <summary>
    /// Represents kinds of mailbox content.
    /// </summary>
    public enum MailboxType
    {
        /// <summary>
        /// None means no mailbox content kind is set.
        /// </summary>
        None,
        Primary,
        Archive,
        PublicFolders
    }
}
