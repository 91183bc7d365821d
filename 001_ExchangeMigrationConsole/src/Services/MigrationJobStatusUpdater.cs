/*
 * Recomputes mailbox counts for each job from per-assignment statistics. Each job is then updated
 * on the UI thread, either with those counts or with the downloaded job statistics.
 */
using C2Common;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;
using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Data;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ExchangeMigration.Console.Services
{
    class MigrationJobStatusUpdater
    {
        public void Proceed(IServiceMigrationJobs service, System.Threading.CancellationToken token)
        {
            Ensure.ParamNotNull(service, "service");

            foreach (var job in service.MigrationJobs)
            {
                if (token.IsCancellationRequested)
                    return;

                var statistics = service.DownloadJobStatistics(job.ID);

                // Jobs whose statistics cannot be downloaded are skipped and keep their current
                // values.
                if (statistics != null)
                {
                    var assignments = service.DownloadMigrationAssignments(job.ID);
                    var enabledAssignments = assignments.Where(m => m.Enabled);


                    long nInProgress = 0;
                    long nMigrated = 0;
                    // Disabled assignments start the don't-migrate count. Enabled ones are sorted
                    // by their downloaded status below.
                    long nDontMigrate = assignments.Count(m => !m.Enabled);

                    foreach (var assignment in enabledAssignments)
                    {
                        var mailboxStats = service.DownloadMigrationMailboxStatistics(job.ID, assignment.AssignmentID);

                        if (mailboxStats.Condition.Status == MigrationStatus.Completed)
                        {
                            nMigrated++;
                        }
                        else if (mailboxStats.Condition.Status == MigrationStatus.DontMigrate)
                        {
                            nDontMigrate++;
                        }
                        else
                        {
                            nInProgress++;
                        }
                    }


                    // For example, with 10 assignments, 2 disabled, and of 8 enabled, 5 Completed,
                    // 1 DontMigrate and 2 other, the counts are total 10, in progress 2, migrated
                    // 5 and don't-migrate 3. If total, in progress or migrated differs from the
                    // job's current values, the computed counts win. The don't-migrate count is
                    // not compared.
                    if ((nInProgress != job.Statistics.InProgressMailboxesCount) ||
                        (nMigrated != job.Statistics.MigratedMailboxCount) ||
                        (assignments.Count != job.Statistics.TotalMailboxCount))
                    {
                        // The update is queued to the UI dispatcher because the statistics object
                        // is changed off the UI thread.
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            job.Statistics.Update(assignments.Count, nInProgress, nMigrated, nDontMigrate);
                        }));
                    }
                    else
                    {
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // When the computed counts match, the downloaded statistics object is
                            // applied instead.
                            job.Statistics.Update(statistics);
                        }));
                    }
                }
            }
        }
    }
}
