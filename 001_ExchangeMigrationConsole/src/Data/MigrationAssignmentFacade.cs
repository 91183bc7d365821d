/*
 * Wraps one stored MigrationAssignment as a row for the WPF mailbox grid. It turns the runtime
 * types of the assignment's source and target into mailbox types, display text, sort keys and
 * error flags. The constructor builds a TargetMatchingModel from the stored target, and the
 * licensing option is taken from that model. The Priority setter writes into the assignment and
 * then runs a callback supplied by the owner. TargetMatching and LicensingOption change only the
 * facade's own fields.
 */
using ExchangeMigration.Console.Models;
using ExchangeMigration.Console.Models.Office365;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.ViewModels;
using C2Common;
using C2Exchange.WebServices.Interfaces.Types;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Models.MailboxMatching;

namespace ExchangeMigration.Console.Data
{
	/// <summary>
	/// Wrapper for migration assignemnt with gui-related properties
	/// </summary>
	internal class MigrationAssignmentFacade : C2Wpf.Common.Mvvm.BindableBase
	{
		#region Members

		/// <summary>
		/// The wrapped assignment. Priority writes into it, and every display property reads from
		/// it. The constructor checks it is not null.
		/// </summary>
		private MigrationAssignment m_assignment;
		/// <summary>
		/// SetTargetMatchingModel replaces this in the constructor. The default stays only when the
		/// target is none of the types checked there.
		/// </summary>
		private TargetMatchingModel m_targetMatching = new TargetMatchingNoneModel();

		private LicensingOptionModel m_licensing;

		/// <summary>
		/// Runs after each Priority change. The constructor rejects null.
		/// </summary>
		private Action OnPriorityChange;

    #endregion Members

    #region Properties

		public int Priority
		{
			get
			{
				return m_assignment.Priority;
			}
			set
			{
				// The value is stored in the assignment before the notification and the callback
				// run, so both see it already changed.
				m_assignment.Priority = value;
				OnPropertyChanged("Priority");
				OnPriorityChange();
			}
		}

		public string MailboxTypeName
		{
			get
			{
				// The default branch also gives the primary label. MailboxType never yields None
				// for a source.
				switch(MailboxType)
				{
					case MailboxType.Archive:
						return Resources.IDS_JOB_TAB_MAILBOXES_GRID_EMAIL_TYPE_ARCHIVE;
					case MailboxType.PublicFolders:
						return Resources.IDS_JOB_TAB_MAILBOXES_GRID_EMAIL_TYPE_PUBLIC_FOLDERS;
					case MailboxType.Primary:
						return Resources.IDS_JOB_TAB_MAILBOXES_GRID_EMAIL_TYPE_PRIMARY;
					default:
						return Resources.IDS_JOB_TAB_MAILBOXES_GRID_EMAIL_TYPE_PRIMARY;
				}
			}
		}
		public MailboxType MailboxType
		{
			get
			{
				// Goes by the source's runtime type. Anything that is neither a public-folders
				// source nor a mailbox-archive source counts as primary.
				if (m_assignment.MigrationSource is MigrationSourcePublicFolders)
					return MailboxType.PublicFolders;
				else if (m_assignment.MigrationSource is MigrationSourceMailboxArchive)
					return MailboxType.Archive;
				else
					return MailboxType.Primary;
			}
		}

		public string SourceMatchingSorting
		{
			get
			{
				// needed due to same string tag for various enumerations and they should not be sorted in the same category
				return MailboxTypeName;
			}
		}
		public string TargetMailboxTypeName
		{
			get
			{
				// A target, unlike a source, can be None. That case reaches the default branch and
				// shows an empty string.
				switch(TargetMailboxType)
				{
					case MailboxType.Archive:
						return Resources.IDS_JOB_TAB_MAILBOXES_GRID_EMAIL_TYPE_ARCHIVE;
					case MailboxType.PublicFolders:
						return Resources.IDS_JOB_TAB_MAILBOXES_GRID_EMAIL_TYPE_PUBLIC_FOLDERS;
					case MailboxType.Primary:
						return Resources.IDS_JOB_TAB_MAILBOXES_GRID_EMAIL_TYPE_PRIMARY;
					default:
						return string.Empty;
				}
			}
		}
		public MailboxType TargetMailboxType
		{
			get
			{
				// Exchange archive and SMTP archive targets both count as archive, and
				// MigrationTargetNone gives None. Every other target type counts as primary.
				if (m_assignment.MigrationTarget is MigrationTargetPublicFolders)
					return MailboxType.PublicFolders;
				else if (m_assignment.MigrationTarget is MigrationTargetMailboxArchive || m_assignment.MigrationTarget is MigrationTargetSmtpArchive)
					return MailboxType.Archive;
				else if (m_assignment.MigrationTarget is MigrationTargetNone)
					return MailboxType.None;
				else
					return MailboxType.Primary;
			}
		}

    /// <summary>
    /// EmailAddress is for the sake of email sorting functionality only.
    /// </summary>
		public string SourceEmailAddress
		{
			get
			{
				// A source that is not a MigrationSourceMailbox shows its SourceName, so the
				// column still has a value to sort on. A mailbox source shows its e-mail address.
				if (m_assignment.MigrationSource is MigrationSourceMailbox == false)
					return m_assignment.MigrationSource.SourceName;
				var mailboxSource = m_assignment.MigrationSource as MigrationSourceMailbox;
				return mailboxSource.EmailAddress;
			}
		}

