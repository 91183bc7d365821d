using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EVVEREL.Powershell.Client;

namespace C2ExchangeMigration.Common
{
    /// <summary>
    /// Lists the users of an on-premises Exchange organization through PowerShell, for mailbox matching.
    /// </summary>
    internal class UsersEnumeratorOnPremises
    {
        private readonly IPsClient m_client;

        public UsersEnumeratorOnPremises(IPsClient client)
        {
            m_client = client;
        }

        public async Task<List<UserDescription>> EnumerateAsync(CancellationToken cancellation)
        {
            var users = await m_client.ServiceUsers.GetUsersAsync(cancellation).ConfigureAwait(false);
            // Unlike the hosted list, IsMailUser is filled in here. HasMailbox depends only on
            // PrimarySmtpAddress, so any user with that address counts as having a mailbox.
            return users.Select(u => new UserDescription(u.UserPrincipalName)
            {
                Guid = u.Guid,
                DisplayName = u.Name,
                FirstName = u.FirstName,
                LastName = u.LastName,
                PrimarySmtpAddress = u.PrimarySmtpAddress,
                IsMailUser = u.IsMailUser,
                HasMailbox = !string.IsNullOrEmpty(u.PrimarySmtpAddress)
            }).ToList();
        }
    }
}
