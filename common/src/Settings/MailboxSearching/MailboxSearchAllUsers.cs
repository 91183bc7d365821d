using System;

namespace C2ExchangeMigration.Common.Settings.MailboxSearching
{
    /// <summary>
    /// All users of the on-premises source.
    /// </summary>
    [Serializable]
    public class MailboxSearchAllUsers : MailboxSearchFilter
    {
    }
}
