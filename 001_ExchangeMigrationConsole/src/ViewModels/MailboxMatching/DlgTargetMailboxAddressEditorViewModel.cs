/*
 * View model for the dialog where the user types a target mailbox address, either primary or
 * archive as chosen by the constructor flag. The constructor composes the window title,
 * description and hint from resources for that mailbox kind. Closing with a positive result
 * requires a valid SMTP address. The verify command wraps the address in a matching model and runs
 * the verification dialog: EWS only for Office 365, EWS plus PowerShell otherwise.
 */
using EVVEREL.Ews.Client.Abstractions;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Connections;
using ExchangeMigration.Console.Models.MailboxMatching;
using ExchangeMigration.Console.Properties;
using System;
using C2Common;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.ViewModels;

namespace ExchangeMigration.Console.ViewModels.MailboxMatching
{
    internal class DlgTargetMailboxAddressEditorViewModel : DialogViewModel
    {
        private EwsConnection m_connection;
        private string m_strEmailAddress = String.Empty;
        private readonly IMigrationExchangeService m_exchangeService;

        public string EmailAddress
        {
            get
            {
                return m_strEmailAddress;
            }
            set
            {
                // Input is trimmed but, unlike the new-user editor, not lowercased; null is stored
                // as is.
                if (value != null)
                {
                    SetProperty(ref m_strEmailAddress, value.Trim());
                }
                else
                {
                    SetProperty(ref m_strEmailAddress, value);
                }
            }
        }

        public RelayCommand CommandVerifyUserData { get; private set; }

        public bool MigrateArchiveMailboxes { get; private set; }

        public string WindowTitle { get; private set; }

        public string WindowDescription { get; private set; }

        public string WindowHint { get; private set; }

        public DlgTargetMailboxAddressEditorViewModel(string strEmailAddress, EwsConnection connection, IMigrationExchangeService exchangeService, IDialogService serviceDialogs, C2Wpf.Common.Mvvm.IMessageBoxService serviceMessageBox, bool bMigrateArchiveMailboxes)
            : base(serviceDialogs, serviceMessageBox)
        {
            // The connection is required because verification connects to it; the address and
            // exchange service are not checked.
            Ensure.ParamNotNull(connection, nameof(connection));

            // The initial address is stored directly, so it skips the trimming in the setter.
            m_strEmailAddress = strEmailAddress;
            m_connection = connection;
            m_exchangeService = exchangeService;

            CommandVerifyUserData = new RelayCommand(OnCommandVerifyUserData);
            MigrateArchiveMailboxes = bMigrateArchiveMailboxes;

            // Each string picks the archive or primary wording, so one dialog serves both kinds.
            // For the example user, primary mode uses the literal "user".
            string title = MigrateArchiveMailboxes ? Resources.IDS_ARCHIVE_MAILBOX : Resources.IDS_PRIMARY_MAILBOX_IMPLICITE;
            string titlePlural = MigrateArchiveMailboxes ? Resources.IDS_ARCHIVE_MAILBOXES : Resources.IDS_PRIMARY_MAILBOXES_IMPLICITE;
            string titleExampleUser = MigrateArchiveMailboxes ? Resources.IDS_ARCHIVE_MAILBOX : "user";

            WindowTitle = "Manually specify the target " + title + " address";
            WindowDescription = String.Format(Resources.IDS_DLG_TARGET_MAILBOX_ADDRESS_EDITOR_DESCRIPTION, title);
            WindowHint = String.Format(Resources.IDS_DLG_TARGET_MAILBOX_ADDRESS_EDITOR_TOOLTIP, title, titlePlural, titleExampleUser);
        }

        public override bool OnClosing(bool? bDialogResult)
        {
            // Cancel or a null result closes through the base without validation.
            if (!bDialogResult.GetValueOrDefault())
            {
                return base.OnClosing(bDialogResult);
            }

            // Returning false keeps the dialog open so the user can correct the address. A valid
            // address closes with true without calling the base.
            if (!EmailValidator.IsValidEmailAddress(m_strEmailAddress))
            {
                MessageBoxService.ShowWarning("Entered value is not a valid SMTP address.");
                return false;
            }

            return true;
        }

        private void OnCommandVerifyUserData()
        {
            try
            {
                // Checked before any connection is made, so an invalid address never reaches the
                // server.
                if (!EmailValidator.IsValidEmailAddress(m_strEmailAddress))
                {
                    MessageBoxService.ShowWarning("Entered value is not a valid SMTP address.");
                    return;
                }

                TargetMatchingModel modelTarget = null;

                // The model type follows the dialog mode, and both wrap the address as an SMTP
                // target.
                if (MigrateArchiveMailboxes)
                    modelTarget = new TargetMatchingArchiveMailboxModel(true, new MigrationTargetSmtpArchive(EmailAddress), new MatchingDescription());
                else
                    modelTarget = new TargetMatchingMailboxModel(true, new MigrationTargetSmtpMailbox(EmailAddress), new MatchingDescription());

                DlgTargetMatchingVerificationViewModel viewModel = null;

                IEwsClient ewsClientTarget = m_exchangeService.ConnectEwsAsync(m_connection, System.Threading.CancellationToken.None).GetAwaiter().GetResult();

                if (ApplicationInfo.IsOffice365)
                {
                    viewModel = new DlgTargetOffice365MatchingVerificationViewModel(DialogService as Console.Services.IDialogServiceEx, modelTarget, ewsClientTarget);
                }
                else
                {
                    // The connection is cast with as, so a non-Exchange connection is passed to
                    // ConnectPsAsync as null.
                    var psClientTarget = m_exchangeService.ConnectPsAsync(m_connection as ExchangeConnection, System.Threading.CancellationToken.None).GetAwaiter().GetResult();

                    viewModel = new DlgTargetOnPremisesMatchingVerificationViewModel(DialogService as Console.Services.IDialogServiceEx, modelTarget, ewsClientTarget, psClientTarget);
                }

                using (viewModel)
                {
                    // On a false result, ThrowOnError lets an error held by the verification
                    // dialog reach the catch below, where it is shown.
                    if (this.DialogService.ShowDialog(viewModel) == false)
                    {
                        viewModel.ThrowOnError();
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                this.MessageBoxService.Show(e, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }
    }
}
