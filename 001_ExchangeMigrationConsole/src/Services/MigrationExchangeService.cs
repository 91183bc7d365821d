using System;
using System.Threading;
using System.Threading.Tasks;
using C2Common;
using C2ExchangeMigration.Common.Certificates;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings.Connections;
using EVVEREL.Authentication;
using EVVEREL.Ews.Client.Abstractions;
using EVVEREL.Graph.Client;
using EVVEREL.Powershell.Client;
using ExchangeMigration.Exchange.Client;

namespace ExchangeMigration.Console.Services
{
    /// <summary>
    /// Connects to the servers of the console's connections through the Exchange client: Office
    /// 365 with the token of the connection's registered application, Exchange with the account's
    /// password.
    /// </summary>
    internal class MigrationExchangeService : IMigrationExchangeService
    {
        private readonly ExchangeService m_exchangeService;
        private readonly ICertificateStore m_certificateStore;

        public MigrationExchangeService(ExchangeService exchangeService, ICertificateStore certificateStore)
        {
            Ensure.ParamNotNull(exchangeService, nameof(exchangeService));
            Ensure.ParamNotNull(certificateStore, nameof(certificateStore));

            m_exchangeService = exchangeService;
            m_certificateStore = certificateStore;
        }

        public Task<IEwsClient> ConnectEwsAsync(EwsConnection connection, CancellationToken cancellation)
        {
            Ensure.ParamNotNull(connection, nameof(connection));

            // Checked before the cast below because Office365Connection is also an EwsConnection.
            if (connection is Office365Connection office365)
                return m_exchangeService.ConnectEwsAsync(GetTokensProvider(office365), GetCloud(office365.Cloud), office365.SmtpAddress, cancellation);

            // Any other EwsConnection is taken as Exchange; a different type fails this cast.
            // UseAutodiscover wins even when a Url is set.
            var exchange = (ExchangeConnection)connection;
            // Autodiscover finds the endpoint when the connection names none.
            Uri url = exchange.UseAutodiscover || string.IsNullOrWhiteSpace(exchange.Url) ? null : new Uri(exchange.Url);
            return m_exchangeService.ConnectEwsAsync(url, exchange.SmtpAddress, GetLogonName(exchange), exchange.Password.ToString(), cancellation);
        }

        public async Task<IPsClient> ConnectPsAsync(ExchangeConnection connection, CancellationToken cancellation)
        {
            Ensure.ParamNotNull(connection, nameof(connection));

            // The server is the named one, else the host of the EWS endpoint.
            string strServer = connection.ServerName;
            if (string.IsNullOrWhiteSpace(strServer))
            {
                strServer = !connection.UseAutodiscover && !string.IsNullOrWhiteSpace(connection.Url)
                    ? new Uri(connection.Url).Host
                    : m_exchangeService.Autodiscover(connection.SmtpAddress).Host;
            }
            return await m_exchangeService.ConnectPsAsync(new Uri($"http://{strServer}/PowerShell/"), GetLogonName(connection), connection.Password.ToString(), cancellation).ConfigureAwait(false);
        }

        public IGraphClient ConnectGraph(Office365Connection connection)
        {
            Ensure.ParamNotNull(connection, nameof(connection));

            return m_exchangeService.ConnectGraph(GetTokensProvider(connection), GetCloud(connection.Cloud));
        }

        public ITokensProvider GetTokensProviderForAppRegistration(CloudInstance cloud)
        {
            return m_exchangeService.GetTokensProviderInteractive(cloud);
        }

        public Task ResetPsSession(IPsClient client, CancellationToken cancellation)
        {
            Ensure.ParamNotNull(client, nameof(client));

            return m_exchangeService.ResetPsSessionAsync(client, cancellation);
        }

        /// <summary>
        /// The application signs in with its certificate from the store, or with its secret.
        /// </summary>
        private ITokensProvider GetTokensProvider(Office365Connection connection)
        {
            // Mapped once for both kinds of token provider.
            CloudInstance cloud = GetCloud(connection.Cloud);
            switch (connection.Application)
            {
                case ApplicationDescCertificate certificate:
                    // A missing certificate fails here, before any sign-in, naming the thumbprint
                    // and the application's client ID.
                    var x509 = m_certificateStore.Find(certificate.CertificateThumbprint)
                        ?? throw new InvalidOperationException($"The certificate '{certificate.CertificateThumbprint}' of application '{certificate.ClientId}' is not in the certificate store.");
                    return new TokensProviderCertificate(cloud, certificate.TenantId, certificate.ClientId, x509);
                case ApplicationDescClientSecret secret:
                    return new TokensProviderClientSecret(cloud, secret.TenantId, secret.ClientId, secret.ClientSecret.ToString());
                // Also reached when the connection has no application at all.
                default:
                    throw new InvalidOperationException($"The connection '{connection.DisplayName}' has no registered application to sign in with.");
            }
        }

        private static CloudInstance GetCloud(CloudType cloud)
        {
            switch (cloud)
            {
                case CloudType.US: return CloudInstance.US;
                case CloudType.China: return CloudInstance.China;
                case CloudType.ExchangeOnlineGermany: return CloudInstance.Germany;
                // Any other CloudType, including one added later, maps to the global cloud.
                default: return CloudInstance.Global;
            }
        }

        /// <summary>
        /// A name without a domain signs in as DOMAIN\name when the connection has a domain.
        /// </summary>
        private static string GetLogonName(ExchangeConnection connection)
        {
            string strName = connection.UserPrincipalName;
            if (connection.UseNoDomain != true && !string.IsNullOrEmpty(connection.Domain) && strName.IndexOf('@') < 0 && strName.IndexOf('\\') < 0)
                return connection.Domain + "\\" + strName;
            return strName;
        }
    }
}
