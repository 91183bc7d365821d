// Stand-in for the maker's EVVEREL.Powershell.Client.Services.Users: Get-User.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MailServers;

namespace EVVEREL.Powershell.Client.Services.Users
{
    public interface IUsersService
    {
        /// <summary>
        /// The user the identity names, or null.
        /// </summary>
        Task<UserDesc> GetUserAsync(string strIdentity, CancellationToken cancellation);

        /// <summary>
        /// All users of the organization (Get-User -ResultSize Unlimited).
        /// </summary>
        Task<IList<UserDesc>> GetUsersAsync(CancellationToken cancellation);
    }

    public class UserDesc
    {
        internal UserDesc(OrgUser user)
        {
            Guid = user.Id;
            Name = user.DisplayName;
            UserPrincipalName = user.UserPrincipalName;
            DistinguishedName = user.DistinguishedName;
            FirstName = user.FirstName;
            LastName = user.LastName;
            PrimarySmtpAddress = user.Mailbox ? user.PrimarySmtpAddress : null;
            IsMailUser = !user.Mailbox && !string.IsNullOrEmpty(user.PrimarySmtpAddress);
        }

        public Guid Guid { get; private set; }
        public string Name { get; private set; }
        public string UserPrincipalName { get; private set; }
        public string DistinguishedName { get; private set; }
        public string FirstName { get; private set; }
        public string LastName { get; private set; }
        /// <summary>Null for a user without a mailbox.</summary>
        public string PrimarySmtpAddress { get; private set; }
        /// <summary>A mail user: an external address and no mailbox.</summary>
        public bool IsMailUser { get; private set; }
    }
}
