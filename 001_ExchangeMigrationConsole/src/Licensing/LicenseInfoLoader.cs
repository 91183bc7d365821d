using System.IO;

namespace ExchangeMigration.Licensing
{
    /// <summary>
    /// The installed licence key, with what identifies this installation to the licence server.
    /// </summary>
    internal class LicenseInfoLoader
    {
        private readonly string m_strPathToFile;

        public LicenseInfoLoader(string strPathToFile, string strProductID, string strTrialID)
        {
            m_strPathToFile = strPathToFile;
            ProductID = strProductID;
            TrialID = strTrialID;
        }

        public string ProductID { get; }

        public string TrialID { get; }

        /// <summary>
        /// The installed key; null when none is installed.
        /// </summary>
        public string LoadLicenseKey()
        {
            string strKey = File.Exists(m_strPathToFile) ? File.ReadAllText(m_strPathToFile).Trim() : string.Empty;
            return strKey.Length > 0 ? strKey : null;
        }

        /// <summary>
        /// Installs a key the licence server has accepted.
        /// </summary>
        public void SaveLicenseKey(string strKey)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(m_strPathToFile));
            File.WriteAllText(m_strPathToFile, strKey);
        }
    }
}
