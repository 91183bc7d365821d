// Stand-in for the EWS Managed API (Microsoft.Exchange.WebServices.Data), which is not served:
// the members the project and the maker's EWS client call. A request (Folder.Bind) is answered by
// the mail server stand-in (MailServers.MailServerHost): the account signs in with its password,
// or an application with its token, and the folder is found in the organisation's mailboxes.
using System;
using System.Linq;
using System.Net;
using MailServers;

namespace Microsoft.Exchange.WebServices.Data
{
    public enum ExchangeVersion
    {
        Exchange2007_SP1,
        Exchange2010,
        Exchange2010_SP1,
        Exchange2010_SP2,
        Exchange2013,
        Exchange2013_SP1
    }

    /// <summary>
    /// This enum holds only a subset of the well-known folder names the EWS Managed API defines.
    /// </summary>
    public enum WellKnownFolderName
    {
        Calendar,
        Contacts,
        DeletedItems,
        Drafts,
        Inbox,
        Outbox,
        SentItems,
        Tasks,
        MsgFolderRoot,
        PublicFoldersRoot,
        Root,
        ArchiveRoot,
        ArchiveMsgFolderRoot
    }

    /// <summary>
    /// Only a subset of the EWS Managed API's service errors is listed here.
    /// </summary>
    public enum ServiceError
    {
        NoError,
        ErrorAccessDenied,
        ErrorFolderNotFound,
        ErrorInternalServerTransientError,
        ErrorItemNotFound,
        ErrorMailboxStoreUnavailable,
        ErrorNonExistentMailbox,
        ErrorServerBusy,
        ErrorTimeoutExpired,
        RequestExceedsConfiguredLimits
    }

    public abstract class ExchangeCredentials
    {
    }

    /// <summary>
    /// User name (UPN, address or DOMAIN\alias) and password.
    /// </summary>
    public class WebCredentials : ExchangeCredentials
    {
        public WebCredentials(string username, string password)
        {
            User = username;
            Password = password;
        }

        internal string User { get; private set; }

        internal string Password { get; private set; }
    }

    /// <summary>
    /// A bearer token of an application registered in the tenant.
    /// </summary>
    public class OAuthCredentials : ExchangeCredentials
    {
        public OAuthCredentials(string token)
        {
            Token = token;
        }

        internal string Token { get; private set; }
    }

    public class Mailbox
    {
        public Mailbox(string smtpAddress)
        {
            Address = smtpAddress;
        }

        public string Address { get; set; }
    }

    public class FolderId
    {
        public FolderId(WellKnownFolderName folderName)
            : this(folderName, null)
        {
        }

        public FolderId(WellKnownFolderName folderName, Mailbox mailbox)
        {
            FolderName = folderName;
            Mailbox = mailbox;
        }

        /// <summary>
        /// This constructor is private here. In the EWS Managed API a folder id can be built from
        /// any unique id string.
        /// </summary>
        private FolderId(string uniqueId)
        {
            UniqueId = uniqueId;
        }

        public WellKnownFolderName? FolderName { get; private set; }

        public Mailbox Mailbox { get; private set; }

        public string UniqueId { get; private set; }

        internal static FolderId FromUniqueId(Guid store, WellKnownFolderName folderName)
        {
            return new FolderId(Convert.ToBase64String(store.ToByteArray().Concat(new[] { (byte)folderName }).ToArray()));
        }
    }

    public class ExchangeServerInfo
    {
        public int MajorVersion { get; internal set; }

        public int MinorVersion { get; internal set; }

        public int MajorBuildNumber { get; internal set; }

        public int MinorBuildNumber { get; internal set; }

        public string VersionString { get; internal set; }
    }

    public class ExchangeService
    {
        private const string ImpersonationRole = "ApplicationImpersonation";

        public ExchangeService()
            : this(ExchangeVersion.Exchange2013_SP1)
        {
        }

        public ExchangeService(ExchangeVersion requestedServerVersion)
        {
            RequestedServerVersion = requestedServerVersion;
        }

        public ExchangeVersion RequestedServerVersion { get; private set; }

        public Uri Url { get; set; }

        public ExchangeCredentials Credentials { get; set; }

        /// <summary>
        /// The server's version, known after the first request.
        /// </summary>
        public ExchangeServerInfo ServerInfo { get; private set; }

