/*
 * Backs the IMAP "Folder filter" wizard page, turning the configuration's list of folder types
 * into one checkbox flag per type and back again. The constructor sets each flag from whether its
 * FolderDataType is in MigratedFolderTypes.FolderTypes. OnPageLeaving builds a new list from the
 * ticked flags and stores it in the configuration only when at least one type is chosen. The
 * archive option is shown only for Gmail sources.
 */
using System;
using System.Linq;

using System.Windows;

using C2Wpf.Common;
using C2Wpf.Common.Mvvm;

using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Connections;

namespace ExchangeMigration.Console.ViewModels.Wizards.Jobs
{
	class PageImapMigrationFoldersFilterViewModel : PageMigrationJobConfiguration
	{
		bool m_bIsDeleteItemsIncluded;

		public bool IsDeleteItemsIncluded
		{
			get => m_bIsDeleteItemsIncluded;
			set => SetProperty(ref m_bIsDeleteItemsIncluded, value);
		}

		bool m_bIsDraftsIncluded;

		public bool IsDraftsIncluded
		{
			get => m_bIsDraftsIncluded;
			set => SetProperty(ref m_bIsDraftsIncluded, value);
		}

		bool m_bIsEmailIncluded = true;

		public bool IsEmailIncluded
		{
			get => m_bIsEmailIncluded;
			set => SetProperty(ref m_bIsEmailIncluded, value);
		}

		bool m_bIsJunkIncluded;

		public bool IsJunkIncluded
		{
			get => m_bIsJunkIncluded;
			set => SetProperty(ref m_bIsJunkIncluded, value);
		}

		bool m_bIsSentItemsIncluded;

		public bool IsSentItemsIncluded
		{
			get => m_bIsSentItemsIncluded;
			set => SetProperty(ref m_bIsSentItemsIncluded, value);
		}

		bool m_bIsArchiveIncluded;

		public bool IsArchiveIncluded
		{
			get => m_bIsArchiveIncluded;
			set => SetProperty(ref m_bIsArchiveIncluded, value);
		}

		
		bool m_bIsOtherIncluded;

		public bool IsOtherIncluded
		{
			get => m_bIsOtherIncluded;
			set => SetProperty(ref m_bIsOtherIncluded, value);
		}

		/// <summary>
		/// Worked out on each read from the source connection's type. It is Visible only when the
		/// source is a GmailConnection.
		/// </summary>
		public Visibility VisibilityArchiveFolder
		{
			get => Configuration.SourceConnection is GmailConnection 
				? Visibility.Visible 
				: Visibility.Collapsed;
		}


		public PageImapMigrationFoldersFilterViewModel(MigrationJobConfigurationImapModel configuration, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox)
			: base("Folder filter", configuration, serviceDialogs, serviceMessageBox)
		{
			var migratedFolderTypes = configuration.MigratedFolderTypes;

			// Each flag is true exactly when its type is in the saved list, e.g. a list holding
			// Email and Junk ticks only those two boxes.
			m_bIsDeleteItemsIncluded = migratedFolderTypes.FolderTypes.Contains(FolderDataType.DeleteItems);
			m_bIsDraftsIncluded = migratedFolderTypes.FolderTypes.Contains(FolderDataType.Drafts);
			m_bIsEmailIncluded = migratedFolderTypes.FolderTypes.Contains(FolderDataType.Email);
			m_bIsJunkIncluded = migratedFolderTypes.FolderTypes.Contains(FolderDataType.Junk);
			m_bIsSentItemsIncluded = migratedFolderTypes.FolderTypes.Contains(FolderDataType.SentItems);
			m_bIsOtherIncluded = migratedFolderTypes.FolderTypes.Contains(FolderDataType.Other);
			// Archive is loaded here and saved later even when VisibilityArchiveFolder hides its
			// checkbox.
			m_bIsArchiveIncluded = migratedFolderTypes.FolderTypes.Contains(FolderDataType.Archive);
		}

		public override bool OnPageLeaving()
		{
			var migratedFolderTypes = new MigratedFolderTypes();
			// Cleared so the new list holds only the types ticked on this page, whatever the
			// MigratedFolderTypes constructor put in it.
			migratedFolderTypes.FolderTypes.Clear();

			// Types are added in a fixed order (Email, SentItems, DeleteItems, Junk, Drafts,
			// Archive, Other), not in the order they were ticked.
			if (m_bIsEmailIncluded)
			{
				migratedFolderTypes.FolderTypes.Add(FolderDataType.Email);
			}

			if (m_bIsSentItemsIncluded)
			{
				migratedFolderTypes.FolderTypes.Add(FolderDataType.SentItems); 
			}

			if (m_bIsDeleteItemsIncluded)
			{
				migratedFolderTypes.FolderTypes.Add(FolderDataType.DeleteItems); 
			}

			if (m_bIsJunkIncluded)
			{
				migratedFolderTypes.FolderTypes.Add(FolderDataType.Junk); 
			}

			if (m_bIsDraftsIncluded)
			{
				migratedFolderTypes.FolderTypes.Add(FolderDataType.Drafts);
			}

			if (m_bIsArchiveIncluded)
			{
				migratedFolderTypes.FolderTypes.Add(FolderDataType.Archive);
			}

			if (m_bIsOtherIncluded)
			{
				migratedFolderTypes.FolderTypes.Add(FolderDataType.Other);
			}

			// With no type ticked the page refuses to close, and the configuration keeps its
			// earlier list.
			if (migratedFolderTypes.FolderTypes.Count == 0)
			{
				ServiceMessageBox.ShowWarning(Properties.Resources.IDS_JOB_FOLDERFILTER_ANY_TYPE_OF_FOLDER_IS_NOT_SELECTED);
				return false;
			}

			Configuration.MigratedFolderTypes = migratedFolderTypes;

			return true;
		}
	}
}
