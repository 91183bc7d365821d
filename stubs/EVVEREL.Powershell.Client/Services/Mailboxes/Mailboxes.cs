// Stand-in for the maker's EVVEREL.Powershell.Client.Services.Mailboxes (the first commit's C2.* using of it
// now names EVVEREL.*; no C2.* namespace is declared): Get-Mailbox and Get-MailboxDatabase -Status.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MailServers;

namespace EVVEREL.Powershell.Client.Services.Mailboxes
{
    public interface IMailboxesService
    {
        /// <summary>
        /// The mailbox the identity (GUID, UPN, address, alias or name) names, or null.
        /// </summary>
        Task<MailboxDesc> GetMailboxAsync(string strIdentity, CancellationToken cancellation);

        Task<IList<MailboxDatabaseDesc>> GetDatabasesAsync(CancellationToken cancellation);
    }

    public class MailboxDesc
    {
        internal MailboxDesc(OrgUser user)
        {
            ExchangeGuid = user.MailboxGuid;
            Identity = user.DistinguishedName;
            DisplayName = user.DisplayName;
            Alias = user.Alias;
            UserPrincipalName = user.UserPrincipalName;
            PrimarySmtpAddress = user.PrimarySmtpAddress;
            Database = user.Database;
            HasArchive = user.Archive;
        }

        public Guid ExchangeGuid { get; private set; }
        public string Identity { get; private set; }
        public string DisplayName { get; private set; }
        public string Alias { get; private set; }
        public string UserPrincipalName { get; private set; }
        public string PrimarySmtpAddress { get; private set; }
        public string Database { get; private set; }
        public bool HasArchive { get; private set; }
    }

    public class MailboxDatabaseDesc
    {
        public MailboxDatabaseDesc(string strIdentity, bool? bMounted)
        {
            Identity = strIdentity;
            Mounted = bMounted;
        }

        public string Identity { get; private set; }

        /// <summary>
        /// Known only when the databases were read with their status.
        /// </summary>
        public bool? Mounted { get; private set; }
    }
}
