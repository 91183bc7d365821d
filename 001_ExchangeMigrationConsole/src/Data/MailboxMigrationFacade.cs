/*
 * Bindable view of one migration assignment, split into assignment, source mailbox description and
 * statistics facades.
 */
using C2ExchangeMigration.Common.Settings;
using C2Wpf.Common.Mvvm;

namespace ExchangeMigration.Console.Data
{
    internal class MailboxMigrationFacade : BindableBase
    {
        #region Properties

        public string MailboxID { get; private set; }

		public MigrationAssignmentFacade Assignment { get; private set; }

        public MailboxDescriptionFacade Description { get; private set; }

		public MailboxMigrationStatisticsFacade Statistics { get; private set; }

		#endregion

        /// <summary>
        /// All parts are built once here from the same assignment, but the statistics facade
        /// receives only the assignment ID, not the assignment itself.
        /// </summary>
        public MailboxMigrationFacade(MigrationAssignment assignment)
        {
            MailboxID = assignment.ID;
        	Assignment = new MigrationAssignmentFacade(assignment);
		    Description = new MailboxDescriptionFacade(assignment.SourceMailbox);
		    Statistics = new MailboxMigrationStatisticsFacade(assignment.ID);
        }
    }
}
