/*
 * Holds license data exchanged with the native licensing calls and derives the retail, expiry and
 * days-left answers from it. ExpirationRelativePeriod is read as a signed value. A positive value
 * counts as expired. Zero or a negative value gives the days left as its negation.
 */
using System;

namespace C2ExchangeMigration.Native.Interop
{
    public struct LicenseInfo
    {
        public string LicenseKey;
        public Int32 LicenseKeyLength;
        public UInt32 SeatsCount;
        public bool IsTimeLimited;
        public Int32 ExpirationRelativePeriod;

        /// <summary>
        /// Retail needs both a non-blank key and a positive declared length, so the all-space key
        /// from CreateEmpty is not retail.
        /// </summary>
        public bool IsRetail()
        {
            if (string.IsNullOrWhiteSpace(LicenseKey) || 0 >= LicenseKeyLength)
            {
                return false;
            }

            return true;
        }

        //
        // The license has expired.
        //
        public bool IsExpired()
        {
            // A retail key without a time limit never expires; every other case falls through to
            // the sign of the period.
            if (IsRetail() && !IsTimeLimited)
            {
                return false;
            }

            return ExpirationRelativePeriod > 0;
        }

        //
        // Days the license remains valid. Returns 0 if it has expired or is not time limited.
        //
        public Int64 ValidLicenceDaysLeft()
        {
            // For a retail key without a time limit, 0 means no limit, not that it has expired.
            if (IsRetail() && !IsTimeLimited)
            {
                return 0;
            }

            if (ExpirationRelativePeriod > 0)
            {
                return 0;
            }

            // Example: a period of -12 gives 12 days left, and a period of 0 gives 0.
            return -ExpirationRelativePeriod;
        }

        public static LicenseInfo CreateEmpty()
        {
            // This is the starting value LicensingApi passes by ref to the native calls. The key
            // is 26 spaces with LicenseKeyLength matching that length.
            var u32LicenseKeyStringLength = 26;
            var licenseKey = new string(' ', u32LicenseKeyStringLength);

            return new LicenseInfo {
                LicenseKey = licenseKey,
                LicenseKeyLength = u32LicenseKeyStringLength,
                SeatsCount = 0,
                IsTimeLimited = true,
                ExpirationRelativePeriod = 0
            };
        }
    }
}
