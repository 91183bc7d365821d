using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using C2ExchangeMigration.Common.Certificates;
using C2ExchangeMigration.Common.Settings.Connections;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console;
using ExchangeMigration.Console.ViewModels;
using ExchangeMigration.Console.ViewModels.Wizards;
using ExchangeMigration.Console.ViewModels.Wizards.Connections;
using ExchangeMigration.Tests.MailServers;
using Xunit;

namespace ExchangeMigration.Tests.ViewModels
{
    /// <summary>
    /// The source connections dialog: each kind of connection added through its wizard, which checks it against the
    /// mail server stand-ins (Contoso on-premises, Fabrikam in Office 365) or a loopback IMAP server; then edited
    /// and removed.
    /// </summary>
    [Collection("Services")]
    public class ConnectionsSourceTests
    {
        /// <summary>
        /// Fills each page as the user would, presses Next up to the last page, then Finish to run the checks and
        /// Finish again to close; gives the close result, null if it stayed open.
        /// </summary>
        /// <summary>
        /// The checks of the last wizard run, as "state: description details | ...".
        /// </summary>
        internal static string Steps;

        internal static bool? RunWizard(ViewModelBase vm, Action<PageBaseViewModel> fill)
        {
            var wizard = (DlgConnectionWizardViewModel)vm;
            bool? result = null;
            wizard.ActionFinish = () => result = true;
            wizard.ActionCancel = () => result = false;
            while (true)
            {
                fill(wizard.SelectedPage);
                if (wizard.SelectedPageIndex == wizard.Pages.Count - 1)
                    break;
                int nIndex = wizard.SelectedPageIndex;
                wizard.CommandNext.Execute(null);
                Assert.True(nIndex < wizard.SelectedPageIndex, $"Stuck on {wizard.SelectedPage.GetType().Name}");
            }
            wizard.CommandFinish.Execute(null);
            SpinWait.SpinUntil(() => wizard.ConfigurationState != CheckActionState.NotStarted && wizard.FinishButtonEnabled, 20000);
            Steps = string.Join(" | ", ((PageConnectionConfigurationViewModel)wizard.SelectedPage).ConfigurationSteps
                .Select(x => $"{x.ActionStatus}: {x.Description} {x.ErrorReport?.ErrorCode}".Trim()));
            if (wizard.ConfigurationState == CheckActionState.Finished)
                wizard.CommandFinish.Execute(null);
            return result;
        }

        internal static DlgManageSourceConnectionsViewModel Dialog(GridDialogs dialogs, bool bNoDomain, params Connection[] connections)
        {
            return new DlgManageSourceConnectionsViewModel(connections, Organizations.NewService(), dialogs, Services.ServicesCollection.NewJobs(), new NoCertificates(), bNoDomain);
        }

        /// <summary>
        /// A server that only greets, as an IMAP server does on connecting.
        /// </summary>
        static int GreetingImapServer()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Task.Run(async () =>
            {
                using (var client = await listener.AcceptTcpClientAsync())
                {
                    var greeting = Encoding.ASCII.GetBytes("* OK [CAPABILITY IMAP4rev1] ready\r\n");
                    client.GetStream().Write(greeting, 0, greeting.Length);
                    client.GetStream().Read(new byte[256], 0, 256);
                }
                listener.Stop();
            });
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        [Fact]
        public void ImapConnectionIsAddedAfterTheServerAnswers()
        {
            int nPort = GreetingImapServer();
            var dialogs = new GridDialogs();
            dialogs.OnShow = vm => RunWizard(vm, page =>
            {
                if (page is PageImapServerConnectionViewModel server)
                    (server.ImapServerHost, server.ImapServerTcpPort, server.UseSecureConnection) = ("localhost", nPort, false);
                if (page is PageImapThrottlingViewModel throttling)
                    (throttling.MaxImapSessionsPerMailbox, throttling.BackOffHourCount, throttling.DailyAllowedBytesPerMailbox) = (4, 2, 1.5m);
            });
            var dialog = Dialog(dialogs, false);

            dialog.CommandAddNewImapConnection.Execute(null);

            Assert.Empty(dialogs.Messages);
            var added = (ImapConnection)dialog.Connections.Single().Data;
            Assert.Equal(("localhost", nPort, 4, 1610612736L), (added.HostName, added.Port, added.ThrottlingSettings.MaxImapSessionsPerMailbox, added.ThrottlingSettings.DailyAllowedBytesPerMailbox));
            Assert.Same(dialog.SelectedConnection, dialog.Connections.Single());
        }

