/*
 * Lists the mounted mailbox databases of one on-premises Exchange connection and lets the user
 * keep automatic database selection or name one manually. Loading runs through the base class's
 * worker: OnWorkerOperationExecute gathers the names and passes them to ReportProgress,
 * OnWorkerOperationProgress adds them to MailboxDatabases, and OnWorkerOperationCompleted resets
 * CheckAction and reports any error. CheckAction is InProgress from OnRequestExecuteOperation
 * until completion. Refresh drops the cached entry for the connection before loading again.
 */
using C2Common.LogFile;
using C2Common.Patterns;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings.Connections;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Data.Exchange;
using ExchangeMigration.Console.Services;
using EVVEREL.Powershell.Client.Services.Mailboxes;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ExchangeMigration.Console.ViewModels
{
	/// <summary>
	/// The view model of the dialog for selecting the mailbox database
	/// of a mailbox in an onpremise server.
	/// </summary>
	class DlgMailboxDatabasePickerViewModel : DlgOperationProgressViewModel
	{
		public ObservableListEx<string> MailboxDatabases { get; private set; }
		internal MailboxDatabaseCacheManager MailboxDatabaseCache { get; set; }
		public CheckActionState CheckAction
		{
			get => m_checkAction;

			set => SetProperty(ref m_checkAction, value);
		}

		public string SelectedDatabaseManually
		{
			get => m_strSelectedDatabaseManually;
			set => SetProperty(ref m_strSelectedDatabaseManually, value);
		}

		public bool SelectDatabaseAutomatically
		{
			get => m_bSelectAutomatically;
			set => SetProperty(ref m_bSelectAutomatically, value);
		}

		public bool SelectDatabaseManually
		{
			get => m_bSelectManually;
			set => SetProperty(ref m_bSelectManually, value);
		}

		public RelayCommand CommandRefresh { get; private set; }

		private readonly IMigrationExchangeService m_exchangeService;

		private ExchangeConnection m_connection;

		private bool m_bSelectAutomatically = true;

		private bool m_bSelectManually = true;

		/// <summary>
		/// Starts as InProgress, so the view shows a running check before the first load completes.
		/// </summary>
		private CheckActionState m_checkAction = CheckActionState.InProgress;
		private string m_strSelectedDatabaseManually;

		public DlgMailboxDatabasePickerViewModel(
			IDialogServiceEx serviceDialog,
			IMigrationExchangeService consoleExchangeService,
			ExchangeConnection connection,
			string strSelectedDatabase)
			: base(serviceDialog)
		{
			m_exchangeService = consoleExchangeService;
			m_connection = connection;
			// An empty or null database name means automatic selection; any other name opens in
			// manual mode with that name prefilled, overriding the field initializers.
			m_bSelectAutomatically = string.IsNullOrEmpty(strSelectedDatabase);
			m_bSelectManually = !m_bSelectAutomatically;
			m_strSelectedDatabaseManually = strSelectedDatabase;
			MailboxDatabaseCache = new MailboxDatabaseCacheManager();
			MailboxDatabases = new ObservableListEx<string>();
			CommandRefresh = new RelayCommand(OnCommandRefresh);
		}

		public override bool OnClosing(bool? bDialogResult)
		{
			// Closing without a positive result, or in automatic mode, requests cancellation of
			// any running load and returns true; only manual mode with a positive result needs a
			// database name.
			if (bDialogResult != true)
			{
				RequestOperationCancellation();
				return true;
			}

			if (this.SelectDatabaseAutomatically)
			{
				RequestOperationCancellation();
				return true;
			}

			// Manual mode with no name shows a warning and returns false instead of passing on to
			// the base class.
			if (string.IsNullOrEmpty(this.SelectedDatabaseManually))
			{
				this.MessageBoxService.ShowWarning(Properties.Resources.IDS_CHOOSE_DATABASE_VALIDATE_INFO);
				return false;
			}
			return base.OnClosing(true);
		}

		protected override void OnWorkerOperationExecute(CancellationToken cancellation)
		{
			List<string> oDatabaseNames = null;
			MailboxDatabaseCacheItem oCacheItem = null;
			// A cached list for this connection ID skips connecting to the server. Otherwise the
			// PowerShell session is opened and the databases are fetched synchronously on the
			// worker thread, keeping only mounted ones and taking their Identity values.
			if (this.MailboxDatabaseCache.Find(m_connection.ID, out oCacheItem))
			{
				oDatabaseNames = oCacheItem.MailboxDatabases;
			}
			else
			{
				oDatabaseNames = m_exchangeService.ConnectPsAsync(m_connection, cancellation).GetAwaiter().GetResult().ServiceMailboxes.GetDatabasesAsync(cancellation).GetAwaiter().GetResult().Where(x => x.Mounted == true).Select(x => x.Identity).ToList();
			}
			// The list goes through ReportProgress so that OnWorkerOperationProgress, not this
			// worker method, adds it to the bound collection.
			ReportProgress(oDatabaseNames);
		}

		protected override void OnWorkerOperationProgress(object progress)
		{
			List<string> oDatabaseNames = progress as List<string>;

			// An empty result leaves the collection unchanged.
			if (!oDatabaseNames.Any())
			{
				return;
			}

			MailboxDatabases.AddRange(oDatabaseNames);
		}

		protected override void OnWorkerOperationCompleted(bool bIsSuccessfull)
		{
			// Reset on every completion, successful or not; an exception recorded by the base
			// class is then shown to the user with its message.
			this.CheckAction = CheckActionState.NotStarted;

			if (base.Exception != null)
			{
				this.MessageBoxService.ShowError(string.Format("Failed to list mailbox databases.\n\n{0}", base.Exception.Message));
			}
		}

		protected override void OnRequestExecuteOperation()
		{
			this.CheckAction = CheckActionState.InProgress;
		}

		private void OnCommandRefresh()
		{
			try
			{
				// The cache entry is removed first so the next load asks the server instead of
				// reusing old names, and the list is cleared so the new results do not append to
				// the old ones.
				this.MailboxDatabaseCache.Remove(this.m_connection.ID);
				this.MailboxDatabases.Clear();
				this.ExecuteOperation();
			}
			catch
			{
				// command errors are being handled within worker
			}
		}
	}
}
