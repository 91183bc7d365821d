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
	/// ViewModel for the Good News Alert points of the performing job.
	/// </summary>
	internal class AlertsGoodNewsJobViewModel : AlertsViewModelAbstract
	{
		/// <summary>
		/// Refilled in place on every read of Alerts, so bindings keep the same list instance.
		/// </summary>
		private C2Wpf.Common.ObservableList<AlertFacadeAbstract> m_alerts = new C2Wpf.Common.ObservableList<AlertFacadeAbstract>();
		private C2Wpf.Common.ObservableList<AlertFacadeAbstract> m_latestAlerts = new C2Wpf.Common.ObservableList<AlertFacadeAbstract>();

		/// <summary>
		/// Create a new instance of the <see cref="AlertsGoodNewsJobViewModel"/> class.
		/// </summary>
		/// <param name="serviceExchange"><see cref="C2ExchangeMigration.Common.Services.IMigrationExchangeService"/> object.</param>
		/// <param name="serviceConnections"><see cref="IServiceConnections"/>object.</param>
		/// <param name="dialogService"><see cref="IDialogServiceEx"/> object.</param>
		/// <param name="alertsService"><see cref="IAlertsService"/> object.</param>
		/// <param name="licensingService"><see cref="ILicensingServiceConsole"/> object.</param>
		/// <param name="certificateStore">The certificate store.</param>
		public AlertsGoodNewsJobViewModel(
				C2ExchangeMigration.Common.Services.IMigrationExchangeService serviceExchange,
				IServiceConnections serviceConnections,
				IDialogServiceEx dialogService,
				IAlertsService alertsService,
				ILicensingServiceConsole licensingService,
				C2ExchangeMigration.Common.Certificates.ICertificateStore certificateStore
				)
				: base(serviceExchange, serviceConnections, dialogService, alertsService, licensingService, Resources.IDS_JOB_GOOD_NEWS, certificateStore)
		{
			IsGoodNews = true;
		}

		/// <summary>
		/// The list of good news migrations.
		/// </summary>
		public override C2Wpf.Common.ObservableList<AlertFacadeAbstract> Alerts
		{
			get
			{
				m_alerts.Clear();
				m_alerts.AddRange(GetAlerts());
				return m_alerts;
			}
		}

		/// <summary>
		/// The latest items.
		/// </summary>
		public C2Wpf.Common.ObservableList<AlertFacadeAbstract> LatestAlerts 
		{
			get
			{
				m_latestAlerts.Clear();
				// Unlike the bad news view, permanent alerts come first here, so they count toward
				// this limit before any dated alert.
				m_latestAlerts.AddRange(GetAlerts().Take(GetGoodNewsLatestCount()));
				return m_latestAlerts;
			}
		}
		private IEnumerable<AlertFacadeAbstract> GetAlerts()
		{
			// Order is kept as built: permanent alerts first, then job and global alerts newest
			// first; the list is not sorted as a whole.
			List<AlertFacadeAbstract> result = new List<AlertFacadeAbstract>();
			List<AlertFacadeAbstract> alerts = AlertsService.Alerts.Where(a => a.IsGoodNews).ToList();

			result.AddRange(PreparePermanentAlerts().Where(x => x.IsGoodNews));
			// Only the service alerts are sorted by time; the permanent entries added above stay
			// at the top.
			result.AddRange(alerts.Where(x => x.JobId == AssociatedJobId || x.IsGlobal).OrderByDescending(x => x.OccurrenceTime));

			return result;
		}

		/// <summary>
		/// Asks the user whether he really wants to delete the good news messages associated to this job.
		/// </summary>
		protected override void OnCommandClearList()
		{
			try
			{
				string strMessage = string.Format(Resources.IDS_ALERTS_QUESTION_CLEAR_LIST, "good news");
				if (DialogService.MessageBoxService.ShowWarning(strMessage, System.Windows.MessageBoxButton.YesNoCancel) != System.Windows.MessageBoxResult.Yes)
					return;
				// Also deletes good news stored under Guid.Empty, which this view shows alongside
				// the job's own entries. Runs on a background task, so failures there bypass the
				// catch below.
				Task.Factory.StartNew(() => { AlertsService.DeleteGoodNews(AssociatedJobId); AlertsService.DeleteGoodNews(Guid.Empty); });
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
