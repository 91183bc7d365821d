using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Console.ViewModels;
using Microsoft.Graph;
using Xunit;

namespace ExchangeMigration.Tests.MailServers
{
    public class EmailAddressResolverTests
    {
        /// <summary>
        /// Records each report as "done/total".
        /// </summary>
        private class Progress : IProgressEx<Pair<int, int>>
        {
            public readonly List<string> Values = new List<string>();

            public void Report(Pair<int, int> value)
            {
                Values.Add($"{value.Left}/{value.Right}");
            }
        }

        [Fact]
        public async Task TargetAddressesAreRefreshedThroughGraph()
        {
            var eve = Guid.Parse("e266408c-549d-4d0e-a407-6c8ebc44725e");
            var graceWithoutMailbox = Guid.Parse("6a7d1e57-1e3e-4368-907e-ccb75edb227a");
            var progress = new Progress();

            // Ids without a mailbox, Guid.Empty and unknown ids are left out of the result rather
            // than mapped to null. Progress is reported once, as 0 of 4.
            var addresses = await new ServiceEmailAddressResolver(Organizations.NewService())
                .ResolveEmailAddressesAsync(Organizations.Fabrikam(), new[] { eve, graceWithoutMailbox, Guid.Empty, Guid.NewGuid() }, progress, CancellationToken.None);

            Assert.Equal(new Dictionary<Guid, string> { { eve, "eve.adams@fabrikam.com" } }, addresses);
            Assert.Equal(new[] { "0/4" }, progress.Values);
        }

        /// <summary>
        /// An Office 365 source as the job wizard's user picker lists it is found by its id through Graph.
        /// </summary>
        [Fact]
        public async Task Office365SourceAddressIsRefreshedThroughGraph()
        {
            var dialogs = new ViewModels.GridDialogs();
            var picker = new DlgOffice365UsersPickerViewModel(Organizations.Fabrikam(), Organizations.NewService(), dialogs, dialogs, string.Empty, false);
            // The search must return exactly one item, and its SourceID is the Graph id as text.
            var eve = (MigrationSourceMailbox)(await picker.UsersPickerViewModel.DataSource.GetItemsAsync("eve", CancellationToken.None)).Cast<object>().Single();

            var addresses = await new ServiceEmailAddressResolver(Organizations.NewService())
                .ResolveEmailAddressesAsync(Organizations.Fabrikam(), new[] { Guid.Parse(eve.SourceID) }, new Progress(), CancellationToken.None);

            Assert.Equal("eve.adams@fabrikam.com", addresses[Guid.Parse(eve.SourceID)]);
        }

        [Fact]
        public async Task TargetAddressesAreRefreshedThroughPowerShell()
        {
            var annaMailbox = Guid.Parse("4789f8cf-0e6e-4e6d-9917-e3b098e7cceb");
            var bobUser = Guid.Parse("45d4dbc0-32ae-4678-9029-ac556038c3ff");
            var daveWithoutMailbox = Guid.Parse("6a90b399-1ece-4a63-9416-d50614496168");

            var addresses = await new ServiceEmailAddressResolver(Organizations.NewService())
                .ResolveEmailAddressesAsync(Organizations.Contoso(), new[] { annaMailbox, daveWithoutMailbox, bobUser }, new Progress(), CancellationToken.None);

            // The id without a mailbox is left out.
            Assert.Equal(new Dictionary<Guid, string> { { annaMailbox, "anna.smith@contoso.com" }, { bobUser, "bob.jones@contoso.com" } }, addresses);
        }

        [Fact]
        public async Task ServersRefuseMissingPermissionsAndWrongPasswords()
        {
            var resolver = new ServiceEmailAddressResolver(Organizations.NewService());
            var ids = new[] { Guid.NewGuid() };

            // The source app's own secret authenticates but lacks permission, which gives 403. A
            // wrong on-premises password throws UnauthorizedAccessException instead.
            var refusal = await Assert.ThrowsAsync<ServiceException>(() => resolver.ResolveEmailAddressesAsync(
                Organizations.Fabrikam(Organizations.FabrikamSourceApp, "Fabrikam-Source-Secret"), ids, new Progress(), CancellationToken.None));
            Assert.Equal(HttpStatusCode.Forbidden, refusal.StatusCode);
            await Assert.ThrowsAsync<UnauthorizedAccessException>(() => resolver.ResolveEmailAddressesAsync(
                Organizations.Contoso("wrong"), ids, new Progress(), CancellationToken.None));
        }
    }
}
