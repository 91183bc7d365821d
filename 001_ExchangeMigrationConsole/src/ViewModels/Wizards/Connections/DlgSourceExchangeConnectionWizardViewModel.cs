/*
 * Drives the wizard that collects source Exchange connection settings. It chooses between a MAPI
 * page sequence and an EWS page sequence, and rebuilds the page list when the user switches
 * protocol or toggles the no-domain option. The constructors pick the starting protocol from the
 * connection they are given and can put the protocol page first. They also store a configuration
 * model that every later page shares through Configuration. Across rebuilds the protocol page and
 * the EWS server connection page stay in Pages, while the pages after them are thrown away and
 * created again. When the wizard finishes, OnConfigureConnection passes the actual check to the
 * last configuration page of the active sequence.
 */
using C2Common.Extensions;
using System;
using System.Threading;
using System.Threading.Tasks;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings.Connections;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Properties;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    internal class DlgSourceExchangeConnectionWizardViewModel : DlgConnectionWizardViewModel
    {
        private readonly IMigrationExchangeService m_serviceExchange;
        /// <summary>
        /// Forces the no-domain EWS sequence: it hides the protocol page and is ORed into the
        /// configuration's UseNoDomain.
        /// </summary>
        private readonly bool                      m_bJobUseNoDomain;

        protected PageExchangeProtocolViewModel         PageExchangeProtocol      { get; private set; }
        /// <summary>
        /// Kept so OnUseNoDomainChanged can spare this page by reference; it is reassigned each
        /// time PreparePagesForEws runs.
        /// </summary>
        protected PageExchangeServerConnectionViewModel PageExchangeServerConnection { get; private set; }

        /// <summary>
        /// Opens the wizard on an existing connection with no protocol page and MAPI allowed, so a
        /// MapiConnection keeps the MAPI sequence and any other connection gets the EWS sequence.
        /// </summary>
        public DlgSourceExchangeConnectionWizardViewModel(Connection connection, IMigrationExchangeService serviceExchange, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox, bool bJobUseNoDomain = false)
            : this(connection, false, true,
                   serviceExchange,
                   serviceDialogs, serviceMessageBox, bJobUseNoDomain)
        {
        }

        /// <summary>
        /// Starts the wizard for a new connection; the first two flags arrive in the opposite order
        /// from the private constructor and are swapped when passed on.
        /// </summary>
        public DlgSourceExchangeConnectionWizardViewModel(bool bEnableMapiConfiguration, bool bShowProtocolsPage, IMigrationExchangeService serviceExchange, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox, bool bJobUseNoDomain = false)
            : this(new ExchangeConnection(), // by default, EWS is assumed; otherwise, the user will see a confusing  error in the Account Page when MAPI Connection with empty login information is going to be validated
                   bShowProtocolsPage, bEnableMapiConfiguration,
                   serviceExchange,
                   serviceDialogs, serviceMessageBox, bJobUseNoDomain)
        {
        }

        private DlgSourceExchangeConnectionWizardViewModel(Connection connection, bool bShowProtocolsPage, bool bEnableMapiConfiguration, IMigrationExchangeService serviceExchange, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox, bool bJobUseNoDomain)
            : base(Resources.IDS_SOURCE_CONNECTION_WIZARD_EXCHANGE_TITLE,
                   serviceDialogs, serviceMessageBox)
        {
            C2Common.Ensure.ParamNotNull(serviceExchange, nameof(serviceExchange));

            m_serviceExchange = serviceExchange;
            m_bJobUseNoDomain = bJobUseNoDomain;
            // A job that uses no domain never shows the protocol page: with bShowProtocolsPage
            // true and bJobUseNoDomain true the result is false.
            bShowProtocolsPage &= !bJobUseNoDomain;

            // The protocol page is created and subscribed even when hidden, because both rebuild
            // handlers compare pages against it by reference.
            PageExchangeProtocol = new PageExchangeProtocolViewModel(connection, bEnableMapiConfiguration, ServiceDialogs, ServiceMessageBox);
            PageExchangeProtocol.ProtocolChanged += OnProtocolChanged;

            if (bShowProtocolsPage)
                this.Pages.Add(PageExchangeProtocol);

            // MAPI is used only when the connection is a MapiConnection and MAPI configuration is
            // enabled; a MapiConnection with MAPI disabled falls to the EWS branch.
            if (connection as MapiConnection != null && bEnableMapiConfiguration)
            {
                Configuration = new ConnectionConfigurationMapiModel(connection as MapiConnection);
                PreparePagesForMapi();
            }
            else
            {
                Configuration = new ConnectionConfigurationExchangeModel(connection as ExchangeConnection);
                PreparePagesForEws();
            }

            // Initially select the first page
            SelectedPageIndex = 0;
            // With the protocol page hidden, index 0 is the EWS server connection page or the
            // first MAPI page.
            Pages[0].Seen = true;
        }

        //
        // Overrides for the base class
        //

        protected override async Task<CheckActionState> OnConfigureConnection(CancellationToken cancellation)
        {
            try
            {
                // The model type set by the page builders decides which verifier runs; any
                // exception, cancellation included, is reported and turned into Failure.
                return (Configuration as ConnectionConfigurationMapiModel != null)
                    ? await OnVerifyMapiConnection(cancellation)
                    : await OnVerifyEwsConnection(cancellation);
            }
            catch (Exception exception)
            {
                ServiceMessageBox.Show(exception, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }

            return CheckActionState.Failure;
        }

        //
        // Pages initialization
        //

        private void PreparePagesForMapi()
        {
            // Replaces whatever model the constructor set, building a fresh MAPI model from
            // ServerConnection, or from a new MapiConnection when ServerConnection is not one.
            Configuration = new ConnectionConfigurationMapiModel(ServerConnection as MapiConnection ?? new MapiConnection());

            Pages.Add(new PageMapiServerConnectionViewModel(Configuration as ConnectionConfigurationMapiModel, ServiceDialogs, ServiceMessageBox));
            Pages.Add(new PageMapiServiceAccountViewModel(Configuration as ConnectionConfigurationMapiModel, ServiceDialogs, ServiceMessageBox));
            Pages.Add(new PageMapiConnectionConfigurationViewModel(Configuration, ServiceDialogs, ServiceMessageBox));
        }

        private void PreparePagesForEws()
        {
            var configuration = new ConnectionConfigurationExchangeModel(ServerConnection as ExchangeConnection ?? new ExchangeConnection());
            // The OR only forces no-domain on: a job flag of false never clears a stored no-domain
            // choice.
            configuration.UseNoDomain |= m_bJobUseNoDomain;

            Configuration = configuration;

            PageExchangeServerConnection = new PageExchangeServerConnectionViewModel(configuration, true, ServiceDialogs, ServiceMessageBox, m_bJobUseNoDomain);
            PageExchangeServerConnection.UseNoDomainChanged += OnUseNoDomainChanged;

            Pages.Add(PageExchangeServerConnection);

            // The starting UseNoDomain value picks which credential and configuration pages follow
            // the server page.
            if (configuration.UseNoDomain)
                PreparePagesForNoDomain();
            else
                PreparePagesForDomain();
        }

        /// <summary>
        /// Both page builders cast the shared Configuration, so it must already hold a
        /// ConnectionConfigurationExchangeModel when they run.
        /// </summary>
        private void PreparePagesForDomain()
        {
            Pages.Add(new PageSourceExchangeAccountCredentialsViewModel(Configuration as ConnectionConfigurationExchangeModel, ServiceDialogs, ServiceMessageBox));
            Pages.Add(new PageExchangeConnectionConfigurationViewModel(Configuration as ConnectionConfigurationExchangeModel, false, m_serviceExchange, ServiceDialogs, ServiceMessageBox));
        }

        private void PreparePagesForNoDomain()
        {
            Pages.Add(new PageSourceExchangeAccountCredentialsNoDomainViewModel(Configuration as ConnectionConfigurationExchangeModel, ServiceDialogs, ServiceMessageBox));
            Pages.Add(new PageExchangeConnectionConfigurationNoDomainViewModel(Configuration as ConnectionConfigurationExchangeModel, m_serviceExchange, ServiceDialogs, ServiceMessageBox));
        }

        //
        // Event handlers
        //

        private void OnUseNoDomainChanged(bool bUseNoDomain)
        {
            // Remove all pages except the protocol and server connection pages
            Pages.RemoveAll(page => !ReferenceEquals(page, PageExchangeProtocol) && !ReferenceEquals(page, PageExchangeServerConnection));

            // Only the trailing pages are rebuilt; Configuration stays the same object, so values
            // entered on the server page survive the switch.
            if (bUseNoDomain)
            {
                PreparePagesForNoDomain();
            }
            else
            {
                PreparePagesForDomain();
            }
        }

        private void OnProtocolChanged(string strProtocolName)
        {
            try
            {
                // Remove all pages except the protocol page
                Pages.RemoveAll(page => !ReferenceEquals(page, PageExchangeProtocol));

                // An unrecognised protocol name leaves only the protocol page.
                switch (strProtocolName)
                {
                    case "MAPI":
                        PreparePagesForMapi();
                        break;

                    case "EWS":
                        PreparePagesForEws();
                        break;
                }

                // Returns to the first page, since the previous index may no longer exist after
                // the rebuild.
                SelectedPageIndex = 0;
            }
            catch (Exception)
            {
            }
        }

        //
        // Implementation
        //

        private async Task<CheckActionState> OnVerifyMapiConnection(CancellationToken cancellation)
        {
            // The last page of this type is the one PreparePagesForMapi added.
            var page = Pages.LastOfType<PageMapiConnectionConfigurationViewModel>();

            return await page.ConfigureConnection(ServerConnection as MapiConnection, cancellation);
        }

        private async Task<CheckActionState> OnVerifyEwsConnection(CancellationToken cancellation)
        {
            var pageDomain   = Pages.LastOfType<PageExchangeConnectionConfigurationViewModel>();
            var pageNoDomain = Pages.LastOfType<PageExchangeConnectionConfigurationNoDomainViewModel>();

            // The domain page wins when both are found; with neither, the throw below is caught in
            // OnConfigureConnection and reported as Failure.
            if (pageDomain != null)
            {
                return await pageDomain.ConfigureConnection(ServerConnection, cancellation);
            }
            else if (pageNoDomain != null)
            {
                return await pageNoDomain.ConfigureConnection(ServerConnection, cancellation);
            }

            throw new InvalidOperationException();
        }
    }
}
