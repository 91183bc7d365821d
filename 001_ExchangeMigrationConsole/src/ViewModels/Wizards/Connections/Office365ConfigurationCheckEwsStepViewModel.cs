/*
 * Wizard step that checks EWS access for the Office 365 application and records an identifier
 * obtained from the server. It first waits until the checker reports EWS ready. Then it opens an
 * EWS client on the same connection, asks the server info service for a connection id, and stores
 * that id as ValidationID on the current configuration before setting the success texts.
 */
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings.Connections;
using System.Threading;
using System.Threading.Tasks;
using C2Wpf.Common;
using ExchangeMigration.Console.ActiveDirectory;
using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Models;
using ExchangeMigration.Console.Properties;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    internal class Office365ConfigurationCheckEwsStepViewModel : Office365ConfigurationCheckStepViewModelBase
    {
        public Office365ConfigurationCheckEwsStepViewModel(
            IDialogService serviceDialogs,
            ConnectionConfigurationOffice365Model configuration,
            IMigrationExchangeService exchangeService)
            : base(serviceDialogs,
                   configuration,
                   exchangeService)
        {
            this.Description = Resources.IDS_WIZARD_CONNECTION_O365_STEP_CONNECTEWS_NOTSTART;
            this.ErrorMessage = string.Format(Resources.IDS_WIZARD_CONNECTION_O365_STEP_CONNECTEWS_FAILED, this.Configuration.Current.ClientId);

            // This help link goes into the error report built by the base Proceed when this step
            // fails.
            this.Url = Urls.HelpConfigurationOffice365CheckConnectionToEws;
        }

        protected override async Task OnProceed(CancellationToken cancellationToken)
        {
            this.Description = Resources.IDS_WIZARD_CONNECTION_O365_STEP_CONNECTEWS_INPROGRESS;

            // One connection object serves both the readiness wait and the EWS client, so both use
            // the same settings.
            var connection = this.Configuration.ConfigureConnection() as Office365Connection;
            var applicationChecker = new ApplicationChecker(
                ExchangeService,
                connection);

            await applicationChecker.WaitEwsReady(cancellationToken);

            // Because of the wait above, this call is made only after the checker reports EWS
            // ready.
            var client = await ExchangeService.ConnectEwsAsync(
                    connection,
                    cancellationToken);

            var connectionConfiguration = this.Configuration.Current;
            var connectionId = await client.ExchangeServerInfoService.GetConnectionIdAsync(cancellationToken);
            // If connecting or the id request fails, this assignment is skipped and ValidationID
            // keeps its earlier value.
            connectionConfiguration.ValidationID = connectionId; 
            
            this.Description = Resources.IDS_WIZARD_CONNECTION_O365_STEP_CONNECTEWS_FINISH;
            this.SuccessMessage = string.Format(Resources.IDS_WIZARD_CONNECTION_O365_STEP_CONNECTEWS_SUCCESS, this.Configuration.Current.ClientId);
        }
    }
}
