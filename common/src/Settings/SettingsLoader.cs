using C2Common;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// Loads and stores the product's XML settings and cache files.
    /// </summary>
    public class SettingsLoader : CXmlSettingsLoader
    {
        public SettingsLoader(string strFileName, bool bCreateDirectory)
            : base(strFileName, bCreateDirectory)
        {
        }
    }
}
