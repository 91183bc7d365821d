/*
 * Declares the console's operations on migration jobs and their mailbox assignments. Jobs are
 * exposed as an observable list of facades and can be downloaded, stored, registered, started,
 * stopped and removed. Job IDs can also be sent as an ordered array through
 * UploadMigrationJobSequence, and statistics can be read per job. Assignments are addressed by job
 * ID and can be registered, unregistered by ID, updated singly or in bulk, reloaded, downloaded,
 * reset against an EWS connection, rescanned and given a new condition. Per-assignment statistics
 * can be read or removed.
 */
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Connections;
using C2ExchangeMigration.Common.Statistics;
using C2Wpf.Common;
using ExchangeMigration.Console.Data;
using System;
using System.Collections.Generic;

namespace ExchangeMigration.Console.Services
{
    interface IServiceMigrationJobs
    {
        /// <summary>
        /// Gets all migration jobs.
        /// </summary>
        ObservableList<MigrationJobFacade> MigrationJobs
        {
            get;
        }

        MigrationJob DownloadMigrationJob(Guid id);

        void StoreMigrationJob(MigrationJob job, MigrationAssignments assignments, bool bRefreshAssignments);
        void RegisterMigrationJob(MigrationJob job);
        void UploadMigrationJobSequence(Guid[] jobs);
        /// <summary>
        /// Removes migration job from the system.
        /// </summary>
        /// <remarks>
        /// Updates locally stored collection upon call success.
        /// </remarks>
        void RemoveMigrationJob(Guid jobID);

        /// <summary>
        /// Starts migration process for a given job.
        /// </summary>
        void StartMigrationJob(Guid jobID);

        /// <summary>
        /// Stops migration process for a given job.
        /// </summary>
        void StopMigrationJob(Guid jobID);

        MigrationsJobStatistics DownloadJobStatistics(Guid jobID);

        void RegisterMigrationAssignments(Guid jobID, MigrationAssignments assignments);
        /// <summary>
        /// Takes assignment IDs rather than assignment objects, unlike the register and update
        /// methods.
        /// </summary>
        void UnregisterMigrationAssignments(Guid jobID, IEnumerable<Guid/*Id*/> assignments);
        void UpdateMigrationAssignment(Guid jobID, MigrationAssignment assignment);
        void UpdateMigrationAssignments(Guid jobID, MigrationAssignments assignments);
        void ReloadMigrationAssignments(Guid jobID, MigrationAssignments assignments);
        MigrationAssignments DownloadMigrationAssignments(Guid jobID);
        /// <summary>
        /// This overload limits the download to the given assignment IDs.
        /// </summary>
        MigrationAssignments DownloadMigrationAssignments(Guid jobID, IEnumerable<Guid> assignments);
        void ResetMigrationState(Guid jobID, MigrationAssignment assignment, EwsConnection connection);
        void RescanMigration(Guid jobID);
        MigrationAssignmentStatistics DownloadMigrationMailboxStatistics(Guid jobID, Guid assignmentID);
        void RemoveMigrationAssignmentStatistics(Guid jobID, Guid assignmentID);
        void UpdateMigrationAssignmentCondition(Guid jobID, Guid assignmentID, MigrationCondition condition);
    }
}
