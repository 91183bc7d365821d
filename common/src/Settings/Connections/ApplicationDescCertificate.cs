using System;

namespace C2ExchangeMigration.Common.Settings.Connections
{
    /// <summary>
    /// An application that authenticates with a certificate from the local store.
    /// </summary>
    [Serializable]
    public class ApplicationDescCertificate : ApplicationDesc
    {
        public ApplicationDescCertificate(string strCertificateThumbprint, string strTenantId, string strClientId)
            : base(strTenantId, strClientId)
        {
            CertificateThumbprint = strCertificateThumbprint ?? string.Empty;
        }

        public string CertificateThumbprint { get; set; }
    }
}
