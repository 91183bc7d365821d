using C2ExchangeMigration.Native.Interop;
using Xunit;

namespace ExchangeMigration.Tests
{
    public class LicenseInfoTests
    {
        static LicenseInfo Licence(string key, bool timeLimited, int period)
        {
            // A null key gives length 0.
            return new LicenseInfo { LicenseKey = key, LicenseKeyLength = key?.Length ?? 0, IsTimeLimited = timeLimited, ExpirationRelativePeriod = period };
        }

        /// <summary>
        /// Retail needs both a key that is not blank and a length other than 0. Whitespace only or
        /// length 0 fails either way.
        /// </summary>
        [Theory]
        [InlineData("ABCD-EFGH", 9, true)]
        [InlineData("   ", 3, false)]
        [InlineData(null, 0, false)]
        [InlineData("ABCD-EFGH", 0, false)]
        public void RetailNeedsKeyTextAndLength(string key, int length, bool retail)
        {
            var info = new LicenseInfo { LicenseKey = key, LicenseKeyLength = length };
            Assert.Equal(retail, info.IsRetail());
        }

        [Fact]
        public void RetailWithoutTimeLimitNeverExpiresAndHasNoDaysLeft()
        {
            var info = Licence("ABCD-EFGH", false, 30);
            Assert.False(info.IsExpired());
            Assert.Equal(0, info.ValidLicenceDaysLeft());
        }

        /// <summary>
        /// A period of -12 leaves 12 days and is not expired. A period of 0 leaves 0 days and is
        /// not expired. A positive period is expired with 0 days.
        /// </summary>
        [Theory]
        [InlineData(-12, false, 12)]
        [InlineData(0, false, 0)]
        [InlineData(3, true, 0)]
        public void TimeLimitedFollowsTheRelativePeriod(int period, bool expired, long daysLeft)
        {
            var info = Licence("ABCD-EFGH", true, period);
            Assert.Equal(expired, info.IsExpired());
            Assert.Equal(daysLeft, info.ValidLicenceDaysLeft());
        }

        [Fact]
        public void EmptyTemplateIsNotRetailNotExpiredWithNoDaysLeft()
        {
            var info = LicenseInfo.CreateEmpty();
            // The template's key and length are both 26, yet it is not retail.
            Assert.Equal(26, info.LicenseKey.Length);
            Assert.Equal(26, info.LicenseKeyLength);
            Assert.False(info.IsRetail());
            Assert.False(info.IsExpired());
            Assert.Equal(0, info.ValidLicenceDaysLeft());
        }
    }
}
