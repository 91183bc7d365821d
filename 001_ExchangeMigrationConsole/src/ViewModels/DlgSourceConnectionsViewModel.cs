/*
 * View model for the dialog that lists source server connections and lets the user add, edit and
 * remove them. The constructor wraps each given ServerConnection in a ServerConnectionModel and
 * binds five commands. Each add command opens a protocol-specific wizard and appends and selects
 * its connection when the dialog is accepted. Edit opens the wizard that matches the selected
 * connection's runtime type and replaces the old entry by ID. Removal is refused while a
 * downloaded migration job uses the connection as its source, and every handler catches exceptions
 * and shows them in a message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.ViewModels;
using C2Common;
using C2ExchangeMigration.Common.Settings.Connections;
using C2ExchangeMigration.Engine.Services;

using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Model;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Console.ViewModels.Wizards.Connections;
using ExchangeMigration.Console.Properties;

namespace ExchangeMigration.Console.ViewModels
{
	//-------------------------------------------------------------------------
	[BindsTo("Console.Views.DlgSourceConnectionsView")]
	//-------------------------------------------------------------------------
	internal class DlgSourceConnectionsViewModel : DialogViewModel
	{
		//---
		private ServerConnectionModel m_selectedConnection;
		//---
		public ObservableListEx<ServerConnectionModel>	Connections { get; private set; }

		//---
		public ServerConnectionModel	SelectedConnection {
			get { return m_selectedConnection; }
			set {
				// The command handlers assign this after each add, edit or remove, so the affected
				// entry, or the first remaining one, becomes the selection.
				SetProperty(ref m_selectedConnection, value, "SelectedConnection");
			}
		}

		#region Commands
		//---
		public RelayCommand				CommandAddNewImapConnection { get; private set; }
		public RelayCommand				CommandAddNewExchangeConnection { get; private set; }
		public RelayCommand				CommandAddNewOffice365Connection { get; private set; }
		public RelayCommand				CommandEditConnection { get; private set; }
		public RelayCommand				CommandRemoveConnection { get; private set; }
		#endregion

		//-------------------------------------------------------------------------
		public DlgSourceConnectionsViewModel(IEnumerable<ServerConnection> connections, IDialogServiceEx serviceDialogs, IMigrationJobsService serviceJobs) :
			base(serviceDialogs, serviceDialogs.MessageBoxService)
		{
			// Both arguments must be non-null, otherwise construction stops here before any
			// command is bound.
			Ensure.ParamNotNull(connections, "connections");
			Ensure.ParamNotNull(serviceJobs, "serviceJobs");

			// Select keeps the input order, so the list starts in the same order as the
			// connections passed in.
			Connections = new ObservableListEx<ServerConnectionModel>(connections.Select((connection) => new ServerConnectionModel(connection)));

			CommandAddNewImapConnection = new RelayCommand(OnCommandAddNewImapConnection);
			CommandAddNewExchangeConnection = new RelayCommand(OnCommandAddNewExchangeConnection);
			CommandAddNewOffice365Connection = new RelayCommand(OnCommandAddNewOffice365Connection);
			CommandEditConnection = new RelayCommand(OnCommandEditConnection);
			CommandRemoveConnection = new RelayCommand(OnCommandRemoveConnection);
		}

		//-------------------------------------------------------------------------
		private void OnCommandAddNewExchangeConnection()
		{
			try {
				ServerConnectionModel	connectionNew = null;
				// The flag is true only when no listed connection holds a
				// MapiSourceServerConnection; for example, with one MAPI connection already
				// present it is false.
				var wizard = new DlgExchangeConnectionWizardViewModel(!Connections.Any((connection) => connection.Data is MapiSourceServerConnection), DialogService, MessageBoxService);

				// ShowDialog returns a nullable bool, and comparing it with false means both true
				// and null count as acceptance.
				if (false != DialogService.ShowDialog(wizard)) {
					connectionNew = new ServerConnectionModel(wizard.ServerConnection);
					Connections.Add(connectionNew);
					SelectedConnection = connectionNew;
				}
			} catch (Exception ex) {
				MessageBoxService.ShowError(String.Format(Resources.IDS_ERROR_OCCURRED, ex.Message));
			}
		}

		//-------------------------------------------------------------------------
		private void OnCommandAddNewImapConnection()
		{
			try {
				ServerConnectionModel connectionNew = null;
				// The IMAP wizard always starts from a fresh, empty connection object.
				var wizard = new DlgImapConnectionWizardViewModel(new ImapSourceServerConnection(), DialogService, MessageBoxService);

				if (false != DialogService.ShowDialog(wizard)) {
					connectionNew = new ServerConnectionModel(wizard.ServerConnection);
					Connections.Add(connectionNew);
					SelectedConnection = connectionNew;
				}
			} catch (Exception ex) {
				MessageBoxService.ShowError(String.Format(Resources.IDS_ERROR_OCCURRED, ex.Message));
			}
		}

		//-------------------------------------------------------------------------
		private void OnCommandAddNewOffice365Connection()
		{
			try {
				ServerConnectionModel connectionNew = null;
				var wizard = new DlgOffice365ConnectionWizardViewModel(new Office365ServerConnection(), DialogService, MessageBoxService);

				if (false != DialogService.ShowDialog(wizard)) {
					connectionNew = new ServerConnectionModel(wizard.ServerConnection);
					Connections.Add(connectionNew);
					SelectedConnection = connectionNew;
				}
			} catch (Exception ex) {
				// Unlike the other handlers, this one passes the exception object itself to the
				// message box service.
				MessageBoxService.Show(ex, Resources.IDS_ERROR_OCCURRED);
			}
		}

		//-------------------------------------------------------------------------
		private void OnCommandEditConnection()
		{
			try {
				// With nothing selected the command does nothing.
				if (SelectedConnection == null) {
					return;
				}

				DlgConnectionWizardViewModel wizard = null;

				// The wizard is chosen by runtime type, so any connection that is neither IMAP nor
				// Office 365, MAPI included, opens the Exchange wizard.
				if (SelectedConnection.Data is ImapSourceServerConnection) {
					wizard = new DlgImapConnectionWizardViewModel(SelectedConnection.Data as ImapSourceServerConnection, DialogService, MessageBoxService);
				} else if (SelectedConnection.Data is Office365ServerConnection) {
					wizard = new DlgOffice365ConnectionWizardViewModel(SelectedConnection.Data as Office365ServerConnection, DialogService, MessageBoxService);
				} else {
					wizard = new DlgExchangeConnectionWizardViewModel(SelectedConnection.Data, DialogService, MessageBoxService);
				}

				if (false != DialogService.ShowDialog(wizard)) {
					//---
					Connections.RemoveAll((element) => element.Data.ID == wizard.ServerConnection.ID);
					ServerConnectionModel connectionUpdated = new ServerConnectionModel(wizard.ServerConnection);
					Connections.Add(connectionUpdated);
					SelectedConnection = connectionUpdated;
				}
			} catch (Exception ex) {
				MessageBoxService.ShowError(String.Format(Resources.IDS_ERROR_OCCURRED, ex.Message));
			}
		}

		//-------------------------------------------------------------------------
		private void OnCommandRemoveConnection()
		{
			try {
				if (SelectedConnection == null) {
					return;
				}

				// IsConnectionInUse has already shown the warning, so returning here needs no
				// further message.
				if (IsConnectionInUse(SelectedConnection)) {
					return;
				}

				// After removal the first remaining entry is selected, or null when the list is
				// now empty.
				Connections.RemoveAll((x) => x.Data.ID == SelectedConnection.Data.ID);
				SelectedConnection = Connections.FirstOrDefault();
			} catch (Exception ex) {
				MessageBoxService.ShowError(String.Format(Resources.IDS_ERROR_OCCURRED, ex.Message));
			}
		}

		//-------------------------------------------------------------------------
		private bool IsConnectionInUse(ServerConnectionModel connection)
		{
			// A fresh job collection is downloaded through the management service on each removal
			// attempt.
			C2ExchangeMigration.Common.MigrationJobsCollection migrationJobs = new C2ExchangeMigration.Engine.Services.ServiceMigrationJobsManagementCaller().Service.DownloadMigrationJobs();
			//---
			List<string> jobNames = new List<string>();
			foreach(var migrationJob in migrationJobs) {
				// Jobs are matched on their source connection ID only.
				if (connection.Data.ID == migrationJob.SourceConnectionID) {
					jobNames.Add(migrationJob.DisplayName);
				}
			}

			if (!jobNames.Any()) {
				return false;
			}

			//---
			string strMessage;
			// One match gives the singular message with that job's name; jobs "A" and "B" give the
			// plural message with count 2 and "A, B".
			if (1 == jobNames.Count()) {
				strMessage = string.Format(Resources.IDS_WARNING_DELETE_TARGET_CONNECTION_IS_IN_USE_SIGULAR, jobNames.FirstOrDefault());
			} else {
				strMessage = string.Format(Resources.IDS_WARNING_DELETE_TARGET_CONNECTION_IS_IN_USE_PLURAL, jobNames.Count, string.Join(", ", jobNames));
			}
			MessageBoxService.ShowWarning(strMessage);

			return true;
		}
	}
}
