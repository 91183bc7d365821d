/*
 * Wraps one MigrationAssignment as a bindable row of the mailbox matching list. The constructor
 * keeps the migration source and turns the assignment's target into a matching TargetMatchingModel
 * subclass. The name, type and sorting properties are all read from those two objects.
 * GetMigrationAssignment turns the row back into a new assignment with the same ID and source.
 * AssignUser swaps the target, resets the statistics and raises a change for every property.
 */
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Data;
using ExchangeMigration.Console.Models.MailboxMatching;
using ExchangeMigration.Console.Properties;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;
using System;
using System.Diagnostics.CodeAnalysis;

namespace ExchangeMigration.Console.ViewModels.MailboxMatching
{
    internal class MailboxMatchingEntryModel : BindableBase
    {
        private TargetMatchingModel m_targetMailbox;
        private MigrationSource m_source;

        public Guid AssignmentID { get; private set; }
        /// <summary>
        /// The active flag lives on the target model, so replacing the target also replaces this
        /// value. The setter raises a change for all properties, not only IsActive.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return m_targetMailbox.IsActive;
            }

            set
            {
                m_targetMailbox.IsActive = value;
                OnAnyPropertyChanged();
            }
        }

        public string FirstName
        {
            get
            {
                MigrationSourceMailbox sourceMailbox = m_source as MigrationSourceMailbox;
                if (sourceMailbox == null) return string.Empty;
                else return sourceMailbox.FirstName;
            }
        }

        public string LastName
        {
            get
            {
                MigrationSourceMailbox sourceMailbox = m_source as MigrationSourceMailbox;
                if (sourceMailbox == null) return string.Empty;
                else return sourceMailbox.LastName;
            }
        }

        public string EmailAddress
        {
            get
            {
                MigrationSourceMailbox sourceMailbox = m_source as MigrationSourceMailbox;
                // Sources that are not a MigrationSourceMailbox have no address here, so the
                // source name is shown instead. FirstName and LastName give empty text for such
                // sources.
                if (sourceMailbox == null) return m_source.SourceName;
                else return sourceMailbox.EmailAddress;
            }
        }

        public MigrationSource MigrationSource
        {
            get { return m_source; }
        }

        /// <summary>
        /// The properties ending in Sorting give the grid plain strings to sort on; this one sorts
        /// by the localized source type name.
        /// </summary>
        public string SourceTypeNameSorting
        {
            get { return SourceMailboxTypeName;  }
        }

        public TargetMatchingModel TargetMatching
        {
            get { return m_targetMailbox; }
            set { SetProperty(ref m_targetMailbox, value); }
        }

        public string TargetMatchingSorting
        {
            // Sorts by the full name of the target model's runtime type, which groups rows by kind
            // of matching rather than by mailbox. It needs a target to be set.
            get { return m_targetMailbox.GetType().ToString(); }
        }

        public string TargetTypeNameSorting
        {
            get { return TargetMailboxTypeName; }
        }

        public MailboxType SourceMailboxType
        {
            get
            {
                // Public folders and archive are tested first, and any other source counts as
                // Primary.
                if (m_source is MigrationSourcePublicFolders) return MailboxType.PublicFolders;
                if (m_source is MigrationSourceMailboxArchive) return MailboxType.Archive;
                return MailboxType.Primary;
            }
        }

        public string SourceMailboxTypeName
        {
            get
            {
                switch (SourceMailboxType)
                {
                    case MailboxType.Archive: return Resources.IDS_MAILBOXTYPE_NAME_ARCHIVE;
                    case MailboxType.PublicFolders: return Resources.IDS_MAILBOXTYPE_NAME_PUBLIC_FOLDERS;
                    case MailboxType.Primary: return Resources.IDS_MAILBOXTYPE_NAME_PRIMARY;
                    default: return string.Empty;
                }
            }
        }

        public MailboxType TargetMailboxType
        {
            get
            {
                if (m_targetMailbox is TargetMatchingPublicFoldersModel) return MailboxType.PublicFolders;
                if (m_targetMailbox is TargetMatchingArchiveMailboxModel) return MailboxType.Archive;
                // MailboxType.None has no case in TargetMailboxTypeName, so a row matched to
                // nothing shows an empty type name.
                if (m_targetMailbox is TargetMatchingNoneModel) return MailboxType.None;
                return MailboxType.Primary;
            }
        }

        public string TargetMailboxTypeName
        {
            get
            {
                switch (TargetMailboxType)
                {
                    case MailboxType.Archive:       return Resources.IDS_MAILBOXTYPE_NAME_ARCHIVE;
                    case MailboxType.PublicFolders: return Resources.IDS_MAILBOXTYPE_NAME_PUBLIC_FOLDERS;
                    case MailboxType.Primary:       return Resources.IDS_MAILBOXTYPE_NAME_PRIMARY;
                    default:                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Null when the row comes from the single-argument constructor. The three-argument
        /// constructor sets it, and AssignUser resets it.
        /// </summary>
        public MailboxMatchingMigrationStatistics Statistics { get; set; }

        [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly")]
        public MailboxMatchingEntryModel(MigrationAssignment assignment)
        {
            m_source = assignment.MigrationSource;
            // The source is read before the check, so a null assignment throws
            // NullReferenceException. A null source throws ArgumentNullException.
            if (m_source == null) throw new ArgumentNullException("assignment.MigrationSource");

            AssignmentID = assignment.AssignmentID;

            // A null target fails every is-test below, so this None model stays in place.
            if (assignment.MigrationTarget == null) m_targetMailbox = new TargetMatchingNoneModel();

            // Branches are tested in order and the first match wins, so a type matching several
            // checks takes the earlier branch. Each model gets the enabled flag and the matching
            // description, except the None model, which gets only the description.
            if (assignment.MigrationTarget is MigrationTargetNone)
                m_targetMailbox = new TargetMatchingNoneModel(assignment.MigrationTarget as MigrationTargetNone, assignment.MatchingDescription);
            
            else if (assignment.MigrationTarget is MigrationTargetPublicFolders)
                m_targetMailbox = new TargetMatchingPublicFoldersModel(assignment.Enabled, assignment.MatchingDescription);

            else if (assignment.MigrationTarget is MigrationTargetMailboxArchive)
                m_targetMailbox = new TargetMatchingArchiveMailboxModel(assignment.Enabled, (assignment.MigrationTarget as MigrationTargetMailboxArchive), assignment.MatchingDescription);

            else if (assignment.MigrationTarget is MigrationTargetMailboxExchange)
                m_targetMailbox = new TargetMatchingMailboxModel(assignment.Enabled, (assignment.MigrationTarget as MigrationTargetMailboxExchange), assignment.MatchingDescription);

            else if (assignment.MigrationTarget is MigrationTargetSmtpArchive)
                m_targetMailbox = new TargetMatchingArchiveMailboxModel(assignment.Enabled, (assignment.MigrationTarget as MigrationTargetSmtpArchive), assignment.MatchingDescription);

            else if (assignment.MigrationTarget is MigrationTargetSmtpMailbox)
                m_targetMailbox = new TargetMatchingMailboxModel(assignment.Enabled, (assignment.MigrationTarget as MigrationTargetSmtpMailbox), assignment.MatchingDescription);

            else if (assignment.MigrationTarget is MigrationTargetMailboxNew newExchangeTarget)
            {
                // A new Exchange target becomes a new-mailbox row when CreateNewUser is set, and a
                // user row otherwise.
                if (newExchangeTarget.CreateNewUser) m_targetMailbox = new TargetMatchingNewMailboxModel(assignment.Enabled, newExchangeTarget, assignment.MatchingDescription);
                else m_targetMailbox = new TargetMatchingUserModel(assignment.Enabled, newExchangeTarget, assignment.MatchingDescription);
            }
        }

        public MailboxMatchingEntryModel(MigrationAssignment assignment, MigrationCondition condition, double dPrecentage)
            : this(assignment)
        {
            // dPrecentage is a fraction; the statistics class scales it to a whole percentage.
            Statistics = new MailboxMatchingMigrationStatistics(condition, dPrecentage);
        }

        public MigrationAssignment GetMigrationAssignment()
        {
            // Each call builds a new assignment rather than editing a stored one. Its enabled
            // flag, target and description come from the current target model.
            var assignment = new MigrationAssignment(AssignmentID, m_source);
            assignment.Enabled = this.TargetMatching.IsActive;
            assignment.MigrationTarget = TargetMatching.GetMigrationTarget();
            assignment.MatchingDescription = TargetMatching.GetMatchingDescription();

            return assignment;
        }

        public void AssignUser(TargetMatchingModel targetUser)
        {
            m_targetMailbox = targetUser;
            // Any real target becomes active and the None model inactive, overriding what the
            // passed model held. The statistics restart at NotMigrated with 0 percent.
            m_targetMailbox.IsActive = !(targetUser is TargetMatchingNoneModel);
            Statistics = new MailboxMatchingMigrationStatistics(new MigrationCondition(MigrationStatus.NotMigrated), 0.0);

            OnAnyPropertyChanged();
        }
    }
}
