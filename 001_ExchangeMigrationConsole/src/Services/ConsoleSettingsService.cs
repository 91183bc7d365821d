/*
 * Holds the console's settings. Alert notification filters and per-job column layouts are cached
 * in memory and written to XML files under the program data folder. Reporting settings go straight
 * through to the injected storage, and the last sort column goes to the application's user
 * settings. The constructor reads both files once. After that, reads come from the cached copies,
 * and every change to a column layout rewrites the whole dictionary file.
 */
using C2ExchangeMigration.Common.MailboxColumns;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Console;
using C2ExchangeMigration.Common.Settings.Reporting;
using ExchangeMigration.Console.Data;
using System;
using System.IO;
using System.ComponentModel;
using C2Common.Patterns;
using C2ExchangeMigration.Common;
using ExchangeMigration.Console.Properties;
using C2Common.LogFile;

namespace ExchangeMigration.Console.Services
{
	internal class ConsoleSettingsService : IConsoleSettingsService
	{
		/// <summary>
		/// Used only for the reporting settings; alert and column settings never go through it.
		/// </summary>
		private IServiceSettingsStorage m_storage;
		private AlertsReportingConfiguration m_alertFilterSettings;
		private MigrationColumnsSettingsDictionary m_migrationJobsColumnsSettings;
		public ConsoleSettingsService( IServiceSettingsStorage storage )
		{
			m_storage = storage;
			ArchiveReader reader = new ArchiveReader();
			m_alertFilterSettings = reader.ReadArchive<AlertsReportingConfiguration>(Path.Combine(Directories.ProgramData, "Alerts.Notifications.xml"));
			SettingsLoader loader = new SettingsLoader(Path.Combine(Directories.ProgramData, "Migration.Jobs.Columns.Settings.2.xml"), true);
			// TryLoad gives an empty dictionary if the file is missing or unreadable, so every column
			// method below can use it at once.
			m_migrationJobsColumnsSettings = loader.TryLoad<MigrationColumnsSettingsDictionary>() ?? new MigrationColumnsSettingsDictionary();
		}

		/// <summary>
		/// The cached copy is replaced before the write. If writing fails, the exception is only
		/// logged, and later downloads still return the new settings while the file keeps the old
		/// ones.
		/// </summary>
		public void UploadAlertFilterSettings( AlertsReportingConfiguration alertFilterSettings )
		{
			try
			{
				m_alertFilterSettings = alertFilterSettings;
				ArchiveWriter writer = new ArchiveWriter();
				writer.WriteArchive(Path.Combine(Directories.ProgramData, "Alerts.Notifications.xml"), alertFilterSettings);
			}
			catch( Exception ex )
			{
				CLogFile.Instance.LogException(ex);
			}
		}

		public AlertsReportingConfiguration DownloadAlertFilterSettings()
		{
			return m_alertFilterSettings;
		}

		/// <summary>
		/// A job seen for the first time gets a default layout chosen by its type, and the
		/// dictionary is saved at once so the default survives a restart. Later calls return the
		/// stored instance whatever jobType is passed.
		/// </summary>
		public ColumnsCollectionBase DownloadJobColumnsSettings( Guid jobID, EnumSourceConnectionType jobType)
		{
			if(!m_migrationJobsColumnsSettings.ContainsKey(jobID))
			{
				m_migrationJobsColumnsSettings.Add(jobID, CreateColumnsCollection(jobType));
				SettingsLoader loader = new SettingsLoader(Path.Combine(Directories.ProgramData, "Migration.Jobs.Columns.Settings.2.xml"), true);
				loader.Store(m_migrationJobsColumnsSettings);
			}
			return m_migrationJobsColumnsSettings[jobID];
		}

		public void UploadJobColumnsSettings( Guid job, ColumnsCollectionBase settings )
		{
			// The indexer replaces an existing job's layout or adds one for a new job, and the
			// full dictionary is then stored.
			m_migrationJobsColumnsSettings[job] = settings;
			SettingsLoader loader = new SettingsLoader(Path.Combine(Directories.ProgramData, "Migration.Jobs.Columns.Settings.2.xml"), true);
			loader.Store(m_migrationJobsColumnsSettings);
		}

		private ColumnsCollectionBase CreateColumnsCollection(EnumSourceConnectionType jobType)
		{
			// Only Exchange gets the Exchange column set; every other source type falls back to
			// the IMAP set.
			if(jobType == EnumSourceConnectionType.Exchange)
			{
				return new ExchangeColumnsCollection();
			}
			else
			{
				return new ImapColumnsCollection();
			}
		}

		public void SaveSortSettings( string header, ListSortDirection direction )
		{
			// The sort choice is one application-wide value, not kept per job.
			Settings.Default.ColumnSettingsLastSortedName = header;
			Settings.Default.ColumnSettingsLastSortedDirection = direction;
			Settings.Default.Save();
		}

		public void RemoveJobViewSettings(Guid jobId)
		{
			// An unknown job returns without touching the file.
			if (!m_migrationJobsColumnsSettings.ContainsKey(jobId))
			{
				return;
			}
			m_migrationJobsColumnsSettings.Remove(jobId);
			SettingsLoader loader = new SettingsLoader(Path.Combine(Directories.ProgramData, "Migration.Jobs.Columns.Settings.2.xml"), true);
			loader.Store(m_migrationJobsColumnsSettings);
		}

        public MigrationReportingSettings DownloadReportingSettings()
        {
            return m_storage.DownloadReportingSettings();
        }

        public void UploadReportingSettings(MigrationReportingSettings settings)
        {
            m_storage.UploadReportingSettings(settings);
        }

    }
}
