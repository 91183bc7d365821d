/*
 * Wizard step that checks Microsoft Graph access for the Office 365 application. It builds a
 * connection from the configuration and waits on an ApplicationChecker until Graph is ready. The
 * success text is filled in only after that wait completes, and any failure propagates to the base
 * Proceed, which reports ErrorMessage together with this step's help Url.
 */
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings.Connections;
using C2Wpf.Common;
using System.Threading;
using System.Threading.Tasks;
using ExchangeMigration.Console.ActiveDirectory;
using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Models;
using ExchangeMigration.Console.Properties;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    internal class Office365ConfigurationCheckGraphStepViewModel : Office365ConfigurationCheckStepViewModelBase
    {
        public Office365ConfigurationCheckGraphStepViewModel(
            IDialogService serviceDialogs,
            ConnectionConfigurationOffice365Model configuration,
            IMigrationExchangeService exchangeService)
            : base(serviceDialogs,
                   configuration,
                   exchangeService)
        {
            this.Description = Resources.IDS_WIZARD_CONNECTION_O365_STEP_CONNECTGRAPH_NOTSTART;
            // This is formatted at construction with the ClientId held at that moment, while
            // SuccessMessage reads ClientId again after the wait.
            this.ErrorMessage = string.Format(Resources.IDS_WIZARD_CONNECTION_O365_STEP_CONNECTGRAPH_FAILED, this.Configuration.Current.ClientId);

            this.Url = Urls.HelpConfigurationOffice365CheckConnectionToGraph;
        }

        protected override async Task OnProceed(CancellationToken cancellationToken)
        {
            this.Description = Resources.IDS_WIZARD_CONNECTION_O365_STEP_CONNECTGRAPH_INPROGRESS;
            var applicationChecker = new ApplicationChecker(
                this.ExchangeService,
                this.Configuration.ConfigureConnection() as Office365Connection);

            // A failure or cancellation here leaves Description at the in-progress text and skips
            // the success message.
            await applicationChecker.WaitGraphReady(cancellationToken);

            this.Description = Resources.IDS_WIZARD_CONNECTION_O365_STEP_CONNECTGRAPH_FINISH;
            this.SuccessMessage = string.Format(Resources.IDS_WIZARD_CONNECTION_O365_STEP_CONNECTGRAPH_SUCCESS, this.Configuration.Current.ClientId);
        }
    }
}
