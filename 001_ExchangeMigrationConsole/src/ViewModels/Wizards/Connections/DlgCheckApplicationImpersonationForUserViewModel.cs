/*
 * Backs a dialog that tests whether the configured EWS client can open a given user's mailbox. The
 * entered SMTP address is trimmed. The check command then asks the mailbox data service for that
 * mailbox's main folder ID. It reports success, a warning for a blank address, or the error
 * message.
 */
using EVVEREL.Ews.Client.Abstractions;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.ViewModels;
using ExchangeMigration.Console.Properties;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    [ExcludeFromCodeCoverage]
    internal class DlgCheckApplicationImpersonationForUserViewModel : DialogViewModel
    {
        public DlgCheckApplicationImpersonationForUserViewModel(IEwsClient ewsClient, IDialogService serviceDialog, IMessageBoxService serviceMessageBox) :
            base(serviceDialog, serviceMessageBox)
        {
            C2Common.Ensure.ParamNotNull(ewsClient, "ewsClient");

            m_ewsClient = ewsClient;

            CommandCheck = new RelayCommand(OnCommandCheck);
        }
        public RelayCommand CommandCheck { get; private set; }

        public string UserPrimarySMTPAddress
        {
            get { return m_strUserPrimarySMTPAddress; }

            set
            {
                // Null stays null through the ?. operator; any other value has surrounding spaces
                // removed before it is stored.
                SetProperty<string>(ref m_strUserPrimarySMTPAddress, value?.Trim());
            }
        }

        /// <summary>
        /// This is an async void command handler, so every exception is caught here and shown. The
        /// finally block restores the cursor on success, on failure and on the early blank-address
        /// return.
        /// </summary>
        private async void OnCommandCheck()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(m_strUserPrimarySMTPAddress))
                {
                    MessageBoxService.ShowWarning(ExchangeMigration.Console.Properties.Resources.IDS_MSG_CHECK_IMPERSONATION_WRONG_SMTP);
                    return;
                }
                Mouse.OverrideCursor = Cursors.Wait;
                var mailboxDataService = m_ewsClient.GetDataServiceMailbox(m_strUserPrimarySMTPAddress, m_strUserPrimarySMTPAddress);
                // Only completion matters: the folder ID is discarded, and the call cannot be
                // cancelled.
                await mailboxDataService.GetMainFolderIdAsync(System.Threading.CancellationToken.None);
                MessageBoxService.ShowInfo(ExchangeMigration.Console.Properties.Resources.IDS_MSG_CHECK_IMPERSONATION_OK);
            }
            catch (Exception ex)
            {
                MessageBoxService.ShowError(ex.Message);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private string m_strUserPrimarySMTPAddress = string.Empty;
        private IEwsClient m_ewsClient;
    }
}
