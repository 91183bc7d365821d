/*
 * Holds the Exchange-specific settings for a migration job: the Office 365 flag, mailbox search
 * conditions, CSV use, the no-domain option and the migration type. It writes them into a
 * MigrationJobExchange when the base StoreConfiguration asks for the concrete job.
 */
using System;
using System.Collections.Generic;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Connections;
using C2ExchangeMigration.Common.Settings.MailboxSearching;
using ExchangeMigration.Console.Services;

namespace ExchangeMigration.Console.ViewModels.Wizards.Jobs
{
    internal class MigrationJobConfigurationExchangeModel : MigrationJobConfigurationModel
    {
        public bool MigrateFromOffice365 { get; private set; }

        public MailboxesSearchSettings MailboxesSearchSettings { get; set; }

        /// <summary>
        /// A new job starts with an "all users" condition matching the source kind, plus a
        /// public-folders condition. UseNoDomain stays null for Office 365, since that option
        /// applies only to other sources.
        /// </summary>
        public MigrationJobConfigurationExchangeModel(bool bMigrateFromOffice365)
        {
            MigrateFromOffice365 = bMigrateFromOffice365;
            MailboxesSearchSettings = new MailboxesSearchSettings();
            MigrateUsingCSV = false;
            if (bMigrateFromOffice365)
            {
                MailboxesSearchSettings.Conditions.Add(new MailboxSearchAllUsersOffice365());
                UseNoDomain = null;
            }
            else
            {
                MailboxesSearchSettings.Conditions.Add(new MailboxSearchAllUsers());
                UseNoDomain = false;
            }
            MailboxesSearchSettings.Conditions.Add(new MailboxSearchPublicFolders());
        }

        public MigrationJobConfigurationExchangeModel(MigrationJobExchange job, IEnumerable<MigrationAssignment> assignments, IServiceConnections serviceConnections)
            : base(job, assignments, serviceConnections)
        {
            MigrateFromOffice365 = job.MigrateFromOffice365;
            MailboxesSearchSettings = job.MailboxesSearchSettings;
            MigrateUsingCSV = job.MigrateFromCsv;
            // Repeats what the base constructor set, and also clears UseNoDomain to null for
            // Office 365 jobs.
            UseNoDomain = !MigrateFromOffice365 ? job.UseNoDomain : (bool?)null;
            MigrationType = job.MigrationType;
            
        }

        protected override MigrationJob OnStoreConfiguration()
        {
            // Null nullable flags are stored as false. A MAPI source connection forces
            // MigrationType.Advanced whatever type was chosen.
            return new MigrationJobExchange(MigrationJobID)
            {
                MigrateFromOffice365 = MigrateFromOffice365,
                MailboxesSearchSettings = MailboxesSearchSettings,
                MigrateFromCsv = MigrateUsingCSV.GetValueOrDefault(),
                UseNoDomain = UseNoDomain.GetValueOrDefault(),
                MigrationType = SourceConnection is MapiConnection ? MigrationType.Advanced : MigrationType
            };
        }
    }
}
