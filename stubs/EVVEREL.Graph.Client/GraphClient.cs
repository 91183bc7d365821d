// Stand-in for the maker's EVVEREL.Graph.Client (the first commit's C2.* usings of it now name EVVEREL.*;
// no C2.* namespace is declared): the Graph
// client the console gets from IMigrationExchangeService.ConnectGraph and the authentication
// provider it builds Microsoft.Graph clients with. Each request is authenticated through the
// client's provider and its bearer token checked by the directory stand-in
// (MailServers.MailServerHost); refusals surface as Microsoft.Graph.ServiceException.
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using EVVEREL.Authentication;
using EVVEREL.Graph.Client.Services.Licenses;
using EVVEREL.Graph.Client.Services.Users;
using MailServers;
using Microsoft.Graph;

namespace EVVEREL.Graph.Client
{
    /// <summary>
    /// Puts the bearer token of the tokens provider on each request.
    /// </summary>
    public class AuthenticationProvider : IAuthenticationProvider
    {
        private readonly ITokensProvider m_tokensProvider;

        public AuthenticationProvider(ITokensProvider tokensProvider)
        {
            m_tokensProvider = tokensProvider ?? throw new ArgumentNullException(nameof(tokensProvider));
        }

        public async Task AuthenticateRequestAsync(HttpRequestMessage request)
        {
            OAuthToken token = await m_tokensProvider.AcquireTokenAsync(CancellationToken.None).ConfigureAwait(false);
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token.AccessToken);
        }
    }

    public interface IGraphClient
    {
        IUsersService UserService { get; }

        ILicensesService LicenseService { get; }
    }

    public class GraphClient : IGraphClient
    {
        public GraphClient(GraphServiceClient client)
        {
            UserService = new UsersService(client);
            LicenseService = new LicensesService(client);
        }

        public IUsersService UserService { get; private set; }

        public ILicensesService LicenseService { get; private set; }

        /// <summary>
        /// The Graph endpoint of the cloud.
        /// </summary>
        public static string GetEndpoint(CloudInstance cloud)
        {
            switch (cloud)
            {
                case CloudInstance.US: return "https://graph.microsoft.us/v1.0";
                case CloudInstance.Germany: return "https://graph.microsoft.de/v1.0";
                case CloudInstance.China: return "https://microsoftgraph.chinacloudapi.cn/v1.0";
                default: return "https://graph.microsoft.com/v1.0";
            }
        }
    }

    internal static class GraphRequest
    {
        /// <summary>
        /// Sends the request's credentials; returns the tenant when its token grants one of the
        /// permissions.
        /// </summary>
        public static async Task<Organization> AuthorizeAsync(GraphServiceClient client, string strPath, CancellationToken cancellation, params string[] permissions)
        {
            cancellation.ThrowIfCancellationRequested();
            var request = new HttpRequestMessage(HttpMethod.Get, client.BaseUrl + strPath);
            await client.AuthenticationProvider.AuthenticateRequestAsync(request).ConfigureAwait(false);
            try
            {
                return MailServerHost.Authorize(request.Headers.Authorization?.Parameter, out _, permissions);
            }
            catch (MailServerException e)
            {
                throw Refusal((HttpStatusCode)e.StatusCode, e.Code, e.Message);
            }
        }

        public static ServiceException Refusal(HttpStatusCode status, string strCode, string strMessage)
        {
            return new ServiceException(new Error { Code = strCode, Message = strMessage }, null, status);
        }
    }
}
