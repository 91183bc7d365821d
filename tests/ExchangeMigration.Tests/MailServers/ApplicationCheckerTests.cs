using System.Net;
using System.Threading;
using System.Threading.Tasks;
using ExchangeMigration.Console.ActiveDirectory;
using ExchangeMigration.Console.Services;
using Microsoft.Graph;
using Microsoft.Identity.Client;
using Xunit;

namespace ExchangeMigration.Tests.MailServers
{
    public class ApplicationCheckerTests
    {
        [Fact]
        public async Task ErrorsOtherThanPendingPermissionsFailAtOnce()
        {
            var service = Organizations.NewService();

            // An unknown admin gives Graph's 404, and a wrong secret gives MSAL's invalid_client.
            // Neither is waited on as a pending permission.
            var missingUser = await Assert.ThrowsAsync<ServiceException>(() => new ApplicationChecker(service, Organizations.Fabrikam(strAdmin: "nobody@fabrikam.com")).WaitGraphReady(CancellationToken.None));
            Assert.Equal(HttpStatusCode.NotFound, missingUser.StatusCode);
            var wrongSecret = await Assert.ThrowsAsync<MsalServiceException>(() => new ApplicationChecker(service, Organizations.Fabrikam(strSecret: "wrong")).WaitEwsReady(CancellationToken.None));
            Assert.Equal("invalid_client", wrongSecret.ErrorCode);
        }
    }
}
