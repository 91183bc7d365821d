using System;
using C2Common;
using C2Common.Crypt;
using C2ExchangeMigration.Common.Settings.Automatch;

namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// How new target users and mailboxes are created: address, UPN and display-name formats,
    /// initial password, mailbox database and the directory attributes copied from the source.
    /// </summary>
    [Serializable]
    public class MailboxCreationSettings
    {
        /// <summary>
        /// Defaults for sources with first and last names: J.Smith@&lt;target domain&gt; for the
        /// address and UPN, "John Smith" for the display name.
        /// </summary>
        public MailboxCreationSettings()
        {
            EmailFormat = new PlaceholderEmail(new PlaceholdersCollection()
            {
                new PlaceholderFirstLetterFirstName(),
                new PlaceholderExactText("."),
                new PlaceholderLastName(),
                new PlaceholderExactText("@"),
                new PlaceholderTargetDomain()
            });
            UserPrincipalNameFormat = new PlaceholderEmail(new PlaceholdersCollection()
            {
                new PlaceholderFirstLetterFirstName(),
                new PlaceholderExactText("."),
                new PlaceholderLastName(),
                new PlaceholderExactText("@"),
                new PlaceholderTargetDomain()
            });
            DisplayNameFormat = new PlaceholderDisplayName(new PlaceholdersCollection()
            {
                new PlaceholderFirstName(),
                new PlaceholderExactText(" "),
                new PlaceholderLastName()
            });
            Password = new EncryptedString(string.Empty);
            MailboxDatabase = string.Empty;
            IsFirstNameAvailable = true;
            IsLastNameAvailable = true;
            IsDisplayNameAvailable = true;
            ActiveDirectoryAttributes = new ActiveDirectoryAttributeSettingsCollection();
        }

        /// <summary>
        /// Copies the settings; the attribute list is copied too, so it can be edited separately.
        /// </summary>
        public MailboxCreationSettings(MailboxCreationSettings settings)
        {
            Ensure.ParamNotNull(settings, nameof(settings));

            EmailFormat = settings.EmailFormat;
            UserPrincipalNameFormat = settings.UserPrincipalNameFormat;
            DisplayNameFormat = settings.DisplayNameFormat;
            Password = settings.Password;
            MailboxDatabase = settings.MailboxDatabase;
            IsFirstNameAvailable = settings.IsFirstNameAvailable;
            IsLastNameAvailable = settings.IsLastNameAvailable;
            IsDisplayNameAvailable = settings.IsDisplayNameAvailable;
            ActiveDirectoryAttributes = new ActiveDirectoryAttributeSettingsCollection(
                settings.ActiveDirectoryAttributes ?? new ActiveDirectoryAttributeSettingsCollection());
        }

        public PlaceholderComplex EmailFormat { get; set; }

        public PlaceholderComplex UserPrincipalNameFormat { get; set; }

        public PlaceholderComplex DisplayNameFormat { get; set; }

        public EncryptedString Password { get; set; }

        /// <summary>
        /// Null or empty lets the target choose the database.
        /// </summary>
        public string MailboxDatabase { get; set; }

        public bool IsFirstNameAvailable { get; set; }

        public bool IsLastNameAvailable { get; set; }

        public bool IsDisplayNameAvailable { get; set; }

        public ActiveDirectoryAttributeSettingsCollection ActiveDirectoryAttributes { get; set; }
    }
}
