using System;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// The archive of a target mailbox known only by its SMTP address.
    /// </summary>
    [Serializable]
    public class MigrationTargetSmtpArchive : MigrationTargetMailbox
    {
        public MigrationTargetSmtpArchive(string strEmailAddress)
            : base(strEmailAddress)
        {
        }
    }
}
