using System;
using System.Collections.Generic;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// The folder types a job migrates.
    /// </summary>
    [Serializable]
    public class MigratedFolderTypes
    {
        /// <summary>
        /// A new filter includes every folder type the job wizard offers: the Exchange kinds of the
        /// MAPI folder filter, then the IMAP folder roles.
        /// </summary>
        public MigratedFolderTypes()
            : this(new[]
            {
                FolderDataType.MailItems,
                FolderDataType.AppointmentItems,
                FolderDataType.ContactItems,
                FolderDataType.TaskItems,
                FolderDataType.NoteItems,
                FolderDataType.JournalItems,
                FolderDataType.Outbox,
                FolderDataType.RecoverableItems,
                FolderDataType.Email,
                FolderDataType.SentItems,
                FolderDataType.DeleteItems,
                FolderDataType.Junk,
                FolderDataType.Drafts,
                FolderDataType.Archive,
                FolderDataType.Other
            })
        {
        }

        /// <summary>
        /// The types are copied, so the new filter does not share its list with the caller.
        /// </summary>
        public MigratedFolderTypes(IEnumerable<FolderDataType> folderTypes)
        {
            FolderTypes = new List<FolderDataType>(folderTypes ?? new FolderDataType[0]);
        }

        public List<FolderDataType> FolderTypes { get; set; }
    }
}
