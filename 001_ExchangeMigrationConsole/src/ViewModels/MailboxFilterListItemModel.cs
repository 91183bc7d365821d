/*
 * Gives a list item for a mailbox search filter its text and icon, chosen by the filter's runtime
 * type. Items count as equal when their texts match regardless of case.
 */
using System;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.MailboxSearching;
using C2Wpf.Controls.ViewModels;
using ExchangeMigration.Console.Properties;

namespace ExchangeMigration.Console.ViewModels
{
    /// <summary>
    /// Represents a list item model for a mailbox search filter.
    /// </summary>
    public class MailboxFilterListItemModel : ListItemModel<MailboxSearchFilter>, IEquatable<MailboxFilterListItemModel>
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the image to show with this text item.
        /// </summary>
        public System.Windows.Media.ImageSource Image
        {
            get
            {
                return m_image;
            }

            set
            {
                // Raises change notification so a bound view refreshes the icon.
                SetProperty(ref m_image, value);
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public MailboxFilterListItemModel(MailboxSearchFilter filter)
            : base(filter)
        {
            // Stays empty when no branch matches; then no image is created, and the text is left
            // as the base constructor set it.
            String strIcon = String.Empty;

            // The type checks run in order and only the first match applies.
            if (filter is MailboxSearchAllUsers)
            {
                m_strText = Resources.IDS_JOB_USERS_ALL_USERS_AD;
                strIcon = "/Images/Filter.All.Users.Small.png";
            }
            else if (filter is MailboxSearchPublicFolders)
            {
                m_strText = Resources.IDS_PUBLIC_FOLDERS;
                strIcon = "/Images/Filter.Public.Folders.Small.png";
            }
            else if (filter is MailboxSearchAllUsersOffice365)
            {
                m_strText = Resources.IDS_JOB_USERS_ALL_USERS_O365;
                strIcon = "/Images/Filter.All.Users.Small.png";
            }
            else if (filter is MailboxSearchUserOffice365  o365MBUser)
            {
                // For Office 365 mailbox and archive filters, the text is the email address of the
                // mailbox, cast to MigrationSourceMailbox.
                m_strText = ((MigrationSourceMailbox)o365MBUser.Mailbox).EmailAddress;
                strIcon = "/Images/Filter.Users.Small.png";
            }
            else if (filter is MailboxSearchArchiveOffice365 o365MBArchive)
            {
                m_strText = ((MigrationSourceMailbox)o365MBArchive.Mailbox).EmailAddress;
                strIcon = "/Images/Filter.Users.Small.png";
            }
            else if (filter is MailboxSearchEmailAddress mbSMTP)
            {
                // Email filters show the address pattern as it was entered.
                m_strText = mbSMTP.AddressPattern;
                strIcon = "/Images/Filter.Email.Small.png";
            }
            else if (filter is MailboxSearchOrganizationalUnit mbOU)
            {
                // Directory-based filters show the result of ToCanonicalName on their
                // distinguished name.
                m_strText = mbOU.DistinguishedName.ToCanonicalName();
                strIcon = "/Images/Filter.OU.Small.png";
            }
            else if (filter is MailboxSearchUser mbUser)
            {
                m_strText = mbUser.DistinguishedName.ToCanonicalName();
                strIcon = "/Images/Filter.Users.Small.png";
            }
            else if (filter is MailboxSearchGroup mbGroup)
            {
                m_strText = mbGroup.DistinguishedName.ToCanonicalName();
                strIcon = "/Images/Filter.Groups.Small.png";
            }

            if (!String.IsNullOrEmpty(strIcon))
            {
                // The path is relative, so RelativeOrAbsolute is needed for the Uri to be
                // accepted; the image is assigned to the field, so no change notification is
                // raised here.
                m_image = new System.Windows.Media.Imaging.BitmapImage(new Uri(strIcon, UriKind.RelativeOrAbsolute));
            }
        }

        #endregion

        #region IEquatable<MailboxFilterListItemModel> Related

        /// <inheritdoc />
        public Boolean Equals(MailboxFilterListItemModel other)
        {
            if (other == null)
            {
                return false;
            }

            // Equality uses only the shown text, ignoring case: a filter shown as "Sales" equals
            // one shown as "SALES", even if the underlying filter types differ.
            return other.Text.Equals(Text, StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        #region Private Members

        private System.Windows.Media.ImageSource m_image;

        #endregion
    }
}
