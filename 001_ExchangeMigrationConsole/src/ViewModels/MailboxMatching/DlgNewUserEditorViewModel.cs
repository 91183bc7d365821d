/*
 * View model for the dialog that describes the account for a new target mailbox: names, email,
 * UPN, password and mailbox database. Field values either come from SetDefaultValues, generated
 * from the source mailbox and a private copy of the mailbox creation settings, or are restored
 * from an existing TargetMatchingNewMailboxModel. Commands open sub-dialogs that change the
 * creation settings, pick a database, or verify the data against the target over EWS and, outside
 * Office 365, PowerShell. ValidateFields gates both OK and verification, and Result packs the
 * current fields into a new model.
 */
using EVVEREL.Ews.Client.Abstractions;
using EVVEREL.Powershell.Client;
using C2Common;
using C2Common.Crypt;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Configuration;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Connections;
using ExchangeMigration.Console.Automatch;
using ExchangeMigration.Console.Models.MailboxMatching;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.ViewModels;
using C2WinUI;
using C2ExchangeMigration.Common.Extensions;

namespace ExchangeMigration.Console.ViewModels.MailboxMatching
{
    internal class DlgNewUserEditorViewModel : DialogViewModel
    {
        /// <summary>
        /// Starts true, so the constructor's SetDefaultValues call matches the checkbox state.
        /// </summary>
        private bool m_bUseDefault = true;
        private readonly IMigrationExchangeService m_exchangeService;

        private IDialogServiceEx m_dialogService;
        private MigrationSourceMailbox m_source;
        private readonly EwsConnection m_connectionTarget;
        /// <summary>
        /// Working copy made in the constructor and replaced after the options dialog is accepted;
        /// the caller's settings object is never written.
        /// </summary>
        private MailboxCreationSettings m_settingsMigrationAction;
        private string m_strFirstName;
        private string m_strLastName;
        private string m_strDisplayName;
        private string m_strEmailAddress;
        private string m_strUserPrincipalName;
        private string m_strPassword;
        private string m_strMailboxDatabase;

        public bool UseDefaults
        {
            get
            {
                return m_bUseDefault;
            }
            set
            {
                // Turning defaults on regenerates every field and overwrites manual edits; turning
                // them off keeps the current values for editing.
                SetProperty(ref m_bUseDefault, value);
                if (value)
                {
                    SetDefaultValues();
                }
            }
        }

        public string MailboxDatabase
        {
            get
            {
                // Empty is normalized to null on both get and set. Null is what the database
                // chooser stores when automatic selection is picked.
                if (String.IsNullOrEmpty(m_strMailboxDatabase))
                {
                    return null;
                }
                return m_strMailboxDatabase;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    value = null;
                }
        
                SetProperty(ref m_strMailboxDatabase, value);
            }
        }

        public string FirstName
        {
            get
            {
                return m_strFirstName;
            }
            set
            {
                SetProperty(ref m_strFirstName, value);
            }
        }

        public string LastName
        {
            get
            {
                return m_strLastName;
            }
            set
            {
                SetProperty(ref m_strLastName, value);
            }
        }

        public string DisplayName
        {
            get
            {
                return m_strDisplayName;
            }
            set
            {
                SetProperty(ref m_strDisplayName, value);
            }
        }

        public string EmailAddress
        {
            get
            {
                return m_strEmailAddress;
            }
            set
            {
                if (value != null)
                {
                    SetProperty(ref m_strEmailAddress, value.Trim().ToLower());
                }
                else
                {
                    SetProperty(ref m_strEmailAddress, value);
                }
            }
        }

        public string UserPrincipalName
        {
            get
            {
                return m_strUserPrincipalName;
            }
            set
            {
                // Normalized the same way as EmailAddress.
                if (value != null)
                {
                    SetProperty(ref m_strUserPrincipalName, value.Trim().ToLower());
                }
                else
                {
                    SetProperty(ref m_strUserPrincipalName, value);
                }
            }
        }

        public string Password
        {
            get
            {
                return m_strPassword;
            }
            set
            {
                SetProperty(ref m_strPassword, value);
            }
        }

        public RelayCommand CommandCreateMailboxOptions { get; private set; }

        public RelayCommand CommandChooseDatabase { get; private set; }

        public RelayCommand CommandVerifyUserData { get; private set; }

