/*
 * Supplies the IMAP job type for the shared configuration model; it has no settings of its own,
 * and all common fields are filled in by the base StoreConfiguration.
 */
using System;
using System.Collections.Generic;
using C2ExchangeMigration.Common.Settings;
using ExchangeMigration.Console.Services;

namespace ExchangeMigration.Console.ViewModels.Wizards.Jobs
{
    internal class MigrationJobConfigurationImapModel: MigrationJobConfigurationModel
    {
        public MigrationJobConfigurationImapModel() : base()
        {}

        public MigrationJobConfigurationImapModel(MigrationJobImap job, IEnumerable<MigrationAssignment> assignments, IServiceConnections serviceConnections)
            : base(job, assignments, serviceConnections)
        {
        }

        protected override MigrationJob OnStoreConfiguration()
        {
            // Only the ID is set here; the base class copies every other field after this returns.
            return new MigrationJobImap(MigrationJobID);
        }
    }
}
