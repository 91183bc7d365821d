using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace C2ExchangeMigration.Common.Certificates
{
    /// <summary>
    /// Creates certificates for signing in to registered applications.
    /// </summary>
    public static class X509CertificateGenerator
    {
        /// <summary>
        /// Self-signed RSA 2048 / SHA-256 certificate with an exportable private key that is kept
        /// when the certificate is added to a store. The subject is an X.500 name, e.g. "CN = App".
        /// Throws PlatformNotSupportedException where the runtime has no CertificateRequest (Mono).
        /// </summary>
        public static X509Certificate2 GenerateSelfSignedCertificate(string strSubjectName, DateTime startDate, DateTime endDate)
        {
            C2Common.Ensure.ParamNotNullOrEmpty(strSubjectName, nameof(strSubjectName));
            try
            {
                return CreateSelfSigned(strSubjectName, startDate, endDate);
            }
            catch (TypeLoadException e)
            {
                throw new PlatformNotSupportedException("This runtime cannot create certificates (System.Security.Cryptography.X509Certificates.CertificateRequest is missing).", e);
            }
        }

        /// <summary>
        /// Kept apart so a runtime without CertificateRequest fails when calling it, not earlier.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static X509Certificate2 CreateSelfSigned(string strSubjectName, DateTime startDate, DateTime endDate)
        {
            using (RSA rsa = RSA.Create(2048))
            {
                var request = new CertificateRequest(new X500DistinguishedName(strSubjectName), rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature, false));
                using (X509Certificate2 certificate = request.CreateSelfSigned(startDate, endDate))
                {
                    // Round trip through PKCS#12 so the key is persisted rather than ephemeral.
                    return new X509Certificate2(certificate.Export(X509ContentType.Pfx), (string)null,
                        X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);
                }
            }
        }
    }
}
