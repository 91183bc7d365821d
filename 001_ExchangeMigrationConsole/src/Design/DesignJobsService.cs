using System;
using System.Collections.Generic;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Connections;
using C2ExchangeMigration.Common.Statistics;
using C2Wpf.Common;
using ExchangeMigration.Console.Data;
using ExchangeMigration.Console.Services;

namespace ExchangeMigration.Console.Design
{
    /// <summary>
    /// Jobs for the XAML designer: a fixed list of sample jobs to draw, with no migration service
    /// behind it, so every operation is refused.
    /// </summary>
    internal class DesignJobsService : IServiceMigrationJobs
    {
        /// <summary>
        /// Built once per service instance. The sample names exist in the designer only and name no
        /// job that a migration service knows.
        /// </summary>
        public ObservableList<MigrationJobFacade> MigrationJobs { get; } = new ObservableList<MigrationJobFacade>
        {
            new MigrationJobFacade { JobName = "Exchange 2010 to Office 365" },
            new MigrationJobFacade { JobName = "IMAP to Exchange 2016" }
        };

        /// <summary>
        /// Every member below throws NotSupportedException. The designer may read MigrationJobs,
        /// but it must never download, store, register, start, stop, rescan or change a job, its
        /// assignments, its conditions or its statistics, since nothing here could answer.
        /// </summary>
        public MigrationJob DownloadMigrationJob(Guid id) => throw new NotSupportedException();
        public void StoreMigrationJob(MigrationJob job, MigrationAssignments assignments, bool bRefreshAssignments) => throw new NotSupportedException();
        public void RegisterMigrationJob(MigrationJob job) => throw new NotSupportedException();
        public void UploadMigrationJobSequence(Guid[] jobs) => throw new NotSupportedException();
        public void RemoveMigrationJob(Guid jobID) => throw new NotSupportedException();
        public void StartMigrationJob(Guid jobID) => throw new NotSupportedException();
        public void StopMigrationJob(Guid jobID) => throw new NotSupportedException();
        public MigrationsJobStatistics DownloadJobStatistics(Guid jobID) => throw new NotSupportedException();
        public void RegisterMigrationAssignments(Guid jobID, MigrationAssignments assignments) => throw new NotSupportedException();
        public void UnregisterMigrationAssignments(Guid jobID, IEnumerable<Guid> assignments) => throw new NotSupportedException();
        public void UpdateMigrationAssignment(Guid jobID, MigrationAssignment assignment) => throw new NotSupportedException();
        public void UpdateMigrationAssignments(Guid jobID, MigrationAssignments assignments) => throw new NotSupportedException();
        public void ReloadMigrationAssignments(Guid jobID, MigrationAssignments assignments) => throw new NotSupportedException();
        public MigrationAssignments DownloadMigrationAssignments(Guid jobID) => throw new NotSupportedException();
        public MigrationAssignments DownloadMigrationAssignments(Guid jobID, IEnumerable<Guid> assignments) => throw new NotSupportedException();
        /// <summary>
        /// Throws before the connection is used, so no mailbox state is ever reset from design
        /// data.
        /// </summary>
        public void ResetMigrationState(Guid jobID, MigrationAssignment assignment, EwsConnection connection) => throw new NotSupportedException();
        public void RescanMigration(Guid jobID) => throw new NotSupportedException();
        public MigrationAssignmentStatistics DownloadMigrationMailboxStatistics(Guid jobID, Guid assignmentID) => throw new NotSupportedException();
        public void RemoveMigrationAssignmentStatistics(Guid jobID, Guid assignmentID) => throw new NotSupportedException();
        public void UpdateMigrationAssignmentCondition(Guid jobID, Guid assignmentID, MigrationCondition condition) => throw new NotSupportedException();
    }
}
