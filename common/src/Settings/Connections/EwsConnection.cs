using System;
using C2Common.Crypt;

namespace C2ExchangeMigration.Common.Settings.Connections
{
    /// <summary>
    /// A connection over Exchange Web Services, on premises or to Office 365, with the account it
    /// logs on with.
    /// </summary>
    [Serializable]
    public abstract class EwsConnection : Connection
    {
        protected EwsConnection(Guid id)
            : base(id)
        {
            SmtpAddress = string.Empty;
            UserPrincipalName = string.Empty;
            Password = new EncryptedString(string.Empty);
            ValidationID = string.Empty;
        }

        /// <summary>
        /// A new target connection of the kind the edition works with: Office 365 or on-premises
        /// Exchange.
        /// </summary>
        public static EwsConnection CreateDefault()
        {
            if (ApplicationInfo.IsOffice365)
            {
                return new Office365Connection();
            }

            return new ExchangeConnection();
        }

        public string SmtpAddress { get; set; }

        public string UserPrincipalName { get; set; }

        public EncryptedString Password { get; set; }

        /// <summary>
        /// Identifies the server the connection was last checked against.
        /// </summary>
        public string ValidationID { get; set; }

        public override string DisplayName
        {
            get { return string.IsNullOrEmpty(SmtpAddress) ? UserPrincipalName : SmtpAddress; }
        }
    }
}
