/*
 * Shared base for wizard pages that pick a job's source Exchange connection and its mailbox
 * filters. The constructor checks its services and wraps each condition and exclusion of the
 * configuration's MailboxesSearchSettings in a MailboxFilterListItemModel. It then listens for
 * changes to both lists. Every change to either list raises FiltersChanged, and a change to the
 * inclusions also recomputes PublicFoldersIncluded, which is true when any inclusion holds a
 * MailboxSearchPublicFolders. Subclasses fill the connection combo box and use SelectConnection to
 * choose an entry by ID, while the two remove commands act on the items selected in the view.
 */
using C2Common;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Connections;
using C2ExchangeMigration.Common.Settings.MailboxSearching;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls;
using C2Wpf.Controls.ViewModels;
using ExchangeMigration.Console.Models;
using ExchangeMigration.Console.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace ExchangeMigration.Console.ViewModels.Wizards.Jobs
{
	abstract class PageSourceMailboxesViewModel : PageMigrationJobConfiguration
	{
		bool m_bPublicFoldersIncluded;

		protected IServiceConnections ServiceConnections
		{
			get;
			private set;
		}

		protected IServiceMigrationJobs ServiceMigrationJobs
		{
			get;
			private set;
		}

		/// <summary>
		/// Checked for null in the constructor, so subclasses can use it without their own check.
		/// </summary>
		protected readonly IMigrationExchangeService m_serviceExchange;

		/// <summary>
		/// Raised after any change to Inclusions or Exclusions, whichever list sent it.
		/// </summary>
		public event Action FiltersChanged;

		public bool IsConnectionEditable
		{
			get;
			private set;
		}

		public ConnectionsComboBoxViewModel ConnectionsComboBox
		{
			get;
			private set;
		}

		public ListItemCollection<MailboxFilterListItemModel> Inclusions
		{
			get;
			private set;
		}

		public ListItemCollection<MailboxFilterListItemModel> Exclusions
		{
			get;
			private set;
		}

		public RelayCommand<IEnumerable<object>> CommandRemoveInclusions
		{
			get;
			private set;
		}

		public RelayCommand<IEnumerable<object>> CommandRemoveExclusions
		{
			get;
			private set;
		}

		public string PFLicensesDescription
		{
			get;
			private set;
		}

		protected PageSourceMailboxesViewModel(MigrationJobConfigurationExchangeModel configuration, bool bIsConnectionEditable, IMigrationExchangeService serviceExchange, IServiceConnections serviceConnections, IServiceMigrationJobs serviceMigrationJobs, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox)
			: base("Source mailboxes", configuration, serviceDialogs, serviceMessageBox)
		{
			Ensure.ParamNotNull(serviceConnections, nameof(serviceConnections));
			Ensure.ParamNotNull(serviceMigrationJobs, nameof(serviceMigrationJobs));
			Ensure.ParamNotNull(serviceExchange, nameof(serviceExchange));

			m_serviceExchange = serviceExchange;

			IsConnectionEditable = bIsConnectionEditable;

			ServiceConnections = serviceConnections;
			ServiceMigrationJobs = serviceMigrationJobs;

			ConnectionsComboBox = new ConnectionsComboBoxViewModel(Properties.Resources.IDS_COMMAND_ADD_NEW_SOURCE_CONNECTION, Properties.Resources.IDS_COMMAND_MANAGE_SOURCE_CONNECTION);

			var inclusions = configuration.MailboxesSearchSettings.Conditions.Select(element => new MailboxFilterListItemModel(element));
			var exclusions = configuration.MailboxesSearchSettings.Exclusions.Select(element => new MailboxFilterListItemModel(element));

			// Both lists are filled from the configuration before the handlers are attached, so
			// these first items raise no CollectionChanged. The cast to ObservableCollection gives
			// access to that event, and only later edits reach OnFiltersCollectionChanged.
			Inclusions = new ListItemCollection<MailboxFilterListItemModel>(inclusions);
			Exclusions = new ListItemCollection<MailboxFilterListItemModel>(exclusions);

			(Inclusions as ObservableCollection<MailboxFilterListItemModel>).CollectionChanged += new NotifyCollectionChangedEventHandler(OnFiltersCollectionChanged);
			(Exclusions as ObservableCollection<MailboxFilterListItemModel>).CollectionChanged += new NotifyCollectionChangedEventHandler(OnFiltersCollectionChanged);

			CommandRemoveInclusions = new RelayCommand<IEnumerable<object>>(OnCommandRemoveInclusions, OnCanExecuteCommandRemove);
			CommandRemoveExclusions = new RelayCommand<IEnumerable<object>>(OnCommandRemoveExclusions, OnCanExecuteCommandRemove);

			// Set on the field directly to give the starting value without a change notification.
			// Later updates go through the property.
			m_bPublicFoldersIncluded = Inclusions.Any(element => element.Value is MailboxSearchPublicFolders);

			PFLicensesDescription = string.Format (Properties.Resources.IDS_JOB_USERS_DESCRIPTION_INFO_PUBLIC_FOLDERS_LICENSES, 100);
		}

		public bool PublicFoldersIncluded
		{
			get => m_bPublicFoldersIncluded;
			set => SetProperty(ref m_bPublicFoldersIncluded, value);
		}

		/// <summary>
		/// Skips entries that are not ComboBoxItemConnectionModel and selects the first one whose
		/// ConnectionID matches. With no match, the current selection stays as it is.
		/// </summary>
		protected void SelectConnection(Guid connectionId)
		{
			var itemConnection = ConnectionsComboBox
				.Items
				.OfType<ComboBoxItemConnectionModel>()
				.Where(item => item.ConnectionID == connectionId)
				.FirstOrDefault();

			if (itemConnection != null)
			{
				ConnectionsComboBox.SelectedItem = itemConnection;
			}
		}

		void OnFiltersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Only inclusions are checked for a public folders condition, so a change to the
			// exclusions skips the recount.
			if (sender == Inclusions)
			{
				PublicFoldersIncluded = Inclusions.Any(element => element.Value is MailboxSearchPublicFolders);
			}

			FiltersChanged?.Invoke();
		}

		protected virtual void OnCommandRemoveInclusions (IEnumerable<object> objects)
		{
			try
			{
				// Passes on only the MailboxFilterListItemModel entries of the selection. Any
				// failure is shown to the user instead of being thrown.
				Inclusions.Remove(objects.OfType<MailboxFilterListItemModel>());
			}
			catch (Exception e)
			{
				ServiceMessageBox.Show(e, Properties.Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
			}
		}

		protected virtual void OnCommandRemoveExclusions(IEnumerable<object> objects)
		{
			try
			{
				Exclusions.Remove(objects.OfType<MailboxFilterListItemModel>());
			}
			catch (Exception e)
			{
				ServiceMessageBox.Show(e, Properties.Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
			}
		}

		protected virtual bool OnCanExecuteCommandRemove(IEnumerable<object> objects)
		{
			try
			{
				// Enabled only for a non-null, non-empty selection. An error while enumerating is
				// traced and treated as false.
				return objects != null && objects.Any();
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.TraceError(string.Format("Error in {0}. {1}", nameof(OnCanExecuteCommandRemove), e));
			}

			return false;
		}
	}
}
