using System.Collections.Generic;
using System.Linq;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;

namespace ExchangeMigration.Console.ViewModels.Wizards.Jobs
{
    /// <summary>
    /// Folder filter page of Exchange and Office 365 jobs: one check box per kind of Exchange
    /// folder, the special folders last.
    /// </summary>
    internal class PageMapiMigrationFoldersFilterViewModel : PageMigrationJobConfiguration
    {
        /// <summary>
        /// The order here is the order of the check boxes. A kind left out gets no box and is
        /// dropped from the job once this page is left.
        /// </summary>
        private static readonly FolderDataType[] s_folderTypes =
        {
            FolderDataType.MailItems, FolderDataType.AppointmentItems, FolderDataType.ContactItems, FolderDataType.TaskItems,
            FolderDataType.NoteItems, FolderDataType.JournalItems,
            FolderDataType.Drafts, FolderDataType.Junk, FolderDataType.Outbox, FolderDataType.RecoverableItems
        };

        public List<FolderTypeItemModel> FolderTypes { get; private set; }

        public PageMapiMigrationFoldersFilterViewModel(MigrationJobConfigurationModel configuration, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox)
            : base("Folder filter", configuration, serviceDialogs, serviceMessageBox)
        {
            // A box starts checked when the job already migrates that kind.
            FolderTypes = s_folderTypes.Select(type => new FolderTypeItemModel(type, configuration.MigratedFolderTypes.FolderTypes.Contains(type))).ToList();
        }

        /// <summary>
        /// At least one kind must be checked; the configuration then holds exactly the checked
        /// ones.
        /// </summary>
        public override bool OnPageLeaving()
        {
            List<FolderDataType> selected = FolderTypes.Where(item => item.IsChecked).Select(item => item.FolderType).ToList();
            if (selected.Count == 0)
            {
                ServiceMessageBox.ShowWarning(Properties.Resources.IDS_JOB_FOLDERFILTER_ANY_TYPE_OF_FOLDER_IS_NOT_SELECTED);
                return false;
            }

            // The set is replaced, not merged, so unchecked kinds leave the job.
            Configuration.MigratedFolderTypes = new MigratedFolderTypes(selected);
            return base.OnPageLeaving();
        }

        internal class FolderTypeItemModel : CheckListItemModel
        {
            public FolderDataType FolderType { get; private set; }

            /// <summary>
            /// The box's label is the kind's ToDescription text.
            /// </summary>
            public FolderTypeItemModel(FolderDataType folderType, bool bIsChecked)
                : base(bIsChecked, folderType.ToDescription())
            {
                FolderType = folderType;
            }
        }
    }
}
