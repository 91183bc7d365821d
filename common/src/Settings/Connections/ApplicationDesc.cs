using System;
using System.Runtime.Serialization;

namespace C2ExchangeMigration.Common.Settings.Connections
{
    /// <summary>
    /// The Azure application an Office 365 connection authenticates as; the base class carries no
    /// credential.
    /// </summary>
    [Serializable]
    [KnownType(typeof(ApplicationDescCertificate))]
    [KnownType(typeof(ApplicationDescClientSecret))]
    public class ApplicationDesc
    {
        public ApplicationDesc()
            : this(string.Empty, string.Empty)
        {
        }

        protected ApplicationDesc(string strTenantId, string strClientId)
        {
            TenantId = strTenantId ?? string.Empty;
            ClientId = strClientId ?? string.Empty;
            ObjectId = string.Empty;
        }

        public string TenantId { get; set; }

        /// <summary>
        /// The application (client) ID.
        /// </summary>
        public string ClientId { get; set; }

        /// <summary>
        /// The directory object ID of the application.
        /// </summary>
        public string ObjectId { get; set; }
    }
}
