/*
 * Holds one mailbox migrations provider per job ID in an object cache. The factory passed to
 * AcquireItem builds a MailboxMigrationsProvider for the requested job, and RemoveProvider drops
 * the job's entry.
 */
using System;
using System.Collections.Generic;
using C2ExchangeMigration.Common;

namespace ExchangeMigration.Console.Services
{
    class MailboxMigrationsProviderManager
    {
        public IMailboxMigrationsProvider AcquireProvider(Guid jobID)
        {
            return m_providers.AcquireItem(jobID, () => new MailboxMigrationsProvider(jobID));
        }

        public void RemoveProvider(Guid jobID)
        {
            m_providers.Remove(jobID);
        }

        public IMailboxMigrationsProvider[] Providers
        {
            get
            {
                return m_providers.Values;
            }
        }

        ObjectCache<Guid, IMailboxMigrationsProvider> m_providers =
            new ObjectCache<Guid, IMailboxMigrationsProvider>();

    }
}
