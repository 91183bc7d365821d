using System.Linq;
using C2ExchangeMigration.Common.Settings.Connections;
using ExchangeMigration.Console.ViewModels;
using ExchangeMigration.Console.ViewModels.Wizards.Connections;
using ExchangeMigration.Tests.MailServers;
using Xunit;
using static ExchangeMigration.Tests.ViewModels.ConnectionsSourceTests;

namespace ExchangeMigration.Tests.ViewModels
{
    /// <summary>
    /// The target connections dialog: an on-premises target added in the Exchange edition (the tests' edition), an
    /// Office 365 target edited, each through the target wizard and its checks against the mail server stand-ins.
    /// </summary>
    [Collection("Services")]
    public class ConnectionsTargetTests
    {
        /// <summary>
        /// The same GridDialogs instance serves as both dialog service and message box service, so
        /// wizard runs and any error box are recorded in one place.
        /// </summary>
        static DlgManageTargetConnectionsViewModel Dialog(GridDialogs dialogs, params EwsConnection[] connections)
        {
            return new DlgManageTargetConnectionsViewModel(connections, Organizations.NewService(), dialogs, dialogs, new NoCertificates());
        }

        [Fact]
        public void OnPremisesTargetIsAddedAfterTheChecks()
        {
            var dialogs = new GridDialogs();
            // RunWizard fills each page it meets by type; pages not matched here keep their
            // defaults.
            dialogs.OnShow = vm => RunWizard(vm, page =>
            {
                if (page is PageExchangeServerConnectionViewModel server)
                    (server.UseManualConnection, server.ExchangeServerName) = (true, "ex01.contoso.com");
                if (page is PageTargetExchangeAccountCredentialsViewModel account)
                    (account.UserPrincipalName, account.UserPassword) = ("migadmin@contoso.com", "Contoso-Migration-1");
            });
            var dialog = Dialog(dialogs);

            dialog.CommandAddConnection.Execute(null);

            Assert.Empty(dialogs.Messages);
            // Steps comes from ConnectionsSourceTests; no check may have recorded "Failure".
            Assert.DoesNotContain("Failure", Steps);
            var added = (ExchangeConnection)dialog.Connections.Single().Data;
            // Domain is expected to be the part of the user principal name after the @.
            Assert.Equal(("migadmin@contoso.com", "contoso.com"), (added.UserPrincipalName, added.Domain));
        }

        [Fact]
        public void Office365TargetIsEditedAfterTheChecks()
        {
            var fabrikam = Organizations.Fabrikam(Organizations.FabrikamSourceApp, "Fabrikam-Source-Secret");
            var dialogs = new GridDialogs();
            dialogs.OnShow = vm => RunWizard(vm, page =>
            {
                if (page is PageOffice365ApplicationRegistrationTypeViewModel type)
                    type.IsManuallyRegistered = true;
                if (page is PageOffice365ManualApplicationRegistrationViewModel app)
                    (app.UserEmailAddress, app.TenantId, app.ClientId, app.IsClientSecret, app.ClientSecret) =
                        ("admin@fabrikam.onmicrosoft.com", Organizations.FabrikamTenant, Organizations.FabrikamTargetApp, true, "Fabrikam-Target-Secret");
            });
            var dialog = Dialog(dialogs, fabrikam);
            // Edit acts on SelectedConnection, so the only connection must be selected first.
            dialog.SelectedConnection = dialog.Connections.Single();

            dialog.CommandEditConnection.Execute(null);

            Assert.Empty(dialogs.Messages);
            Assert.DoesNotContain("Failure", Steps);
            var edited = (Office365Connection)dialog.Connections.Single().Data;
            // Editing keeps the connection's ID and replaces only the application's client ID.
            Assert.Equal((fabrikam.ID, Organizations.FabrikamTargetApp), (edited.ID, ((ApplicationDescClientSecret)edited.Application).ClientId));
        }
    }
}
