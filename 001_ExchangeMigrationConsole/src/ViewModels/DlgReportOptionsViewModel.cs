/*
 * Backs the report options dialog. The constructor copies a MigrationReportingSettings object into
 * editable state: triggers become four flags, recipient lists become semicolon-joined strings, and
 * the server connection becomes a combo box selection. PrepareSettings later rebuilds a new
 * settings object from that state. Closing with a true result runs Validate, which calls
 * PrepareSettings itself, so the checks apply to exactly what a later PrepareSettings call
 * returns. The schedule is a private copy that only OnCommandOpenScheduler replaces, by running
 * the scheduler dialog on a further copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.ViewModels;

using C2Common;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings.Reporting;
using C2ExchangeMigration.Common.Settings.Scheduler;

using ExchangeMigration.Console.Models;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Console.Properties;
using System.Windows;

namespace ExchangeMigration.Console.ViewModels
{
	internal class DlgReportOptionsViewModel : DialogViewModel
	{
		private IServiceConnections m_serviceConnections;
		/// <summary>
		/// Working copy of the schedule, cloned in the constructor so that scheduler edits leave
		/// the passed settings untouched until PrepareSettings hands this copy back.
		/// </summary>
		private ISchedule m_reportingSchedule;

		private bool m_bEnableReporting;
		private MigrationReportVerbosity m_reportingLevel;
		private bool m_bEventWholeMigrationFinish;
		private bool m_bEventSchedulerStart;
		private bool m_bEventMailboxFinish;
		private bool m_bEventErrorOccurr;
		private bool m_bEnableScheduler;
		/// <summary>
		/// Recipient fields hold addresses separated by semicolons, which PrepareSettings splits
		/// apart again.
		/// </summary>
		private string m_strToRecipients;
		private string m_strCcRecipients;
		private string m_strBccRecipients;

		public bool EnableReporting
		{
			get { return m_bEnableReporting; }
			set { SetProperty(ref m_bEnableReporting, value); }
		}

		public MigrationReportVerbosity ReportingLevel
		{
			get { return m_reportingLevel; }
			set { SetProperty(ref m_reportingLevel, value); }
		}

		public bool EventWholeMigrationFinish
		{
			get { return m_bEventWholeMigrationFinish; }
			set { SetProperty(ref m_bEventWholeMigrationFinish, value); }
		}

		public bool EventSchedulerStart
		{
			get { return m_bEventSchedulerStart; }
			set { SetProperty(ref m_bEventSchedulerStart, value); }
		}

		public bool EventMailboxFinish
		{
			get { return m_bEventMailboxFinish; }
			set { SetProperty(ref m_bEventMailboxFinish, value); }
		}

		public bool EventErrorOccurr
		{
			get { return m_bEventErrorOccurr; }
			set { SetProperty(ref m_bEventErrorOccurr, value); }
		}

		public bool EnableScheduler
		{
			get { return m_bEnableScheduler; }
			set { SetProperty(ref m_bEnableScheduler, value); }
		}

		public string ToRecipients
		{
			get { return m_strToRecipients; }
			set { SetProperty(ref m_strToRecipients, value); }
		}

		public string CcRecipients
		{
			get { return m_strCcRecipients; }
			set { SetProperty(ref m_strCcRecipients, value); }
		}

		public string BccRecipients
		{
			get { return m_strBccRecipients; }
			set { SetProperty(ref m_strBccRecipients, value); }
		}

		public RelayCommand CommandOpenScheduler { get; set; }

		public ComboBoxViewModel ComboBoxViewModel { get; private set; }

		public DlgReportOptionsViewModel(
			IDialogService			serviceDialog,
			IMessageBoxService		serviceMessageBox,
			IServiceConnections		serviceConnections,
			MigrationReportingSettings	settings
		) : base(serviceDialog, serviceMessageBox)
		{
			CommandOpenScheduler = new RelayCommand(OnCommandOpenScheduler);

			m_bEnableReporting = settings.IsMailReportingOn;
			m_reportingLevel = settings.Verbosity;

			m_serviceConnections = serviceConnections;
			m_reportingSchedule = settings.ReportingSchedule.Clone();

			m_bEnableScheduler			= settings.UseScheduledReporting;

			// Each flag is true when the settings' trigger collection contains that trigger.
			// PrepareSettings adds the set flags back in a fixed order.
			m_bEventWholeMigrationFinish	= settings.Triggers.Contains(MigrationReportingTrigger.WholeMigrationFinish);
			m_bEventSchedulerStart		= settings.Triggers.Contains(MigrationReportingTrigger.SchedulerStart);
			m_bEventMailboxFinish		= settings.Triggers.Contains(MigrationReportingTrigger.MailboxMigrationFinish);
			m_bEventErrorOccurr			= settings.Triggers.Contains(MigrationReportingTrigger.ErrorOccurr);


			// Lists are joined with ';', so [A, B] becomes "A;B" and an empty list becomes an
			// empty string. PrepareSettings splits these back into the same lists.
			m_strToRecipients	= string.Join(";", settings.SendingSettings.ToRecipients);
			m_strCcRecipients	= string.Join(";", settings.SendingSettings.CcRecipients);
			m_strBccRecipients	= string.Join(";", settings.SendingSettings.BccRecipients);


			{
				// Only EWS target connections are offered, so other connection types never appear
				// in the combo box.
				var items = from element in m_serviceConnections.TargetConnections.OfType<C2ExchangeMigration.Common.Settings.Connections.EwsConnection>()
						select new ComboBoxItemConnectionModel(element);


				ComboBoxViewModel = new ComboBoxViewModel(items);

				ComboBoxViewModel.SelectedItemChanged += OnComboBoxSelectedItemChange;

				// The stored connection is matched by ID. If no offered item has that ID,
				// FirstOrDefault yields null and nothing is selected, which Validate rejects when
				// reporting is on.
				if (settings.SendingSettings.ServerConnection != null)
				{
					ComboBoxViewModel.SelectedItem = ComboBoxViewModel.Items.OfType<ComboBoxItemConnectionModel>().
						FirstOrDefault(x => x.ConnectionID == settings.SendingSettings.ServerConnection.ID);
				}
			}
		}

		/// <summary>
		/// When a connection is picked and all three recipient fields are empty, fills To with that
		/// connection's DisplayName; text already entered in any field is left alone. The lookup
		/// goes back to TargetConnections by ID because the combo item carries only the ID.
		/// </summary>
		private void OnComboBoxSelectedItemChange(ComboBoxItemModel obj)
		{
			try
			{
				if(!string.IsNullOrEmpty(m_strToRecipients) || 
					!string.IsNullOrEmpty(m_strBccRecipients) || !string.IsNullOrEmpty(m_strCcRecipients))
				{
					return;
				}
				ComboBoxItemConnectionModel connection = ComboBoxViewModel.SelectedItem as ComboBoxItemConnectionModel;

				if (connection == null)
				{
					return;
				}

				var serverConnection = m_serviceConnections.TargetConnections.FirstOrDefault(x => x.ID == connection.ConnectionID);

				if (serverConnection == null)
				{
					return;
				}

				ToRecipients = serverConnection.DisplayName;

			}
			catch (Exception ex)
			{
				MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
			}
		}

		private void OnCommandOpenScheduler()
		{
			try
			{
				// The scheduler works on its own clone, so cancelling leaves m_reportingSchedule
				// unchanged.
				DlgReportSchedulerViewModel vm = new DlgReportSchedulerViewModel(DialogService, MessageBoxService, m_reportingSchedule.Clone());

				bool? bReturned = DialogService.ShowDialog(vm);

				// Only an explicit false discards the edits; a true or null result adopts
				// vm.Value.
				if (bReturned == false)
				{
					return;
				}

				m_reportingSchedule = vm.Value;
			}
			catch (Exception ex)
			{
				MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
			}
		}

		/// <summary>
		/// Validation runs only when the dialog is being accepted, and returning false keeps it
		/// open. Cancelling closes without any checks.
		/// </summary>
		public override bool OnClosing(bool? bDialogResult)
		{
			if (bDialogResult == true && !Validate())
			{
				return false;
			}

			return base.OnClosing(bDialogResult);
		}

		/// <summary>
		/// Checks run in order and stop at the first failure, each with one warning. They require a
		/// selected connection, then at least one trigger or scheduled reporting, then a non-empty
		/// recurrence when scheduling, then at least one recipient, then well-formed addresses. All
		/// of them are skipped when mail reporting is off.
		/// </summary>
		private bool Validate()
		{
			if (EnableReporting && ComboBoxViewModel.SelectedItem == null)
			{
				MessageBoxService.ShowWarning(Resources.IDS_DLG_REPORTS_OPTIONS_INFO_NO_TARGET_CONNECTION);
				return false;
			}

			var settings = PrepareSettings();


			if(settings.Triggers.Count <1 && settings.UseScheduledReporting == false && settings.IsMailReportingOn)
			{
				
				MessageBoxService.ShowWarning(Resources.IDS_DLG_REPORTS_OPTIONS_INFO_NO_SEND_EMAILS_OPTIONS);
				return false;
			}

			if (settings.UseScheduledReporting)
			{
				if(settings.ReportingSchedule == null || settings.ReportingSchedule.IsEmpty)
				{
					if (settings.IsMailReportingOn)
					{
						MessageBoxService.ShowWarning(Resources.IDS_REPORT_NO_RECURRENCE_SET);
						return false;
					}
				}
			}

			if (settings.SendingSettings.ToRecipients.Count < 1 && settings.SendingSettings.BccRecipients.Count < 1
				 && settings.SendingSettings.CcRecipients.Count < 1 && settings.IsMailReportingOn)
			{
				MessageBoxService.ShowWarning(Resources.IDS_NO_EMAILS_PROVIDED);
				return false;
			}

			var invalidAddreses = GetInvalidAddresses(settings.SendingSettings.ToRecipients, settings.SendingSettings.CcRecipients, settings.SendingSettings.BccRecipients);

			if (invalidAddreses.Any() && settings.IsMailReportingOn)
			{
				// All rejected addresses are listed one per line in a single warning.
				MessageBoxService.ShowWarning(string.Format(Resources.IDS_INVALID_EMAIL_ADDRESSES, string.Join(Environment.NewLine, invalidAddreses)));
				return false;
			}

			return true;
		}

		/// <summary>
		/// Collects the addresses CEmailAddress rejects, in To, Cc, Bcc order; an address that
		/// appears twice is listed twice.
		/// </summary>
		private List<string> GetInvalidAddresses(IEnumerable<string> addressesTo, IEnumerable<string> addressesCC, IEnumerable<string> addressesBCC)
		{
			List<string> invalidAddresses = new List<string>();
			invalidAddresses.AddRange(addressesTo.Where(x => !new CEmailAddress(x).IsValidFormat()));
			invalidAddresses.AddRange(addressesCC.Where(x => !new CEmailAddress(x).IsValidFormat()));
			invalidAddresses.AddRange(addressesBCC.Where(x => !new CEmailAddress(x).IsValidFormat()));
			return invalidAddresses;
		}

		/// <summary>
		/// Builds a fresh settings object from the dialog state without changing the view model, so
		/// it can be called repeatedly, as Validate does.
		/// </summary>
		internal MigrationReportingSettings PrepareSettings()
		{
			MigrationReportingSettings settings = new MigrationReportingSettings();
			settings.Triggers.Clear();

			settings.IsMailReportingOn = EnableReporting;

			settings.Verbosity = ReportingLevel;

			if (EventWholeMigrationFinish)
			{
				settings.Triggers.Add(MigrationReportingTrigger.WholeMigrationFinish);
			}

			if (EventMailboxFinish)
			{
				settings.Triggers.Add(MigrationReportingTrigger.MailboxMigrationFinish);
			}


			if (EventSchedulerStart)
			{
				settings.Triggers.Add(MigrationReportingTrigger.SchedulerStart);
			}

			if (EventErrorOccurr)
			{
				settings.Triggers.Add(MigrationReportingTrigger.ErrorOccurr);
			}

			settings.UseScheduledReporting = EnableScheduler;

			settings.ReportingSchedule = m_reportingSchedule;

			ComboBoxItemConnectionModel item = ComboBoxViewModel.SelectedItem as ComboBoxItemConnectionModel;

			// Because the predicate tests item for null, no selection yields a null connection
			// instead of an exception.
			var serverConnection = m_serviceConnections.TargetConnections.
				FirstOrDefault(x => item != null && x.ID == item.ConnectionID);


			var sendingSettings = new MigrationReportSendingSettings()
			{
				ServerConnection = serverConnection,
			};

			// RemoveEmptyEntries drops gaps left by stray separators, so "A;;B;" yields [A, B].
			// Entries are not trimmed, so spaces next to a separator stay part of the address.
			sendingSettings.ToRecipients.AddRange(ToRecipients.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
			sendingSettings.CcRecipients.AddRange(CcRecipients.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
			sendingSettings.BccRecipients.AddRange(BccRecipients.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));

			settings.SendingSettings = sendingSettings;


			return settings;
		}
	}
}
