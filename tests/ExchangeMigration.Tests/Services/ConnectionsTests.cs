using System;
using System.Linq;
using C2ExchangeMigration.Common.Settings.Connections;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Messages;
using ExchangeMigration.Console.Services;
using Xunit;

namespace ExchangeMigration.Tests.Services
{
    [Collection("Services")]
    public class ConnectionsTests
    {
        [Fact]
        public void SourceAndTargetConnectionsAreRegisteredQueriedAndReloaded()
        {
            // Each register and each reload sends one change message per side, so both counts end
            // at 2.
            int nSourceChanges = 0, nTargetChanges = 0;
            MessengerFactory.Default.Listen<MessageSourceConnectionsChanged>(this, m => nSourceChanges++);
            MessengerFactory.Default.Listen<MessageTargetConnectionsChanged>(this, m => nTargetChanges++);
            var connections = new ServiceConnections();
            var source = new ImapConnection(Guid.NewGuid(), "imap.example.com", 993, true, null);
            var target = new ExchangeConnection(Guid.NewGuid(), "admin@example.com", "admin@example.com", "secret", true, null, null, null);
            connections.RegisterSourceConnection(source);
            connections.RegisterTargetConnection(target);

            // A new ServiceConnections reads what the first one registered. This shows the
            // registration reached the service and not just a local list.
            var queried = new ServiceConnections();
            Assert.Contains(queried.SourceConnections, c => c.ID == source.ID);
            Assert.Equal("admin@example.com", Assert.IsType<ExchangeConnection>(queried.TargetConnections.Single(c => c.ID == target.ID)).SmtpAddress);

            var replacement = new ImapConnection(Guid.NewGuid(), "mail.example.org", 143, false, null);
            // A reload replaces the whole stored list: the source left out is dropped and the
            // replacement is added.
            queried.ReloadSourceConnections(queried.SourceConnections.Where(c => c.ID != source.ID).Concat(new[] { replacement }).ToList());
            queried.ReloadTargetConnections(queried.TargetConnections.Where(c => c.ID != target.ID).ToList());

            var reloaded = new ServiceConnections();
            Assert.DoesNotContain(reloaded.SourceConnections, c => c.ID == source.ID);
            Assert.Contains(reloaded.SourceConnections, c => c.ID == replacement.ID);
            Assert.DoesNotContain(reloaded.TargetConnections, c => c.ID == target.ID);
            Assert.Equal(new[] { 2, 2 }, new[] { nSourceChanges, nTargetChanges });
        }

        [Fact]
        public void StoredTargetConnectionsOtherThanEwsAreLeftOut()
        {
            var imap = new ImapConnection(Guid.NewGuid(), "imap.example.com", 993, true, null);
            // Registered directly through the service settings, bypassing ServiceConnections.
            // Reading must still leave out target connections that are not Exchange ones.
            new ServiceConnections().GetConnectionServiceSettings().RegisterTargetConnection(imap);

            Assert.DoesNotContain(new ServiceConnections().TargetConnections, c => c.ID == imap.ID);
        }
    }
}
