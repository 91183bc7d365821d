/*
 * Sets up a source Exchange connection in no-domain mode, where the only configuration step is a
 * server connection check over EWS. OnPageEntered rebuilds the step list. The inherited flow then
 * calls the overridden OnCheckServerConnection, which connects, records the server version and
 * compares the server's connection ID with the one saved on the connection. It rejects an ID that
 * changed while the account name stayed the same. A separate command opens the impersonation check
 * dialog on a new EWS client.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Models;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.RBAC;

using Microsoft.Exchange.WebServices.Data;

using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings.Connections;

using C2Wpf.Common.Mvvm;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
   internal class PageExchangeConnectionConfigurationNoDomainViewModel : PageEwsConnectionConfigurationViewModel
   {
      /// <summary>
      /// User principal name at construction time; the ID mismatch check applies only while the
      /// connection still uses this name.
      /// </summary>
      protected string InitialUsername { get; private set; }
      /// <summary>
      /// Server version from the last successful check; a failed check leaves it unchanged.
      /// </summary>
      protected ExchangeVersion ExchangeVersion { get; private set; }

      internal ConfigurationStepViewModel ConfigurationStepServerConnection { get; set; }

      public RelayCommand CommandCheckImpersonation { get; private set; }

      /// <summary>
      /// Passes false for target and true for no-domain to the base page.
      /// </summary>
      public PageExchangeConnectionConfigurationNoDomainViewModel(ConnectionConfigurationExchangeModel configuration, IMigrationExchangeService serviceExchange, C2Wpf.Common.IDialogService serviceDialogs, C2Wpf.Common.Mvvm.IMessageBoxService serviceMessageBox) :
         base(configuration, Urls.HelpConfigurationEwsSourceNoDomainSummary, false, true, serviceExchange, serviceDialogs, serviceMessageBox)
      {
         InitialUsername = configuration.UserPrincipalName;
         CommandCheckImpersonation = new RelayCommand(OnCheckImpersonation);
      }
      public override void OnPageEntered()
      {
         base.OnPageEntered();

         // Clearing first keeps a re-entered page from adding a second connection step. With only
         // this non-role step present, RoleConfigurationSteps is empty, so the base flow finds
         // nothing to assign.
         ConfigurationSteps.Clear();

         // step to check Exchange connection
         ConfigurationStepServerConnection = new ConfigurationStepViewModel(ServiceDialogs, Resources.IDS_CONNECTION_EXCHANGE_ACTION_CHECK_CONNECTION_NOTSTARTED, Urls.HelpConfigurationEwsServerConnectionFailed);
         ConfigurationSteps.Add(ConfigurationStepServerConnection);
      }
      protected override async Task<bool> OnCheckServerConnection(EwsConnection connection, CancellationToken cancellation)
      {
         ConfigurationStepServerConnection.Update(CheckActionState.InProgress, Resources.IDS_CONNECTION_EXCHANGE_ACTION_CHECK_CONNECTION_INPROGRESS);

         ExchangeVersion exchangeVersion = ExchangeVersion.Exchange2010;
         Uri ewsUri;
         string strDetails;
         try
         {
            // Read before connecting so the saved ID can be compared with the one the server
            // reports.
            string strCurrentValidationID = connection.ValidationID;

            // connect to Exchange server with new username, password
            var ewsClient = await m_serviceExchange.ConnectEwsAsync(connection, cancellation);
            ewsUri = ewsClient.ExchangeServerInfoService.ConnectedUri;

            exchangeVersion = await ewsClient.ExchangeServerInfoService.GetVersionAsync(cancellation);

            string strValidationID = await ewsClient.ExchangeServerInfoService.GetConnectionIdAsync(cancellation);
            // Fails only when all three conditions hold: the account name equals InitialUsername
            // ignoring case, a non-empty ID was saved, and the server's ID differs by ordinal
            // comparison. For example, the same name with saved ID A and server ID B fails. A
            // changed name, or no saved ID, skips the check, and the new ID is stored below.
            if (string.Equals(InitialUsername, connection.UserPrincipalName, StringComparison.OrdinalIgnoreCase) && !string.Equals(strValidationID, strCurrentValidationID, StringComparison.Ordinal) && !string.IsNullOrEmpty(strCurrentValidationID))
            {
               string strMessage = string.Format(Resources.IDS_CONNECTION_ACTION_CHECK_CONNECTION_FAILED_MISMATCH, connection.UserPrincipalName);
               ConfigurationStepServerConnection.Update(CheckActionState.Failure, Resources.IDS_CONNECTION_ACTION_CHECK_CONNECTION_FAILED_DETAILS_TITLE_MISMATCH, strMessage, Urls.HelpConfigurationEwsServerConnectionFailedMismatch, true);

               // Besides marking the step as failed, the mismatch is shown in a modal error dialog
               // before the flow stops.
               var dlg = new DlgTemplateMessageBoxViewModel(strMessage, Urls.HelpConfigurationEwsServerConnectionFailedMismatch, System.Windows.MessageBoxImage.Error);
               ServiceDialogs.ShowDialog(dlg);
               return false;
            }

            // Stored only after the comparison passes, so the next check compares against this
            // server's ID.
            connection.ValidationID = strValidationID;
         }
         catch (Exception exLogin)
         {
            // Any failure while connecting, reading the version or reading the ID ends up here and
            // marks the step Failure with the exception message.
            string strMessage = string.Format(Resources.IDS_CONNECTION_SOURCE_EXCHANGE_ACTION_CHECK_CONNECTION_FAILED_DETAILS, connection.UserPrincipalName, exLogin.Message);
            ConfigurationStepServerConnection.Update(CheckActionState.Failure, Resources.IDS_CONNECTION_SOURCE_EXCHANGE_ACTION_CHECK_CONNECTION_FAILED, strMessage);
            return false;
         }

         ExchangeVersion = exchangeVersion;

         strDetails = $"Connected to Exchange Server '{ewsUri.Host}' using admin account '{connection.UserPrincipalName}'";
         ConfigurationStepServerConnection.Update(CheckActionState.Finished, Resources.IDS_CONNECTION_SOURCE_EXCHANGE_ACTION_CHECK_CONNECTION_FINISHED, strDetails);

         return true;
      }

      /// <summary>
      /// async void command handler. Nothing awaits it, so any exception from building the
      /// configuration or connecting is caught and shown here. The connect cannot be cancelled.
      /// </summary>
      private async void OnCheckImpersonation()
      {
         try
         {
            var connection = Configuration.ConfigureConnection() as EwsConnection;
            var ewsClient = await m_serviceExchange.ConnectEwsAsync(connection, CancellationToken.None);

            var dlg = new DlgCheckApplicationImpersonationForUserViewModel(ewsClient, ServiceDialogs, ServiceMessageBox);
            ServiceDialogs.ShowDialog(dlg);
         }
         catch (Exception exOpen)
         {
            ServiceMessageBox.Show(exOpen, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
         }
      }
   }
}
