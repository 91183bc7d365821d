/*
 * Registers and removes a single-tenant directory application through Microsoft Graph,
 * authenticating each call with a token the caller already holds. InstallAsync generates a
 * self-signed certificate, installs the application with it, keeps the certificate in the injected
 * store and returns its thumbprint with the tenant and application IDs. UninstallAsync finds the
 * application by client ID and removes it. Every call builds its own Graph client for the chosen
 * cloud.
 */
using EVVEREL.Authentication;
using EVVEREL.Graph.Client;
using EVVEREL.Graph.Client.Services.Applications;
using C2ExchangeMigration.Common.Certificates;
using C2ExchangeMigration.Common.Settings.Connections;
using Microsoft.Identity.Client;
using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using ExchangeMigration.Console.Properties;
using Microsoft.Graph;

#nullable enable

namespace ExchangeMigration.Console.ActiveDirectory
{
    class ADApplicationSetup: IADApplicationSetup
    {
        #region Public methods
        /// <summary>
        /// Constructor
        /// </summary>
        public ADApplicationSetup(ICertificateStore certificateStore)
        {
            C2Common.Ensure.ParamNotNull(certificateStore, nameof(certificateStore));

            m_certificateStore = certificateStore;
        }

        /// <summary>
        /// Uninstalls the App from the directory.
        /// </summary>
        public async Task UninstallAsync(OAuthToken authentication, AzureCloudInstance cloudInstance, string strApplicationClientID)
        {
            C2Common.Ensure.ParamNotNull(authentication, nameof(authentication));
            C2Common.Ensure.ParamNotNullOrWhitespace(strApplicationClientID, nameof(strApplicationClientID));

            var svc = GetApplicationsService(authentication,cloudInstance);

            // Lookup is by client ID, but removal needs the directory object ID from the result.
            // When nothing matches, nothing is removed and no error is raised here.
            ApplicationDesc? app = await svc.FindApplicationByAppIdAsync(strApplicationClientID, CancellationToken.None);

            if (app != null)
            {
                await svc.UninstallAsync(app.ObjectId, CancellationToken.None);
            }
        }

        /// <summary>
        /// Installs the managed application into the specified tenant.
        /// </summary>
        public async Task<ApplicationDescCertificate> InstallAsync(OAuthToken authentication, AzureCloudInstance cloudInstance, ApplicationCreateRequest applicationDesc)
        {
            C2Common.Ensure.ParamNotNull(authentication, nameof(authentication));
            C2Common.Ensure.ParamNotNull(applicationDesc, nameof(applicationDesc));
            // Validity starts at the current local time and lasts the configured period; a setting
            // of 365 days gives a certificate that expires one year after installation.
            var certificate = X509CertificateGenerator.GenerateSelfSignedCertificate(
                @"CN = " + applicationDesc.ApplicationName,
                startDate: DateTime.Now,
                endDate: DateTime.Now + m_certValidityPeriod);

            var application = await GetApplicationsService(authentication, cloudInstance).InstallSingleTenantAsync(applicationDesc, certificate,CancellationToken.None);
            // Reached only after the Graph install returns, so a failed install adds no
            // certificate to the store.
            m_certificateStore.Add(certificate);
            return new ApplicationDescCertificate(certificate.Thumbprint, authentication.TenantId, application.ApplicationId);
        }
        #endregion

        /// <summary>
        /// Hands back the same token on every request and never refreshes it, so the token's expiry
        /// is not handled here.
        /// </summary>
        class TokenProviderFromMemory : ITokensProvider
        {
            #region Public methods
            public TokenProviderFromMemory(OAuthToken oAuthToken)
            {
                m_oAuthToken = oAuthToken;
            }

            public Task<OAuthToken> AcquireTokenAsync(CancellationToken cancellationToken)
            {
                return Task.FromResult(m_oAuthToken);
            }
            #endregion

            #region Private members
            readonly OAuthToken m_oAuthToken;
            #endregion
        }

        #region Private members

        /// <summary>
        /// Only Azure Germany has its own endpoint; every other cloud instance value falls back to
        /// the public Graph v1.0 endpoint.
        /// </summary>
        string GetGraphApiEndpoint(AzureCloudInstance cloudInstance)
        {
            if(cloudInstance == AzureCloudInstance.AzureGermany)
            {
                return "https://graph.microsoft.de/v1.0";
            }

            // Otherwise default to Azure Public Cloud endpoint
            return "https://graph.microsoft.com/v1.0";
        }

        IApplicationsService GetApplicationsService(OAuthToken authentication, AzureCloudInstance cloudInstance)
        {
            var authProvider = new AuthenticationProvider(new TokenProviderFromMemory(authentication));
            var graphClient = new GraphServiceClient(GetGraphApiEndpoint(cloudInstance), authProvider);
            return new ApplicationsService(graphClient);
        }

        readonly ICertificateStore m_certificateStore;
        /// <summary>
        /// Computed once per instance from the days value in application settings.
        /// </summary>
        readonly TimeSpan m_certValidityPeriod = TimeSpan.FromDays(Settings.Default.ADDAppCertificateValidTimeDays);
        #endregion
    }
}
