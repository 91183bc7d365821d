/*
 * Opens and closes per-job mailbox migration providers by delegating to the shared provider
 * manager, which owns the per-job cache.
 */
using System;
using C2Common;
using C2ExchangeMigration.Common;
using ExchangeMigration.Console.Data;

namespace ExchangeMigration.Console.Services
{
    class MailboxMigrationsService : IMailboxMigrationsService
    {
        MailboxMigrationsProviderManager m_providersMailboxMigrations;

        public MailboxMigrationsService(MailboxMigrationsProviderManager providers)
        {
            this.m_providersMailboxMigrations = providers;
        }

        public IMailboxMigrationsProvider OpenMailboxMigrationsProvider(Guid jobID)
        {
            return m_providersMailboxMigrations.AcquireProvider(jobID);
        }

        public void CloseMailboxMigrationsProvider(Guid jobID)
        {
            this.m_providersMailboxMigrations.RemoveProvider(jobID);
        }
    }
}
