using System;
using C2Common.Crypt;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// A mailbox the service creates on the target, either with a new user (CreateNewUser) or for
    /// an existing user given by UserPrincipalName.
    /// </summary>
    [Serializable]
    public class MigrationTargetMailboxNew : MigrationTargetMailbox
    {
        public MigrationTargetMailboxNew(bool bCreateNewUser)
            : base(string.Empty)
        {
            CreateNewUser = bCreateNewUser;
            UseDefaultSettings = true;
            UserPrincipalName = string.Empty;
            FirstName = string.Empty;
            LastName = string.Empty;
            MailboxDatabase = string.Empty;
            Password = new EncryptedString(string.Empty);
            LicensingPlan = new LicensePlan(Guid.Empty, string.Empty);
        }

        public bool CreateNewUser { get; set; }

        /// <summary>
        /// Create with the job's mailbox creation settings instead of the values given here.
        /// </summary>
        public bool UseDefaultSettings { get; set; }

        public string UserPrincipalName { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public EncryptedString Password { get; set; }

        /// <summary>
        /// Null or empty lets the target choose the database.
        /// </summary>
        public string MailboxDatabase { get; set; }

        /// <summary>
        /// Office 365 plan assigned to the user; an empty Id assigns none.
        /// </summary>
        public LicensePlan LicensingPlan { get; set; }
    }
}
