using System.IO;
using C2ExchangeMigration.Common;

namespace ExchangeMigration.Licensing
{
    /// <summary>
    /// Where the console keeps its licence key, where older versions kept theirs, and how it reaches the licence server.
    /// </summary>
    internal class MigrationLicenseConfig
    {
        /// <summary>
        /// The installed key.
        /// </summary>
        public string PathToFile { get; } = Path.Combine(Directories.ProgramData, "License.key");

        /// <summary>
        /// The keys saved by the first and the second generation of the program.
        /// </summary>
        public string PathToFileV1 { get; } = Path.Combine(Directories.ProgramData, "LicenseV1.key");

        public string PathToFileV2 { get; } = Path.Combine(Directories.ProgramData, "LicenseV2.key");

        /// <summary>
        /// The edition's product at the licence server.
        /// </summary>
        public string LicenseProductID { get; } = ApplicationInfo.IsOffice365 ? "office-365-migration" : "exchange-migration";

        /// <summary>
        /// The client certificate that identifies the console to the licence server; this build carries none.
        /// </summary>
        public string ClientCertificateThumbprint { get; } = null;

        public string PublicServiceUrl { get; } = "https://licensing.invalid/api/";
    }
}
