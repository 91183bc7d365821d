using System;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// A target mailbox or archive, named by its e-mail address.
    /// </summary>
    [Serializable]
    public abstract class MigrationTargetMailbox : MigrationTarget
    {
        protected MigrationTargetMailbox(string strEmailAddress)
        {
            EmailAddress = strEmailAddress ?? string.Empty;
            DisplayName = string.Empty;
        }

        public string EmailAddress { get; set; }

        public string DisplayName { get; set; }

        public override string TargetName
        {
            get { return EmailAddress; }
        }
    }
}