        /// <summary>
        /// The Exchange wizard of a job without a domain; a wrong password fails the server check and the wizard
        /// stays open, so nothing is added.
        /// </summary>
        [Theory]
        [InlineData("Contoso-Migration-1", true)]
        [InlineData("wrong", false)]
        public void ExchangeConnectionWithoutDomainIsAddedAfterTheChecks(string strPassword, bool bAdded)
        {
            var dialogs = new GridDialogs();
            dialogs.OnShow = vm => RunWizard(vm, page =>
            {
                if (page is PageExchangeServerConnectionViewModel server)
                    (server.UseManualConnection, server.ExchangeServerName) = (true, "ex01.contoso.com");
                if (page is PageSourceExchangeAccountCredentialsNoDomainViewModel account)
                    (account.UserPrimarySmtpAddress, account.UserPassword) = ("migadmin@contoso.com", strPassword);
            });
            var dialog = Dialog(dialogs, true);

            dialog.CommandAddNewExchangeConnection.Execute(null);

            Assert.Empty(dialogs.Messages);
            Assert.Equal(bAdded, !Steps.Contains("Failure"));
            if (!bAdded)
            {
                Assert.Empty(dialog.Connections);
                return;
            }
            var added = (ExchangeConnection)dialog.Connections.Single().Data;
            Assert.Equal(("migadmin@contoso.com", "https://ex01.contoso.com/EWS/Exchange.asmx"), (added.SmtpAddress, added.Url));
        }

        [Fact]
        public void Office365ConnectionWithManualRegistrationIsAddedAfterTheChecks()
        {
            var dialogs = new GridDialogs();
            dialogs.OnShow = vm => RunWizard(vm, page =>
            {
                if (page is PageOffice365ApplicationRegistrationTypeViewModel type)
                    type.IsManuallyRegistered = true;
                if (page is PageOffice365ManualApplicationRegistrationViewModel app)
                    (app.UserEmailAddress, app.TenantId, app.ClientId, app.IsClientSecret, app.ClientSecret) =
                        ("admin@fabrikam.onmicrosoft.com", Organizations.FabrikamTenant, Organizations.FabrikamTargetApp, true, "Fabrikam-Target-Secret");
            });
            var dialog = Dialog(dialogs, false);

            dialog.CommandAddNewOffice365Connection.Execute(null);

            Assert.Empty(dialogs.Messages);
            Assert.DoesNotContain("Failure", Steps);
            var added = (Office365Connection)dialog.Connections.Single().Data;
            Assert.Equal(Organizations.FabrikamTargetApp, ((ApplicationDescClientSecret)added.Application).ClientId);
        }

        /// <summary>
        /// A new Exchange connection on a machine outside a domain, where Windows gives no user principal name: the
        /// EWS account page and the MAPI service account page open empty, and the typed account is added over MAPI.
        /// </summary>
        [Fact]
        public void NewMapiConnectionIsAddedWithTheTypedServiceAccount()
        {
            var dialogs = new GridDialogs();
            dialogs.OnShow = vm => RunWizard(vm, page =>
            {
                if (page is PageExchangeProtocolViewModel protocol)
                {
                    Assert.Equal("", ((DlgConnectionWizardViewModel)vm).Pages.OfType<PageSourceExchangeAccountCredentialsViewModel>().Single().UserPrincipalName);
                    protocol.IsSelectedProtocolMapi = true;
                }
                if (page is PageMapiServerConnectionViewModel server)
                    (server.UseManualConnection, server.ExchangeServerName, server.ExchangeServerVersion) = (true, "ex01.contoso.com", 15);
                if (page is PageMapiServiceAccountViewModel account)
                {
                    Assert.Equal("", account.ServiceAccountLogin);
                    (account.ServiceAccountLogin, account.ServiceAccountPassword) = ("migadmin@contoso.com", "Contoso-Migration-1");
                }
            });
            var dialog = Dialog(dialogs, false);

            dialog.CommandAddNewExchangeConnection.Execute(null);

            Assert.Empty(dialogs.Messages);
            Assert.DoesNotContain("Failure", Steps);
            Assert.Equal(("migadmin@contoso.com", "ex01.contoso.com"), (((MapiConnection)dialog.Connections.Single().Data).Username, ((MapiConnection)dialog.Connections.Single().Data).ServerInfo.FQDN));
        }

