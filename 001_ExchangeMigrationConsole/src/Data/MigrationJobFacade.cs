/*
 * Holds the editable settings of one migration job as plain properties for the GUI. It converts
 * them to and from the stored MigrationJobExchange or MigrationJobImap settings. Loading a stored
 * job dispatches on its runtime type to a matching private Update overload. GetMigrationJob goes
 * the other way and builds a new stored job; every job type other than IMAP becomes an Exchange
 * job. Update(MigrationJobFacade) copies another facade into this one and then raises one change
 * notification. The scheduler tooltip is rebuilt from the schedule and the statistics on every
 * read.
 */
using ExchangeMigration.Console.Converters;
using ExchangeMigration.Console.Properties;
using C2Common;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.MailboxSearching;
using C2ExchangeMigration.Common.Settings.Scheduler;
using C2ExchangeMigration.Common.Settings.Automatch;
using System;
using System.Linq;
using System.Text;
using C2Wpf.Common.Mvvm;
using System.Globalization;
using ExchangeMigration.Console.Converters;

namespace ExchangeMigration.Console.Data
{
	/// <summary>
	/// GUI facade for job launcher
	/// </summary>
	internal class MigrationJobFacade : BindableBase
	{
		#region Public properties

		/// <summary>
		/// Set only by the Update overloads. The parameterless constructor leaves it at the enum's
		/// default value.
		/// </summary>
		public EnumSourceConnectionType MigrationJobType { get; private set; }

		public Guid ID { get; set; }

		public string JobName { get; set; }

		public Guid TargetConnectionID { get; set; }

		public Guid SourceConnectionID { get; set; }

		public MailboxesSearchSettings MailboxSearchSettings { get; private set; }

		public MigrationJobScheduleSettings SchedulerSettings { get; set; }

		/// <summary>
		/// Built on each read from the schedule description and the statistics' next start time.
		/// </summary>
		public string SchedulerTooltip
		{ get { return GetSchedulerTooltip(ID, SchedulerSettings.Scheduler); }}

		public MigrationTimeFiltering TimeFilterSettings { get; set; }

		public MigratedFolderTypes FolderFilterSettings { get; set; }

		public MailboxCreationSettings MailboxCreationSettings { get; set; }

		public AutomatchSettings AutomatchSettings { get; set; }

		/// <summary>
		/// Nullable. GetMigrationJob stores null as false, and loading an IMAP job leaves this
		/// value untouched.
		/// </summary>
		public bool? MigrateFromCsv { get; set; }

		/// <summary>
		/// Mapped to and from the MigrationType flags of an Exchange job. An IMAP job always loads
		/// with primary on.
		/// </summary>
		public bool MigratePrimaryMailboxes { get; set; }
		public bool MigrateArchiveMailboxes { get; set; }

		public int ConcurrencySettings { get; set; }

		public long AllowedMessageSize { get; set; }

		public int Priority { get; set; }

		public MigrationJobStatisticsFacade Statistics { get; private set; }

    public bool MigrateFromOffice365 { get; set; }
    public bool UseNoDomain { get; set; }
    #endregion Public properties
    
		#region Constructors
		
    /// <summary>
    /// Defaults for a new job: a new ID with a statistics facade keyed by it, no source or target
    /// connection, two concurrent migrations and a 150 MB size limit from Bytes.FromMB.
    /// AutomatchSettings and MigrateFromCsv stay null.
    /// </summary>
    public MigrationJobFacade()
		{
			ID = Guid.NewGuid();
			SourceConnectionID = Guid.Empty;
			TargetConnectionID = Guid.Empty;
			TimeFilterSettings = new MigrationTimeFiltering();
			SchedulerSettings = new MigrationJobScheduleSettings();
			MailboxSearchSettings = new MailboxesSearchSettings();
			Statistics = new MigrationJobStatisticsFacade(ID);
			FolderFilterSettings = new MigratedFolderTypes();
			MailboxCreationSettings = new MailboxCreationSettings();
			ConcurrencySettings = 2;
			AllowedMessageSize = (long)Bytes.FromMB(150);
      UseNoDomain = false;
    }

		public MigrationJobFacade(MigrationJob job)
		{
			// Casting to dynamic moves overload resolution to run time, so the job's runtime type
			// picks Update(MigrationJobExchange) or Update(MigrationJobImap). The private
			// overloads can be bound because the call is made inside this class. A job of any
			// other runtime type matches no overload, and the runtime binder throws.
			Update(job as dynamic);
		}
		
		#endregion Constructors

		#region Public methods

