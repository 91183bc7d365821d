using System;
using System.IO;

namespace C2ExchangeMigration.Common
{
    /// <summary>
    /// Folders for program data, logs, caches and reports; each is created on first use.
    /// </summary>
    public static class Directories
    {
        /// <summary>
        /// Environment variable that overrides the root folder of all program data.
        /// </summary>
        public const string RootVariable = "EXCHANGE_MIGRATION_DATA";

        private static readonly string m_strRoot = ResolveRoot();

        /// <summary>
        /// Root folder: the override when set, otherwise the machine-wide application data folder on
        /// Windows and the per-user one elsewhere (the machine-wide one is not writable there).
        /// </summary>
        public static string ProgramData
        {
            get { return Ensure(m_strRoot); }
        }

        public static string Logs
        {
            get { return Ensure(Path.Combine(m_strRoot, "Logs")); }
        }

        public static string Cache
        {
            get { return Ensure(Path.Combine(m_strRoot, "Cache")); }
        }

        public static string Reports
        {
            get { return Ensure(Path.Combine(m_strRoot, "Reports")); }
        }

        private static string ResolveRoot()
        {
            string strOverride = Environment.GetEnvironmentVariable(RootVariable);
            if (!string.IsNullOrWhiteSpace(strOverride))
                return Path.GetFullPath(strOverride.Trim());

            Environment.SpecialFolder folder = Environment.OSVersion.Platform == PlatformID.Win32NT
                ? Environment.SpecialFolder.CommonApplicationData
                : Environment.SpecialFolder.LocalApplicationData;
            return Path.Combine(Environment.GetFolderPath(folder, Environment.SpecialFolderOption.Create), "Exchange Migration");
        }

        /// <summary>
        /// Creates the folder when missing; a failure is left to the caller's own file access.
        /// </summary>
        private static string Ensure(string strPath)
        {
            try
            {
                Directory.CreateDirectory(strPath);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
            }
            return strPath;
        }
    }
}
