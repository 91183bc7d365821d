/*
 * Supplies the sort keys and the row model for a grid of mailbox assignments. Three IComparable
 * key classes order entries by different mixes of priority, a text value and whether the mailbox
 * is an archive. MigrationAssignmentListItem wraps one MigrationAssignment in assignment,
 * description and statistics facades, and builds one key object per sortable column from them.
 * Only the priority key is rebuilt later, through a callback handed to the assignment facade; the
 * other keys are set once in the constructor.
 */
using System;
using C2ExchangeMigration.Common;
using System.Windows;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Properties;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Statistics;
using C2Common;
using C2ExchangeMigration.Engine.Services;

namespace ExchangeMigration.Console.Data
{
    #region Sortable data

    /// <summary>
    /// Compares by priority first, then by description, then puts an archive after a non-archive
    /// entry. Example: (1, "b", Primary) precedes (2, "a", Primary) because priority decides first,
    /// and (1, "a", Archive) follows (1, "a", Primary) because only the type differs.
    /// </summary>
    public class PrirityDescriptionAndMailboxType : System.IComparable
    {
        public int Priority
        {
            get; private set;
        }

        public string Description
        {
            get; private set;
        }

        public ExchangeMigration.Console.Data.MailboxType MailboxType
        {
            get; private set;
        }

        public PrirityDescriptionAndMailboxType(int nPriority, string strDescription, ExchangeMigration.Console.Data.MailboxType mailboxType)
        {
            Priority = nPriority;
            Description = strDescription;
            this.MailboxType = mailboxType;
        }

        public int CompareTo(object other)
        {
            PrirityDescriptionAndMailboxType cPDM_other = other as PrirityDescriptionAndMailboxType;

            if (cPDM_other != null)
            {
                int nResult = this.Priority.CompareTo(cPDM_other.Priority);

                if (nResult != 0)
                {
                    return nResult;
                }

                // Null descriptions compare as empty strings, so a null and an empty description
                // tie and fall through to the type check; String.Compare here uses the current
                // culture.
                if ((nResult = System.String.Compare(this.Description ?? "", cPDM_other.Description ?? "")) != 0)
                {
                    return nResult;
                }

                // Two archives, or two non-archive types such as primary and public folders,
                // compare as equal.
                if (this.MailboxType == ExchangeMigration.Console.Data.MailboxType.Archive && cPDM_other.MailboxType != ExchangeMigration.Console.Data.MailboxType.Archive)
                {
                    return 1;
                }
                else if (this.MailboxType != ExchangeMigration.Console.Data.MailboxType.Archive && cPDM_other.MailboxType == ExchangeMigration.Console.Data.MailboxType.Archive)
                {
                    return -1;
                }

                return 0;
            }

            // Any other object, including null, compares as equal instead of throwing.
            return 0;
        }
    }

    /// <summary>
    /// Compares by type first, so every non-archive entry precedes every archive entry, and the
    /// description only breaks ties. Example: (Archive, "a") follows (Primary, "z"), while
    /// (Primary, "a") precedes (PublicFolders, "b") because non-archive types are not told apart.
    /// </summary>
    public class MailboxTypeAndDescription : System.IComparable
    {
        public string Description { get; private set; }
        public ExchangeMigration.Console.Data.MailboxType MailboxType { get; private set; }

        public MailboxTypeAndDescription(string strDescription, ExchangeMigration.Console.Data.MailboxType mailboxType)
        {
            Description = strDescription;
            this.MailboxType = mailboxType;
        }

        public int CompareTo(object other)
        {
            MailboxTypeAndDescription cMTD_other = other as MailboxTypeAndDescription;

            if (cMTD_other != null)
            {
                if (this.MailboxType == ExchangeMigration.Console.Data.MailboxType.Archive && cMTD_other.MailboxType != ExchangeMigration.Console.Data.MailboxType.Archive)
                {
                    return 1;
                }
                else if (this.MailboxType != ExchangeMigration.Console.Data.MailboxType.Archive && cMTD_other.MailboxType == ExchangeMigration.Console.Data.MailboxType.Archive)
                {
                    return -1;
                }

                return System.String.Compare(this.Description ?? "", cMTD_other.Description ?? "");
            }

            return 0;
        }
    }

    /// <summary>
    /// Description decides first, and the archive check only separates entries whose descriptions
    /// compare equal, so a primary mailbox and an archive with the same address sit together,
    /// primary first.
    /// </summary>
    public class DescriptionAndMailboxType : System.IComparable
    {
        public string Description
        {
            get; private set;
        }

        public ExchangeMigration.Console.Data.MailboxType MailboxType
        {
            get; private set;
        }

        public DescriptionAndMailboxType(string strDescription, ExchangeMigration.Console.Data.MailboxType mailboxType)
        {
            Description = strDescription;
            this.MailboxType = mailboxType;
        }

