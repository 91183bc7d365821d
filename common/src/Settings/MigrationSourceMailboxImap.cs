using System;
using C2Common.Crypt;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// A mailbox on an IMAP server, logged on with its own address and password.
    /// </summary>
    [Serializable]
    public class MigrationSourceMailboxImap : MigrationSourceMailbox
    {
        public MigrationSourceMailboxImap(string strEmailAddress, string strPassword)
            : base(strEmailAddress, strEmailAddress)
        {
            Password = new EncryptedString(strPassword ?? string.Empty);
        }

        public EncryptedString Password { get; set; }
    }
}
