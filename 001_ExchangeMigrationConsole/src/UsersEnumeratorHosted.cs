using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EVVEREL.Graph.Client;

namespace C2ExchangeMigration.Common
{
    /// <summary>
    /// Lists the users of an Office 365 tenant through Graph, for mailbox matching.
    /// </summary>
    internal class UsersEnumeratorHosted
    {
        private readonly IGraphClient m_client;

        public UsersEnumeratorHosted(IGraphClient client)
        {
            m_client = client;
        }

        public async Task<List<UserDescription>> EnumerateAsync(CancellationToken cancellation)
        {
            var users = await m_client.UserService.GetUsersAsync(cancellation).ConfigureAwait(false);
            // HasMailbox is true whenever Mail is non-empty. An Id that is not a Guid makes
            // Guid.Parse throw, and then the whole enumeration fails rather than skipping that one
            // user.
            return users.Select(u => new UserDescription(u.UserPrincipalName)
            {
                Guid = System.Guid.Parse(u.Id),
                DisplayName = u.DisplayName,
                FirstName = u.GivenName,
                LastName = u.Surname,
                PrimarySmtpAddress = u.Mail,
                HasMailbox = !string.IsNullOrEmpty(u.Mail)
            }).ToList();
        }
    }
}
