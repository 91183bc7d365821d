using System.IO;
using System.Linq;
using ExchangeMigration.Console.Services;

namespace ExchangeMigration.Licensing
{
    /// <summary>
    /// Reads the key an older version saved: the first non-blank line of its key file. Without the file or a key in it,
    /// the next reader in the chain answers.
    /// </summary>
    internal class LegacyLicenseReaderV1 : ILegacyLicenseReader
    {
        private readonly string m_strPathToFile;
        private readonly ILegacyLicenseReader m_next;

        public LegacyLicenseReaderV1(string strPathToFile, ILegacyLicenseReader next = null)
        {
            m_strPathToFile = strPathToFile;
            m_next = next;
        }

        public string ReadLicenseKey()
        {
            string strKey = File.Exists(m_strPathToFile)
                ? File.ReadAllLines(m_strPathToFile).Select(line => line.Trim()).FirstOrDefault(line => line.Length > 0)
                : null;
            return strKey ?? m_next?.ReadLicenseKey();
        }
    }
}
