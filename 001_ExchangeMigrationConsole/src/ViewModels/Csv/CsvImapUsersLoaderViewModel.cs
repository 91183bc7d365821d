/*
 * Adapts the shared CSV mailbox loader to IMAP: it passes MigrationType.IMAP to the base loader,
 * points the help command at the CSV import help page and adds its own validation. Login email and
 * password columns are mandatory. Missing name columns only raise a Yes/No/Cancel warning, because
 * those fields serve as placeholders for new users.
 */
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Configuration;
using C2ExchangeMigration.Common.MailboxColumns;
using C2ExchangeMigration.Common.Settings;
using ExchangeMigration.Console.Services;
using System.Collections.Generic;

namespace ExchangeMigration.Console.ViewModels.Csv
{
	internal class CsvImapUsersLoaderViewModel : CsvUsersLoaderViewModel
	{
		/// <summary>
		/// Lists only the name fields that are mapped to a CSV column, always in first, last,
		/// display name order; an unmapped field is left out.
		/// </summary>
		public IEnumerable<MailboxGridColumns> ColumnsInCsv
		{
			get
			{
				ColumnsCollectionBase collectionBase = new ColumnsCollectionBase();
				if (SelectedFirstNameColumn != null)
					collectionBase.Columns.Add(MailboxGridColumns.FirstName);
				if (SelectedLastNameColumn != null)
					collectionBase.Columns.Add(MailboxGridColumns.LastName);
				if (SelectedDisplayNameColumn != null)
					collectionBase.Columns.Add(MailboxGridColumns.DisplayName);
				return collectionBase.Columns;
			}
		}

		public CsvImapUsersLoaderViewModel(string strCsvFilePath, IDialogServiceEx dialogService)
			: base(strCsvFilePath, dialogService, MigrationType.IMAP)
		{
		}

		protected override void OnCommandLearnMore()
		{
			try
			{
				// Any failure loading the help config or opening the link is swallowed, so the
				// command then does nothing visible.
				C2Common.HyperlinkNavigator.Open(C2WinUI.CHelpConfigLoader<HelpConfig>.Load().UrlHelpLoadMailboxFromCSV);
			}
			catch (System.Exception)
			{
			}
		}

		protected override bool Validate()
		{
			if (SelectedLoginEmailColumn == null || SelectedPasswordColumn == null) {
				m_dialogService.MessageBoxService.ShowWarning(ExchangeMigration.Console.Properties.Resources.IDS_IMPORT_MAILBOXES_FROM_CSV_MANDATORY_FIELDS_VALIDATE);
				return false;
			}

			var messages = new List<string>();
			if (SelectedFirstNameColumn == null) {
				messages.Add("First Name");
			}
			if (SelectedLastNameColumn == null) {
				messages.Add("Last Name");
			}
			if (SelectedDisplayNameColumn == null) {
				messages.Add("Display Name");
			}

			if (messages.Count == 0) {
				return true;
			}

			// Joins the missing names with commas between them and " and " before the last one.
			// With all three missing: i=0 gives "First Name", i=1 adds ", Last Name", i=2 adds "
			// and Display Name". Two missing gives "First Name and Last Name".
			string wantedFields = string.Empty;
			for (int i = 0; i < messages.Count; i++) {
				if (i != messages.Count - 1 && i != 0) {
					wantedFields += ", ";
				}
				if (i == messages.Count - 1 && messages.Count > 1) {
					wantedFields += " and ";
				}

				wantedFields += messages[i];
			}

			var message = $"You didn't provide the {wantedFields} fields, so you won't be able to use them as placeholders while creating new users on the target server.{System.Environment.NewLine}{System.Environment.NewLine}Do you want to continue?";

			// Only Yes counts as success; No and Cancel both return false, so the OK handler stops
			// before building any settings.
			return System.Windows.MessageBoxResult.Yes == m_dialogService.MessageBoxService.ShowWarning(message, System.Windows.MessageBoxButton.YesNoCancel);
		}
	}
}
