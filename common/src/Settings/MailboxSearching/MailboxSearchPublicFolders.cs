using System;

namespace C2ExchangeMigration.Common.Settings.MailboxSearching
{
    /// <summary>
    /// The public folders of the source.
    /// </summary>
    [Serializable]
    public class MailboxSearchPublicFolders : MailboxSearchFilter
    {
    }
}
