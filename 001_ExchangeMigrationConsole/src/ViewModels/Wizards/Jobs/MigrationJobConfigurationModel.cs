/*
 * Holds the editable settings of a migration job for the job wizard. It can be built with defaults
 * for a new job, or from a stored MigrationJob, its assignments and the known connections.
 * StoreConfiguration turns it back into a job: a subclass creates the concrete job type, then the
 * common fields are copied onto it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C2Common;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Automatch;
using C2ExchangeMigration.Common.Settings.Connections;
using ExchangeMigration.Console.Services;

namespace ExchangeMigration.Console.ViewModels.Wizards.Jobs
{
    internal abstract class MigrationJobConfigurationModel
    {
        /// <summary>
        /// Called first by StoreConfiguration; it must return a non-null job of the subclass's type
        /// carrying its type-specific fields.
        /// </summary>
        protected abstract MigrationJob OnStoreConfiguration();

        public Guid MigrationJobID { get; set; }

        public string MigrationJobName { get; set; }

        public Connection SourceConnection { get; set; }

        public Connection TargetConnection { get; set; }

        public MigrationJobScheduleSettings MigrationScheduler { get; set; }

        public MigrationTimeFiltering MigrationTimeFiltering { get; set; }

        public MigratedFolderTypes MigratedFolderTypes { get; set; }

        public int ConcurrentMigrationsCount { get; set; }

        public long AllowedMessageSize { get; set; }

        public bool? MigrateUsingCSV { get; set; }

        public MigrationType MigrationType { get; set; }

        public MailboxCreationSettings MailboxCreationSettings { get; set; }

        public AutomatchSettings AutomatchSettings { get; set; }

        public MigrationAssignments MigrationAssignments { get; private set; }

        public bool? UseNoDomain { get; set; }

        /// <summary>
        /// Defaults for a new job: a fresh ID, no connections, a concurrency count of zero and a
        /// 150 MB message size limit. The type is Advanced, and the CSV and no-domain flags are
        /// left null as undecided.
        /// </summary>
        public MigrationJobConfigurationModel()
        {
            MigrationJobID = Guid.NewGuid();
            MigrationJobName = string.Empty;
            SourceConnection = null;
            TargetConnection = null;
            MigrationScheduler = new MigrationJobScheduleSettings();
            MigrationTimeFiltering = new MigrationTimeFiltering();
            MigratedFolderTypes = new MigratedFolderTypes();
            MailboxCreationSettings = new MailboxCreationSettings();
            ConcurrentMigrationsCount = 0;
            AllowedMessageSize = (long)Bytes.FromMB(150);
            AutomatchSettings = new AutomatchSettings();
            MigrationAssignments = new MigrationAssignments();
            AutomatchSettings = new AutomatchSettings();
            MigrateUsingCSV = null;
            UseNoDomain = null;
            MigrationType = MigrationType.Advanced;
        }

        /// <summary>
        /// Connections are looked up by ID among the service's source and target lists. An ID with
        /// no match leaves the property null, which StoreConfiguration writes back as Guid.Empty.
        /// </summary>
        public MigrationJobConfigurationModel(MigrationJob job, IEnumerable<MigrationAssignment> assignments, IServiceConnections serviceConnecions)
        {
            Ensure.ParamNotNull(job, nameof(job));
            Ensure.ParamNotNull(assignments, nameof(assignments));
            Ensure.ParamNotNull(serviceConnecions, nameof(serviceConnecions));

            MigrationJobID = job.UniqueID;
            MigrationJobName = job.DisplayName;
            SourceConnection = serviceConnecions.SourceConnections.FirstOrDefault(item => item.ID == job.SourceConnectionID);
            TargetConnection = serviceConnecions.TargetConnections.FirstOrDefault(item => item.ID == job.TargetConnectionID);
            MigrationScheduler = job.MigrationScheduler;
            MigrationTimeFiltering = job.MigrationTimeFiltering;
            MigratedFolderTypes = job.MigaratedFolderTypes;
            ConcurrentMigrationsCount = job.ConcurrentMigrationsCount;
            MailboxCreationSettings = job.MailboxesCreationSettings;
            AllowedMessageSize = job.AllowedMessageSize;
            // Only Exchange jobs set the CSV, no-domain and type values. For other jobs they keep
            // their property defaults: null, null and the enum's default value.
            if (job is MigrationJobExchange exchangeJob)
            {
                MigrateUsingCSV = exchangeJob.MigrateFromCsv;
                if (!exchangeJob.MigrateFromOffice365)
                {
                    UseNoDomain = exchangeJob.UseNoDomain;
                }
                MigrationType = exchangeJob.MigrationType;
            }
            AutomatchSettings = job.AutomatchSettings;
            // Assignments are held only by this model; StoreConfiguration does not write them into
            // the returned job.
            MigrationAssignments = new MigrationAssignments(assignments);
        }

        public MigrationJob StoreConfiguration()
        {
            // The subclass's job is created first so the common fields below are applied on top of
            // it whatever its type.
            MigrationJob job = OnStoreConfiguration();
            job.DisplayName = MigrationJobName;
            // A missing connection is stored as Guid.Empty rather than failing.
            job.SourceConnectionID = SourceConnection?.ID ?? Guid.Empty;
            job.TargetConnectionID = TargetConnection?.ID ?? Guid.Empty;
            job.MigrationScheduler = MigrationScheduler;
            job.MigrationTimeFiltering = MigrationTimeFiltering;
            job.MigaratedFolderTypes = MigratedFolderTypes;
            job.ConcurrentMigrationsCount = ConcurrentMigrationsCount;
            job.AllowedMessageSize = AllowedMessageSize;
            job.MailboxesCreationSettings = MailboxCreationSettings;
            job.AutomatchSettings = AutomatchSettings;
            return job;
        }
    }
}
