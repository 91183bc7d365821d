using System;
using System.Threading;
using System.Threading.Tasks;
using C2Wpf.Common.Mvvm;
using EVVEREL.Licensing.Models;
using EVVEREL.Licensing.Models.Exceptions;
using EVVEREL.Licensing.PublicClient;
using EVVEREL.Licensing.PublicClient.UI;
using ExchangeMigration.Console.Messages;
using ExchangeMigration.Licensing;

namespace ExchangeMigration.Console.Services
{
    /// <summary>
    /// Holds the console's licence. Only the licence server gives one: the installed key's (a key left by an older
    /// version counts until it is replaced), or without a key the trial's. MessageLicenseChanged tells the console when
    /// the licence held changes.
    /// </summary>
    internal class LicensingServiceConsole : ILicensingServiceConsole
    {
        private readonly ILicensingPublicWebApiClient m_licensingClient;
        private readonly LicenseInfoLoader m_licenseInfoLoader;
        private readonly MigrationLicenseConfig m_licenseConfig;
        private readonly ILegacyLicenseReader m_legacyLicenseReader;
        private readonly CLogFile m_log;
        private LicenseKeyDescEx m_license;

        public LicensingServiceConsole(ILicensingPublicWebApiClient licensingClient, LicenseInfoLoader licenseInfoLoader, MigrationLicenseConfig licenseConfig, ILegacyLicenseReader legacyLicenseReader, CLogFile log)
        {
            m_licensingClient = licensingClient;
            m_licenseInfoLoader = licenseInfoLoader;
            m_licenseConfig = licenseConfig;
            m_legacyLicenseReader = legacyLicenseReader;
            m_log = log;
        }

        /// <summary>
        /// The licence last received from the licence server; null while there is none.
        /// </summary>
        public LicenseKeyDescEx License
        {
            get { return m_license; }
        }

        /// <summary>
        /// Asks the licence server for the licence. A key of an older version that the server accepts is installed in
        /// place of the old one. A failure is logged and thrown, and the licence held stays as it was.
        /// </summary>
        public async Task<LicenseKeyDescEx> ReloadLicense(CancellationToken cancellation)
        {
            try
            {
                string strKey = m_licenseInfoLoader.LoadLicenseKey();
                string strLegacyKey = strKey == null ? m_legacyLicenseReader?.ReadLicenseKey() : null;
                var license = await m_licensingClient.GetLicense(m_licenseInfoLoader.ProductID, strKey ?? strLegacyKey, m_licenseInfoLoader.TrialID, cancellation);
                if (license != null && strLegacyKey != null)
                    m_licenseInfoLoader.SaveLicenseKey(strLegacyKey);

                Hold(license);
                return m_license;
            }
            catch (Exception ex)
            {
                m_log.LogException(ex, "Reloading the licence from " + m_licenseConfig.PublicServiceUrl);
                throw;
            }
        }

        async Task<LicenseKeyDesc> ILicensingManager.RefreshLicense(CancellationToken cancellation)
        {
            return await ReloadLicense(cancellation);
        }

        /// <summary>
        /// Installs the key once the licence server accepts it; a refusal is thrown with the server's reason, and the key
        /// is not installed.
        /// </summary>
        public async Task<LicenseKeyDesc> ActivateLicenseKey(string strLicenseKey, CancellationToken cancellation)
        {
            var license = await m_licensingClient.ActivateLicenseKey(m_licenseInfoLoader.ProductID, strLicenseKey, m_licenseInfoLoader.TrialID, cancellation);
            if (license == null)
                throw new LicensingException("The licence server has no licence for this key.");

            m_licenseInfoLoader.SaveLicenseKey(strLicenseKey);
            Hold(license);
            return m_license;
        }

        private void Hold(LicenseKeyDesc license)
        {
            var held = m_license;
            if (license != null && held != null && license.LicenseKey == held.LicenseKey && license.IsTrial == held.IsTrial
                && license.SeatsCount == held.SeatsCount && license.ExpirationDate == held.ExpirationDate)
                return;

            m_license = license == null ? null : new LicenseKeyDescEx(license);
            if (m_license != null)
                MessengerFactory.Default.Send(new MessageLicenseChanged(m_license));
        }
    }
}
