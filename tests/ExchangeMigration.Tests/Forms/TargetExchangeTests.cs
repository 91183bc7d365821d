using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using C2ExchangeMigration.Common.PowerShell.Exchange;
using C2ExchangeMigration.Common.Settings.Connections;
using C2EWS.PowerShell;
using ExchangeMigration.Forms;
using ExchangeMigration.Forms.WizardTarget;
using MailServers;
using Xunit;

namespace ExchangeMigration.Tests.Forms
{
    /// <summary>
    /// Shares the non-parallel WinForms collection.
    /// </summary>
    [Collection("WinForms")]
    public class TargetExchangeTests : IDisposable
    {
        const string Password = "Contoso-Migration-1";

        /// <summary>
        /// xUnit makes a new instance per test and disposes it afterwards, so Reload runs before
        /// and after every test. The tests below change users' roles and passwords.
        /// </summary>
        public TargetExchangeTests()
        {
            MailServerHost.Reload();
        }

        public void Dispose()
        {
            MailServerHost.Reload();
        }

        static OrgUser User(string strUpn)
        {
            return MailServerHost.FindByAddress(strUpn).FindUser(strUpn);
        }

        static ExchangeConnection Contoso(string strUpn, string strPassword)
        {
            // Autodiscover on, with an empty URL and server name.
            return new ExchangeConnection(Guid.NewGuid(), strUpn, strUpn, strPassword, true, "", "", "contoso.com");
        }

        /// <summary>
        /// Cases are on-premises with a fixed server and URL, on-premises through autodiscover with
        /// both empty, and Office 365, where neither is used.
        /// </summary>
        [Theory]
        [InlineData(true, false, "ex01.example.com", "https://ex01.example.com/EWS/Exchange.asmx")]
        [InlineData(true, true, "", "")]
        [InlineData(false, false, "", "")]
        public void SettingsConvertToAndFromStoredConnections(bool bOnPremises, bool bAutodiscover, string strServer, string strUrl)
        {
            var id = Guid.NewGuid();
            EwsConnection connection = bOnPremises
                ? (EwsConnection)new ExchangeConnection(Guid.NewGuid(), "admin@contoso.com", "admin@corp.contoso.com", "pw", bAutodiscover, strUrl, strServer, "corp.contoso.com")
                : new Office365Connection(Guid.NewGuid(), "admin@fabrikam.com", "pw");
            var settings = bOnPremises ? new SettingsExchangeConnection((ExchangeConnection)connection) : new SettingsExchangeConnection((Office365Connection)connection);

            Assert.Equal(bOnPremises, settings.UseOnPremisesExchange);
            Assert.Equal(new[] { connection.SmtpAddress, connection.UserPrincipalName, "pw" }, new[] { settings.AdminUser.Email, settings.AdminUser.LogonName, settings.AdminUser.Password });

            // Convert takes the id it is given rather than the source connection's id, which was a
            // different new Guid.
            EwsConnection back = settings.Convert(id);
            Assert.Equal(connection.GetType(), back.GetType());
            Assert.Equal(id, back.ID);
            Assert.Equal(new[] { connection.SmtpAddress, connection.UserPrincipalName, "pw" }, new[] { back.SmtpAddress, back.UserPrincipalName, back.Password.ToString() });
            if (bOnPremises)
            {
                var exchange = (ExchangeConnection)back;
                Assert.Equal(new object[] { bAutodiscover, strServer, strUrl, "corp.contoso.com" }, new object[] { exchange.UseAutodiscover, exchange.ServerName, exchange.Url, exchange.Domain });
            }
        }

        static string AssignmentName(string strUpn)
        {
            using (var executor = new ExchangePowerShellExecutor("ex01.contoso.com", "migadmin@contoso.com", Password))
            {
                string strName = null;
                executor.Proceed(x => { strName = x.GetValueOrDefault<string>("Name"); return false; }, new GetManagementRoleAssignmentCommand("ApplicationImpersonation", strUpn, true));
                return strName;
            }
        }

