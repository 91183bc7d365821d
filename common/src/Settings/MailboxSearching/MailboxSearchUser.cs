using System;
using C2Common.AD;

namespace C2ExchangeMigration.Common.Settings.MailboxSearching
{
    /// <summary>
    /// The mailbox of the Active Directory user with the given distinguished name.
    /// </summary>
    [Serializable]
    public class MailboxSearchUser : MailboxSearchFilter
    {
        private readonly string m_strDistinguishedName;

        public MailboxSearchUser(string strDistinguishedName)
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
