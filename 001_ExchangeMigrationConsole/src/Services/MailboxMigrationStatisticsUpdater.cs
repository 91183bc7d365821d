/*
 * Compares each mailbox row of a migration job with the statistics the migration service holds for
 * it, and copies changed statistics back into the rows. Proceed reads the job condition once. It
 * then downloads per-assignment statistics and collects those whose creation status, validation
 * status, status or item count differ or need resetting. Row updates are posted to the WPF
 * dispatcher only after the loop, so the rows are changed on the UI thread.
 */
using C2Common;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Statistics;
using C2ExchangeMigration.Engine.Services;
using ExchangeMigration.Console.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;

namespace ExchangeMigration.Console.Services
{
    internal class MailboxMigrationStatisticsUpdater
    {
        public void Proceed(IMailboxMigrationsProvider provider, CancellationToken token)
        {
            Ensure.ParamNotNull(provider, nameof(provider));

            var serviceOfflineJobs = new ServiceMigrationJobsManagementCaller();
            // Read once before the loop; its status decides below whether creation statuses are
            // reset.
            MigrationCondition jobCondition = serviceOfflineJobs.Service.DownloadJobStatistics(provider.JobID).Condition;

            List<MigrationAssignmentStatistics> updates = new List<MigrationAssignmentStatistics>();
            foreach (var mailbox in provider.SelectMailboxes(m => m.Statistics))
            {
                // Cancelling mid-loop returns without applying any of the updates collected so
                // far.
                if (token.IsCancellationRequested)
                    return;

                MigrationAssignmentStatistics assignmentStatistics = serviceOfflineJobs.Service.DownloadMailboxStatistics(provider.JobID, mailbox.AssignmentID);                

                // Assignments with no statistics or no condition are skipped. The same statistics
                // object can be added more than once if several checks below match.
                if (assignmentStatistics is object && assignmentStatistics.Condition is object)
                {
                    //
                    // MAILBOX CREATION
                    //

                    if (assignmentStatistics.Condition.MailboxCreationStatus != MailboxCreationStatus.None)
                    {
                        // Reset mailbox creation status on running job
                        if (jobCondition.Status != MigrationStatus.None)
                            assignmentStatistics.Condition.MailboxCreationStatus = MailboxCreationStatus.None;

                        // Added even when not reset, so a non-None creation status always reaches
                        // the row; the reset only changes which value it carries.
                        updates.Add(assignmentStatistics);
                    }

                    //
                    // MAILBOX VALIDATION
                    //

                    if (assignmentStatistics.Condition.MailboxValidationStatus != mailbox.Condition.MailboxValidationStatus)
                        updates.Add(assignmentStatistics);

                    //
                    // STATUS AND ITEM COUNT
                    //

                    if (assignmentStatistics.Condition.Status == MigrationStatus.None ||
                        assignmentStatistics.Condition.Status != mailbox.Condition.Status ||
                        assignmentStatistics.MailboxItemCount != mailbox.MailboxItemCount)
                        updates.Add(assignmentStatistics);
                }
            }

            if (!updates.Any())
                return;

            Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                foreach (var update in updates)
                {
                    var row = provider.FindMailbox(update.AssignmentID);
                    if (row is object)
                        row.Statistics.Update(update);
                }
            }));        
        }
    }
}
