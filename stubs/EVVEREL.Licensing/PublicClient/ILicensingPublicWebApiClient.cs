// Stand-in for the maker's EVVEREL.Licensing.PublicClient: the client of the licence server's public web API.
using System.Threading;
using System.Threading.Tasks;
using EVVEREL.Licensing.Models;

namespace EVVEREL.Licensing.PublicClient
{
    /// <summary>
    /// The licence server's answers: a licence, null for none, or a LicensingException with the server's reason.
    /// </summary>
    public interface ILicensingPublicWebApiClient
    {
        /// <summary>
        /// The licence of licenseKey, or with no key the trial licence of trialId.
        /// </summary>
        Task<LicenseKeyDesc> GetLicense(string productId, string licenseKey, string trialId, CancellationToken cancellation);

        /// <summary>
        /// Activates licenseKey for this installation (trialId) and returns its licence.
        /// </summary>
        Task<LicenseKeyDesc> ActivateLicenseKey(string productId, string licenseKey, string trialId, CancellationToken cancellation);
    }
}
