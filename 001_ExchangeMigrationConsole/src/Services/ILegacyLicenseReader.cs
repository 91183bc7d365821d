namespace ExchangeMigration.Console.Services
{
    /// <summary>
    /// Describes interface for the type which is used to exctract a license key converted during program evolution.
    /// </summary>
    /// <remarks>
    /// The primarily reason to have such a type is the ability to extract older license key
    /// from the system saved during older versions of the implementation.
    /// It is required to replace those license keys with the current ones.
    /// </remarks>
    interface ILegacyLicenseReader
    {
        /// <summary>
        /// Reads license key.
        /// </summary>
        string ReadLicenseKey();
    }
}