		/// <summary>
		/// Copies every setting from another facade. Time filter, folder types, schedule and
		/// mailbox creation settings become new objects, with the scheduler cloned.
		/// MailboxSearchSettings and AutomatchSettings are the same references as in the source
		/// facade. Statistics is not copied, so this facade keeps the statistics object it already
		/// had.
		/// </summary>
		public void Update(MigrationJobFacade job)
		{
			MigrationJobType = job.MigrationJobType;
			ConcurrencySettings = job.ConcurrencySettings;
			AllowedMessageSize = job.AllowedMessageSize;
			ID = job.ID;
			JobName = job.JobName;
			Priority = job.Priority;
			SourceConnectionID = job.SourceConnectionID;
			TargetConnectionID = job.TargetConnectionID;
			TimeFilterSettings = new MigrationTimeFiltering(job.TimeFilterSettings.Direction, job.TimeFilterSettings.MigrationFrameStartingDate, job.TimeFilterSettings.MigrateAllContacts);
			FolderFilterSettings = new MigratedFolderTypes(job.FolderFilterSettings.FolderTypes);
			SchedulerSettings = new MigrationJobScheduleSettings(job.SchedulerSettings.Scheduler?.Clone(), job.SchedulerSettings.Enable, job.SchedulerSettings.IsRescan);
			MailboxCreationSettings = new MailboxCreationSettings(job.MailboxCreationSettings);
			MailboxSearchSettings = job.MailboxSearchSettings;
			AutomatchSettings = job.AutomatchSettings;
      MigrateFromOffice365 = job.MigrateFromOffice365;
			MigrateFromCsv = job.MigrateFromCsv;
      MigratePrimaryMailboxes = job.MigratePrimaryMailboxes;
      MigrateArchiveMailboxes = job.MigrateArchiveMailboxes;
      UseNoDomain = job.UseNoDomain;

			// Auto-properties raise no notifications of their own, so this one call after all
			// assignments tells bindings the facade changed.
			OnAnyPropertyChanged();
		}

		/// <summary>
		/// Loads an Exchange job. The primary and archive switches are read from the flags; for
		/// example, PrimaryMailboxes | ArchiveMailboxes turns both on.
		/// </summary>
		private void Update(MigrationJobExchange job)
		{
			ID = job.UniqueID;
			MigrationJobType = EnumSourceConnectionType.Exchange;
			Priority = job.Priority;
			JobName = job.DisplayName;
			ConcurrencySettings = job.ConcurrentMigrationsCount;
			MailboxSearchSettings = job.MailboxesSearchSettings;
			FolderFilterSettings = new MigratedFolderTypes(job.MigaratedFolderTypes.FolderTypes);
			TimeFilterSettings = new MigrationTimeFiltering(job.MigrationTimeFiltering.Direction, job.MigrationTimeFiltering.MigrationFrameStartingDate, job.MigrationTimeFiltering.MigrateAllContacts);
			SchedulerSettings = new MigrationJobScheduleSettings(job.MigrationScheduler.Scheduler?.Clone(), job.MigrationScheduler.Enable, job.MigrationScheduler.IsRescan);
      // Created after ID is assigned, so the statistics facade is keyed by the loaded job's ID.
      Statistics = new MigrationJobStatisticsFacade(ID);
			SourceConnectionID = job.SourceConnectionID;
			TargetConnectionID = job.TargetConnectionID;
			MailboxCreationSettings = new MailboxCreationSettings(job.MailboxesCreationSettings);
			AllowedMessageSize = job.AllowedMessageSize;
			AutomatchSettings = job.AutomatchSettings;
      MigrateFromOffice365 = job.MigrateFromOffice365;

			MigrateFromCsv = job.MigrateFromCsv;

      MigratePrimaryMailboxes = job.MigrationType.HasFlag(MigrationType.PrimaryMailboxes);
      MigrateArchiveMailboxes = job.MigrationType.HasFlag(MigrationType.ArchiveMailboxes);

      UseNoDomain = job.UseNoDomain;
    }

