/*
 * Caches mailbox description facades by mailbox ID so that callers share one instance per mailbox.
 * AcquireDescription passes the factory to the underlying ObjectCache, and Descriptions returns
 * that cache's values as an array.
 */
using System;
using C2ExchangeMigration.Common;
using ExchangeMigration.Console.Data;

namespace ExchangeMigration.Console.Services
{
    internal class MailboxDescriptionsCache
    {
        public MailboxDescriptionFacade AcquireDescription(string strMailboxID, Func<MailboxDescriptionFacade> factory)
        {
            return (m_mailboxes.AcquireItem(strMailboxID, factory)); // return cached instance or create new one if requetsed
        }

        #region Properties

        public MailboxDescriptionFacade[] Descriptions
        {
            get { return (m_mailboxes.Values); }
        }

        #endregion

        #region Private Implementation

        /// <summary>
        /// Owned by this instance, so separate caches never share entries.
        /// </summary>
        private ObjectCache<string, MailboxDescriptionFacade> m_mailboxes = new ObjectCache<string, MailboxDescriptionFacade>();

        #endregion
    }
}
