using System;

namespace C2ExchangeMigration.Common.Alerts
{
    /// <summary>
    /// A mailbox was not migrated because the licence's seats are used up.
    /// </summary>
    [Serializable]
    public class MigrationAlertLicensesExceeded : MigrationAlertMailboxBase
    {
        /// <summary>
        /// Identity of the source mailbox, so repeated alerts for one mailbox count once.
        /// </summary>
        public string SourceID { get; set; }

        public MigrationAlertLicensesExceeded()
        {
            AlertType = AlertType.TooManyUsers;
        }
    }
}
