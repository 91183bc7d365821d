using System;
using System.Collections.Generic;
using C2ExchangeMigration.Common.Alerts;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Statistics;

namespace C2ExchangeMigration.Common.Services
{
    /// <summary>
    /// Migration service operations on jobs, their mailbox assignments, statistics and alerts.
    /// </summary>
    public interface IServiceMigrationJobsManagement
    {
        MigrationJobsCollection DownloadMigrationJobs();

        MigrationJob DownloadMigrationJob(Guid jobID);

        MigrationJobCondition DownloadMigrationJobCondition(Guid jobID);

        /// <summary>
        /// Adds the job, or replaces the stored one with the same UniqueID; it starts at once only
        /// when bStartMigration is set.
        /// </summary>
        void RegisterMigrationJob(MigrationJob job, bool bStartMigration);

        void UnregisterMigrationJob(Guid jobID);

        /// <summary>
        /// Sets the job priorities to the order of the IDs.
        /// </summary>
        void UpdateMigrationJobSequence(Guid[] jobIDs);

        void StartMigrationJob(Guid jobID);

        void StopMigrationJob(Guid jobID);

        /// <summary>
        /// Runs the job again, looking for new items in the sources.
        /// </summary>
        void RescanJob(Guid jobID);

        MigrationAssignments DownloadMigrationAssignments(Guid jobID);

        MigrationAssignments DownloadMigrationAssignments(Guid jobID, IEnumerable<Guid> assignmentIDs);

        void RegisterMigrationAssignments(Guid jobID, MigrationAssignments assignments);

        void UpdateMigrationAssignment(Guid jobID, MigrationAssignment assignment);

        void UpdateMigrationAssignments(Guid jobID, MigrationAssignments assignments);

        void UpdateMigrationAssignmentCondition(Guid jobID, Guid assignmentID, MigrationCondition condition);

        void UnregisterMigrationAssignment(Guid jobID, Guid assignmentID);

        void UnregisterMigrationAssignments(Guid jobID, IEnumerable<Guid> assignmentIDs);

        void ClearMigrationAssignments(Guid jobID);

        /// <summary>
        /// Lists the job's source mailboxes again and updates its assignments.
        /// </summary>
        void RefreshMigrationAssignments(MigrationJob job);

        MigrationsJobStatistics DownloadJobStatistics(Guid jobID);

        MigrationAssignmentStatistics DownloadMailboxStatistics(Guid jobID, Guid assignmentID);

        void RemoveMigrationAssignmentStatistics(Guid jobID, Guid assignmentID);

        /// <summary>
        /// Forgets what was migrated from the source to the target folder, so the next run copies
        /// everything again.
        /// </summary>
        void ResetMigrationCache(Guid jobID, Guid assignmentID, string strSourceID, string strTargetFolderID);

        /// <summary>
        /// Alerts raised since the last call; each is returned once.
        /// </summary>
        MigrationAlertsArchive DequeueAlerts();

        void ReportAlert(MigrationAlert alert);

        void RemoveAlerts(Guid[] alertIDs);
    }
}
