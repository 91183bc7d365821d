using System;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// A target mailbox known only by its SMTP address; the service resolves it when migrating.
    /// </summary>
    [Serializable]
    public class MigrationTargetSmtpMailbox : MigrationTargetMailbox
    {
        public MigrationTargetSmtpMailbox(string strEmailAddress)
            : base(strEmailAddress)
        {
        }
    }
}