        public int CompareTo(object other)
        {
            DescriptionAndMailboxType cDAM_other = other as DescriptionAndMailboxType;

            if (cDAM_other != null)
            {
                int nResult = System.String.Compare(this.Description ?? "", cDAM_other.Description ?? "");

                if (nResult != 0)
                {
                    return nResult;
                }

                if (this.MailboxType == ExchangeMigration.Console.Data.MailboxType.Archive && cDAM_other.MailboxType != ExchangeMigration.Console.Data.MailboxType.Archive)
                {
                    return 1;
                }
                else if (this.MailboxType != ExchangeMigration.Console.Data.MailboxType.Archive && cDAM_other.MailboxType == ExchangeMigration.Console.Data.MailboxType.Archive)
                {
                    return -1;
                }

                return 0;
            }

            return 0;
        }
    }
    #endregion

    /// <summary>
    /// One grid row per migration assignment; the facades carry the bound data, and each Sortable
    /// property pairs a shown text with a mailbox type for the grid to compare.
    /// </summary>
    class MigrationAssignmentListItem : BindableBase
    {
        public Guid AssignmentID { get; private set; }
        public MigrationAssignmentFacade Assignment { get; private set; }
        public MailboxDescriptionFacade Description { get; private set; }
        public MailboxMigrationStatisticsFacade Statistics { get; private set; }

        #region Sortable Mailbox columns
        public DescriptionAndMailboxType SortableDisplayName { get; private set; }
        public DescriptionAndMailboxType SortableEmailAddress { get; private set; }
        public MailboxTypeAndDescription SortableMailboxType { get; private set; }
        public DescriptionAndMailboxType SortableTargetEmailAddress { get; private set; }
        public MailboxTypeAndDescription SortableTargetMailboxType { get; private set; }

        /// <summary>
        /// Backing field for the only sort key that raises a change notification, since priority
        /// can change after the row is built.
        /// </summary>
        private PrirityDescriptionAndMailboxType m_SortablePriorityEmailAndMailboxType;
        public PrirityDescriptionAndMailboxType SortablePriorityEmailAndMailboxType
        {
            get => m_SortablePriorityEmailAndMailboxType;
            set => this.SetProperty(ref m_SortablePriorityEmailAndMailboxType, value);
        }
        #endregion

        private string m_strTooltipSourceIssue = string.Empty;
        public string TooltipSourceIssue
        {
            get
            {
                // Picks the not-started text when the migration has not started or has hit a
                // critical error, and the plain text otherwise.
                return Statistics.Condition.Status == MigrationStatus.NotStarted || Statistics.Condition.IsCriticalError
                    ? Resources.IDS_JOB_TAB_MAILBOXES_GRID_SOURCE_MAILBOX_TOOLTIP_NOT_FOUND_NOT_STARTED
                    : Resources.IDS_JOB_TAB_MAILBOXES_GRID_SOURCE_MAILBOX_TOOLTIP_NOT_FOUND;
            }

            set
            {
                SetProperty(ref m_strTooltipSourceIssue, value, nameof(TooltipSourceIssue));
            }
        }

        public MigrationAssignmentListItem(MigrationAssignment assignment)
        {
            AssignmentID = assignment.AssignmentID;
            // The facade receives a callback that replaces the priority key with one built from
            // the facade's current priority, source address and type; going through the property
            // setter raises the notification for that column.
            Assignment = new MigrationAssignmentFacade(assignment, () => SortablePriorityEmailAndMailboxType = new PrirityDescriptionAndMailboxType(Assignment.Priority, Assignment.SourceEmailAddress, Assignment.MailboxType));
            Description = new MailboxDescriptionFacade(assignment.MigrationSource);
            Statistics = new MailboxMigrationStatisticsFacade(assignment.AssignmentID);
            // The display-name key takes its type from the source object through
            // Description.SourceType, while the other source keys use the assignment's mailbox
            // type.
            SortableDisplayName = new DescriptionAndMailboxType(Description.DisplayName, Description.SourceType);
            SortableEmailAddress = new DescriptionAndMailboxType(Assignment.SourceEmailAddress, Assignment.MailboxType);
            // The type column uses the source address as tie-breaker, so rows on the same side of
            // the archive split are ordered by address.
            SortableMailboxType = new MailboxTypeAndDescription(Assignment.SourceEmailAddress, Assignment.MailboxType);
            SortableTargetEmailAddress = new DescriptionAndMailboxType(Assignment.TargetEmailAddress, Assignment.TargetMailboxType);
            SortableTargetMailboxType = new MailboxTypeAndDescription(Assignment.TargetEmailAddress, Assignment.TargetMailboxType);
            SortablePriorityEmailAndMailboxType = new PrirityDescriptionAndMailboxType(Assignment.Priority, Assignment.SourceEmailAddress, Assignment.MailboxType);
        }
    }
}
