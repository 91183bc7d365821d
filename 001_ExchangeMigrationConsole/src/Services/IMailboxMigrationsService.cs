/*
 * Gives per-job access to migration assignment items. The service opens a provider for a job ID
 * and closes it again. The provider holds the observable items and lets callers update, find,
 * remove or project them. It raises EnumeratingStatusChanged with the job ID and a completion
 * flag.
 */
using C2Wpf.Common;
using ExchangeMigration.Console.Data;
using System;
using System.Collections.Generic;

namespace ExchangeMigration.Console.Services
{
    internal delegate void EnumeratingStatusHandler(Guid jobID, bool isComplete);

    interface IMailboxMigrationsProvider
    {
        event EnumeratingStatusHandler EnumeratingStatusChanged;
        Guid JobID { get; }
        ObservableList<MigrationAssignmentListItem> MailboxMigrationsItems { get; }
        bool IsComplete { get; set; }
        void Update(MigrationAssignmentListItem mailbox);
        void RemoveMailbox(Guid assignmentID);
        MigrationAssignmentListItem FindMailbox(Guid assignmentID);
        List<T> SelectMailboxes<T>(Func<MigrationAssignmentListItem, T> selection);
        List<Guid> GetAssignmentsIDs();
    }

    interface IMailboxMigrationsService
    {
        IMailboxMigrationsProvider OpenMailboxMigrationsProvider(Guid jobID);
        void CloseMailboxMigrationsProvider(Guid jobID);
    }
}
