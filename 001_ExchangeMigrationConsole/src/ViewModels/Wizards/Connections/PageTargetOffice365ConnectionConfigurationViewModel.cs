/*
 * Target-side connection-check page for Office 365, built like the source page but passing true as
 * the target flag and using the target summary help link. Entering the page rebuilds the steps
 * from the shared model. In automatic mode a target app-registration step comes first, followed by
 * connection, EWS and Graph checks, which the base class runs in that order.
 */
using C2ExchangeMigration.Common.Services;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.ActiveDirectory;
using ExchangeMigration.Console.Common;
using System;
using System.Diagnostics.CodeAnalysis;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance")]
    internal class PageTargetOffice365ConnectionConfigurationViewModel : PageOffice365ConnectionConfigurationViewModel
    {
        #region Construction

        public PageTargetOffice365ConnectionConfigurationViewModel(
            ConnectionConfigurationOffice365Model configuration,
            IDialogService serviceDialogs,
            IMessageBoxService serviceMessageBox,
            IMigrationExchangeService exchangeService,
            IADApplicationSetup applicationSetup
        )
            : base(
                  configuration,
                  Urls.HelpConfigurationOffice365TargetSummary, 
                  true,
                  serviceDialogs,
                  serviceMessageBox
              )
        {
            // Checked up front because each step created in OnPageEntered takes one of these
            // services.
            C2Common.Ensure.ParamNotNull(applicationSetup, nameof(applicationSetup));
            C2Common.Ensure.ParamNotNull(exchangeService, nameof(exchangeService));
            m_applicationSetup = applicationSetup;
            m_exchangeService = exchangeService;
        }
        #endregion Construction

        #region Overrides

        public override void OnPageEntered()
        {
            base.OnPageEntered();

            // The list is rebuilt on each entry, so it follows the current manual or automatic
            // choice after the user goes back and changes it.
            ConfigurationSteps.Clear();

            var configuration = GetConfiguration();

            if (!configuration.IsManualConfiguration)
            {
                // Added ahead of the checks so that, in automatic mode, the target application is
                // registered before any check runs; manual mode skips it.
                ConfigurationSteps.Add(new Office365ConfigurationRegisterTargetApplicationStepViewModel(ServiceDialogs, configuration, m_applicationSetup));
            }

            ConfigurationSteps.Add(new Office365ConfigurationCheckConnectionStepViewModel(ServiceDialogs, configuration, m_exchangeService));
            ConfigurationSteps.Add(new Office365ConfigurationCheckEwsStepViewModel(ServiceDialogs, configuration, m_exchangeService));
            ConfigurationSteps.Add(new Office365ConfigurationCheckGraphStepViewModel(ServiceDialogs, configuration, m_exchangeService));
        }
        #endregion Overrides

        #region Data members

        private readonly IMigrationExchangeService m_exchangeService;
        private readonly IADApplicationSetup m_applicationSetup;
        #endregion Data members
    }
}
