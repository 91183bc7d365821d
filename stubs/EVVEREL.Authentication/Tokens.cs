// Stand-in for the maker's EVVEREL.Authentication (the first commit's C2.* usings of it now name EVVEREL.*;
// no C2.* namespace is declared): the
// clouds, the access token and the token providers; tokens come from the directory stand-in
// (MailServers.MailServerHost) and its refusals surface as MSAL's exceptions, as MSAL throws them.
using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using MailServers;
using Microsoft.Identity.Client;

namespace EVVEREL.Authentication
{
    /// <summary>
    /// The Azure cloud a tenant lives in.
    /// </summary>
    public enum CloudInstance
    {
        Global,
        US,
        Germany,
        China
    }

    /// <summary>
    /// An access token and the tenant it was issued in.
    /// </summary>
    public class OAuthToken
    {
        public OAuthToken(string strAccessToken, string strTenantId, DateTimeOffset expiresOn)
        {
            AccessToken = strAccessToken;
            TenantId = strTenantId;
            ExpiresOn = expiresOn;
        }

        public string AccessToken { get; private set; }

        public string TenantId { get; private set; }

        public DateTimeOffset ExpiresOn { get; private set; }

        /// <summary>
        /// The signed-in user of an interactive sign-in; null for an application's token.
        /// </summary>
        public string AccountName { get; set; }
    }

    public interface ITokensProvider
    {
        Task<OAuthToken> AcquireTokenAsync(CancellationToken cancellationToken);
    }

    /// <summary>
    /// Client-credentials sign-in of a registered application. The token is kept and reused until
    /// five minutes before it expires.
    /// </summary>
    public abstract class ApplicationTokensProvider : ITokensProvider
    {
        private readonly object m_cs = new object();
        private OAuthToken m_token;

        protected ApplicationTokensProvider(CloudInstance cloud, string strTenantId, string strClientId)
        {
            Cloud = cloud;
            TenantId = strTenantId;
            ClientId = strClientId;
        }

        public CloudInstance Cloud { get; private set; }

        public string TenantId { get; private set; }

        public string ClientId { get; private set; }

        protected abstract bool Proves(OrgApplication application);

        public Task<OAuthToken> AcquireTokenAsync(CancellationToken cancellationToken)
        {
            return Task.Run(() =>
            {
                lock (m_cs)
                {
                    if (m_token == null || m_token.ExpiresOn - TimeSpan.FromMinutes(5) <= DateTimeOffset.UtcNow)
                    {
                        try
                        {
                            string strToken = MailServerHost.IssueAppToken(TenantId, ClientId, Proves, out DateTimeOffset expiresOn);
                            m_token = new OAuthToken(strToken, MailServerHost.FindTenant(TenantId).TenantId, expiresOn);
                        }
                        catch (MailServerException e)
                        {
                            throw new MsalServiceException(e.Code, e.Message, e);
                        }
                    }
                    return m_token;
                }
            }, cancellationToken);
        }
    }

    public class TokensProviderClientSecret : ApplicationTokensProvider
    {
        private readonly string m_strSecret;

        public TokensProviderClientSecret(CloudInstance cloud, string strTenantId, string strClientId, string strSecret)
            : base(cloud, strTenantId, strClientId)
        {
            m_strSecret = strSecret;
        }

        protected override bool Proves(OrgApplication application)
        {
            return !string.IsNullOrEmpty(application.Secret) && application.Secret == m_strSecret;
        }
    }

    public class TokensProviderCertificate : ApplicationTokensProvider
    {
        private readonly X509Certificate2 m_certificate;

        public TokensProviderCertificate(CloudInstance cloud, string strTenantId, string strClientId, X509Certificate2 certificate)
            : base(cloud, strTenantId, strClientId)
        {
            m_certificate = certificate ?? throw new ArgumentNullException(nameof(certificate));
        }

        protected override bool Proves(OrgApplication application)
        {
            return string.Equals(application.CertificateThumbprint, m_certificate.Thumbprint, StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// Interactive sign-in of an administrator, in the browser window MSAL opens. No window can be
    /// shown here, so the sign-in ends as one the user cancelled.
    /// </summary>
    public class TokensProviderInteractive : ITokensProvider
    {
        public TokensProviderInteractive(CloudInstance cloud)
        {
            Cloud = cloud;
        }

        public CloudInstance Cloud { get; private set; }

        public Task<OAuthToken> AcquireTokenAsync(CancellationToken cancellationToken)
        {
            return Task.FromException<OAuthToken>(new MsalClientException(MsalError.AuthenticationCanceledError, "No browser window for an interactive sign-in can be opened here."));
        }
    }
}
