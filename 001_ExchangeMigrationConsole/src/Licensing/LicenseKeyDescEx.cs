using System;
using EVVEREL.Licensing.Models;

namespace ExchangeMigration.Licensing
{
    /// <summary>
    /// The console's licence: the licence server's description of the installed key (or of the trial), with the rules
    /// the console applies to it. The successor of the native LicenseInfo.
    /// </summary>
    public class LicenseKeyDescEx : LicenseKeyDesc
    {
        public LicenseKeyDescEx(LicenseKeyDesc license)
            : base(license.LicenseKey, license.IsTrial, license.SeatsCount, license.ExpirationDate)
        {
        }

        /// <summary>
        /// Has an end date; other licences never expire.
        /// </summary>
        public bool IsTimeLimited
        {
            get { return ExpirationDate.HasValue; }
        }

        /// <summary>
        /// A bought key: not a trial, and with key text.
        /// </summary>
        public bool IsRetail
        {
            get { return !IsTrial && !string.IsNullOrWhiteSpace(LicenseKey); }
        }

        public bool IsExpired()
        {
            return IsTimeLimited && DateTime.UtcNow >= ExpirationDate.Value;
        }

        /// <summary>
        /// Days until the end date, a begun day counting as a whole one; 0 once expired or without a time limit.
        /// </summary>
        public int DaysLeft()
        {
            if (!IsTimeLimited || IsExpired())
                return 0;

            return (int)Math.Ceiling((ExpirationDate.Value - DateTime.UtcNow).TotalDays);
        }
    }
}
