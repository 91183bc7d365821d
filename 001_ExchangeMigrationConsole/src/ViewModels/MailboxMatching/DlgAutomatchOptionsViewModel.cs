using System;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Automatch;
using C2ExchangeMigration.Common.Settings.Connections;
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.ViewModels;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;

namespace ExchangeMigration.Console.ViewModels.MailboxMatching
{
    /// <summary>
    /// The options an automatch runs with: the mailbox creation settings (for targets to be made) and the
    /// automatch patterns or file. Both are edited in their own dialogs on copies, taken on OK.
    /// </summary>
    internal class DlgAutomatchOptionsViewModel : DialogViewModel
    {
        private readonly MigrationType m_migrationType;
        private readonly IDialogServiceEx m_dialogService;
        private readonly EwsConnection m_connectionTarget;
        private readonly IMigrationExchangeService m_exchangeService;
        private readonly bool m_bCanEditAttributes;
        private MailboxCreationSettings m_settingsMailboxCreation;
        private AutomatchSettings m_settingsAutomatch;
        private bool m_bRematchMailboxes;
        private bool m_bEnableMailboxCreation;

        public DlgAutomatchOptionsViewModel(MigrationType migrationType, IDialogServiceEx dialogService,
            MailboxCreationSettings settingsMailboxCreation, AutomatchSettings settingsAutomatch, bool? bMigrateUsingCSV,
            EwsConnection connectionTarget, IMigrationExchangeService exchangeService, bool bCanEditAttributes)
            : base(dialogService, dialogService?.MessageBoxService)
        {
            m_migrationType = migrationType;
            m_dialogService = dialogService;
            // The mailbox creation settings are copied, so the caller's object stays untouched.
            // The automatch settings are kept by reference and are written to in
            // GetSettingsAutomatach.
            m_settingsMailboxCreation = new MailboxCreationSettings(settingsMailboxCreation);
            m_settingsAutomatch = settingsAutomatch;
            // The two check boxes are held apart from the settings object and are written back
            // only when the settings are taken.
            m_bRematchMailboxes = settingsAutomatch.RematchMailboxes;
            m_bEnableMailboxCreation = settingsAutomatch.EnableMailboxCreation;
            MigrateUsingCSV = bMigrateUsingCSV;
            m_connectionTarget = connectionTarget;
            m_exchangeService = exchangeService;
            m_bCanEditAttributes = bCanEditAttributes;

            CommandMailboxCreationOptions = new RelayCommand(OnCommandMailboxCreationOptions);
            CommandAutomatchPatternOptions = new RelayCommand(OnCommandAutomatchPatternOptions);
        }

        public bool? MigrateUsingCSV { get; private set; }

        public bool RematchMailboxes
        {
            get { return m_bRematchMailboxes; }
            set { SetProperty(ref m_bRematchMailboxes, value); }
        }

        public bool EnableMailboxCreation
        {
            get { return m_bEnableMailboxCreation; }
            set { SetProperty(ref m_bEnableMailboxCreation, value); }
        }

        public RelayCommand CommandMailboxCreationOptions { get; private set; }

        public RelayCommand CommandAutomatchPatternOptions { get; private set; }

        public MailboxCreationSettings GetSettingsMigrationAction()
        {
            // A copy is returned each time, so the caller cannot change this dialog's settings.
            return new MailboxCreationSettings(m_settingsMailboxCreation);
        }

        /// <summary>
        /// The patterns dialog builds a new settings object, so the two check boxes are put in here.
        /// </summary>
        public AutomatchSettings GetSettingsAutomatach()
        {
            // These are written after the patterns dialog may have replaced the object, so the
            // check box values survive that replacement.
            m_settingsAutomatch.RematchMailboxes = m_bRematchMailboxes;
            m_settingsAutomatch.EnableMailboxCreation = m_bEnableMailboxCreation;
            return m_settingsAutomatch;
        }

        private void OnCommandMailboxCreationOptions()
        {
            try
            {
                var viewModel = new DlgMailboxCreationSettingsViewModel(m_dialogService, m_settingsMailboxCreation, m_connectionTarget, m_exchangeService, m_bCanEditAttributes);
                // A cancelled dialog, or one closed without a result, keeps the current settings.
                if (m_dialogService.ShowDialog(viewModel) != true)
                    return;

                m_settingsMailboxCreation = viewModel.GetSettings();
                // The whole settings object was replaced, so every binding is notified.
                OnAnyPropertyChanged();
            }
            catch (Exception e)
            {
                MessageBoxService.Show(e, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        private void OnCommandAutomatchPatternOptions()
        {
            try
            {
                var viewModel = new DlgAutomatchPatternOptionsViewModel(m_dialogService, m_settingsAutomatch, m_migrationType);
                // A missing Settings object is treated like a cancel.
                if (m_dialogService.ShowDialog(viewModel) != true || viewModel.Settings == null)
                    return;

                m_settingsAutomatch = viewModel.Settings;
                OnAnyPropertyChanged();
            }
            catch (Exception e)
            {
                // A failure in the sub-dialog is reported, and this dialog stays open.
                MessageBoxService.Show(e, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }
    }
}
