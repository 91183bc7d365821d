// Stand-in for the maker's EVVEREL.Graph.Client.Services.Users: the tenant's users (GET /users).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using MailServers;
using Microsoft.Graph;

namespace EVVEREL.Graph.Client.Services.Users
{
    public interface IUsersService
    {
        Task<IList<UserDesc>> GetUsersAsync(CancellationToken cancellation);

        /// <summary>
        /// The user with the object id or user principal name; a missing one is refused with 404.
        /// </summary>
        Task<UserDesc> GetUserAsync(string strIdOrUserPrincipalName, CancellationToken cancellation);
    }

    public class UserDesc
    {
        internal UserDesc(OrgUser user)
        {
            Id = user.Id.ToString();
            DisplayName = user.DisplayName;
            GivenName = user.FirstName;
            Surname = user.LastName;
            UserPrincipalName = user.UserPrincipalName;
            Mail = user.Mailbox ? user.PrimarySmtpAddress : null;
        }

        /// <summary>Object id, as Graph writes a GUID (lower case, with hyphens).</summary>
        public string Id { get; private set; }
        public string DisplayName { get; private set; }
        public string GivenName { get; private set; }
        public string Surname { get; private set; }
        public string UserPrincipalName { get; private set; }
        /// <summary>Primary SMTP address; null for a user without a mailbox.</summary>
        public string Mail { get; private set; }
    }

    public class UsersService : IUsersService
    {
        private static readonly string[] s_permissions = { "User.Read.All", "User.ReadWrite.All", "Directory.Read.All", "Directory.ReadWrite.All" };
        private readonly GraphServiceClient m_client;

        public UsersService(GraphServiceClient client)
        {
            m_client = client ?? throw new ArgumentNullException(nameof(client));
        }

        public async Task<IList<UserDesc>> GetUsersAsync(CancellationToken cancellation)
        {
            Organization tenant = await GraphRequest.AuthorizeAsync(m_client, "/users", cancellation, s_permissions).ConfigureAwait(false);
            return tenant.Users.Select(u => new UserDesc(u)).ToList();
        }

        public async Task<UserDesc> GetUserAsync(string strIdOrUserPrincipalName, CancellationToken cancellation)
        {
            Organization tenant = await GraphRequest.AuthorizeAsync(m_client, "/users/" + strIdOrUserPrincipalName, cancellation, s_permissions).ConfigureAwait(false);
            Guid.TryParse(strIdOrUserPrincipalName, out Guid id);
            OrgUser user = tenant.Users.FirstOrDefault(u => u.Id == id || string.Equals(u.UserPrincipalName, strIdOrUserPrincipalName, StringComparison.OrdinalIgnoreCase))
                ?? throw GraphRequest.Refusal(HttpStatusCode.NotFound, "Request_ResourceNotFound", $"Resource '{strIdOrUserPrincipalName}' does not exist.");
            return new UserDesc(user);
        }
    }
}
