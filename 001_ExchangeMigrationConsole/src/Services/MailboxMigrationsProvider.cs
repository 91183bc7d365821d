/*
 * Caches the migration assignments of one job in two forms. One is a dictionary keyed by
 * assignment ID for lookups under a lock. The other is an observable list that is only added to or
 * removed from through the WPF dispatcher. Completion state is kept beside them, and the
 * EnumeratingStatusChanged event reports the job ID and completion flag when that state is set and
 * after each dispatched add.
 */
using ExchangeMigration.Console.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using C2Common;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using C2Wpf.Common;

namespace ExchangeMigration.Console.Services
{
    class MailboxMigrationsProvider : IMailboxMigrationsProvider
    {
        public Guid JobID
        {
            get;
            private set;
        }

        public event EnumeratingStatusHandler EnumeratingStatusChanged;

        public ObservableList<MigrationAssignmentListItem> MailboxMigrationsItems
        {
            get;
            private set;
        }

        bool m_bIsComplete = false;

        public bool IsComplete
        {
            get
            {
                lock (m_cs)
                {
                    return m_bIsComplete;
                }
            }

            set
            {
                lock (m_cs)
                {
                    m_bIsComplete = value;
                    
                    // Marking the provider incomplete drops every cached assignment, so the next
                    // enumeration starts from an empty cache.
                    if (!m_bIsComplete)
                    {
                        m_mailboxes = new Dictionary<Guid, MigrationAssignmentListItem>();
                            MailboxMigrationsItems.Clear();
                    }

                    if (this.EnumeratingStatusChanged != null)
                    {
                        // The event is raised while the lock is held, so handlers run inside it.
                        EnumeratingStatusChanged(JobID, m_bIsComplete);
                    }
                }
            }
        }
        object m_cs = new object();

        Dictionary<Guid, MigrationAssignmentListItem> m_mailboxes = new Dictionary<Guid, MigrationAssignmentListItem>();

        public MailboxMigrationsProvider(Guid jobID)
        {
            this.JobID = jobID;

            MailboxMigrationsItems = new ObservableList<MigrationAssignmentListItem>();
        }

        public List<Guid> GetAssignmentsIDs()
        {
            lock (m_cs)
            {
                return m_mailboxes.Keys.ToList();
            }
        }

        public void Update(MigrationAssignmentListItem mailbox)
        {
            Ensure.ParamNotNull(mailbox, "mailbox");

            lock (m_cs)
            {
                // Repeated IDs overwrite the dictionary entry. The observable list append below
                // happens on every call.
                m_mailboxes[mailbox.AssignmentID] = mailbox;

                // The list change and event are queued to the UI thread; the dictionary is already
                // updated when this returns.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        MailboxMigrationsItems.Add(mailbox);

                        if (EnumeratingStatusChanged != null)
                        {
                            EnumeratingStatusChanged(JobID, IsComplete);
                        }
                    }));
            }
        }

        public void RemoveMailbox(Guid assignmentID)
        {
            lock (m_cs)
            {
                // The indexer throws for an ID that is not cached; that exception propagates to
                // the caller.
                MigrationAssignmentListItem itemToRemove = m_mailboxes[assignmentID];

                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        MailboxMigrationsItems.Remove(itemToRemove);
                        // The dictionary entry is removed only when the dispatcher runs, so
                        // FindMailbox still returns the item until then.
                        lock (m_cs)
                        {
                            m_mailboxes.Remove(assignmentID);
                        }
                    }));
            }
        }

        public MigrationAssignmentListItem FindMailbox(Guid assignmentID)
        {
            lock (m_cs)
            {
                MigrationAssignmentListItem item = null;

                if (m_mailboxes.TryGetValue(assignmentID, out item))
                {
                    return item;
                }
                else
                {
                    return null;
                }
            }
        }

        public List<T> SelectMailboxes<T>(Func<MigrationAssignmentListItem, T> selection)
        {
            Ensure.ParamNotNull(selection, "selection");

            lock (m_cs)
            {
                // The selector runs under the lock, and the result is a separate list that callers
                // can enumerate without it.
                return m_mailboxes.Values.Select(selection).ToList();
            }
        }

    }
}
