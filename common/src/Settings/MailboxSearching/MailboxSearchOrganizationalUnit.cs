using System;
using C2Common.AD;

namespace C2ExchangeMigration.Common.Settings.MailboxSearching
{
    /// <summary>
    /// The mailboxes of the users in the organizational unit with the given distinguished name.
    /// </summary>
    [Serializable]
    public class MailboxSearchOrganizationalUnit : MailboxSearchFilter
    {
        private readonly string m_strDistinguishedName;

        public MailboxSearchOrganizationalUnit(string strDistinguishedName)
        {
            m_strDistinguishedName = strDistinguishedName;
        }

        /// <summary>
        /// Stored as text; a new object is made on each read.
        /// </summary>
        public CDistinguishedName DistinguishedName
        {
            get { return new CDistinguishedName(m_strDistinguishedName); }
        }
    }
}
