/*
 * Shared base for the Office 365 check steps. It holds the connection configuration model and the
 * exchange service that each derived step reads in OnProceed. Both are passed to
 * Ensure.ParamNotNull before they are stored, and the private setters keep them fixed for the life
 * of the step.
 */
using C2Common;
using EVVEREL.Ews.Client.Abstractions;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Services;
using C2Wpf.Common;
using ExchangeMigration.Console.ActiveDirectory;
using ExchangeMigration.Console.Models;
using ExchangeMigration.Console.Properties;
using Polly;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    internal abstract class Office365ConfigurationCheckStepViewModelBase : Office365ConfigurationStepViewModel
    {
        protected ConnectionConfigurationOffice365Model Configuration { get; private set; }

        protected IMigrationExchangeService ExchangeService { get; private set; }

        public Office365ConfigurationCheckStepViewModelBase(
            IDialogService serviceDialogs,
            ConnectionConfigurationOffice365Model configuration,
            IMigrationExchangeService exchangeService)
            : base(serviceDialogs)
        {
            Ensure.ParamNotNull(configuration, nameof(configuration));
            Ensure.ParamNotNull(exchangeService, nameof(exchangeService));

            this.Configuration = configuration;
            this.ExchangeService = exchangeService;
        }
    }
}