		/// <summary>
		/// Loads an IMAP job. Mailbox search, Office 365 and no-domain settings get defaults, and
		/// primary migration is forced on. MigrateFromCsv and MigrateArchiveMailboxes keep whatever
		/// values they already had.
		/// </summary>
		private void Update(MigrationJobImap job)
		{
			ID = job.UniqueID;
			MigrationJobType = EnumSourceConnectionType.IMAP;
			Priority = job.Priority;
			JobName = job.DisplayName;
			FolderFilterSettings = new MigratedFolderTypes(job.MigaratedFolderTypes.FolderTypes);
			TimeFilterSettings = new MigrationTimeFiltering(job.MigrationTimeFiltering.Direction, job.MigrationTimeFiltering.MigrationFrameStartingDate, job.MigrationTimeFiltering.MigrateAllContacts);
			SchedulerSettings = new MigrationJobScheduleSettings(job.MigrationScheduler.Scheduler?.Clone(), job.MigrationScheduler.Enable, job.MigrationScheduler.IsRescan);
			MailboxSearchSettings = new MailboxesSearchSettings();
			ConcurrencySettings = job.ConcurrentMigrationsCount;
      // Created after ID is assigned, so it is keyed by the loaded job's ID.
      Statistics = new MigrationJobStatisticsFacade(ID);
			TargetConnectionID = job.TargetConnectionID;
			SourceConnectionID = job.SourceConnectionID;
			MailboxCreationSettings = new MailboxCreationSettings(job.MailboxesCreationSettings);
			AllowedMessageSize = job.AllowedMessageSize;
			AutomatchSettings = job.AutomatchSettings;
      MigrateFromOffice365 = false;
      MigratePrimaryMailboxes = true;
      UseNoDomain = false;
    }

		/// <summary>
		/// Builds a new stored job from the current values. The shared settings below are set after
		/// the type-specific part.
		/// </summary>
		public C2ExchangeMigration.Common.Settings.MigrationJob GetMigrationJob()
		{
			C2ExchangeMigration.Common.Settings.MigrationJob migrationJob;
			switch (MigrationJobType)
			{
				case EnumSourceConnectionType.IMAP:
					migrationJob = new MigrationJobImap(ID);
					break;
				default:
					// Sets the Exchange-only settings. For example, primary on and archive off
					// gives PrimaryMailboxes | None, which is PrimaryMailboxes; both off gives
					// None; a null MigrateFromCsv is stored as false.
					var exchangeJob = new MigrationJobExchange(ID)
          {
            MailboxesSearchSettings = MailboxSearchSettings,
						MigrateFromOffice365 = MigrateFromOffice365,
						MigrateFromCsv = MigrateFromCsv ?? false,
            MigrationType = (MigratePrimaryMailboxes ? MigrationType.PrimaryMailboxes : MigrationType.None) | (MigrateArchiveMailboxes ? MigrationType.ArchiveMailboxes : MigrationType.None),
            UseNoDomain = this.UseNoDomain
          };
					migrationJob = exchangeJob;
					break;
			}
			
			migrationJob.Priority = Priority;
			migrationJob.DisplayName = JobName;
			migrationJob.ConcurrentMigrationsCount = ConcurrencySettings;
			migrationJob.MailboxesCreationSettings = new MailboxCreationSettings(MailboxCreationSettings);
			migrationJob.MigaratedFolderTypes = new MigratedFolderTypes(FolderFilterSettings.FolderTypes);
			// A null scheduler stays null through ?.; otherwise the stored job gets its own clone.
			migrationJob.MigrationScheduler = new MigrationJobScheduleSettings(SchedulerSettings.Scheduler?.Clone(), SchedulerSettings.Enable, SchedulerSettings.IsRescan);
			migrationJob.MigrationTimeFiltering = new MigrationTimeFiltering(TimeFilterSettings.Direction, TimeFilterSettings.MigrationFrameStartingDate, TimeFilterSettings.MigrateAllContacts);
			migrationJob.SourceConnectionID = SourceConnectionID;
			migrationJob.TargetConnectionID = TargetConnectionID;
			// AutomatchSettings, like the Exchange search settings above, is passed as the same
			// reference rather than rebuilt.
			migrationJob.AutomatchSettings = AutomatchSettings;
			migrationJob.AllowedMessageSize = AllowedMessageSize;
			return migrationJob;
		}
		/// <summary>
		/// Returns two lines. The first is the schedule described by
		/// ConverterSchedulerTypeToDescription with the invariant culture. The second is the
		/// next-start-time label followed by Statistics.NextStartTime.
		/// </summary>
		private string GetSchedulerTooltip(Guid jobID, ISchedule schedule)
		{
			StringBuilder sb = new StringBuilder();
			string scheduleType =  new ConverterSchedulerTypeToDescription().Convert(schedule, typeof(string), null, CultureInfo.InvariantCulture) as string;
			sb.AppendLine(scheduleType);
			sb.Append(Resources.IDS_MIGRATION_PROGRESS_BOX_NEXT_START_TIME + " " + Statistics.NextStartTime);

			return sb.ToString();
		}

		#endregion Public methods
	}
}