        /// <summary>
        /// The message box service is taken from the dialog service with a null-conditional, so a
        /// null dialog service yields a null message box service rather than throwing here.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public DlgNewUserEditorViewModel(IDialogServiceEx serviceDialogs,
            IMigrationExchangeService exchangeService,
            MailboxCreationSettings settings,
            EwsConnection connectionTarget,
            MigrationSourceMailbox source)
            : base(serviceDialogs, serviceDialogs?.MessageBoxService)
        {
            m_dialogService = serviceDialogs;
            m_exchangeService = exchangeService;

            CommandChooseDatabase = new RelayCommand(OnCommandChooseDatabase);
            CommandCreateMailboxOptions = new RelayCommand(OnCommandCreateMailboxOptions);
            CommandVerifyUserData = new RelayCommand(OnCommandVerifyUserData);

            // Copied so that sub-dialog edits stay local until GetSettings is read.
            m_settingsMigrationAction = new MailboxCreationSettings(settings);
            m_connectionTarget = connectionTarget;
            m_source = source;

            // SetDefaultValues reads names from the source, so a missing source is replaced with
            // an Exchange source built from a new Guid and an empty string.
            if (m_source == null)
            {
                m_source = new MigrationSourceMailboxExchange(Guid.NewGuid(), String.Empty);
            }

            // Runs after all fields are assigned because it uses the settings copy, the target
            // connection and the source.
            SetDefaultValues();
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public DlgNewUserEditorViewModel(IDialogServiceEx serviceDialogs,
            IMigrationExchangeService exchangeService,
            MailboxCreationSettings settings,
            EwsConnection connectionTarget,
            MigrationSourceMailbox source,
            TargetMatchingNewMailboxModel target)
            : this(serviceDialogs, exchangeService, settings, connectionTarget, source)
        {
            // The chained constructor has already applied defaults; in default mode they are
            // recomputed and the saved values are ignored.
            if (target.UseDefaultSettings)
            {
                SetDefaultValues();
                return;
            }

            // Saved values are written to the backing fields, bypassing the setters. So no change
            // notifications fire, and the trimming and lowercasing of email and UPN are not
            // reapplied.
            m_bUseDefault = target.UseDefaultSettings;
            m_strEmailAddress = target.EmailAddress;
            m_strUserPrincipalName = target.UserPrincipalName;
            m_strDisplayName = target.Name;
            m_strMailboxDatabase = target.MailboxDatabase;            
            m_strPassword = target.Password.ToString();
            m_strFirstName = target.FirstName;
            m_strLastName = target.LastName;
        }

        protected override void OnCommandOk()
        {
            // A failed validation has already shown its warning, so returning keeps the dialog
            // open.
            if (!ValidateFields())
            {
                return;
            }

            base.OnCommandOk();
        }

        public TargetMatchingNewMailboxModel Result
        {
            get
            {
                // A new model is built on each read from the current property values, with the
                // password wrapped in a new EncryptedString.
                var result = new TargetMatchingNewMailboxModel
                {
                    IsActive = true,
                    UseDefaultSettings = UseDefaults,
                    EmailAddress = EmailAddress,
                    UserPrincipalName = UserPrincipalName,
                    Name = DisplayName,
                    MailboxDatabase = MailboxDatabase,
                    Password = new EncryptedString(Password),
                    FirstName = FirstName,
                    LastName = LastName,
                    Description = new MatchingDescription(MatchingMode.NewMailbox),

                };

                // In Office 365 mode the UPN is always the email address, which is why
                // ValidateFields skips the UPN checks there.
                if (ApplicationInfo.IsOffice365)
                {
                    result.UserPrincipalName = result.EmailAddress;
                }

                return result;
            }
        }

        public MailboxCreationSettings GetSettings()
        {
            // Returns a copy so the caller cannot alter this dialog's working settings.
            return new MailboxCreationSettings(m_settingsMigrationAction);
        }

        private void OnCommandCreateMailboxOptions()
        {
            try
            {
                // The options dialog edits the working copy; the last argument tells it whether
                // the source is an Exchange mailbox.
                var viewModel = new DlgMailboxCreationSettingsViewModel(
                    m_dialogService,
                    m_settingsMigrationAction,
                    m_connectionTarget,
                    m_exchangeService,
                    m_source is MigrationSourceMailboxExchange);

                // Only a false result counts as cancel and leaves settings and fields unchanged.
                if (DialogService.ShowDialog(viewModel) == false)
                {
                    return;
                }

                m_settingsMigrationAction = viewModel.GetSettings();

                // New formats only affect the fields while defaults are on; manual values survive
                // a settings change.
                if (UseDefaults)
                {
                    SetDefaultValues();
                }
            }
            catch (Exception e)
            {
                MessageBoxService.Show(e, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        private void OnCommandChooseDatabase()
        {
            try
            {
                // The connection is cast with as, so a non-Exchange connection reaches the picker
                // as null. The picker is disposed when the block ends.
                using (var viewModel = new DlgMailboxDatabasePickerViewModel(
                    m_dialogService,
                    m_exchangeService,
                    m_connectionTarget as ExchangeConnection,
                    MailboxDatabase))
                {

                    if (DialogService.ShowDialog(viewModel) == false)
                    {
                        return;
                    }

                    // The manual choice is taken first and then cleared when automatic selection
                    // is chosen, so automatic always ends as a null database.
                    MailboxDatabase = viewModel.SelectedDatabaseManually;
                    if (viewModel.SelectDatabaseAutomatically)
                    {
                        MailboxDatabase = null;
                    }
                }
            }
            catch (Exception e)
            {
                MessageBoxService.Show(e, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        private void OnCommandVerifyUserData()
        {
            try
            {
                // Verification runs on the same rules as OK, so an incomplete user is never sent
                // to the server.
                if (!ValidateFields())
                {
                    return;
                }

                DlgTargetMatchingVerificationViewModel viewModel = null;

                // The async connect is blocked on synchronously; any connection failure lands in
                // the catch below and is shown to the user.
                IEwsClient ewsClientTarget = m_exchangeService.ConnectEwsAsync(m_connectionTarget, CancellationToken.None).GetAwaiter().GetResult();

                if (ApplicationInfo.IsOffice365)
                {
                    viewModel = new DlgTargetOffice365MatchingVerificationViewModel(DialogService as IDialogServiceEx, Result, ewsClientTarget);
                }
                else
                {
                    // Only on-premises targets need the PowerShell client, which the on-premises
                    // verifier uses for its extra user lookups.
                    IPsClient psClientTarget = m_exchangeService.ConnectPsAsync(m_connectionTarget as ExchangeConnection, CancellationToken.None).GetAwaiter().GetResult();

                    viewModel = new DlgTargetOnPremisesMatchingVerificationViewModel(DialogService as IDialogServiceEx, Result, ewsClientTarget, psClientTarget);
                }

                using (viewModel)
                {
                    // On a false result, ThrowOnError lets an error held by the verification
                    // dialog reach the catch below.
                    if (DialogService.ShowDialog(viewModel) == false)
                    {
                        viewModel.ThrowOnError();
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                MessageBoxService.Show(e, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure with a single warning: display
        /// name, password, email shape, then UPN presence and shape. Office 365 returns after the
        /// email check, since Result copies the email into the UPN.
        /// </summary>
        private bool ValidateFields()
        {
            if (String.IsNullOrWhiteSpace(DisplayName))
            {
                MessageBoxService.ShowWarning(Resources.IDS_TARGETUSER_WINDOW_DISPLATY_NAME_VALIDATE_WARNING);
                return false;
            }

            if (String.IsNullOrWhiteSpace(Password))
            {
                MessageBoxService.ShowWarning(Resources.IDS_WARNING_CREATE_USER_PASSWORD_EMPTY);
                return false;
            }

            if (!EmailValidator.IsValidEmailAddress(EmailAddress))
            {
                MessageBoxService.ShowWarning(Resources.IDS_TARGETUSER_WINDOW_EMAIL_VALIDATE_WARNING);
                return false;
            }

            if (ApplicationInfo.IsOffice365)
            {
                return true;
            }

            if (String.IsNullOrWhiteSpace(UserPrincipalName))
            {
                MessageBoxService.ShowWarning(Resources.IDS_WARNING_CREATE_USER_UPN_EMPTY);
                return false;
            }

            if (!EmailValidator.IsValidEmailAddress(UserPrincipalName))
            {
                MessageBoxService.ShowWarning(Resources.IDS_TARGETUSER_WINDOW_UPN_VALIDATE_WARNING);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Names come from the source, while database and password come from the settings. The
        /// remaining fields are built by the placeholder resolver from the settings' formats, with
        /// the domain taken from the target connection's UPN. Assigning through the setters lets
        /// the email and UPN be trimmed and lowercased.
        /// </summary>
        private void SetDefaultValues()
        {
            FirstName = m_source.FirstName;
            LastName = m_source.LastName;
            MailboxDatabase = m_settingsMigrationAction.MailboxDatabase;
            Password = m_settingsMigrationAction.Password.ToString();

            var domain = C2ExchangeMigration.Common.UserPrincipalName.ExtractDomain(m_connectionTarget.UserPrincipalName);
            var generator = new PlaceholderResolver(domain);

            // The display name is generated with both flags false, while email and UPN below pass
            // both as true.
            DisplayName = generator.Generate(m_source, m_settingsMigrationAction.DisplayNameFormat, false, false);
            EmailAddress = generator.Generate(m_source, m_settingsMigrationAction.EmailFormat, true, true);
            UserPrincipalName = generator.Generate(m_source, m_settingsMigrationAction.UserPrincipalNameFormat, true, true);
        }
    }
}
