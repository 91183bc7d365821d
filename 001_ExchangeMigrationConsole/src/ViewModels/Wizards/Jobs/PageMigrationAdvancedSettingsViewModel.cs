using C2Common;
using C2ExchangeMigration.Common.Settings.Connections;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Properties;

namespace ExchangeMigration.Console.ViewModels.Wizards.Jobs
{
    /// <summary>
    /// Wizard page for how many mailboxes migrate at once and the largest message migrated, which
    /// the page shows in MB and the job keeps in bytes.
    /// </summary>
    internal class PageMigrationAdvancedSettingsViewModel : PageMigrationJobConfiguration
    {
        private int m_nConcurrentMigrationsCount;
        private long m_nAllowedMessageSizeMB;

        public int ConcurrentMigrationsCount
        {
            get => m_nConcurrentMigrationsCount;
            set => SetProperty(ref m_nConcurrentMigrationsCount, value);
        }

        public long AllowedMessageSizeMB
        {
            get => m_nAllowedMessageSizeMB;
            set => SetProperty(ref m_nAllowedMessageSizeMB, value);
        }

        /// <summary>
        /// The hints differ for a MAPI source, chosen on an earlier page.
        /// </summary>
        public string ConcurrencyDescription => Configuration.SourceConnection is MapiConnection ? Resources.IDS_PAGE_ADVANCED_SETTINGS_CONCURRENCY_ADDITIONALINFO_MAPI : Resources.IDS_PAGE_ADVANCED_SETTINGS_CONCURRENCY_ADDITIONALINFO;

        public string MaxSizeDescription => Configuration.SourceConnection is MapiConnection ? Resources.IDS_PAGE_ADVANCED_SETTINGS_MAX_SIZE_ADDITIONALINFO_MAPI : Resources.IDS_PAGE_ADVANCED_SETTINGS_MAX_SIZE_ADDITIONALINFO;

        public PageMigrationAdvancedSettingsViewModel(MigrationJobConfigurationModel configuration, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox)
            : base("Advanced settings", configuration, serviceDialogs, serviceMessageBox)
        {
            m_nConcurrentMigrationsCount = configuration.ConcurrentMigrationsCount;
            m_nAllowedMessageSizeMB = (long)configuration.AllowedMessageSize.FromBytes().ToMB();
        }

        public override bool OnPageLeaving()
        {
            Configuration.ConcurrentMigrationsCount = m_nConcurrentMigrationsCount;
            Configuration.AllowedMessageSize = (long)Bytes.FromMB(m_nAllowedMessageSizeMB);
            return base.OnPageLeaving();
        }
    }
}
