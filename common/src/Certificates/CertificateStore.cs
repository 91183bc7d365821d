using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace C2ExchangeMigration.Common.Certificates
{
    /// <summary>
    /// Certificate store backed by a system X.509 store.
    /// </summary>
    public class CertificateStore : ICertificateStore
    {
        private readonly StoreName m_storeName;
        private readonly StoreLocation m_storeLocation;

        public CertificateStore(StoreName storeName, StoreLocation storeLocation)
        {
            m_storeName = storeName;
            m_storeLocation = storeLocation;
        }

        public void Add(X509Certificate2 certificate)
        {
            C2Common.Ensure.ParamNotNull(certificate, nameof(certificate));
            using (var store = new X509Store(m_storeName, m_storeLocation))
            {
                // ReadWrite is needed to add. Adding a certificate that is already there keeps the
                // existing one.
                store.Open(OpenFlags.ReadWrite);
                store.Add(certificate);
            }
        }

        public X509Certificate2 Find(string strThumbprint)
        {
            if (string.IsNullOrWhiteSpace(strThumbprint))
                return null;

            // Keeps only letters and digits, so a pasted "ab cd 12" becomes "abcd12".
            // FindByThumbprint then matches it without regard to case.
            string strNormalized = new string(strThumbprint.Where(char.IsLetterOrDigit).ToArray());
            using (var store = new X509Store(m_storeName, m_storeLocation))
            {
                // OpenExistingOnly makes a missing store throw instead of being created by a mere
                // lookup.
                store.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
                return store.Certificates.Find(X509FindType.FindByThumbprint, strNormalized, false)
                    .OfType<X509Certificate2>().FirstOrDefault();
            }
        }
    }
}
