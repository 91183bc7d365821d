using System;
using C2Common;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Connections;
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.ViewModels;
using EVVEREL.Ews.Client.Abstractions;
using ExchangeMigration.Console.Automatch;
using ExchangeMigration.Console.Models.MailboxMatching;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;

namespace ExchangeMigration.Console.ViewModels.MailboxMatching
{
    /// <summary>
    /// Edits the mailbox to be made for an existing target user that has none yet: its e-mail address and
    /// database. With defaults they follow the mailbox creation settings; otherwise the user's own values are
    /// kept for editing.
    /// </summary>
    internal class DlgExistingUserEditorViewModel : DialogViewModel
    {
        private readonly IDialogServiceEx m_dialogService;
        private readonly IMigrationExchangeService m_exchangeService;
        private readonly EwsConnection m_connectionTarget;
        private readonly MigrationSourceMailbox m_source;
        private readonly TargetMatchingUserModel m_target;
        private MailboxCreationSettings m_settings;
        private bool m_bUseDefaults;
        private string m_strEmailAddress;
        private string m_strMailboxDatabase;

        public DlgExistingUserEditorViewModel(IDialogServiceEx serviceDialogs,
            IMigrationExchangeService exchangeService,
            MailboxCreationSettings settings,
            EwsConnection connectionTarget,
            MigrationSourceMailbox source,
            TargetMatchingUserModel target,
            bool bUseDefaults)
            : base(serviceDialogs, serviceDialogs?.MessageBoxService)
        {
            // Only the target is checked. The source may be null, and then the defaults set only
            // the database.
            Ensure.ParamNotNull(target, nameof(target));

            m_dialogService = serviceDialogs;
            m_exchangeService = exchangeService;
            // The settings are copied here, and GetSettings returns another copy.
            m_settings = new MailboxCreationSettings(settings);
            m_connectionTarget = connectionTarget;
            m_source = source;
            m_target = target;
            // The user's own values are taken first. Setting UseDefaults below may overwrite them.
            m_strEmailAddress = target.EmailAddress;
            m_strMailboxDatabase = target.MailboxDatabase;

            CommandChooseDatabase = new RelayCommand(OnCommandChooseDatabase);

            // This is set last, because turning it on runs SetDefaultValues, which needs the
            // settings, source and connection already assigned.
            UseDefaults = bUseDefaults;
        }

        public RelayCommand CommandChooseDatabase { get; private set; }

        public string UserPrincipalName => m_target.UserPrincipalName;

        public string DisplayName => m_target.Name;

        /// <summary>
        /// Switching defaults on regenerates the address and database from the settings.
        /// </summary>
        public bool UseDefaults
        {
            get { return m_bUseDefaults; }
            set
            {
                // Switching defaults off keeps the current values, so they can be edited from
                // there.
                SetProperty(ref m_bUseDefaults, value);
                if (value)
                    SetDefaultValues();
            }
        }

        public string EmailAddress
        {
            get { return m_strEmailAddress; }
            // The address is trimmed, so blanks around a typed address do not fail validation.
            set { SetProperty(ref m_strEmailAddress, value?.Trim()); }
        }

        public string MailboxDatabase
        {
            get { return m_strMailboxDatabase; }
            set { SetProperty(ref m_strMailboxDatabase, value); }
        }

        /// <summary>
        /// The user given, with the address and database chosen here.
        /// </summary>
        public TargetMatchingUserModel Result
        {
            get
            {
                // Reading Result writes into the target passed to the constructor, so the caller's
                // model changes.
                m_target.EmailAddress = EmailAddress;
                m_target.MailboxDatabase = MailboxDatabase;
                m_target.UseDefaultSettings = UseDefaults;
                return m_target;
            }
        }

        public MailboxCreationSettings GetSettings()
        {
            return new MailboxCreationSettings(m_settings);
        }

        protected override void OnCommandOk()
        {
            // Only the address is checked before closing. The database may stay null.
            if (!EmailValidator.IsValidEmailAddress(EmailAddress))
            {
                MessageBoxService.ShowWarning(Resources.IDS_TARGETUSER_WINDOW_EMAIL_VALIDATE_WARNING);
                return;
            }

            base.OnCommandOk();
        }

        private void OnCommandChooseDatabase()
        {
            try
            {
                // For a target connection that is not an ExchangeConnection, null is passed to the
                // picker.
                using (var viewModel = new DlgMailboxDatabasePickerViewModel(m_dialogService, m_exchangeService, m_connectionTarget as ExchangeConnection, MailboxDatabase))
                {
                    if (DialogService.ShowDialog(viewModel) == false)
                        return;

                    // Automatic selection is stored as null, as for a new user.
                    MailboxDatabase = viewModel.SelectDatabaseAutomatically ? null : viewModel.SelectedDatabaseManually;
                }
            }
            catch (Exception e)
            {
                MessageBoxService.Show(e, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        private void SetDefaultValues()
        {
            // The database is taken from the settings even when no source is known.
            MailboxDatabase = m_settings.MailboxDatabase;
            if (m_source == null)
                return;

            // The domain for the generated address comes from the target connection's user
            // principal name.
            var domain = C2ExchangeMigration.Common.UserPrincipalName.ExtractDomain(m_connectionTarget.UserPrincipalName);
            EmailAddress = new PlaceholderResolver(domain).Generate(m_source, m_settings.EmailFormat, true, true);
        }
    }
}
