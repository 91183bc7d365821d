// Stand-in for the migration Windows service's source mailbox discovery and its caller: the
// service signs in to the connection's server (the mail server stand-in, MailServers) as the
// connection says, enumerates its mailboxes and hands over those the search settings select.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using C2Common.AD;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Connections;
using C2ExchangeMigration.Common.Settings.MailboxSearching;
using MailServers;

namespace C2ExchangeMigration.Engine.Services
{
    public class ServiceSourceMailboxDiscoveryCaller
    {
        public IServiceSourceMailboxDiscovery Service
        {
            get { return SourceMailboxDiscovery.Instance; }
        }
    }

    public class SourceMailboxDiscovery : IServiceSourceMailboxDiscovery
    {
        public static readonly SourceMailboxDiscovery Instance = new SourceMailboxDiscovery();

        /// <summary>
        /// The last enumeration of each connection: its organisation and its mailbox users then.
        /// </summary>
        private readonly Dictionary<Guid, Tuple<Organization, List<OrgUser>>> m_cache = new Dictionary<Guid, Tuple<Organization, List<OrgUser>>>();

        public Task QueryMailboxesAsync(MigrationType type, Connection connection, MailboxesSearchSettings searchSettings, Action<MigrationSource> callback, bool bUseCache, CancellationToken cancellation)
        {
            C2Common.Ensure.ParamNotNull(connection, nameof(connection));
            C2Common.Ensure.ParamNotNull(searchSettings, nameof(searchSettings));
            C2Common.Ensure.ParamNotNull(callback, nameof(callback));

            return Task.Run(() =>
            {
                Tuple<Organization, List<OrgUser>> directory = Enumerate(connection, bUseCache);
                var excluded = new HashSet<string>(searchSettings.Exclusions.SelectMany(f => Select(f, type, directory.Item1, directory.Item2)).Select(Key));
                var handed = new HashSet<string>();
                foreach (MigrationSource source in searchSettings.Conditions.SelectMany(f => Select(f, type, directory.Item1, directory.Item2)))
                {
                    cancellation.ThrowIfCancellationRequested();
                    if (!excluded.Contains(Key(source)) && handed.Add(Key(source)))
                        callback(source);
                }
            }, cancellation);
        }

        private Tuple<Organization, List<OrgUser>> Enumerate(Connection connection, bool bUseCache)
        {
            lock (m_cache)
            {
                if (bUseCache && m_cache.TryGetValue(connection.ID, out Tuple<Organization, List<OrgUser>> cached))
                    return cached;
            }

            Organization organization = SignIn(connection);
            var directory = Tuple.Create(organization, organization.Users.Where(u => u.Mailbox).ToList());
            lock (m_cache)
                m_cache[connection.ID] = directory;
            return directory;
        }

        /// <summary>
        /// Exchange with the account's password, Office 365 with the registered application's
        /// secret or certificate.
        /// </summary>
        private static Organization SignIn(Connection connection)
        {
            try
            {
                if (connection is ExchangeConnection exchange)
                {
                    string strLogon = exchange.UserPrincipalName;
                    if (exchange.UseNoDomain != true && !string.IsNullOrEmpty(exchange.Domain) && strLogon.IndexOfAny(new[] { '@', '\\' }) < 0)
                        strLogon = exchange.Domain + "\\" + strLogon;
                    MailServerHost.SignIn(strLogon, exchange.Password.ToString(), out Organization organization);
                    if (organization.IsOffice365)
                        throw new MailServerException(401, "Unauthorized", "Office 365 does not accept a password sign-in.");
                    return organization;
                }
                if (connection is Office365Connection office365)
                {
                    ApplicationDesc application = office365.Application;
                    string strToken = MailServerHost.IssueAppToken(application.TenantId, application.ClientId, registered =>
                        application is ApplicationDescClientSecret secret ? registered.Secret == secret.ClientSecret.ToString()
                        : application is ApplicationDescCertificate certificate && string.Equals(registered.CertificateThumbprint, certificate.CertificateThumbprint, StringComparison.OrdinalIgnoreCase),
                        out _);
                    return MailServerHost.Authorize(strToken, out _, "full_access_as_app");
                }
            }
            catch (MailServerException e)
            {
                throw new InvalidOperationException($"The server of connection '{connection.DisplayName}' refused the sign-in: {e.Message}", e);
            }
            throw new NotSupportedException($"Mailboxes are discovered on Exchange and Office 365 connections only, not on '{connection.DisplayName}'.");
        }