        /// <summary>
        /// One request: sign-in at the URL, then the folder of the mailbox. An account reaches
        /// its own mailbox, or any with the ApplicationImpersonation role; an application token
        /// (full_access_as_app) reaches any mailbox of its tenant.
        /// </summary>
        internal Folder BindFolder(FolderId folderId)
        {
            if (Url == null)
                throw new ServiceLocalException("The Url property on the ExchangeService object must be set.");

            Organization organization;
            OrgUser caller = null;
            try
            {
                if (Credentials is WebCredentials web)
                {
                    caller = MailServerHost.SignIn(web.User, web.Password, out organization);
                    // Office 365 turned basic authentication off.
                    if (organization.IsOffice365 || !organization.Serves(Url.Host))
                        throw new MailServerException(401, "Unauthorized", "Unauthorized");
                }
                else if (Credentials is OAuthCredentials oauth)
                {
                    organization = MailServerHost.Authorize(oauth.Token, out _, "full_access_as_app");
                    if (!organization.Serves(Url.Host))
                        throw new MailServerException(401, "Unauthorized", "Unauthorized");
                }
                else
                {
                    throw new ServiceLocalException("Credentials are required to make a service request.");
                }
            }
            catch (MailServerException e)
            {
                throw new ServiceRequestException($"The request failed. The remote server returned an error: ({e.StatusCode}) {(HttpStatusCode)e.StatusCode}.", e) { HttpStatusCode = (HttpStatusCode)e.StatusCode };
            }

            int[] version = (organization.Version ?? "15.0").Split('.').Select(int.Parse).Concat(new[] { 0, 0, 0 }).ToArray();
            ServerInfo = new ExchangeServerInfo { MajorVersion = version[0], MinorVersion = version[1], MajorBuildNumber = version[2], MinorBuildNumber = version[3], VersionString = organization.Version };

            // Folder.Bind only takes well-known folder names in this stub. The EWS Managed API
            // also binds folder ids built from a unique id.
            WellKnownFolderName folderName = folderId.FolderName ?? throw new ServiceLocalException("Only well-known folders are bound here.");
            if (folderName == WellKnownFolderName.PublicFoldersRoot)
            {
                if (!organization.PublicFolders.Any())
                    throw new ServiceResponseException(ServiceError.ErrorFolderNotFound, "The specified folder could not be found in the store.");
                return new Folder(FolderId.FromUniqueId(organization.Id, folderName), "IPM_SUBTREE");
            }

            string strAddress = folderId.Mailbox?.Address ?? caller?.PrimarySmtpAddress;
            OrgUser owner = organization.FindMailbox(strAddress);
            if (owner == null)
                throw new ServiceResponseException(ServiceError.ErrorNonExistentMailbox, $"The SMTP address '{strAddress}' has no mailbox associated with it.");
            // Here the ApplicationImpersonation role alone opens another user's mailbox through
            // the folder id. In EWS, impersonation goes through ImpersonatedUserId, and a folder
            // id naming another mailbox needs delegate permissions.
            if (caller != null && caller != owner && !caller.Roles.Contains(ImpersonationRole, StringComparer.OrdinalIgnoreCase))
                throw new ServiceResponseException(ServiceError.ErrorAccessDenied, "Access is denied. Check credentials and try again.");
            if ((folderName == WellKnownFolderName.ArchiveRoot || folderName == WellKnownFolderName.ArchiveMsgFolderRoot) && !owner.Archive)
                throw new ServiceResponseException(ServiceError.ErrorFolderNotFound, "The specified folder could not be found in the store.");
            if (organization.FindDatabase(owner.Database)?.Mounted == false)
                throw new ServiceResponseException(ServiceError.ErrorMailboxStoreUnavailable, $"The mailbox database '{owner.Database}' is temporarily unavailable.");

            bool bRoot = folderName == WellKnownFolderName.MsgFolderRoot || folderName == WellKnownFolderName.ArchiveMsgFolderRoot;
            return new Folder(FolderId.FromUniqueId(owner.MailboxGuid, folderName), bRoot ? "Top of Information Store" : folderName.ToString());
        }
    }

    public class Folder
    {
        internal Folder(FolderId id, string strDisplayName)
        {
            Id = id;
            DisplayName = strDisplayName;
        }

        public FolderId Id { get; private set; }

        public string DisplayName { get; private set; }

        public static Folder Bind(ExchangeService service, WellKnownFolderName name)
        {
            return Bind(service, new FolderId(name));
        }

        public static Folder Bind(ExchangeService service, FolderId id)
        {
            if (service == null)
                throw new ArgumentNullException(nameof(service));
            return service.BindFolder(id ?? throw new ArgumentNullException(nameof(id)));
        }
    }

    public class ServiceLocalException : Exception
    {
        public ServiceLocalException(string message)
            : base(message)
        {
        }
    }

    public class ServiceRemoteException : Exception
    {
        public ServiceRemoteException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// The request itself failed (HTTP level).
    /// </summary>
    public class ServiceRequestException : ServiceRemoteException
    {
        public ServiceRequestException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Stand-in only: the HTTP status the real API leaves in the inner WebException's response.
        /// </summary>
        public HttpStatusCode? HttpStatusCode { get; internal set; }
    }

    /// <summary>
    /// The server answered the request with an error.
    /// </summary>
    public class ServiceResponseException : ServiceRemoteException
    {
        public ServiceResponseException(ServiceError errorCode, string message)
            : base(message, null)
        {
            ErrorCode = errorCode;
        }

        public ServiceError ErrorCode { get; private set; }
    }
}