        /// <summary>
        /// A held role keeps its existing assignment name. Otherwise the name is "C2_EM_" plus the
        /// UPN. For the 68-character UPN that makes 74 characters, and the expected name is the
        /// last 64 of them.
        /// </summary>
        [Theory]
        [InlineData("migadmin@contoso.com", true, "ApplicationImpersonation-migadmin")]
        [InlineData("migadmin@contoso.com", false, "C2_EM_migadmin@contoso.com")]
        [InlineData("a.very.long.administrator.account.name.for.the.migration@contoso.com", false, "ry.long.administrator.account.name.for.the.migration@contoso.com")]
        public void ImpersonationProcessorAssignsTheRoleUnlessHeld(string strUpn, bool bHeld, string strAssignment)
        {
            // Only the long UPN may be unknown to the mail server, so it is added with a mailbox.
            if (User(strUpn) == null)
                MailServerHost.FindByAddress(strUpn).Users.Add(new OrgUser { Id = Guid.NewGuid(), DisplayName = "Long Admin", Alias = "longadmin", UserPrincipalName = strUpn, PrimarySmtpAddress = strUpn, Mailbox = true, Database = "DB01", Password = Password, OrganizationalUnit = "OU=IT,DC=contoso,DC=com", EmailAddresses = new List<string>(), Roles = new List<string>() });
            if (!bHeld)
                User(strUpn).Roles.Remove("ApplicationImpersonation");

            // Running the processor twice checks that the second run, which finds the role already
            // held, leaves the same assignment.
            new ApplicationImpersonationRightsProcessor().Execute(Contoso(strUpn, Password));
            new ApplicationImpersonationRightsProcessor().Execute(Contoso(strUpn, Password));

            Assert.Contains("ApplicationImpersonation", User(strUpn).Roles);
            Assert.Equal(strAssignment, AssignmentName(strUpn));
        }

        [Fact]
        public void ImpersonationProcessorGrantsOnOffice365AndRefusesAWrongPassword()
        {
            // The password is set on the server's user so that the connection can log in. Reload
            // in Dispose restores it.
            OrgUser admin = User("admin@fabrikam.onmicrosoft.com");
            admin.Password = "Fabrikam-Admin-1";
            new ApplicationImpersonationRightsProcessor().Execute(new Office365Connection(Guid.NewGuid(), admin.UserPrincipalName, admin.Password));
            Assert.Contains("ApplicationImpersonation", admin.Roles);

            // No autodiscover, so the explicit server name must appear in the refusal.
            var wrong = new ExchangeConnection(Guid.NewGuid(), "migadmin@contoso.com", "migadmin@contoso.com", "wrong", false, "", "ex01.contoso.com", "contoso.com");
            var e = Assert.Throws<UnauthorizedAccessException>(() => new ApplicationImpersonationRightsProcessor().Execute(wrong));
            Assert.Contains("ex01.contoso.com", e.Message);
        }

        [Fact]
        public void WizardChecksTheAdministratorAndGivesTheConnection()
        {
            ExchangeConnection result = null;
            // Single throws unless exactly one wizard is open.
            Func<CDlgServerConnectionWizardEx> wizard = () => Application.OpenForms.OfType<CDlgServerConnectionWizardEx>().Single();
            Action click = () => Ui.Field<Button>(wizard(), "m_wndButtonNext").PerformClick();
            // The one message box, the UPN not found in AD, is answered Yes so the wizard carries
            // on through Next, Next and Finish.
            var messages = Ui.Drive(() => result = CTargetExchangeConfigurator.ConfigureConnection(Contoso("migadmin@contoso.com", Password)) as ExchangeConnection, DialogResult.Yes,
                click, click, () => Ui.Field<Button>(wizard(), "m_wndButtonFinish").PerformClick());

            Assert.Equal(new[] { string.Format(C2EWSUI.Properties.Resources.IDS_UPN_NOT_FOUND_IN_AD, "migadmin@contoso.com") }, messages);
            Assert.NotNull(result);
            Assert.Equal(new object[] { "migadmin@contoso.com", "migadmin@contoso.com", true, "contoso.com" }, new object[] { result.SmtpAddress, result.UserPrincipalName, result.UseAutodiscover, result.Domain });
        }
    }
}
