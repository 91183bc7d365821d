/*
 * Builds the three-page wizard for an Office 365 connection around one shared
 * ConnectionConfigurationOffice365Model: a registration-type page, a manual-registration page and
 * a connection-check page. The manual page sits in Pages only while the model reports manual
 * configuration. The model's change event re-runs UpdatePages to insert or remove that page. A
 * successful automatic login on the first page advances the wizard by itself, and the final
 * connection work is handed to the last page.
 */
using EVVEREL.Authentication;
using C2ExchangeMigration.Common.Certificates;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings.Connections;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.ActiveDirectory;
using ExchangeMigration.Console.Exceptions;
using ExchangeMigration.Console.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    internal class DlgOffice365ConnectionWizardViewModel : DlgConnectionWizardViewModel
    {
        #region Construnction

        public DlgOffice365ConnectionWizardViewModel(
            Office365Connection connection,
            IMigrationExchangeService serviceExchange,
            IDialogService serviceDialogs,
            IMessageBoxService serviceMessageBox,
            ICertificateStore certificateStore
        )
            : base(Resources.IDS_SOURCE_CONNECTION_WIZARD_O365_TITLE, serviceDialogs, serviceMessageBox)
        {
            C2Common.Ensure.ParamNotNull(serviceExchange, nameof(serviceExchange));
            C2Common.Ensure.ParamNotNull(certificateStore, nameof(certificateStore));
            // A null connection starts the wizard from an empty Office365Connection, so all three
            // pages share one non-null model.
            connection = connection ?? new Office365Connection();

            var configuration = new ConnectionConfigurationOffice365Model(connection);

            Configuration = configuration;

            var page1 = new PageOffice365ApplicationRegistrationTypeViewModel(serviceExchange, configuration, serviceDialogs, serviceMessageBox, true);
            page1.OnUserLoggedAutoMode += OnUserLoggedInAutoMode;            
            Pages.Add(page1);

            PageBaseViewModel page2 = new PageOffice365ManualApplicationRegistrationViewModel(configuration, serviceDialogs, serviceMessageBox, certificateStore, true);
            Pages.Add(page2);

            var page3 = new PageSourceOffice365ConnectionConfigurationViewModel(configuration, serviceDialogs, serviceMessageBox, serviceExchange, new ADApplicationSetup(certificateStore));
            Pages.Add(page3);

            // Syncs the page list before the first page is selected: with automatic registration
            // Pages ends as [page1, page3].
            UpdatePages(configuration.IsManualConfiguration, page1, page2);

            SelectedPageIndex = 0;

            configuration.OnIsManualConfigurationChanged += (bManual) => 
            {
                UpdatePages(bManual, page1, page2);
            };
            Pages[0].Seen = true;
        }
        #endregion Construnction

        #region Overrides

        protected override async Task<CheckActionState> OnConfigureConnection(CancellationToken cancellation)
        {
            // Relies on the connection-check page being last, which UpdatePages keeps by inserting
            // only directly after the registration-type page.
            var pageLast = Pages.LastOrDefault() as PageOffice365ConnectionConfigurationViewModel;
            return await pageLast.ConfigureConnection(ServerConnection, cancellation);
        }
        #endregion Overrides

        #region Implementation

        private void UpdatePages(bool bIsManualSelected, PageBaseViewModel masterPage, PageBaseViewModel dependantPage)
        {
            if (!bIsManualSelected)
            {
                Pages.Remove(dependantPage);
                return;
            }

            if (Pages.Contains(dependantPage))
            {
                //ok all already added
                return;
            }

            // Puts the manual page directly after the registration-type page, e.g. [page1, page3]
            // becomes [page1, page2, page3], so the configuration page stays last.
            Pages.Insert(Pages.IndexOf(masterPage) + 1, dependantPage);
        }

        private void OnUserLoggedInAutoMode()
        {
            try
            {
                // Any exception from advancing the wizard is discarded here, so it does not reach
                // the login handler that raised the event.
                CommandNext.Execute(this);
            }
            catch (Exception)
            {
            }
        }
        #endregion Implementation
    }
}
