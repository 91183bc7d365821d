using System.Security.Cryptography.X509Certificates;

namespace C2ExchangeMigration.Common.Certificates
{
    /// <summary>
    /// Store of the certificates the program signs in with (e.g. to registered applications).
    /// </summary>
    public interface ICertificateStore
    {
        /// <summary>
        /// Adds the certificate; one already there is kept.
        /// </summary>
        void Add(X509Certificate2 certificate);

        /// <summary>
        /// The certificate with the thumbprint (case and spaces ignored), or null.
        /// </summary>
        X509Certificate2 Find(string strThumbprint);
    }
}
