using System;
using C2ExchangeMigration.Common.Settings.Connections;
using Xunit;

namespace ExchangeMigration.Tests.MailServers
{
    public class MigrationExchangeServiceTests
    {
        [Fact]
        public void AConnectionWithoutUsableCredentialsCannotConnect()
        {
            var service = Organizations.NewService();
            var withCertificate = Organizations.Fabrikam();
            withCertificate.Application = new ApplicationDescCertificate("AB12", Organizations.FabrikamTenant, Organizations.FabrikamTargetApp);
            var withoutApplication = Organizations.Fabrikam();
            withoutApplication.Application = new ApplicationDesc();

            // NoCertificates finds no thumbprint, so the certificate application cannot
            // authenticate, and a bare ApplicationDesc carries no credentials at all; both must
            // throw.
            Assert.Throws<InvalidOperationException>(() => service.ConnectGraph(withCertificate));
            Assert.Throws<InvalidOperationException>(() => service.ConnectGraph(withoutApplication));
        }
    }
}
