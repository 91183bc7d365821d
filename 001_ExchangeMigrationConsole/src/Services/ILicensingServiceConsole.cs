using EVVEREL.Licensing.PublicClient.UI;
using ExchangeMigration.Licensing;
using System.Threading;
using System.Threading.Tasks;

namespace ExchangeMigration.Console.Services
{
    /// <summary>
    /// Describes interface for a Console client-side licensing service. 
    /// </summary>
    /// <remarks>
    /// Primarily used by application backstage.
    /// </remarks>
    public interface ILicensingServiceConsole : ILicensingManager
    {
        /// <summary>
        /// Tests currently installed key.
        /// </summary>
        /// <remarks>
        /// Most probably outdated.
        /// </remarks>
        LicenseKeyDescEx License
        {
            get;
        }

        /// <summary>
        /// Executes request for a license data update.
        /// </summary>
        Task<LicenseKeyDescEx> ReloadLicense(CancellationToken cancellation);
    }
}
