/*
 * Contract for the console's migration-job operations: a shared observable list of job facades,
 * plus calls for job lifecycle, ordering, assignments and statistics, each keyed by the job's
 * Guid.
 */
using System;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Statistics;
using C2Wpf.Common;

namespace ExchangeMigration.Console.Services
{
    internal interface IMigrationJobsService
    {
        ObservableList<Data.MigrationJobFacade> MigrationJobs { get; }

        /// <summary>
        /// Registers the job, then replaces or clears its assignments. bRefreshAssignments requests
        /// a recalculation, and an empty assignment set forces one anyway.
        /// </summary>
        void StoreMigrationJob(MigrationJob job, MigrationAssignments assignments, bool bRefreshAssignments);

        void RegisterMigrationJob(MigrationJob job);

        /// <summary>
        /// Each job's position in the array becomes its priority, starting at 0.
        /// </summary>
        void UploadMigrationJobSequence(Guid[] jobs);

        void RemoveMigrationJob(Guid jobID);

        void StartMigrationJob(Guid jobID);

        void StopMigrationJob(Guid jobID);

        JobMigrationStatistics DownloadJobStatistics(Guid jobID);

        void RegisterMigrationAssignments(Guid jobID, MigrationAssignments assignments);

        void UnregisterMigrationAssignments(Guid jobID, MigrationAssignments assignments);

        void UpdateMigrationAssignment(Guid jobID, MigrationAssignment assignment);

        void UpdateMigrationAssignments(Guid jobID, MigrationAssignments assignments);

        /// <summary>
        /// Unlike UpdateMigrationAssignments, this also unregisters stored assignments that are
        /// missing from the given set, and it does nothing when the set is empty.
        /// </summary>
        void ReloadMigrationAssignments(Guid jobID, MigrationAssignments assignments);

        MigrationAssignments DownloadMigrationAssignments(Guid jobID);

        void ResetMigrationState(Guid jobID, string strMailboxID, string strSourceMailbox, string strTargetMailbox);

        void RescanMigration(Guid jobID);

        MailboxMigrationStatistics DownloadMigrationMailboxStatistics(Guid jobID, string strAssignmentID);
    }
}
