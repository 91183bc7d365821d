using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Connections;
using C2ExchangeMigration.Common.Settings.MailboxSearching;
using C2ExchangeMigration.Engine.Services;
using Xunit;

namespace ExchangeMigration.Tests.MailServers
{
    public class DiscoveryTests
    {
        private static async Task<List<MigrationSource>> Discover(MigrationType type, Connection connection, MailboxSearchFilter condition, MailboxSearchFilter exclusion = null)
        {
            var found = new List<MigrationSource>();
            var settings = new MailboxesSearchSettings(new[] { condition }, exclusion == null ? null : new[] { exclusion });
            await new ServiceSourceMailboxDiscoveryCaller().Service.QueryMailboxesAsync(type, connection, settings, found.Add, false, CancellationToken.None);
            return found;
        }

        private static string Names(IEnumerable<MigrationSource> sources)
        {
            return string.Join(" ", sources.Select(s => (s is MigrationSourceMailboxArchive ? "archive:" : "") + s.SourceName).OrderBy(n => n));
        }

        [Fact]
        public async Task DiscoveryReturnsTheMailboxesOfTheConnectionsOrganisation()
        {
            var found = await Discover(MigrationType.PrimaryMailboxes | MigrationType.ArchiveMailboxes, Organizations.Contoso(), new MailboxSearchAllUsers());

            // Dave Brown has no mailbox; Anna and Carol have archives.
            Assert.Equal("anna.smith@contoso.com archive:anna.smith@contoso.com archive:carol.white@contoso.com bob.jones@contoso.com carol.white@contoso.com migadmin@contoso.com", Names(found));
            var anna = found.OfType<MigrationSourceMailboxExchange>().Single(s => s.Alias == "anna.smith");
            Assert.Equal(("4789f8cf-0e6e-4e6d-9917-e3b098e7cceb", "Anna Smith", "DB01", "ex01.contoso.com"), (anna.SourceID, anna.DisplayName, anna.ExchangeDatabase, anna.ServerName));
        }

        [Theory]
        [InlineData("ou", "OU=Sales,DC=contoso,DC=com", null, "anna.smith@contoso.com bob.jones@contoso.com")]
        [InlineData("group", "CN=Sales Team,OU=Groups,DC=contoso,DC=com", null, "anna.smith@contoso.com bob.jones@contoso.com")]
        [InlineData("user", "CN=Carol White,OU=Finance,DC=contoso,DC=com", null, "carol.white@contoso.com")]
        [InlineData("address", "*smith@contoso.com", null, "anna.smith@contoso.com")]
        [InlineData("all", null, "OU=Sales,DC=contoso,DC=com", "carol.white@contoso.com migadmin@contoso.com")]
        [InlineData("publicfolders", null, null, "Public Folders")]
        public async Task SearchConditionsAndExclusionsSelectTheMailboxes(string strCondition, string strValue, string strExcludedUnit, string strExpected)
        {
            MailboxSearchFilter condition =
                strCondition == "ou" ? new MailboxSearchOrganizationalUnit(strValue)
                : strCondition == "group" ? new MailboxSearchGroup(strValue)
                : strCondition == "user" ? new MailboxSearchUser(strValue)
                : strCondition == "address" ? new MailboxSearchEmailAddress(strValue)
                : strCondition == "all" ? new MailboxSearchAllUsers()
                : (MailboxSearchFilter)new MailboxSearchPublicFolders();

            var found = await Discover(MigrationType.PrimaryMailboxes, Organizations.Contoso(), condition,
                strExcludedUnit == null ? null : new MailboxSearchOrganizationalUnit(strExcludedUnit));

            Assert.Equal(strExpected, Names(found));
        }

        [Fact]
        public async Task Office365ArchivesAreFoundWithTheRegisteredApplication()
        {
            var found = await Discover(MigrationType.ArchiveMailboxes, Organizations.Fabrikam(Organizations.FabrikamSourceApp, "Fabrikam-Source-Secret"), new MailboxSearchAllUsersOffice365());

            Assert.Equal("archive:frank.miller@fabrikam.com", Names(found));
        }

        [Fact]
        public async Task AWrongPasswordOrAnImapConnectionIsRefused()
        {
            await Assert.ThrowsAsync<InvalidOperationException>(() => Discover(MigrationType.PrimaryMailboxes, Organizations.Contoso("wrong"), new MailboxSearchAllUsers()));
            await Assert.ThrowsAsync<NotSupportedException>(() => Discover(MigrationType.PrimaryMailboxes, new ImapConnection(), new MailboxSearchAllUsers()));
        }
    }
}
