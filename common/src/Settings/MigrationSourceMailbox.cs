using System;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// A source mailbox with its address and the names used to match and create target users.
    /// </summary>
    [Serializable]
    public abstract class MigrationSourceMailbox : MigrationSource
    {
        protected MigrationSourceMailbox(string strSourceID, string strEmailAddress)
            : base(strSourceID)
        {
            EmailAddress = strEmailAddress ?? string.Empty;
            DisplayName = string.Empty;
            FirstName = string.Empty;
            LastName = string.Empty;
        }

        public string EmailAddress { get; set; }

        public string DisplayName { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public override string SourceName
        {
            get { return EmailAddress; }
        }
    }
}
