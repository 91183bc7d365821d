using System;

namespace C2ExchangeMigration.Common.Settings.MailboxSearching
{
    /// <summary>
    /// All users of the Office 365 source.
    /// </summary>
    [Serializable]
    public class MailboxSearchAllUsersOffice365 : MailboxSearchFilter
    {
    }
}
