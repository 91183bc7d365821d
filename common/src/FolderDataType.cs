using System;
using System.ComponentModel;

namespace C2ExchangeMigration.Common
{
    /// <summary>
    /// Kind of content a mailbox folder holds; Exchange item classes first, then the IMAP folder
    /// roles used by the IMAP folder filter.
    /// </summary>
    [Serializable]
    public enum FolderDataType
    {
        /// <summary>
        /// Members take implicit numbers from their order, and binary serialization stores those
        /// numbers. Append new members rather than insert or reorder, or stored values shift. The
        /// descriptions are display text read through ToDescription.
        /// </summary>
        [Description("Generic items")] GenericItems,
        [Description("Mail")] MailItems,
        [Description("Calendar")] AppointmentItems,
        [Description("Contacts")] ContactItems,
        [Description("Tasks")] TaskItems,
        [Description("Notes")] NoteItems,
        [Description("Journal")] JournalItems,
        [Description("OneNote")] OneNoteItems,
        [Description("Schedule")] ScheduleItems,
        [Description("Scheduled tasks")] ScheduleTasks,
        [Description("Shared mail")] SharedMailItems,
        [Description("Shared contacts")] SharedContactItems,
        [Description("Shared notes")] SharedNoteItems,
        [Description("Shared journal")] SharedJournalItems,
        [Description("Recoverable items")] RecoverableItems,
        /// <summary>
        /// The IMAP folder roles start here.
        /// </summary>
        [Description("Email")] Email,
        [Description("Sent items")] SentItems,
        [Description("Deleted items")] DeleteItems,
        [Description("Drafts")] Drafts,
        [Description("Junk email")] Junk,
        [Description("Outbox")] Outbox,
        [Description("Archive")] Archive,
        [Description("Other folders")] Other,
    }
}
