using System;
using System.Reflection;

namespace C2ExchangeMigration.Common
{
    /// <summary>
    /// Product name, version and edition shown in titles, logs and reports.
    /// </summary>
    public static class ApplicationInfo
    {
        /// <summary>
        /// Environment variable selecting the edition; "Office365" selects the Office 365 edition,
        /// anything else (or nothing) the Exchange edition.
        /// </summary>
        public const string EditionVariable = "EXCHANGE_MIGRATION_EDITION";

        /// <summary>
        /// True for the edition migrating to Office 365; read once per process.
        /// </summary>
        public static bool IsOffice365 { get; } =
            string.Equals(Environment.GetEnvironmentVariable(EditionVariable)?.Trim(), "Office365", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Product name of the running edition.
        /// </summary>
        public static string Name
        {
            get { return IsOffice365 ? "Exchange Migration for Office 365" : "Exchange Migration"; }
        }

        /// <summary>
        /// Version of the entry assembly (this library's when there is none), e.g. "3.2.0.0".
        /// </summary>
        public static string Version { get; } =
            (Assembly.GetEntryAssembly() ?? typeof(ApplicationInfo).Assembly).GetName().Version.ToString();
    }
}
