namespace C2ExchangeMigration.Common
{
    /// <summary>
    /// Helpers for user principal names (user@domain).
    /// </summary>
    public static class UserPrincipalName
    {
        /// <summary>
        /// The part after the last '@', e.g. "contoso.com" for "ann@contoso.com"; empty when there
        /// is none.
        /// </summary>
        public static string ExtractDomain(string strUserPrincipalName)
        {
            if (string.IsNullOrEmpty(strUserPrincipalName))
                return string.Empty;

            int index = strUserPrincipalName.LastIndexOf('@');
            return index < 0 ? string.Empty : strUserPrincipalName.Substring(index + 1);
        }
    }
}
