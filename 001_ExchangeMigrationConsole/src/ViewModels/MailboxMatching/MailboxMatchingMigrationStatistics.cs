/*
 * Holds a row's migration condition and its progress as a whole percentage, and derives a sort
 * rank from the condition.
 */
using C2ExchangeMigration.Common;
using System;

namespace ExchangeMigration.Console.ViewModels.MailboxMatching
{
    internal class MailboxMatchingMigrationStatistics
    {
        public MigrationCondition Condition { get; private set; }

        public int Percentage { get; private set; }

        public MailboxMatchingMigrationStatistics(MigrationCondition condition, double dPrecentage)
        {
            Condition = condition;
            // The fraction is scaled by 100 and rounded by Convert.ToInt32, which rounds halves to
            // even: 0.125 gives 12, and 0.375 gives 38.
            Percentage = Convert.ToInt32(dPrecentage * 100);
        }

        public int StatusSortIndex
        {
            get
            {
                // Checks run top down and the first match wins, giving ranks 1 to 11. For example,
                // a Completed condition with a critical error and Invalid validation ranks 3, not
                // 8, because validation is tested first.
                if (!Condition.IsCriticalError && !Condition.IsWarning && Condition.Status == MigrationStatus.Completed) return 1; // Success
                if (Condition.IsWarning && Condition.Status == MigrationStatus.Completed) return 2; // Success with warning
                
                if (Condition.MailboxValidationStatus == MailboxValidationStatus.Invalid) return 3; // Invalid
                if (Condition.MailboxCreationStatus == MailboxCreationStatus.Pending) return 4; // Creating
                if (Condition.MailboxCreationStatus == MailboxCreationStatus.Error) return 5; // Creation failed

                if (Condition.Status == MigrationStatus.NotStarted) return 6; // Not started
                if (Condition.Status == MigrationStatus.Staged) return 7; // Staged

                if (Condition.IsCriticalError && Condition.Status == MigrationStatus.Completed) return 8; // Error

                // In progress
                if (Condition.Status == MigrationStatus.Preparing) return 9;
                if (Condition.Status == MigrationStatus.Committing) return 10;

                return 11;
            }
        }
    }
}
