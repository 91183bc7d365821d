// Stand-in for the product's ExchangeMigration.Exchange.Client: ExchangeService, the factory of the
// EWS, PowerShell and Graph clients the console works with (over the maker's client stand-ins),
// which keeps the PowerShell sessions it opened until it is disposed, and GetHttpStatusCode.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using C2Common.LogFile;
using EVVEREL.Authentication;
using EVVEREL.Ews.Client;
using EVVEREL.Ews.Client.Abstractions;
using EVVEREL.Graph.Client;
using EVVEREL.Powershell.Client;
using MailServers;
using Microsoft.Exchange.WebServices.Data;
using Microsoft.Graph;

namespace ExchangeMigration.Exchange.Client
{
    public class ExchangeService : IDisposable
    {
        private readonly C2LogFileManaged m_log;
        private readonly List<PsClient> m_sessions = new List<PsClient>();

        private ExchangeService(string strProgramDataFolder, C2LogFileManaged log)
        {
            ProgramDataFolder = strProgramDataFolder;
            m_log = log;
        }

        /// <summary>
        /// Failed connections are written to the log.
        /// </summary>
        public static ExchangeService Create(string strProgramDataFolder, C2LogFileManaged log)
        {
            if (string.IsNullOrEmpty(strProgramDataFolder))
                throw new ArgumentNullException(nameof(strProgramDataFolder));
            return new ExchangeService(strProgramDataFolder, log ?? throw new ArgumentNullException(nameof(log)));
        }

        public string ProgramDataFolder { get; private set; }

        /// <summary>
        /// EWS of an on-premises server, signing in with the account's password. Without a URL the
        /// endpoint is found by autodiscover for the mailbox address.
        /// </summary>
        public Task<IEwsClient> ConnectEwsAsync(Uri url, string strMailboxAddress, string strLogonName, string strPassword, CancellationToken cancellation)
        {
            return Logged($"EWS connection as {strLogonName}", () =>
            {
                Uri endpoint = url ?? Autodiscover(strMailboxAddress);
                var service = new Microsoft.Exchange.WebServices.Data.ExchangeService(ExchangeVersion.Exchange2010_SP1)
                {
                    Url = endpoint,
                    Credentials = new WebCredentials(strLogonName, strPassword)
                };
                return Task.FromResult<IEwsClient>(new EwsClient(service, strMailboxAddress, endpoint.Host.ToLowerInvariant()));
            });
        }

        /// <summary>
        /// EWS of Office 365 with the token of the registered application.
        /// </summary>
        public Task<IEwsClient> ConnectEwsAsync(ITokensProvider tokensProvider, CloudInstance cloud, string strMailboxAddress, CancellationToken cancellation)
        {
            return Logged($"EWS connection to {cloud} for {strMailboxAddress}", async () =>
            {
                OAuthToken token = await tokensProvider.AcquireTokenAsync(cancellation).ConfigureAwait(false);
                var service = new Microsoft.Exchange.WebServices.Data.ExchangeService(ExchangeVersion.Exchange2013_SP1)
                {
                    Url = new Uri(GetEwsEndpoint(cloud)),
                    Credentials = new OAuthCredentials(token.AccessToken)
                };
                return (IEwsClient)new EwsClient(service, strMailboxAddress, token.TenantId);
            });
        }

        /// <summary>
        /// Opens a remote PowerShell session (http://server/PowerShell/).
        /// </summary>
        public Task<IPsClient> ConnectPsAsync(Uri uri, string strLogonName, string strPassword, CancellationToken cancellation)
        {
            return Logged($"PowerShell session to {uri} as {strLogonName}", async () =>
            {
                PsClient client = await PsClient.ConnectAsync(uri, strLogonName, strPassword, cancellation).ConfigureAwait(false);
                lock (m_sessions)
                    m_sessions.Add(client);
                return (IPsClient)client;
            });
        }

        /// <summary>
        /// Replaces the session of a client this service opened, e.g. so that newly assigned roles
        /// apply.
        /// </summary>
        public Task ResetPsSessionAsync(IPsClient client, CancellationToken cancellation)
        {
            if (!(client is PsClient session))
                throw new ArgumentException("The PowerShell client was not opened by this service.", nameof(client));
            return session.ResetAsync(cancellation);
        }

        public IGraphClient ConnectGraph(ITokensProvider tokensProvider, CloudInstance cloud)
        {
            return new GraphClient(new GraphServiceClient(GraphClient.GetEndpoint(cloud), new EVVEREL.Graph.Client.AuthenticationProvider(tokensProvider)));
        }

        /// <summary>
        /// Sign-in of the tenant's administrator, e.g. to register the migration application.
        /// </summary>
        public ITokensProvider GetTokensProviderInteractive(CloudInstance cloud)
        {
            return new TokensProviderInteractive(cloud);
        }

        /// <summary>
        /// The EWS endpoint the organisation of the address publishes.
        /// </summary>
        public Uri Autodiscover(string strMailboxAddress)
        {
            Organization organization = MailServerHost.FindByAddress(strMailboxAddress)
                ?? throw new InvalidOperationException($"Autodiscover found no Exchange server for '{strMailboxAddress}'.");
            return new Uri($"https://{organization.Server}/EWS/Exchange.asmx");
        }

        public void Dispose()
        {
            lock (m_sessions)
            {
                m_sessions.ForEach(s => s.Dispose());
                m_sessions.Clear();
            }
        }

        private static string GetEwsEndpoint(CloudInstance cloud)
        {
            switch (cloud)
            {
                case CloudInstance.US: return "https://outlook.office365.us/EWS/Exchange.asmx";
                case CloudInstance.Germany: return "https://outlook.office.de/EWS/Exchange.asmx";
                case CloudInstance.China: return "https://partner.outlook.cn/EWS/Exchange.asmx";
                default: return "https://outlook.office365.com/EWS/Exchange.asmx";
            }
        }

        private async Task<T> Logged<T>(string strContext, Func<Task<T>> connect)
        {
            try
            {
                return await connect().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                m_log.LogException(e, strContext + " failed.");
                throw;
            }
        }
    }
}

namespace ExchangeMigration.Exchange.Client.Extensions
{
    public static class ServiceRequestExceptionExtensions
    {
        /// <summary>
        /// The HTTP status the request failed with, or null when it got no HTTP answer.
        /// </summary>
        public static HttpStatusCode? GetHttpStatusCode(this ServiceRequestException e)
        {
            return e.HttpStatusCode;
        }
    }
}