        private static IEnumerable<MigrationSource> Select(MailboxSearchFilter filter, MigrationType type, Organization organization, List<OrgUser> users)
        {
            switch (filter)
            {
                case MailboxSearchPublicFolders _:
                    return organization.PublicFolders.Any() ? new MigrationSource[] { new MigrationSourcePublicFolders() } : new MigrationSource[0];
                case MailboxSearchUserOffice365 user:
                    return users.Where(u => Same(u, user.Mailbox)).Select(u => Primary(organization, u));
                case MailboxSearchArchiveOffice365 archive:
                    return users.Where(u => u.Archive && Same(u, archive.Mailbox)).Select(u => Archive(organization, u));
            }

            IEnumerable<OrgUser> selected = users.Where(u => Selects(filter, organization, u));
            return selected.SelectMany(u =>
            {
                var sources = new List<MigrationSource>();
                if (type.HasFlag(MigrationType.PrimaryMailboxes))
                    sources.Add(Primary(organization, u));
                if (type.HasFlag(MigrationType.ArchiveMailboxes) && u.Archive)
                    sources.Add(Archive(organization, u));
                return sources;
            });
        }

        private static bool Selects(MailboxSearchFilter filter, Organization organization, OrgUser user)
        {
            string strCanonicalName = new CDistinguishedName(user.DistinguishedName).ToCanonicalName();
            switch (filter)
            {
                case MailboxSearchAllUsers _:
                case MailboxSearchAllUsersOffice365 _:
                    return true;
                case MailboxSearchEmailAddress address:
                    var pattern = new Regex("^" + Regex.Escape(address.AddressPattern ?? string.Empty).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase);
                    return user.Addresses.Any(a => pattern.IsMatch(a));
                case MailboxSearchUser single:
                    return string.Equals(strCanonicalName, single.DistinguishedName.ToCanonicalName(), StringComparison.OrdinalIgnoreCase);
                case MailboxSearchOrganizationalUnit unit:
                    // The whole subtree of the unit.
                    return strCanonicalName.StartsWith(unit.DistinguishedName.ToCanonicalName().TrimEnd('/') + "/", StringComparison.OrdinalIgnoreCase);
                case MailboxSearchGroup group:
                    return organization.Groups.Any(g => string.Equals(new CDistinguishedName(g.DistinguishedName).ToCanonicalName(), group.DistinguishedName.ToCanonicalName(), StringComparison.OrdinalIgnoreCase)
                                                        && g.Members.Any(m => string.Equals(m, user.UserPrincipalName, StringComparison.OrdinalIgnoreCase)));
                default:
                    throw new NotSupportedException($"Unknown mailbox search filter {filter.GetType().Name}.");
            }
        }

        /// <summary>
        /// Office 365 filters name the mailboxes the discovery gave, by their directory user id.
        /// </summary>
        private static bool Same(OrgUser user, MigrationSourceMailbox mailbox)
        {
            return mailbox != null && Guid.TryParse(mailbox.SourceID, out Guid id) && id == user.Id;
        }

        /// <summary>
        /// An Office 365 source goes by its directory (Graph) user id, as the console looks it up;
        /// an Exchange one by its mailbox GUID.
        /// </summary>
        private static Guid SourceId(Organization organization, OrgUser user)
        {
            return organization.IsOffice365 ? user.Id : user.MailboxGuid;
        }

        private static MigrationSource Primary(Organization organization, OrgUser user)
        {
            return new MigrationSourceMailboxExchange(SourceId(organization, user), user.PrimarySmtpAddress)
            {
                DisplayName = user.DisplayName ?? string.Empty,
                FirstName = user.FirstName ?? string.Empty,
                LastName = user.LastName ?? string.Empty,
                Alias = user.Alias ?? string.Empty,
                Department = user.Department ?? string.Empty,
                ServerName = organization.Server ?? string.Empty,
                ExchangeDatabase = user.Database ?? string.Empty
            };
        }

        private static MigrationSource Archive(Organization organization, OrgUser user)
        {
            return new MigrationSourceMailboxArchive(SourceId(organization, user), user.PrimarySmtpAddress)
            {
                DisplayName = user.DisplayName ?? string.Empty,
                FirstName = user.FirstName ?? string.Empty,
                LastName = user.LastName ?? string.Empty
            };
        }

        internal static string Key(MigrationSource source)
        {
            return source.GetType().Name + "|" + source.SourceID;
        }
    }
}
