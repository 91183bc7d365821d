/*
 * Synchronises a job's provider with the migration service in passes. It first adds newly
 * downloaded assignments and refreshes changed source descriptions. It then stops if the job is
 * gone or still enumerating. Otherwise it unregisters and removes assignments the service no
 * longer returns, and marks the provider complete.
 */
using C2Common;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Engine.Services;
using ExchangeMigration.Console.Data;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ExchangeMigration.Console.Services
{
    class MailboxMigrationsProvidersUpdater
    {
        public void Proceed(IMailboxMigrationsProvider provider, System.Threading.CancellationToken token)
        {
            Ensure.ParamNotNull(provider, "provider");

            ServiceMigrationJobsManagementCaller caller = new ServiceMigrationJobsManagementCaller();

            //////////
            /// Update Mailboxes

            MigrationAssignments mailboxes = caller.Service.DownloadMigrationAssignments(provider.JobID);

            // Cancellation is checked once per assignment; returning early leaves IsComplete
            // unchanged.
            foreach (MigrationAssignment m in mailboxes)
            {
                if (token.IsCancellationRequested)
                    return;

                MigrationAssignmentListItem mailbox = provider.FindMailbox(m.AssignmentID);

                if (mailbox == null)
                {
                    mailbox = new MigrationAssignmentListItem(m);

                    provider.Update(mailbox);
                }

                // An existing item is updated in place rather than replaced, so its list entry
                // stays the same object.
                if (false == mailbox.Description.Data.Equals(m.MigrationSource))
                {
                    mailbox.Description.Update(m.MigrationSource);
                }
            }


            MigrationJob job = caller.Service.DownloadMigrationJob(provider.JobID);

            if (job == null)
                return;


            MigrationJobCondition condition = caller.Service.DownloadMigrationJobCondition(job.UniqueID);

            // While the job is still enumerating, the download may be partial, so nothing is
            // pruned and completion is not set.
            if (condition.IsEnumerating == true)
                return;


            //////////////////
            ///Remove deleted Mailboxes

            foreach (Guid assignmentID in provider.GetAssignmentsIDs())
            {
                if (token.IsCancellationRequested)
                    return;

                // An assignment cached locally whose lookup in the fresh download gives null is
                // treated as deleted on the service.
                if (mailboxes[assignmentID] == null)
                {
                    caller.Service.UnregisterMigrationAssignment(job.UniqueID, assignmentID);

                    provider.RemoveMailbox(assignmentID);
                }
            }

            // Setting this raises EnumeratingStatusChanged with the job ID and true.
            provider.IsComplete = true;
        }
    }
}
