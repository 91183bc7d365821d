// Stand-in for the maker's EVVEREL.Licensing.Models.LicenseKeyDesc: a licence as the licence server describes it.
using System;
using System.Runtime.Serialization;

namespace EVVEREL.Licensing.Models
{
    /// <summary>
    /// The licence of a key, or of a trial (no key), as the licence server sends it.
    /// </summary>
    [DataContract]
    public class LicenseKeyDesc
    {
        public LicenseKeyDesc(string licenseKey, bool isTrial, int seatsCount, DateTime? expirationDate)
        {
            LicenseKey = licenseKey;
            IsTrial = isTrial;
            SeatsCount = seatsCount;
            ExpirationDate = expirationDate;
        }

        [DataMember]
        public string LicenseKey { get; private set; }

        [DataMember]
        public bool IsTrial { get; private set; }

        /// <summary>
        /// Mailboxes the licence allows.
        /// </summary>
        [DataMember]
        public int SeatsCount { get; private set; }

        /// <summary>
        /// End of the licence (UTC); null for a licence without a time limit.
        /// </summary>
        [DataMember]
        public DateTime? ExpirationDate { get; private set; }
    }
}
