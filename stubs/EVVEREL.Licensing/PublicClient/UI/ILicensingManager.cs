// Stand-in for the maker's EVVEREL.Licensing.PublicClient.UI.ILicensingManager: what the licence dialogs ask of the
// product's licensing service.
using System.Threading;
using System.Threading.Tasks;
using EVVEREL.Licensing.Models;

namespace EVVEREL.Licensing.PublicClient.UI
{
    public interface ILicensingManager
    {
        /// <summary>
        /// Fetches the installed licence from the licence server again.
        /// </summary>
        Task<LicenseKeyDesc> RefreshLicense(CancellationToken cancellation);

        /// <summary>
        /// Activates licenseKey on the licence server; once accepted it is the installed key.
        /// </summary>
        Task<LicenseKeyDesc> ActivateLicenseKey(string licenseKey, CancellationToken cancellation);
    }
}
