/*
 * Builds and runs the target-server connection wizard, choosing its page sequence from the runtime
 * type of the connection passed in. An Exchange connection gets server, credentials and
 * configuration pages. Any other connection is handled as Office 365 and gets a registration-type
 * page, an optional manual-registration page and a configuration page. Both sequences end with the
 * configuration page, which OnConfigureConnection takes as the last page to configure the
 * connection. For Office 365, the manual page is added or removed whenever the configuration's
 * manual flag changes, and a login in automatic mode moves the wizard forward on its own.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using C2ExchangeMigration.Common.Certificates;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings.Connections;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.ActiveDirectory;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    internal class DlgTargetExchangeConnectionWizardViewModel: DlgConnectionWizardViewModel
    {
        private readonly IMigrationExchangeService m_serviceExchange;
        private readonly ICertificateStore m_certificateStore;

        public DlgTargetExchangeConnectionWizardViewModel(
            Connection connection,
            IMigrationExchangeService serviceExchange,
            IDialogService serviceDialogs,
            IMessageBoxService serviceMessageBox,
            ICertificateStore certificateStore)
            : base("Target server connection wizard", serviceDialogs, serviceMessageBox)
        {
            C2Common.Ensure.ParamNotNull(serviceExchange, nameof(serviceExchange));
            C2Common.Ensure.ParamNotNull(certificateStore, nameof(certificateStore));

            m_serviceExchange = serviceExchange;
            m_certificateStore = certificateStore;

            // The overload is chosen by runtime type, so anything that is not an
            // ExchangeConnection goes to the Office 365 setup.
            if (connection is ExchangeConnection)
            {
                this.InitializeConfiguration(connection as ExchangeConnection);
            }
            else
            {
                this.InitializeConfiguration(connection as Office365Connection);
            }

            // This runs after InitializeConfiguration because Pages stays empty until then; the
            // first page starts selected and is marked Seen.
            SelectedPageIndex = 0;
            Pages[SelectedPageIndex].Seen = true;
        }

        protected override async Task<CheckActionState> OnConfigureConnection(
            CancellationToken cancellation)
        {
            // Both page sequences add the configuration page last, and UpdatePages only inserts
            // right after the registration-type page, so the last page stays the configuration
            // page.
            return await (this.Pages.LastOrDefault() as PageConnectionConfigurationViewModel)
                .ConfigureConnection(this.ServerConnection, cancellation);
        }

        private void InitializeConfiguration(ExchangeConnection connection)
        {
            var configuration = new ConnectionConfigurationExchangeModel(
                connection);

            this.Configuration = configuration;

            // EWS URL of a target server must not be resolved from the Active Directory server.
            this.Pages.Add(new PageExchangeServerConnectionViewModel(
                configuration,
                false, // Do not use EWS URL resolution
                this.ServiceDialogs,
                this.ServiceMessageBox,
                false)); // Do not show EWS URL without authentication option for target server.
            this.Pages.Add(new PageTargetExchangeAccountCredentialsViewModel(configuration, this.ServiceDialogs, this.ServiceMessageBox));
            this.Pages.Add(new PageExchangeConnectionConfigurationViewModel(
                configuration, true, m_serviceExchange, this.ServiceDialogs, this.ServiceMessageBox));
        }

        private void InitializeConfiguration(Office365Connection connection)
        {
            var configuration = new ConnectionConfigurationOffice365Model(
                connection);

            this.Configuration = configuration;

            var masterPage = new PageOffice365ApplicationRegistrationTypeViewModel(
                m_serviceExchange,
                configuration,
                ServiceDialogs,
                ServiceMessageBox,
                false);
            // When the user logs in in automatic mode, OnUserLoggedInAutoMode advances the wizard.
            masterPage.OnUserLoggedAutoMode += OnUserLoggedInAutoMode;
            Pages.Add(masterPage);

            PageBaseViewModel dependantPage = new PageOffice365ManualApplicationRegistrationViewModel(
                configuration,
                ServiceDialogs,
                ServiceMessageBox,
                m_certificateStore,
                false);
            Pages.Add(dependantPage);

            Pages.Add(new PageTargetOffice365ConnectionConfigurationViewModel(
                configuration,
                ServiceDialogs,
                ServiceMessageBox,
                m_serviceExchange,
                new ADApplicationSetup(m_certificateStore)));

            // The current manual flag is applied once before subscribing, so the initial page list
            // already matches the configuration.
            UpdatePages(configuration.IsManualConfiguration, masterPage, dependantPage);

            // This keeps the list in sync afterwards; the lambda captures both page objects, so
            // the same instance is removed and re-inserted each time.
            configuration.OnIsManualConfigurationChanged +=
                (bManual) => { UpdatePages(bManual, masterPage, dependantPage); };
        }

        /// <summary>
        /// In automatic mode the manual page is removed. In manual mode it is inserted right after
        /// the registration-type page unless it is already present, so repeated notifications do
        /// not duplicate it. For example, [type, manual, config] with false becomes [type, config];
        /// true then inserts at IndexOf(type)+1 = 1, giving [type, manual, config] again.
        /// </summary>
        private void UpdatePages(bool bIsManualSelected, PageBaseViewModel masterPage, PageBaseViewModel dependantPage)
        {
            if (!bIsManualSelected)
            {
                Pages.Remove(dependantPage);
            }
            else if (!Pages.Contains(dependantPage))
            {
                Pages.Insert(
                    Pages.IndexOf(masterPage) + 1,
                    dependantPage);
            }
        }

        private void OnUserLoggedInAutoMode() 
        {
            // We may not have all permissions to accept a connection to target server,
            // this method is just going to setup all necessary data until we are redirected to PageTargetOffice365ConnectionConfigurationViewModel.
            try
            {
                // Executes the wizard's Next command with this view model as its parameter; any
                // exception it throws is discarded here and does not reach the page raising the
                // login event.
                this.CommandNext.Execute(this);
            }
            catch (Exception)
            {
            }
        }
    }
}
