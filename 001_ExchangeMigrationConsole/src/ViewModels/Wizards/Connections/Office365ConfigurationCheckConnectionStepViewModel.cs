/*
 * Wizard step that checks whether the registered Office 365 application can be reached. It builds
 * a connection from the configuration, then waits on an ApplicationChecker until the application
 * is ready. Along the way it moves Description from not-started to in-progress to finished, and
 * any failure propagates to the base Proceed, which reports ErrorMessage.
 */
using C2Common;
using C2ExchangeMigration.Common;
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
    internal class Office365ConfigurationCheckConnectionStepViewModel : Office365ConfigurationCheckStepViewModelBase
    {
        public Office365ConfigurationCheckConnectionStepViewModel(
            IDialogService serviceDialogs,
            ConnectionConfigurationOffice365Model configuration,
            IMigrationExchangeService exchangeService)
            : base(serviceDialogs,
                   configuration,
                   exchangeService)
        {
            this.Description = Resources.IDS_WIZARD_CONNECTION_O365_STEP_CONNECTAPP_NOTSTART;
            // This is formatted once here with the ClientId present at construction, while
            // SuccessMessage reads ClientId again after the check succeeds.
            this.ErrorMessage = string.Format(Resources.IDS_WIZARD_CONNECTION_O365_STEP_CONNECTAPP_FAILED, this.Configuration.Current.ClientId);

            this.Url = Urls.HelpConfigurationOffice365CheckConnectionToApplication;

            // Unlike the EWS and Graph checks, which leave it false, this step is marked
            // necessary.
            this.IsNecessary = true;
        }

        protected override async Task OnProceed(CancellationToken cancellationToken)
        {
            this.Description = Resources.IDS_WIZARD_CONNECTION_O365_STEP_CONNECTAPP_INPROGRESS;
            var applicationChecker = new ApplicationChecker(
                this.ExchangeService,
                this.Configuration.ConfigureConnection() as Office365Connection);

             // If the wait fails or is cancelled, the exception leaves from here and Description
             // keeps the in-progress text.
             await applicationChecker.WaitApplicationReady(cancellationToken);

            this.Description = Resources.IDS_WIZARD_CONNECTION_O365_STEP_CONNECTAPP_FINISH;

            this.SuccessMessage = string.Format(Resources.IDS_WIZARD_CONNECTION_O365_STEP_CONNECTAPP_SUCCESS, Configuration.Current.ClientId);
        }
    }
}
