// Stand-in for the maker's EVVEREL.Graph.Client.Services.Applications (the first commit's C2.* usings of it
// now name EVVEREL.*; no C2.* namespace is declared): registering the migration application in a tenant,
// finding and removing it, through the directory stand-in (MailServers.MailServerHost).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using C2ExchangeMigration.Common.Settings.Connections;
using MailServers;
using Microsoft.Graph;

namespace EVVEREL.Graph.Client.Services.Applications
{
    public interface IApplicationsService
    {
        /// <summary>
        /// The tenant's application with the application (client) id, or null.
        /// </summary>
        Task<ApplicationDesc> FindApplicationByAppIdAsync(string strAppId, CancellationToken cancellation);

        /// <summary>
        /// Removes the application with the directory object id; a missing one is refused with 404.
        /// </summary>
        Task UninstallAsync(string strObjectId, CancellationToken cancellation);

        /// <summary>
        /// Registers the application in the signed-in tenant only, signing in with the certificate.
        /// </summary>
        Task<RegisteredApplication> InstallSingleTenantAsync(ApplicationCreateRequest request, X509Certificate2 certificate, CancellationToken cancellation);
    }

    public class RegisteredApplication
    {
        public RegisteredApplication(string strApplicationId, string strObjectId, string strDisplayName)
        {
            ApplicationId = strApplicationId;
            ObjectId = strObjectId;
            DisplayName = strDisplayName;
        }

        /// <summary>Application (client) id.</summary>
        public string ApplicationId { get; private set; }
        public string ObjectId { get; private set; }
        public string DisplayName { get; private set; }
    }

    public class ApplicationCreateRequest
    {
        /// <param name="bGrantConsent">Grants the requested permissions for the tenant (admin consent) at once.</param>
        public ApplicationCreateRequest(string strApplicationName, Uri identifierUri, Uri homePage, Uri replyUrl, bool bGrantConsent)
        {
            ApplicationName = strApplicationName;
            IdentifierUri = identifierUri;
            HomePage = homePage;
            ReplyUrl = replyUrl;
            GrantConsent = bGrantConsent;
            ResourceAccesses = new List<ResourceAccess>();
        }

        public string ApplicationName { get; private set; }
        public Uri IdentifierUri { get; private set; }
        public Uri HomePage { get; private set; }
        public Uri ReplyUrl { get; private set; }
        public bool GrantConsent { get; private set; }
        public IList<ResourceAccess> ResourceAccesses { get; private set; }
    }

    /// <summary>
    /// Application permissions asked of one resource (API).
    /// </summary>
    public abstract class ResourceAccess
    {
        protected ResourceAccess(params string[] permissions)
        {
            Permissions = permissions.ToList();
        }

        public IList<string> Permissions { get; private set; }
    }

    public class ResourceAccessExchangeOnline : ResourceAccess
    {
        public const string UseExchangeWebServicesWithFullAccess = "full_access_as_app";

        public ResourceAccessExchangeOnline(params string[] permissions)
            : base(permissions)
        {
        }
    }

    public class ResourceAccessMicrosoftGraph : ResourceAccess
    {
        public const string ReadAllUsersFullProfiles = "User.Read.All";
        public const string ReadAndWriteAllUsersFullProfiles = "User.ReadWrite.All";
        public const string ReadDirectoryData = "Directory.Read.All";
        public const string ReadAndWriteDirectoryData = "Directory.ReadWrite.All";
        public const string ReadAndWriteDevices = "Device.ReadWrite.All";
        public const string ReadAndWriteAllUserMailboxSettings = "MailboxSettings.ReadWrite";

        public ResourceAccessMicrosoftGraph(params string[] permissions)
            : base(permissions)
        {
        }
    }

    public class ApplicationsService : IApplicationsService
    {
        private const string Permission = "Application.ReadWrite.All";
        private readonly GraphServiceClient m_client;

        public ApplicationsService(GraphServiceClient client)
        {
            m_client = client ?? throw new ArgumentNullException(nameof(client));
        }

        public async Task<ApplicationDesc> FindApplicationByAppIdAsync(string strAppId, CancellationToken cancellation)
        {
            Organization tenant = await GraphRequest.AuthorizeAsync(m_client, "/applications", cancellation, Permission).ConfigureAwait(false);
            lock (tenant.Applications)
            {
                OrgApplication application = tenant.Applications.FirstOrDefault(a => string.Equals(a.AppId, strAppId, StringComparison.OrdinalIgnoreCase));
                return application == null ? null : new ApplicationDesc { TenantId = tenant.TenantId, ClientId = application.AppId, ObjectId = application.ObjectId };
            }
        }

        public async Task UninstallAsync(string strObjectId, CancellationToken cancellation)
        {
            Organization tenant = await GraphRequest.AuthorizeAsync(m_client, "/applications/" + strObjectId, cancellation, Permission).ConfigureAwait(false);
            lock (tenant.Applications)
            {
                if (tenant.Applications.RemoveAll(a => string.Equals(a.ObjectId, strObjectId, StringComparison.OrdinalIgnoreCase)) == 0)
                    throw GraphRequest.Refusal(HttpStatusCode.NotFound, "Request_ResourceNotFound", $"Resource '{strObjectId}' does not exist.");
            }
        }

        public async Task<RegisteredApplication> InstallSingleTenantAsync(ApplicationCreateRequest request, X509Certificate2 certificate, CancellationToken cancellation)
        {
            Organization tenant = await GraphRequest.AuthorizeAsync(m_client, "/applications", cancellation, Permission).ConfigureAwait(false);
            var application = new OrgApplication
            {
                AppId = Guid.NewGuid().ToString(),
                ObjectId = Guid.NewGuid().ToString(),
                DisplayName = request.ApplicationName,
                CertificateThumbprint = certificate.Thumbprint,
                Permissions = request.GrantConsent ? request.ResourceAccesses.SelectMany(r => r.Permissions).Distinct().ToList() : new List<string>()
            };
            lock (tenant.Applications)
                tenant.Applications.Add(application);
            return new RegisteredApplication(application.AppId, application.ObjectId, application.DisplayName);
        }
    }
}
