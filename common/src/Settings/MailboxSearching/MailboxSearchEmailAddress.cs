using System;

namespace C2ExchangeMigration.Common.Settings.MailboxSearching
{
    /// <summary>
    /// The mailbox with the given e-mail address.
    /// </summary>
    [Serializable]
    public class MailboxSearchEmailAddress : MailboxSearchFilter
    {
        public MailboxSearchEmailAddress(string strAddressPattern)
        {
            AddressPattern = strAddressPattern;
        }

        public string AddressPattern { get; private set; }
    }
}
