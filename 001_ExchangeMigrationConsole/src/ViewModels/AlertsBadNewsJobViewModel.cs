using ExchangeMigration.Console.Data.Alerts;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ExchangeMigration.Console.ViewModels
{
	/// <summary>
	/// ViewModel for the Bad News Alert points of the performing job.
	/// </summary>
	internal class AlertsBadNewsJobViewModel : AlertsViewModelAbstract
	{
		/// <summary>
		/// Refilled in place on every read of Alerts, so bindings keep the same list instance
		/// instead of receiving a new one.
		/// </summary>
		private C2Wpf.Common.ObservableList<AlertFacadeAbstract> m_alerts = new C2Wpf.Common.ObservableList<AlertFacadeAbstract>();
		private C2Wpf.Common.ObservableList<AlertFacadeAbstract> m_latestAlerts = new C2Wpf.Common.ObservableList<AlertFacadeAbstract>();

		/// <summary>
		/// Create a new instance of the <see cref="AlertsBadNewsJobViewModel"/> class.
		/// </summary>
		/// <param name="serviceExchange"><see cref="C2ExchangeMigration.Common.Services.IMigrationExchangeService"/> object.</param>
		/// <param name="serviceConnections"><see cref="IServiceConnections"/>object.</param>
		/// <param name="dialogService"><see cref="IDialogServiceEx"/> object.</param>
		/// <param name="alertsService"><see cref="IAlertsService"/> object.</param>
		/// <param name="licensingService"><see cref="ILicensingServiceConsole"/> object.</param>
		/// <param name="certificateStore">The certificate store.</param>
		public AlertsBadNewsJobViewModel(
				C2ExchangeMigration.Common.Services.IMigrationExchangeService serviceExchange,
				IServiceConnections serviceConnections,
				IDialogServiceEx dialogService,
				IAlertsService alertsService,
				ILicensingServiceConsole licensingService,
				C2ExchangeMigration.Common.Certificates.ICertificateStore certificateStore
				)
				: base(serviceExchange, serviceConnections, dialogService, alertsService, licensingService, Resources.IDS_JOB_BAD_NEWS, certificateStore)
		{
			IsGoodNews = false;
		}

		/// <summary>
		/// The list of bad news migrations.
		/// </summary>
		public override C2Wpf.Common.ObservableList<AlertFacadeAbstract> Alerts
		{
			get
			{
				// Each read clears and rebuilds the list from the alerts service, so the getter is
				// not cheap and raises change notifications on every call.
				m_alerts.Clear();
				m_alerts.AddRange(GetAlerts());
				return m_alerts;
			}
		}

		/// <summary>
		/// The latest alerts.
		/// </summary>
		public C2Wpf.Common.ObservableList<AlertFacadeAbstract> LatestAlerts
		{
			get
			{
				m_latestAlerts.Clear();
				// Takes the newest entries, since GetAlerts sorts by occurrence time descending; a
				// count of zero yields an empty list.
				m_latestAlerts.AddRange(GetAlerts().Take(GetBadNewsLatestCount()));
				return m_latestAlerts;
			}
		}
		private IEnumerable<AlertFacadeAbstract> GetAlerts()
		{
			// Keeps bad news for this job plus global alerts, materialised once so both following
			// passes see the same snapshot.
			List<AlertFacadeAbstract> alerts = AlertsService.Alerts.Where(a => a.IsGoodNews == false && (a.JobId == AssociatedJobId || a.IsGlobal)).ToList();
			AlertsCollection result = new AlertsCollection();
			result.AddRange(PreparePermanentAlerts().Where(x => x.IsGoodNews == false));
			result.AddRange(PrepareCumulativeAlerts(alerts));
			// Alert types already merged by PrepareCumulativeAlerts are skipped here, so they do
			// not appear twice.
			result.AddRange(alerts.Where(a => CumulativeAlertTypes.Contains(a.AlertType) == false));
			// Permanent, cumulative and single alerts are merged into one list ordered newest
			// first.
			return result.OrderByDescending(a => a.OccurrenceTime);
		}

		/// <summary>
		/// Asks the user whether he really wants to delete the bad news messages associated to this job.
		/// </summary>
		protected override void OnCommandClearList()
		{
			try
			{
				string strMessage = string.Format(Resources.IDS_ALERTS_QUESTION_CLEAR_LIST, "bad news");
				// Only an explicit Yes clears the list; No and Cancel both leave it untouched.
				if (DialogService.MessageBoxService.ShowWarning(strMessage, System.Windows.MessageBoxButton.YesNoCancel) != System.Windows.MessageBoxResult.Yes)
					return;
				// Deletion runs on a background task, so exceptions thrown there do not reach this
				// catch block.
				Task.Factory.StartNew(() => AlertsService.DeleteBadNews(AssociatedJobId));
			}
			catch (Exception ex)
			{
				// write exception to the Log file
				CLogFile.Instance.LogException(ex);
				DialogService.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
			}
		}
	}
}
