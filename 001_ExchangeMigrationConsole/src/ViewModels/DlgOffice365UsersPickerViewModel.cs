/*
 * Lets the user pick Office 365 mailboxes from a searchable list and returns them in Mailboxes
 * when the dialog is accepted. The nested data source queries all users of the given connection
 * through the source mailbox discovery service, as primary or archive mailboxes depending on the
 * flag. It then filters the results in memory by display name or email address. The dialog
 * forwards refresh to the picker and turns a double-click into OK. On closing it either runs the
 * picker's cancel command or copies the selection out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using C2Common;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Connections;
using C2ExchangeMigration.Engine.Services;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.ViewModels;

namespace ExchangeMigration.Console.ViewModels
{
    /// <summary>
    /// Interaction logic for DlgOffice365UsersPicker.xaml
    /// </summary>
    internal class DlgOffice365UsersPickerViewModel : DialogViewModel
    {
		/// <summary>
		/// Stays null unless the dialog closes with a true result and at least one item selected.
		/// </summary>
		public List<MigrationSourceMailbox> Mailboxes { get; private set; }
		
		public CtrlItemsPickerViewModel UsersPickerViewModel { get; private set; }
        public RelayCommand CommandRefresh { get; private set; }

        private string m_strDescription;
		public string Description { get; private set; }
		public string Header { get; private set; }

		public DlgOffice365UsersPickerViewModel(
			Office365Connection connection,
			IMigrationExchangeService exchangeService,
			IDialogService serviceDialog, IMessageBoxService serviceMessageBox, string strDescription, bool bMigrateArchiveMailboxes)
			: base(serviceDialog, serviceMessageBox)
        {
            Description = strDescription;

            var dataSource = new Office365UsersPickerDataSource(connection, exchangeService, bMigrateArchiveMailboxes);
			// The same data source instance is handed to the constructor and then assigned again
			// to DataSource.
			UsersPickerViewModel = new CtrlItemsPickerViewModel(dataSource, MessageBoxService);
		    UsersPickerViewModel.DataSource = dataSource;

            CommandRefresh = new RelayCommand(OnCommandRefresh);

			// A double-click on an item runs the dialog's OK command, so it goes through the same
			// OnClosing checks as the OK button.
			UsersPickerViewModel.ItemDoubleClick += OnUsersPickerDoubleClick;

			// One header template is filled with either the archive-mailboxes text or the
			// primary-mailboxes text.
			Header = bMigrateArchiveMailboxes
		        ? string.Format(ExchangeMigration.Console.Properties.Resources.IDS_O365_USERS_PICKER_HEADER, global::ExchangeMigration.Console.Properties.Resources.IDS_ARCHIVE_MAILBOXES)
		        : string.Format(ExchangeMigration.Console.Properties.Resources.IDS_O365_USERS_PICKER_HEADER, global::ExchangeMigration.Console.Properties.Resources.IDS_PRIMARY_MAILBOXES_IMPLICITE);
		}

        public override bool OnClosing(bool? bDialogResult)
        {
            // A false or null result runs the picker's own cancel command and closes without
            // setting Mailboxes.
            if (bDialogResult != true)
            {
                UsersPickerViewModel.CommandCancel.Execute(null);
                return base.OnClosing(bDialogResult);
            }

            // An empty selection blocks OK and keeps the dialog open.
            if (UsersPickerViewModel.ItemsSelected.Count == 0)
            {
                MessageBoxService.ShowWarning("No user selected.");
                return false;
            }

            // Cast throws InvalidCastException if any selected item is not a
            // MigrationSourceMailbox.
            Mailboxes = UsersPickerViewModel.ItemsSelected.Cast<MigrationSourceMailbox>().ToList();

            return base.OnClosing(bDialogResult);
        }

		private void OnCommandRefresh()
        {
            try
            {
                UsersPickerViewModel.CommandRefresh.Execute(null);
            }
            catch (Exception ex)
            {
                MessageBoxService.Show(ex, ExchangeMigration.Console.Properties.Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

		private void OnUsersPickerDoubleClick(object sender, EventArgs e)
		{
			try
            {
                CommandOk.Execute(null);
            }
			catch (Exception ex)
			{
				MessageBoxService.Show(ex, ExchangeMigration.Console.Properties.Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
			}
		}

		private class Office365UsersPickerDataSource : CtrlItemsPickerViewModel.IDataSource2
		{
		    public bool MigrateArchiveMailboxes { get; private set; }

			public Office365UsersPickerDataSource(Office365Connection connection, IMigrationExchangeService exchangeService, bool bMigrateArchiveMailboxes)
			{
				Ensure.ParamNotNull(connection, nameof(connection));
				Ensure.ParamNotNull(exchangeService, nameof(exchangeService));

				m_connection = connection;
				m_exchangeService = exchangeService;

			    MigrateArchiveMailboxes = bMigrateArchiveMailboxes;
			}

			private Office365Connection m_connection;
			private readonly IMigrationExchangeService m_exchangeService;

            public async Task<IList> GetItemsAsync(string strFilter, CancellationToken cancellation)
            {
                // Served with the discovery service's cache allowed.
                return await EnumerateUsersAsync(strFilter, bUseCache: true, cancellation: cancellation);
            }

            public async Task<IList> ForceLoadFromDataSource(string strFilter, CancellationToken cancellation)
            {
                // Same query, but bUseCache is false so the service is asked to bypass its cache.
                return await EnumerateUsersAsync(strFilter, bUseCache: false, cancellation: cancellation);
            }
            private async Task<IList> EnumerateUsersAsync(string strFilter, bool bUseCache, CancellationToken cancellation)
            {
                try
                {
                    List<MigrationSource> mailboxes = new List<MigrationSource>();

                    List<MigrationSource> result = new List<MigrationSource>();
                    // The discovery service pushes each mailbox it finds through this callback
                    // into result. Filtering starts only after the whole query has been awaited.
                    var handleUserCallback = new Action<MigrationSource>(mailbox => result.Add(mailbox));

                    var searchSettings = new C2ExchangeMigration.Common.Settings.MailboxSearching.MailboxesSearchSettings();
                    searchSettings.Conditions.Add(new C2ExchangeMigration.Common.Settings.MailboxSearching.MailboxSearchAllUsersOffice365());

                    var sourceMailboxDiscovery = new ServiceSourceMailboxDiscoveryCaller();
                    var type = MigrateArchiveMailboxes ? MigrationType.ArchiveMailboxes : MigrationType.PrimaryMailboxes;
                    // Because of ConfigureAwait(false), the filtering below may run on a
                    // thread-pool thread instead of the caller's context.
                    await sourceMailboxDiscovery.Service.QueryMailboxesAsync(type, m_connection, searchSettings, handleUserCallback, bUseCache, cancellation).ConfigureAwait(false);

                    // Without a filter, every result is kept, whatever its type. With a filter,
                    // only MigrationSourceMailbox items can match.
                    if (string.IsNullOrEmpty(strFilter))
                    {
                        mailboxes.AddRange(result);
                    }
                    else
                    {
                        foreach (MigrationSourceMailbox user in result.OfType<MigrationSourceMailbox>())
                        {
                            // Lower-casing both sides makes this a case-insensitive substring
                            // test. For example, the filter SMI matches the display name John
                            // Smith. The else-if adds a user who matches on both name and address
                            // only once.
                            if (user.DisplayName.ToLower().Contains(strFilter.ToLower()))
                            {
                                mailboxes.Add(user);
                            }
                            else if (user.EmailAddress.ToLower().Contains(strFilter.ToLower()))
                            {
                                mailboxes.Add(user);
                            }
                        }
                    }

                    return mailboxes;
                }
                catch (Exception)
                {
                    // After a failure with cancellation requested, an OperationCanceledException
                    // replaces the original error; otherwise the original is rethrown with its
                    // stack intact.
                    cancellation.ThrowIfCancellationRequested();
                    throw;
                }
            }
        }
	}
}
