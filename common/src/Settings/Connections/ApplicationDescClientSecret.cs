using System;
using C2Common.Crypt;

namespace C2ExchangeMigration.Common.Settings.Connections
{
    /// <summary>
    /// An application that authenticates with a client secret.
    /// </summary>
    [Serializable]
    public class ApplicationDescClientSecret : ApplicationDesc
    {
        public ApplicationDescClientSecret(EncryptedString clientSecret, string strTenantId, string strClientId)
            : base(strTenantId, strClientId)
        {
            // Stored as given, unlike the IDs: a null secret stays null.
            ClientSecret = clientSecret;
        }

        public EncryptedString ClientSecret { get; set; }
    }
}