        /// <summary>
        /// A MAPI connection opens on its server and service account pages (the service account page asks Windows for
        /// the user's name only when none is stored); the checks install and start the MAPI service stand-in, log on
        /// to the server and check the account's groups. An unknown server fails the logon and the wizard stays open.
        /// </summary>
        [Theory]
        [InlineData("ex01.contoso.com", true)]
        [InlineData("ex02.contoso.com", false)]
        public void MapiConnectionIsEditedAfterTheChecks(string strServer, bool bEdited)
        {
            var mapi = new MapiConnection { Username = "migadmin@contoso.com", Password = new C2Common.Crypt.EncryptedString("Contoso-Migration-1"), ServerInfo = new MapiServerInfo("old.contoso.com", 15) };
            var dialogs = new GridDialogs();
            dialogs.OnShow = vm => RunWizard(vm, page =>
            {
                if (page is PageMapiServerConnectionViewModel server)
                    (server.UseManualConnection, server.ExchangeServerName) = (true, strServer);
            });
            var dialog = Dialog(dialogs, false, mapi);
            dialog.SelectedConnection = dialog.Connections.Single();

            dialog.CommandEditConnection.Execute(null);

            Assert.Empty(dialogs.Messages);
            Assert.Equal(bEdited, !Steps.Contains("Failure"));
            var edited = (MapiConnection)dialog.Connections.Single().Data;
            Assert.Equal((bEdited ? strServer : "old.contoso.com", mapi.ID), (edited.ServerInfo.FQDN, edited.ID));
        }

        /// <summary>
        /// Browsing for the MAPI server lists the on-premises servers the MAPI stand-in finds; the chosen one fills
        /// the page.
        /// </summary>
        [Fact]
        public void MapiServerIsPickedFromTheDiscoveredServers()
        {
            var dialogs = new GridDialogs();
            dialogs.OnShow = vm =>
            {
                var picker = (DlgExchangeServerPickerViewModel)vm;
                picker.CommandRefresh.Execute(null);
                Assert.True(SpinWait.SpinUntil(() => picker.ExchangeServers.Count > 0, 5000));
                picker.SelectedExchangeServer = picker.ExchangeServers.Single();
                return GridDialogs.Close(picker, () => picker.CommandOk.Execute(null));
            };
            var page = new PageMapiServerConnectionViewModel(new ConnectionConfigurationMapiModel(new MapiConnection()), dialogs, dialogs);

            page.CommandBrowseExchangeServer.Execute(null);

            Assert.Equal(("ex01.contoso.com", 15), (page.ExchangeServerName, page.ExchangeServerVersion));
        }

        /// <summary>
        /// A connection that a stored job uses as its source stays, with a warning naming the job.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ConnectionIsRemovedUnlessAJobUsesIt(bool bUsed)
        {
            var contoso = Organizations.Contoso();
            var job = new C2ExchangeMigration.Common.Settings.MigrationJobExchange(Guid.NewGuid()) { DisplayName = "Contoso to Fabrikam", SourceConnectionID = bUsed ? contoso.ID : Guid.NewGuid() };
            Services.ServicesCollection.NewJobs().StoreMigrationJob(job, new C2ExchangeMigration.Common.Settings.MigrationAssignments(), false);
            var dialogs = new GridDialogs();
            var dialog = Dialog(dialogs, false, contoso, new ImapConnection());
            dialog.SelectedConnection = dialog.Connections.First();

            dialog.CommandRemoveConnection.Execute(null);

            Assert.Equal(bUsed ? 2 : 1, dialog.Connections.Count);
            Assert.Equal(bUsed, dialogs.Messages.Any(m => m.Contains("Contoso to Fabrikam")));
        }

        internal class NoCertificates : ICertificateStore
        {
            public void Add(System.Security.Cryptography.X509Certificates.X509Certificate2 certificate) => throw new NotSupportedException();
            public System.Security.Cryptography.X509Certificates.X509Certificate2 Find(string strThumbprint) => null;
        }
    }
}
