using System;
using System.Net.NetworkInformation;

namespace C2ExchangeMigration.Common.Ldap
{
    /// <summary>
    /// The Active Directory domain this computer belongs to.
    /// </summary>
    public static class CurrentDomainDn
    {
        /// <summary>
        /// Canonical name of the domain, e.g. "contoso.com/" for DC=contoso,DC=com; empty when the
        /// computer is in no domain.
        /// </summary>
        public static string ToCanonicalName()
        {
            string strDomain;
            try
            {
                strDomain = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            }
            catch (NetworkInformationException)
            {
                strDomain = null;
            }

            // Mono reports "(none)" for a computer outside any domain.
            if (string.IsNullOrEmpty(strDomain) || strDomain == "(none)")
                return string.Empty;
            return strDomain.Trim('.') + "/";
        }
    }
}
