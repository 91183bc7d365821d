using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace C2ExchangeMigration.Common
{
    /// <summary>
    /// A user of the target organization as listed for mailbox matching; cached per connection.
    /// </summary>
    [DataContract]
    public class UserDescription
    {
        [DataMember(Name = "Aliases")]
        private List<string> m_aliases;

        [DataMember]
        public string UserPrincipalName { get; private set; }

        /// <summary>
        /// Identity of the user's mailbox object; empty for users not yet created.
        /// </summary>
        [DataMember]
        public Guid Guid { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string PrimarySmtpAddress { get; set; }

        /// <summary>
        /// Other SMTP addresses of the user, without the primary one.
        /// </summary>
        public List<string> Aliases
        {
            get { return m_aliases ?? (m_aliases = new List<string>()); }
        }

        [DataMember]
        public bool HasMailbox { get; set; }

        /// <summary>
        /// True for a mail user: a user with an external address and no mailbox here.
        /// </summary>
        [DataMember]
        public bool IsMailUser { get; set; }

        public UserDescription(string userPrincipalName)
        {
            UserPrincipalName = userPrincipalName;
            m_aliases = new List<string>();
        }
    }
}
