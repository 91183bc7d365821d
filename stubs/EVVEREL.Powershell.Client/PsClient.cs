// Stand-in for the maker's EVVEREL.Powershell.Client: a remote PowerShell session to an Exchange
// server and the cmdlets the project runs in it (Get-Mailbox, Get-MailboxDatabase, Get-User,
// Get-/New-ManagementRoleAssignment), answered by the mail server stand-in
// (MailServers.MailServerHost) for the account the session signed in with.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EVVEREL.Powershell.Client.Services.Mailboxes;
using EVVEREL.Powershell.Client.Services.RolesAssignment;
using EVVEREL.Powershell.Client.Services.Users;
using MailServers;

namespace EVVEREL.Powershell.Client
{
    public interface IPsClient
    {
        IMailboxesService ServiceMailboxes { get; }

        IUsersService ServiceUsers { get; }

        IRolesAssignmentService ServiceRoleAssignment { get; }
    }

    public class PsClient : IPsClient, IMailboxesService, IUsersService, IRolesAssignmentService, IDisposable
    {
        private readonly Uri m_uri;
        private readonly string m_strUser;
        private readonly string m_strPassword;
        private Organization m_organization;

        private PsClient(Uri uri, string strUser, string strPassword)
        {
            m_uri = uri;
            m_strUser = strUser;
            m_strPassword = strPassword;
        }

        /// <summary>
        /// Opens a session on the server of the URI (http://server/PowerShell/). A wrong account or
        /// password, or a server that is not the account's, refuses it with access denied.
        /// </summary>
        public static Task<PsClient> ConnectAsync(Uri uri, string strUser, string strPassword, CancellationToken cancellation)
        {
            var client = new PsClient(uri ?? throw new ArgumentNullException(nameof(uri)), strUser, strPassword);
            return Task.Run(() => { client.Open(); return client; }, cancellation);
        }

        public IMailboxesService ServiceMailboxes => this;

        public IUsersService ServiceUsers => this;

        public IRolesAssignmentService ServiceRoleAssignment => this;

        /// <summary>
        /// Closes the session and opens a new one, which sees the account's roles as they are now.
        /// </summary>
        public Task ResetAsync(CancellationToken cancellation)
        {
            Dispose();
            return Task.Run(() => Open(), cancellation);
        }

        public void Dispose()
        {
            m_organization = null;
        }

        private void Open()
        {
            try
            {
                MailServerHost.SignIn(m_strUser, m_strPassword, out Organization organization);
                if (organization.IsOffice365 || !organization.Serves(m_uri.Host))
                    throw new MailServerException(401, "Unauthorized", "Unauthorized");
                m_organization = organization;
            }
            catch (MailServerException)
            {
                throw new UnauthorizedAccessException($"Connecting to remote server {m_uri.Host} failed with the following error message: Access is denied.");
            }
        }

        private Task<T> Run<T>(Func<Organization, T> cmdlet, CancellationToken cancellation)
        {
            Organization organization = m_organization ?? throw new InvalidOperationException("The PowerShell session is closed.");
            return Task.Run(() => cmdlet(organization), cancellation);
        }

        public Task<MailboxDesc> GetMailboxAsync(string strIdentity, CancellationToken cancellation)
        {
            return Run(o =>
            {
                OrgUser user = o.FindUser(strIdentity);
                return user != null && user.Mailbox ? new MailboxDesc(user) : null;
            }, cancellation);
        }

        public Task<IList<MailboxDatabaseDesc>> GetDatabasesAsync(CancellationToken cancellation)
        {
            return Run(o => (IList<MailboxDatabaseDesc>)o.Databases.Select(d => new MailboxDatabaseDesc(d.Name, d.Mounted)).ToList(), cancellation);
        }

        public Task<UserDesc> GetUserAsync(string strIdentity, CancellationToken cancellation)
        {
            return Run(o =>
            {
                OrgUser user = o.FindUser(strIdentity);
                return user == null ? null : new UserDesc(user);
            }, cancellation);
        }

        public Task<IList<UserDesc>> GetUsersAsync(CancellationToken cancellation)
        {
            return Run(o => (IList<UserDesc>)o.Users.Select(u => new UserDesc(u)).ToList(), cancellation);
        }

        public Task<bool> HasManagementRoleAssignmentAsync(Role role, string strAssignee, CancellationToken cancellation)
        {
            return Run(o => o.FindUser(strAssignee)?.Roles.Contains(role.DisplayName, StringComparer.OrdinalIgnoreCase) == true, cancellation);
        }

        public Task<bool> CreateManagementRoleAssignmentAsync(Role role, string strUserPrincipalName, CancellationToken cancellation)
        {
            return Run(o =>
            {
                OrgUser user = o.FindUser(strUserPrincipalName);
                if (user == null)
                    return false;
                lock (user.Roles)
                {
                    if (!user.Roles.Contains(role.DisplayName, StringComparer.OrdinalIgnoreCase))
                        user.Roles.Add(role.DisplayName);
                }
                return true;
            }, cancellation);
        }
    }
}
