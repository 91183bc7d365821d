using System;

namespace C2ExchangeMigration.Common.Settings.Connections
{
    /// <summary>
    /// The Exchange server a MAPI connection last reached: its full name and version.
    /// </summary>
    [Serializable]
    public class MapiServerInfo
    {
        public MapiServerInfo(string strFQDN, int nVersion)
        {
            FQDN = strFQDN ?? string.Empty;
            Version = nVersion;
        }

        public string FQDN { get; set; }

        public int Version { get; set; }
    }
}
