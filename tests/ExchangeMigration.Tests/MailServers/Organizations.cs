using System;
using System.Security.Cryptography.X509Certificates;
using C2Common.Crypt;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Certificates;
using C2ExchangeMigration.Common.Settings.Connections;
using ExchangeMigration.Console.Loggers;
using ExchangeMigration.Console.Services;

namespace ExchangeMigration.Tests.MailServers
{
    /// <summary>
    /// Connections to the organisations of the mail server stand-in's shipped data file
    /// (stubs/MailServers/mailservers.json), and the console's service over them.
    /// </summary>
    internal static class Organizations
    {
        /// <summary>
        /// These tenant and application IDs must match the organisations in the mail servers' data
        /// file. Changing one here without changing the file makes connections fail.
        /// </summary>
        public const string FabrikamTenant = "6f831914-bbe3-42bb-b788-34e4522ee483";
        public const string FabrikamTargetApp = "82749e24-f7f7-42b8-ae40-dd6b169663b3";
        public const string FabrikamSourceApp = "c7335000-3d98-457f-80aa-995804ec23e8";
        public const string NorthwindTenant = "139fdede-f9e2-4649-afcd-9d72c0f55b04";
        public const string NorthwindReaderApp = "df21fa48-ea02-41b4-98da-1cf214a74335";

        /// <summary>
        /// Each call builds a new service. Its certificate store never finds a certificate, so only
        /// client-secret applications can connect through it.
        /// </summary>
        public static MigrationExchangeService NewService()
        {
            return new MigrationExchangeService(
                ExchangeMigration.Exchange.Client.ExchangeService.Create(Directories.ProgramData, new ExchangeClientLogFileManaged()), new NoCertificates());
        }

        /// <summary>
        /// The defaults give Fabrikam's target application. Callers override the client, secret or
        /// tenant to reach another organisation, as the licensing tests do for Northwind's reader.
        /// A new ID on every call keeps each connection's cache entry separate.
        /// </summary>
        public static Office365Connection Fabrikam(string strClientId = FabrikamTargetApp, string strSecret = "Fabrikam-Target-Secret", string strTenant = FabrikamTenant, string strAdmin = "admin@fabrikam.onmicrosoft.com")
        {
            return new Office365Connection(Guid.NewGuid(), strAdmin, CloudType.Public, false,
                new ApplicationDescClientSecret(new EncryptedString(strSecret), strTenant, strClientId));
        }

        public static ExchangeConnection Contoso(string strPassword = "Contoso-Migration-1")
        {
            return new ExchangeConnection(Guid.NewGuid(), "migadmin@contoso.com", "migadmin", strPassword, true, string.Empty, string.Empty, "CONTOSO");
        }

        /// <summary>
        /// Holds nothing and accepts nothing: Add always throws, and Find returns null for every
        /// thumbprint.
        /// </summary>
        private class NoCertificates : ICertificateStore
        {
            public void Add(X509Certificate2 certificate)
            {
                throw new NotSupportedException();
            }

            public X509Certificate2 Find(string strThumbprint)
            {
                return null;
            }
        }
    }
}
