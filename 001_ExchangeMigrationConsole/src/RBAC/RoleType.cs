namespace ExchangeMigration.Console.RBAC
{
    /// <summary>
    /// Represents a set of RBAC migration roles.
    /// </summary>
    public enum RoleType
    {
        /// <summary>
        /// No role.
        /// </summary>
        None = 0x00,

        /// <summary>
        /// Represents Application Impersonation role.
        /// </summary>
        ApplicationImpersonation = 0x01,

        /// <summary>
        /// Represents Mail Recipient Creation role. The values are sequential codes and cannot be
        /// combined as flags.
        /// </summary>
        MailRecipientCreation = 0x02,

        /// <summary>
        /// Represents Full Mail Recipients role.
        /// </summary>
        MailRecipients = 0x03,

        /// <summary>
        /// Represents View Only Configuration role.
        /// </summary>
        ViewOnlyConfiguration = 0x04,

        /// <summary>
        /// Represents View Only Recipients role.
        /// </summary>
        ViewOnlyRecipients = 0x05,

        /// <summary>
        /// Represents Public Folders Migration role.
        /// </summary>
        PublicFolders = 0x06,
    }
}
