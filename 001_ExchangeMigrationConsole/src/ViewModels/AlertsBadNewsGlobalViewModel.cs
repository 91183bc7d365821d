/*
 * Builds the bad-news alert feed for the console's alert panel by merging three sources: the
 * licensing alerts from the base class, cumulative entries that group repeated failures, and the
 * remaining non-good-news alerts from the alerts service. Alerts and LatestAlerts both rebuild
 * from GetAlerts on every read. LatestAlerts keeps only the newest entries, up to the configured
 * count. Clearing the list asks the user first and then deletes all bad news on a background task.
 */
using C2Wpf.Common;
using ExchangeMigration.Console.Data.Alerts;
using ExchangeMigration.Console.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AlertType = C2ExchangeMigration.Common.Alerts.AlertType;
using ExchangeMigration.Console.Properties;

namespace ExchangeMigration.Console.ViewModels
{
    class AlertsBadNewsGlobalViewModel : AlertsViewModelAbstract
    {
        #region Member Variables

        /// <summary>
        /// Reused on every read of Alerts: the getter clears and refills this one instance rather
        /// than returning a new list each time.
        /// </summary>
        private ObservableList<AlertFacadeAbstract> m_alerts = new ObservableList<AlertFacadeAbstract>();
        private ObservableList<AlertFacadeAbstract> m_latestAlerts = new ObservableList<AlertFacadeAbstract>();

        #endregion

        #region Constructor

        public AlertsBadNewsGlobalViewModel(C2ExchangeMigration.Common.Services.IMigrationExchangeService serviceExchange, ExchangeMigration.Console.Services.IServiceConnections serviceConnections, IDialogServiceEx dialogService, IAlertsService alertsService, ILicensingServiceConsole licensingService, C2ExchangeMigration.Common.Certificates.ICertificateStore certificateStore) :
            base(serviceExchange, serviceConnections, dialogService, alertsService, licensingService, Properties.Resources.IDS_BAD_NEWS, certificateStore)
        {
            // Read by the base class when it opens the alert settings dialog, so this view hands
            // the dialog the bad-news flag.
            IsGoodNews = false;
        }

        #endregion

        #region Properties

        public override ObservableList<AlertFacadeAbstract> Alerts
        {
            get
            {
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

                // GetAlerts already sorts newest first, so Take keeps the newest N. A setting of 0
                // or below becomes 200, while a setting of 25 keeps 25 items.
                m_latestAlerts.AddRange(alertFacades.Take(GetBadNewsLatestCount()));

                return m_latestAlerts;
            }
        }

        private IEnumerable<AlertFacadeAbstract> GetAlerts()
        {
            // ToList materialises the filtered alerts once, because the list is read twice below:
            // by PrepareCumulativeAlerts and by the filter that drops the cumulative types.
            var originalAlerts = AlertsService.Alerts.Where(a => !a.IsGoodNews).ToList();

            // Generate cumulative alerts
            var allAlerts = new AlertsCollection();

            // Generate all permanent alerts
            var flattenedPermanentAlerts = PreparePermanentAlerts().Where(x => !x.IsGoodNews);
            allAlerts.AddRange(flattenedPermanentAlerts);

            allAlerts.AddRange(PrepareCumulativeAlerts(originalAlerts));

            // Build a list of all Alerts - post cumulative parsing to avoid double entry
            allAlerts.AddRange(originalAlerts.Where(a => !CumulativeAlertTypes.Contains(a.AlertType)));

            // Sorting happens after all three sources are merged, so permanent and cumulative
            // entries are placed among the raw alerts by OccurrenceTime rather than staying at the
            // head.
            return allAlerts.OrderByDescending(a => a.OccurrenceTime);
        }

        protected override void OnCommandClearList()
        {
            try
            {
                // Ask the user if they are sure they want to remove all alerts
                string strMessage = string.Format(Resources.IDS_ALERTS_QUESTION_CLEAR_LIST, "bad news");
                var btnResult = DialogService.MessageBoxService.ShowWarning(strMessage, System.Windows.MessageBoxButton.YesNoCancel);
                // Any answer other than Yes leaves the alerts untouched, including No, Cancel or
                // closing the box.
                if (btnResult != System.Windows.MessageBoxResult.Yes)
                    return;

                // Deletion runs on a thread-pool task, so this handler returns without waiting on
                // the service. Any change the service makes to its Alerts list reaches the view
                // through the base class's CollectionChanged handler.
                Task.Factory.StartNew(() => AlertsService.DeleteAllBadNews());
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
