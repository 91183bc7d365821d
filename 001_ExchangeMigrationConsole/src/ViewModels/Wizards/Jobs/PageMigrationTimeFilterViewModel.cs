using System;
using C2ExchangeMigration.Common.Settings;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;

namespace ExchangeMigration.Console.ViewModels.Wizards.Jobs
{
    /// <summary>
    /// Wizard page for the job's time filter: all items, or those newer or older than a date, and
    /// whether contacts are migrated in full.
    /// </summary>
    internal class PageMigrationTimeFilterViewModel : PageMigrationJobConfiguration
    {
        private TimeFrameDirection m_direction;
        private DateTime m_startingDate;
        private bool m_bMigrateAllContacts;

        /// <summary>
        /// Bound to the radio buttons through ConverterEqualityToBoolean.
        /// </summary>
        public TimeFrameDirection Direction
        {
            get => m_direction;
            set
            {
                // IsStartingDateEnabled depends on the direction, so its change is raised only
                // when the direction really changed.
                if (SetProperty(ref m_direction, value))
                    OnPropertyChanged(nameof(IsStartingDateEnabled));
            }
        }

        /// <summary>
        /// With All the date is greyed out but still kept.
        /// </summary>
        public bool IsStartingDateEnabled => m_direction != TimeFrameDirection.All;

        public DateTime MigrationFrameStartingDate
        {
            get => m_startingDate;
            set => SetProperty(ref m_startingDate, value);
        }

        public bool MigrateAllContacts
        {
            get => m_bMigrateAllContacts;
            set => SetProperty(ref m_bMigrateAllContacts, value);
        }

        public PageMigrationTimeFilterViewModel(MigrationJobConfigurationModel configuration, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox)
            : base("Time filter", configuration, serviceDialogs, serviceMessageBox)
        {
            m_direction = configuration.MigrationTimeFiltering.Direction;
            m_startingDate = configuration.MigrationTimeFiltering.MigrationFrameStartingDate;
            m_bMigrateAllContacts = configuration.MigrationTimeFiltering.MigrateAllContacts;
        }

        public override bool OnPageLeaving()
        {
            // The date is stored even when Direction is All, so it is still there if the user
            // switches back.
            Configuration.MigrationTimeFiltering = new MigrationTimeFiltering(m_direction, m_startingDate, m_bMigrateAllContacts);
            return base.OnPageLeaving();
        }
    }
}
