/*
 * Source-side connection-check page for Office 365 that rebuilds its step list from the shared
 * model each time it is entered; the base class then runs the steps in order. In automatic mode an
 * app-registration step comes first, followed by connection, EWS and Graph checks. In manual mode
 * only the three checks run.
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
    internal class PageSourceOffice365ConnectionConfigurationViewModel : PageOffice365ConnectionConfigurationViewModel
    {
        #region Construction

        public PageSourceOffice365ConnectionConfigurationViewModel(
            ConnectionConfigurationOffice365Model configuration,
            IDialogService serviceDialogs,
            IMessageBoxService serviceMessageBox,
            IMigrationExchangeService exchangeService,
            IADApplicationSetup applicationSetup
        )
            : base(
                  configuration,
                  Urls.HelpConfigurationOffice365SourceSummary,
                  false,
                  serviceDialogs,
                  serviceMessageBox
              )
        {
            // Both services are checked here because the steps built in OnPageEntered take them.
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

            // Clearing first means going back and switching between manual and automatic
            // registration does not leave a stale register step in the list.
            ConfigurationSteps.Clear();

            var configuration = GetConfiguration();

            if (!configuration.IsManualConfiguration)
            {
                // Added only in automatic mode, and ahead of the checks, so the base loop runs
                // registration before any check.
                ConfigurationSteps.Add(new Office365ConfigurationRegisterSourceApplicationStepViewModel(ServiceDialogs, configuration, m_applicationSetup));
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
