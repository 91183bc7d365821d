/*
 * Builds the good-news alert feed. Permanent alerts that report good news come first, followed by
 * the service's good-news alerts sorted newest first. Unlike the bad-news view, no cumulative
 * grouping is done, so every raw alert appears on its own. Alerts and LatestAlerts both rebuild
 * from GetAlerts on each read. Clearing asks for confirmation before deleting all good news on a
 * background task.
 */
using C2Wpf.Common;
using ExchangeMigration.Console.Data.Alerts;
using ExchangeMigration.Console.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AlertType = C2ExchangeMigration.Common.Alerts.AlertType;
using MessageBoxButton = System.Windows.MessageBoxButton;
using ExchangeMigration.Console.Properties;

namespace ExchangeMigration.Console.ViewModels
{
    class AlertsGoodNewsGlobalViewModel : AlertsViewModelAbstract
    {
        #region Member Variables

        private ObservableList<AlertFacadeAbstract> m_alerts = new ObservableList<AlertFacadeAbstract>();
        private ObservableList<AlertFacadeAbstract> m_latestAlerts = new ObservableList<AlertFacadeAbstract>();

        #endregion

        #region Constructor

        public AlertsGoodNewsGlobalViewModel(C2ExchangeMigration.Common.Services.IMigrationExchangeService serviceExchange, ExchangeMigration.Console.Services.IServiceConnections serviceConnections, IDialogServiceEx dialogService, IAlertsService alertsService, ILicensingServiceConsole licensingService, C2ExchangeMigration.Common.Certificates.ICertificateStore certificateStore) :
            base(serviceExchange, serviceConnections, dialogService, alertsService, licensingService, Properties.Resources.IDS_GOOD_NEWS, certificateStore)
        {
            // Read by the base class when it opens the alert settings dialog, so the dialog
            // receives the good-news flag.
            IsGoodNews = true;
        }

        #endregion

        #region Properties

        public override ObservableList<AlertFacadeAbstract> Alerts
        {
            get
            {
                // Clearing and refilling keeps the same list instance bound to the view, and each
                // read queries the alerts service again.
                m_alerts.Clear();

                var alertFacades = GetAlerts();

                m_alerts.AddRange(alertFacades);

                return m_alerts;
            }
        }

        public ObservableList<AlertFacadeAbstract> LatestAlerts
        {
            get
            {
                m_latestAlerts.Clear();

                var alertFacades = GetAlerts();

                // A configured count of 0 or below falls back to 200. Because permanent alerts are
                // added before the sorted service alerts, they use up the limit first. For
                // example, with a limit of 5 and one good-news permanent alert, only the four
                // newest service alerts are shown.
                m_latestAlerts.AddRange(alertFacades.Take(GetGoodNewsLatestCount()));

                return m_latestAlerts;
            }
        }

        private IEnumerable<AlertFacadeAbstract> GetAlerts()
        {
            var goodNewsAlertsFacades = new List<AlertFacadeAbstract>();

            var goodNewsAlerts = AlertsService.Alerts.Where(a => a.IsGoodNews).ToList();

            // Generate all permanent alerts
            var flattenedPermanentAlerts = PreparePermanentAlerts().Where(x => x.IsGoodNews);
            goodNewsAlertsFacades.AddRange(flattenedPermanentAlerts);

            // Only the service alerts are sorted here, so the permanent alerts keep their place at
            // the head of the list whatever their time.
            goodNewsAlertsFacades.AddRange(goodNewsAlerts.OrderByDescending(x => x.OccurrenceTime));

            return goodNewsAlertsFacades;
        }

        protected override void OnCommandClearList()
        {
            try
            {
                // Ask the user if they are sure they want to remove all alerts
                string strMessage = string.Format(Resources.IDS_ALERTS_QUESTION_CLEAR_LIST, "good news");
                var btnResult = DialogService.MessageBoxService.ShowWarning(strMessage, MessageBoxButton.YesNoCancel);
                // Only an explicit Yes continues; No, Cancel or closing the box returns without
                // deleting.
                if (btnResult != System.Windows.MessageBoxResult.Yes)
                    return;

                // Runs on a thread-pool task, so the command handler returns at once instead of
                // waiting on the service.
                Task.Factory.StartNew(() => AlertsService.DeleteAllGoodNews());
            }
            catch (Exception exc)
            {
                // Log the exception
                CLogFile.Instance.LogException(exc);

                DialogService.MessageBoxService.Show(exc, Properties.Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }


        #endregion
    }
}