    public bool HasSourceIssues
    {
      get
      {
        // Only issues of type Error count. An empty list or warnings alone give false.
        return m_assignment.MigrationSource.Issues.Any(issue => issue.Type == ResourceIssueType.Error);
      }
    }

    public string TargetEmailAddress
		{
			get
			{
				// Tests the current matching model rather than the stored target, so it follows
				// changes made through TargetMatching.
				if (TargetMatching is TargetMatchingNoneModel)
					return Resources.IDS_MATCH_STATE_NOT_MATCHED;
				return TargetMatching.TargetUserDisplayName;
			}
		}

		public bool HasTargetIssues
		{
			get
			{
				return m_assignment.MigrationTarget.Issues.Any(issue => issue.Type == ResourceIssueType.Error);
			}
		}

		public string TargetIssuesDescription
		{
			get
			{
				// Uses the same test as HasTargetIssues. Any error gives the not-found tooltip
				// text, otherwise the result is empty.
				if (m_assignment.MigrationTarget.Issues.Any(issue => issue.Type == ResourceIssueType.Error))
					return Resources.IDS_JOB_TAB_MAILBOXES_GRID_TARGET_MAILBOX_TOOLTIP_NOT_FOUND;
				return string.Empty;
			}
		}
		public LicensingOptionModel LicensingOption
		{
			get
			{
				return m_licensing;
			}
			set
			{
				// Only the facade's field changes here. The wrapped assignment is not updated.
				SetProperty(ref m_licensing, value);
			}
		}

		public TargetMatchingModel TargetMatching
		{
			get
			{
				return m_targetMatching;
			}
			set
			{
				SetProperty(ref m_targetMatching, value);
			}
		}

		public string TargetMatchingSorting
		{
			get
			{
				// needed due to same string tag for various enumerations and they should not be sorted in the same category
				return m_targetMatching.GetType().ToString();
			}
		}

		public MigrationAssignment Data
		{
			get { return m_assignment; }
		}
    #endregion Properties

    #region Constructors
    
    /// <summary>
    /// Both arguments are required. The matching model and licensing option are built from the
    /// assignment before the constructor returns.
    /// </summary>
    public MigrationAssignmentFacade(MigrationAssignment assignment, Action onPriorityChange)
		{
			Ensure.ParamNotNull(assignment, "assignment");
			Ensure.ParamNotNull(onPriorityChange, "onPriorityChange");

			m_assignment = assignment;
			OnPriorityChange = onPriorityChange;
			SetTargetMatchingModel();
		}

		#endregion Constructors

		#region Private methods
		/// <summary>
		/// Sets target matching display model by database stored migratio assignment (what you see, when you analyse data in previous versions).
		/// </summary>
		private void SetTargetMatchingModel()
		{
			// The first matching type wins. Exchange archive and SMTP archive targets share one
			// model, and Exchange and SMTP mailboxes share another.
			if (m_assignment.MigrationTarget is MigrationTargetNone)
				m_targetMatching = new TargetMatchingNoneModel(m_assignment.MigrationTarget as MigrationTargetNone, m_assignment.MatchingDescription);
			else if (m_assignment.MigrationTarget is MigrationTargetMailboxArchive)
				m_targetMatching = new TargetMatchingArchiveMailboxModel(m_assignment.Enabled, m_assignment.MigrationTarget as MigrationTargetMailboxArchive, m_assignment.MatchingDescription);
			else if (m_assignment.MigrationTarget is MigrationTargetMailboxExchange)
				m_targetMatching = new TargetMatchingMailboxModel(m_assignment.Enabled, m_assignment.MigrationTarget as MigrationTargetMailboxExchange, m_assignment.MatchingDescription);
			else if (m_assignment.MigrationTarget is MigrationTargetSmtpArchive)
				m_targetMatching = new TargetMatchingArchiveMailboxModel(m_assignment.Enabled, m_assignment.MigrationTarget as MigrationTargetSmtpArchive, m_assignment.MatchingDescription);
			else if (m_assignment.MigrationTarget is MigrationTargetSmtpMailbox)
				m_targetMatching = new TargetMatchingMailboxModel(m_assignment.Enabled, m_assignment.MigrationTarget as MigrationTargetSmtpMailbox, m_assignment.MatchingDescription);
			else if (m_assignment.MigrationTarget is MigrationTargetMailboxNew)
			{
				var migrationTarget = m_assignment.MigrationTarget as MigrationTargetMailboxNew;
				// A new-mailbox target maps to the new-mailbox model only when CreateNewUser is
				// true. Otherwise it is shown as a match to an existing user.
				if (migrationTarget.CreateNewUser == true)
					m_targetMatching = new TargetMatchingNewMailboxModel(m_assignment.Enabled, migrationTarget, m_assignment.MatchingDescription);
				else
					m_targetMatching = new TargetMatchingUserModel(m_assignment.Enabled, migrationTarget, m_assignment.MatchingDescription);
			}
			else if (m_assignment.MigrationTarget is MigrationTargetPublicFolders)
				m_targetMatching = new TargetMatchingPublicFoldersModel(m_assignment.Enabled, m_assignment.MatchingDescription);

			// Runs after every branch, including when the default none model is kept, so the
			// model's active flag always mirrors Enabled.
			m_targetMatching.IsActive = m_assignment.Enabled;
			// The licensing option starts as the one the chosen model carries. Fields are set
			// directly here, so no change notifications are raised.
			m_licensing = m_targetMatching.LicensingOption;
		}
		#endregion Private methods
	}
}
