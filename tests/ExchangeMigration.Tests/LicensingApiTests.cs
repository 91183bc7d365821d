using System;
using C2ExchangeMigration.Native.Interop;
using Xunit;

namespace ExchangeMigration.Tests
{
    public class LicensingApiTests
    {
        [Fact]
        public void EveryCallWithAnErrorInfoTurnsTheRefusalIntoAnException()
        {
            // Each call that carries error info throws, and the query's message reports that there
            // is no licence.
            Assert.Contains("No licence", Assert.Throws<InvalidOperationException>(() => LicensingApi.QueryLicenseInfo("settings.xml")).Message);
            Assert.Throws<InvalidOperationException>(() => LicensingApi.ValidateLicenseInfo("settings.xml"));
            Assert.Throws<InvalidOperationException>(() => LicensingApi.VerifyLicensedUser("user@example.com"));
            Assert.Throws<InvalidOperationException>(() => LicensingApi.DisplayLicensingWindow("help", "manual"));
        }

        [Fact]
        public void CallsWithoutAnErrorInfoAnswerNoLicence()
        {
            // These answer "no licence" with false and 0 instead of throwing.
            Assert.False(LicensingApi.WasRecentlyActivated());
            LicensingApi.ResetRecentlyActivatedFlag();
            Assert.Equal(0, LicensingApi.LicensedUserCount());
        }
    }
}
