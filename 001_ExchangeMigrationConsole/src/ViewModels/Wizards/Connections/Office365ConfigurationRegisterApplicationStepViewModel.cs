using C2Common;
using EVVEREL.Graph.Client.Services.Applications;
using C2Wpf.Common;
using System;
using System.Data.Services.Client;
using System.Threading;
using System.Threading.Tasks;
using C2ExchangeMigration.Common;
using ExchangeMigration.Console.ActiveDirectory;
using ExchangeMigration.Console.Models;
using ExchangeMigration.Console.Properties;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    /// <summary>
    /// Describes step for configuration process of Office 365 connection. Represents logic for the step of the process
    /// that registers new Azure app.
    /// </summary>
    internal abstract class Office365ConfigurationRegisterApplicationStepViewModel : Office365ConfigurationStepViewModel
    {
        private readonly ConnectionConfigurationOffice365Model m_configuration;
        private readonly IADApplicationSetup m_applicationSetup;

        /// <summary>
        /// Initializes a new instance of the <see cref="Office365ConfigurationRegisterApplicationStepViewModel"/> class.
        /// </summary>
        /// <param name="serviceDialogs">
        /// Service that provides access to MessageBox and file system dialogs.
        /// </param>
        /// <param name="configuration">
        /// Office 365 connection configuration model.
        /// </param>
        /// <param name="applicationSetup">
        /// Application setup implementation.
        /// </param>
        public Office365ConfigurationRegisterApplicationStepViewModel(
            IDialogService serviceDialogs,
            ConnectionConfigurationOffice365Model configuration,
            IADApplicationSetup applicationSetup)
            : base(serviceDialogs)
        {
            Ensure.ParamNotNull(configuration, nameof(configuration));
            Ensure.ParamNotNull(applicationSetup, nameof(applicationSetup));

            Description = Resources.IDS_WIZARD_CONNECTION_O365_STEP_REGISTERAPP_NOTSTART;
            // The tenant id in the error text is read at construction, while OnProceed uses the
            // tenant from OAuthToken; the two may not match.
            this.ErrorMessage = string.Format(
                Resources.IDS_WIZARD_CONNECTION_O365_STEP_REGISTERAPP_FAILED,
                ApplicationInfo.Name,
                configuration.Current.TenantId);

            m_configuration = configuration;
            m_applicationSetup = applicationSetup;

            // Registration must run for the configuration to finish.
            IsNecessary = true;
        }

        protected override async Task OnProceed(CancellationToken cancellationToken)
        {
            try
            {
                Description = Resources.IDS_WIZARD_CONNECTION_O365_STEP_REGISTERAPP_INPROGRESS;

                // The tenant comes from the signed-in token, so the application is registered in
                // the tenant the admin logged in to.
                ApplicationCreateRequest applicationDescriptor = GetApplicationDescriptor(m_configuration.OAuthToken.TenantId);
                // Registration always targets the public Azure cloud.
                var clientDesc = await m_applicationSetup.InstallAsync(
                        m_configuration.OAuthToken,
                        Microsoft.Identity.Client.AzureCloudInstance.AzurePublic,
                        applicationDescriptor);

                // Client id and thumbprint are written back only after a successful install, so a
                // failure leaves the earlier values as they were.
                m_configuration.Current.ClientId = clientDesc.ClientId;
                m_configuration.Current.CertificateThumbPrint = clientDesc.CertificateThumbprint;

                Description = Resources.IDS_WIZARD_CONNECTION_O365_STEP_REGISTERAPP_FINISH;
                SuccessMessage = string.Format(
                    Resources.IDS_WIZARD_CONNECTION_O365_STEP_REGISTERAPP_SUCCESS,
                    ApplicationInfo.Name,
                    clientDesc.TenantId,
                    clientDesc.ClientId);
            }
            catch (DataServiceRequestException exc)
                when ((exc.InnerException as DataServiceClientException)?.StatusCode == 403)
            {
                // The original exception is kept as the inner exception for diagnostics.
                throw new InvalidOperationException(
                    "The logged in admin account doesn't have the necessary permissions to perform the registration. You need to log in to Office 365 with global admin credentials.",
                    exc);
            }
        }

        private async Task TryUninstallOldApplication(string strApplicationIdToDelete)
        {
            // An empty or whitespace id means there is nothing to delete.
            if (string.IsNullOrWhiteSpace(strApplicationIdToDelete))
            {
                return;
            }

            try
            {
                // Cleanup is best effort, and any failure here is ignored.
                await m_applicationSetup.UninstallAsync(
                    m_configuration.OAuthToken,
                    Microsoft.Identity.Client.AzureCloudInstance.AzurePublic,
                    strApplicationIdToDelete);
            }
            catch (Exception)
            {
                // Just ignore - we do not whave anything
                // to do in case of cleanup failure.
            }
        }

        /// <summary>
        /// Builds the application descriptor for this step.
        /// </summary>
        /// <param name="strTenantId">
        /// Target tenant id.
        /// </param>
        /// <returns>
        /// The application descriptor ready to be used for performing 
        /// operation of new application registration.
        /// </returns>
        protected abstract ApplicationCreateRequest GetApplicationDescriptor(string strTenantId);
    }
}
