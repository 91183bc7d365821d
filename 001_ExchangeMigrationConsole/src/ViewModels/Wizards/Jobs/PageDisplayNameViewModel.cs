/*
 * Backs the "General" page of a migration job wizard. It copies the job name and two nullable
 * options from a MigrationJobConfigurationModel, lets the user edit them through guarded setters,
 * and writes them back when the page is left. A null option in the configuration means it is not
 * supported, so its HasValue becomes a flag that picks the description text and decides whether
 * the value is saved or reset to null. The CSV and no-domain options are linked: choosing no
 * domain turns CSV on, and CSV can't be turned off while no domain is chosen.
 */
using System;

using C2Wpf.Common;
using C2Wpf.Common.Mvvm;

using ExchangeMigration.Console.Properties;

using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Connections;

namespace ExchangeMigration.Console.ViewModels.Wizards.Jobs
{
	class PageDisplayNameViewModel : PageMigrationJobConfiguration
	{
		string m_strMigrationJobName = string.Empty;

		bool m_bMigrateUsingCsv;

		/// <summary>
		/// Called with the new value only after MigrateUsingCSV really changes, not when the set is
		/// refused or the value is unchanged.
		/// </summary>
		public Action<bool> OnMigrateFromCsvChanged;

		bool m_bUseDomain;
		
		bool m_bUseNoDomain;
		
		bool m_bIsConnectionEditable;

		/// <summary>
		/// Stored apart from UseNoDomain; this setter changes only m_bUseDomain. While connection
		/// editing is disabled, a real change shows a message and is dropped.
		/// </summary>
		public bool UseDomain
		{
			get => m_bUseDomain;
			set
			{
				if (value == m_bUseDomain)
				{
					return;
				}

				if (!m_bIsConnectionEditable)
				{
					ServiceMessageBox.ShowInfo(Resources.IDS_MSG_OPTION_NOT_EDITABLE_ON_JOB_STARTED);
					return;
				}

				SetProperty(ref m_bUseDomain, value);
			}
		}

		public bool UseNoDomain
		{
			get => m_bUseNoDomain;
			set
			{
				if (value == m_bUseNoDomain)
				{
					return;
				}

				if (!m_bIsConnectionEditable)
				{
					ServiceMessageBox.ShowInfo(Resources.IDS_MSG_OPTION_NOT_EDITABLE_ON_JOB_STARTED);
					return;
				}

				SetProperty(ref m_bUseNoDomain, value);
				// Runs after m_bUseNoDomain is stored and passes through the same guards in the
				// CSV setter.
				if (m_bUseNoDomain)
				{
					MigrateUsingCSV = true;
				}
			}
		}

		public bool IsSourceDomainSupported
		{
			get;
		}

		public string MigrationJobName
		{
			get => m_strMigrationJobName;
			set => SetProperty(ref m_strMigrationJobName, value);
		}


		public bool MigrateUsingCSV
		{
			get => m_bMigrateUsingCsv;
			set
			{
				if (value == m_bMigrateUsingCsv)
				{
					return;
				}
				
				if (!m_bIsConnectionEditable)
				{
					ServiceMessageBox.ShowInfo(Resources.IDS_MSG_OPTION_NOT_EDITABLE_ON_JOB_STARTED);
					return;
				}

				// Keeps the rule set by UseNoDomain: with UseNoDomain true, setting false shows a
				// message and CSV stays true.
				if (!value && UseNoDomain)
				{
					ServiceMessageBox.ShowInfo(Resources.IDS_MSG_SHOULD_USE_CSV_ON_NO_DOMAIN);
					return;
				}

				SetProperty(ref m_bMigrateUsingCsv, value);

				OnMigrateFromCsvChanged?.Invoke(value);
			}
		}
		
		public bool MigrateUsingSCVSupported
		{
			get;
		}

		/// <summary>
		/// True only when the configuration's CSV option has a value and its UseNoDomain is null.
		/// </summary>
		public bool MigrateUsingCSVSupportedButSourceDomainNotSupported
		{
			get;
		}

		public string Description
		{
			get;
			private set;
		}

		public string CSVCheckBoxLabel
		{
			get;
			private set;
		}


		public PageDisplayNameViewModel(MigrationJobConfigurationModel configuration, bool bIsConnectionEditable, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox)
			: base("General", configuration, serviceDialogs, serviceMessageBox)
		{
			m_strMigrationJobName = configuration.MigrationJobName;

			// A null CSV option becomes false here, and MigrateUsingSCVSupported records that it
			// was null.
			m_bMigrateUsingCsv = configuration.MigrateUsingCSV.GetValueOrDefault();
			MigrateUsingSCVSupported = configuration.MigrateUsingCSV.HasValue;

			m_bUseNoDomain = configuration.UseNoDomain.GetValueOrDefault();
			m_bUseDomain = !m_bUseNoDomain;
			IsSourceDomainSupported = configuration.UseNoDomain.HasValue;

			MigrateUsingCSVSupportedButSourceDomainNotSupported = MigrateUsingSCVSupported && !IsSourceDomainSupported;

			m_bIsConnectionEditable = bIsConnectionEditable;

			UpdateDescription();
		}


		public override bool OnPageLeaving()
		{
			// Trimming first means a name made only of spaces counts as empty and keeps the user
			// on this page.
			MigrationJobName = MigrationJobName.Trim();
			if (string.IsNullOrEmpty(MigrationJobName))
			{
				ServiceMessageBox.ShowWarning(Resources.IDS_JOB_NAME_NOT_ENTER);
				return false;
			}

			// set name
			Configuration.MigrationJobName = MigrationJobName;
			// Unsupported options are written back as null, so the configuration still marks them
			// as unsupported.
			if (MigrateUsingSCVSupported)
			{
				Configuration.MigrateUsingCSV = MigrateUsingCSV;
			}
			else
			{
				Configuration.MigrateUsingCSV = null;
			}

			if (IsSourceDomainSupported)
			{
				Configuration.UseNoDomain = UseNoDomain;
			}
			else
			{
				Configuration.UseNoDomain = null;
			}

			return base.OnPageLeaving();
		}


		/// <summary>
		/// Chooses one of three descriptions: without CSV support the NO_CSV text, otherwise a text
		/// that depends on IsSourceDomainSupported. The checkbox label is set in every case, and
		/// this runs only from the constructor.
		/// </summary>
		private void UpdateDescription ()
		{
			if (MigrateUsingSCVSupported)
			{
				if (IsSourceDomainSupported)
				{
					Description = string.Format(Resources.IDS_JOB_TAB_GENERAL_DESCRIPTION_SOURCE_DOMAIN, Resources.IDS_PRIMARY_MAILBOXES_IMPLICITE);
				}
				else
				{
					Description = string.Format(Resources.IDS_JOB_TAB_GENERAL_DESCRIPTION_NO_SOURCE_DOMAIN, Resources.IDS_PRIMARY_MAILBOXES_IMPLICITE);
				}
			}
			else
			{
				Description = Resources.IDS_JOB_TAB_GENERAL_DESCRIPTION_NO_CSV;
			}
			
			CSVCheckBoxLabel = string.Format(Resources.IDS_JOB_TAB_GENERAL_USING_CSV_CHECKBOX, Resources.IDS_PRIMARY_MAILBOXES_IMPLICITE);
		}
	}
}
