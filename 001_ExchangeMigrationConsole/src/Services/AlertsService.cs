/*
 * Keeps two views of migration alerts: an unfiltered archive of every alert received, and an
 * observable list of alert facades built from that archive using the current alert filter
 * settings. New batches go through UpdateAlerts, which appends to the archive and converts only
 * the new batch. Deletions remove alert IDs from the jobs management service and from the archive,
 * then rebuild the displayed list from the archive. A single lock object guards all of this state,
 * and messenger subscriptions clear alerts when a job is deleted or the license changes.
 */
using C2Common;
using C2Common.Patterns;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Alerts;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings;
using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Data.Alerts;
using ExchangeMigration.Console.Messages;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ExchangeMigration.Console.Services
{
    class AlertsService : IAlertsService
    {
        public IConsoleSettingsService ConsoleSettingsService { get; private set; }

        /// <summary>
        /// Guards the archive, the displayed list and the restrictor; every public mutating method
        /// takes it.
        /// </summary>
        readonly object m_cs = new object();

        /// <summary>
        /// Raw alerts grouped as global alerts plus per-job lists; RefreshAlerts rebuilds the
        /// displayed list from this source.
        /// </summary>
        MigrationAlertsArchive m_unfiltredAlerts = new MigrationAlertsArchive();

        C2Wpf.Common.ObservableList<AlertFacadeAbstract> m_alerts = new C2Wpf.Common.ObservableList<AlertFacadeAbstract>();

        /// <summary>
        /// Applied only to per-job alerts in AddAlerts, built from the minimum failed-item count in
        /// the filter settings.
        /// </summary>
        AlertsOccurenceRestrictor<MigrationAlertMailboxItemFailed> m_alertsItemFailedOccurance;

        private IServiceMigrationJobsManagement m_serviceMigrationJobsManagement;

        public AlertsService(IConsoleSettingsService consoleSettingsService, IServiceMigrationJobsManagement serviceMigrationJobsManagement)
        {
            this.m_serviceMigrationJobsManagement = serviceMigrationJobsManagement;

            this.ConsoleSettingsService = consoleSettingsService;

            // A value of 0 is used when the settings hold no failed-items configuration.
            int nMinimumFailedItemCount = this.GetMinimumFailedItemsCount(consoleSettingsService.DownloadAlertFilterSettings());

            m_alertsItemFailedOccurance = new AlertsOccurenceRestrictor<MigrationAlertMailboxItemFailed>(nMinimumFailedItemCount);

            C2Wpf.Common.Mvvm.MessengerFactory.Default.Listen<MessageJobDeleted>(this, OnMessageJobDeleted);

            // A license change drops removable LicenseExpired alerts, through the same delete path
            // as a manual delete.
            C2Wpf.Common.Mvvm.MessengerFactory.Default.Listen<MessageLicenseChanged>(this, x => this.DeleteAllOfType(AlertType.LicenseExpired));
        }

        public C2Wpf.Common.ObservableList<AlertFacadeAbstract> Alerts
        {
            get
            {
                lock (m_cs)
                {
                    // The lock covers only reading the reference; the list itself is returned to
                    // the caller.
                    return m_alerts;
                }
            }
        }

        public void DeleteBadNews(Guid jobId)
        {
            try
            {
                lock (m_cs)
                {
                    // Only CanRemove alerts are collected, so alerts that cannot be removed
                    // survive the bulk delete.
                    Guid[] alertsToRemove = Alerts.Where(a => a.IsGoodNews == false && a.JobId == jobId && a.CanRemove).Select(a => a.AlertId).ToArray();
                    this.DeleteAlerts(alertsToRemove);
                }
            }
            catch (Exception e_)
            {
                CLogFile.Instance.LogException(e_);
            }
        }

        public void DeleteGoodNews(Guid jobId)
        {
            try
            {
                lock (m_cs)
                {
                    Guid[] alertsToRemove = Alerts.Where(a => a.IsGoodNews == true && a.JobId == jobId && a.CanRemove).Select(a => a.AlertId).ToArray();
                    this.DeleteAlerts(alertsToRemove);
                }
            }
            catch (Exception e_)
            {
                CLogFile.Instance.LogException(e_);
            }
        }

        public void DeleteAllBadNews()
        {
            try
            {
                lock (m_cs)
                {
                    Guid[] alertsToRemove = Alerts.Where(a => a.IsGoodNews == false && a.CanRemove).Select(a => a.AlertId).ToArray();
                    this.DeleteAlerts(alertsToRemove);
                }
            }
            catch (Exception e_)
            {
                CLogFile.Instance.LogException(e_);
            }
        }

        public void DeleteAllGoodNews()
        {
            try
            {
                lock (m_cs)
                {
                    Guid[] alertsToRemove = Alerts.Where(a => a.IsGoodNews == true && a.CanRemove).Select(a => a.AlertId).ToArray();
                    this.DeleteAlerts(alertsToRemove);
                }
            }
            catch (Exception e_)
            {
                CLogFile.Instance.LogException(e_);
            }
        }

        public void DeleteAlert(AlertFacadeAbstract alert)
        {
            try
            {
                List<Guid> alertsToDelete = new List<Guid>();

                AlertCumulativeFacade acf = alert as AlertCumulativeFacade;

                lock (m_cs)
                {
                    // A cumulative facade stands for several aggregated alerts, so deleting it
                    // deletes each of them by ID. Its list is cleared after the IDs are copied
                    // out, so the facade is left empty.
                    if (acf != null && acf.AggregatedAlerts.Any())
                    {
                        List<Guid> guids = acf.AggregatedAlerts.Select(a => a.AlertId).ToList();
                        acf.AggregatedAlerts.Clear();

                        alertsToDelete = guids;
                    }
                    else
                    {
                        alertsToDelete.Add(alert.AlertId);
                    }

                    // Monitor locks are reentrant, so DeleteAlerts and the nested RefreshAlerts
                    // lock on the same thread without blocking.
                    this.DeleteAlerts(alertsToDelete.ToArray());
                }
            }
            catch (Exception e_)
            {
                CLogFile.Instance.LogException(e_);
            }
        }

        public void DeleteAllOfType(AlertType type)
        {
            try
            {
                lock (m_cs)
                {
                    Guid[] alertsToRemove = Alerts.Where(a => a.AlertType == type && a.CanRemove).Select(a => a.AlertId).ToArray();
                    this.DeleteAlerts(alertsToRemove);
                }
            }
            catch (Exception e_)
            {
                CLogFile.Instance.LogException(e_);
            }
        }

        private void OnMessageJobDeleted(MessageJobDeleted msg)
        {
            try
            {
                lock (m_cs)
                {
                    // Unlike the delete methods, this ignores CanRemove and removes every alert of
                    // the job. It edits the displayed list in place instead of rebuilding it.
                    var alertsToRemove = Alerts.Where(a => a.JobId == msg.JobId).Select(a => a.AlertId).ToArray();
                    Alerts.RemoveAll(a => alertsToRemove.Contains(a.AlertId));

                    if (m_unfiltredAlerts.JobAlerts.ContainsKey(msg.JobId))
                    {
                        // Only that job's archive list is pruned, since these alerts all carry the
                        // job's ID.
                        m_unfiltredAlerts.JobAlerts[msg.JobId].RemoveAll(a => alertsToRemove.Contains(a.AlertID));
                    }

                    m_serviceMigrationJobsManagement.RemoveAlerts(alertsToRemove);
                }
            }
            catch (Exception e_)
            {
                CLogFile.Instance.LogException(e_);
            }
        }

        public void UpdateAlerts(MigrationAlertsArchive collection)
        {
            Ensure.ParamNotNull(collection, "collection");

            lock (m_cs)
            {
                // Incoming alerts are appended without de-duplication, so the same alert sent
                // twice is archived twice.
                m_unfiltredAlerts.GlobalAlerts.AddRange(collection.GlobalAlerts);

                foreach (Guid jobID in collection.JobAlerts.Keys)
                {
                    if (false == m_unfiltredAlerts.JobAlerts.ContainsKey(jobID))
                    {
                        // The first batch for a job creates its list, so the indexer below never
                        // meets a missing key.
                        m_unfiltredAlerts.JobAlerts.Add(jobID, new AlertsList());
                    }

                    m_unfiltredAlerts.JobAlerts[jobID].AddRange(collection.JobAlerts[jobID]);
                }

                // Only the new batch is converted and appended; the alerts already shown are not
                // rebuilt.
                AddAlerts(collection);
            }
        }

        public void RefreshAlerts()
        {
            lock (m_cs)
            {
                Alerts.Clear();

                // Settings are read again and a new restrictor is built, so a changed minimum
                // count applies to the full rebuild.
                int nMinimumFailedItemCount = this.GetMinimumFailedItemsCount(this.ConsoleSettingsService.DownloadAlertFilterSettings());

                m_alertsItemFailedOccurance = new AlertsOccurenceRestrictor<MigrationAlertMailboxItemFailed>(nMinimumFailedItemCount);

                AddAlerts(m_unfiltredAlerts);
            }
        }

        private void AddAlerts(MigrationAlertsArchive collection)
        {
            // A converter is built per call from the current filter settings, which decide which
            // alerts become facades.
            AlertsFeedConverter converter = new AlertsFeedConverter(this.ConsoleSettingsService.DownloadAlertFilterSettings());

            foreach (Guid jobID in collection.JobAlerts.Keys)
            {
                // Job alerts pass through the failed-item restrictor before conversion. Global
                // alerts below skip it, and they are appended after all job alerts.
                var aggregatedAlerts = m_alertsItemFailedOccurance.Restrict(collection.JobAlerts[jobID].OfType<MigrationAlert>());

                var jobAlertFacades = converter.ConvertAlertsCollection(aggregatedAlerts);

                this.Alerts.AddRange(jobAlertFacades);
            }

            this.Alerts.AddRange(converter.ConvertAlertsCollection(collection.GlobalAlerts.OfType<MigrationAlert>()));
        }

        private int GetMinimumFailedItemsCount(AlertsReportingConfiguration settings)
        {
            int nMinimumFailedItemCount = 0;

            // Only the first failed-items configuration counts; for example, MinimalItemsCount 5
            // yields 5, and no such entry yields 0.
            var f = settings.Alerts.OfType<AlertFailedItemsReportingConfiguration>().FirstOrDefault();
            if (f != null)
            {
                nMinimumFailedItemCount = f.MinimalItemsCount;
            }

            return nMinimumFailedItemCount;
        }

        private void DeleteAlerts(Guid[] alertsToRemove)
        {
            // The service is told first, then the local archive is pruned, then the display is
            // rebuilt from what is left.
            this.m_serviceMigrationJobsManagement.RemoveAlerts(alertsToRemove);

            m_unfiltredAlerts.GlobalAlerts.RemoveAll(a => alertsToRemove.Contains(a.AlertID));

            foreach (Guid jobId in m_unfiltredAlerts.JobAlerts.Keys)
            {
                // Every job list is scanned, because the IDs may come from any job or from global
                // alerts.
                m_unfiltredAlerts.JobAlerts[jobId].RemoveAll(a => alertsToRemove.Contains(a.AlertID));
            }

            this.RefreshAlerts();
        }

        public void ReportAlert(MigrationAlert alert)
        {
            // The alert is forwarded to the service only; neither local list is touched here.
            Ensure.ParamNotNull(alert, "alert");

            m_serviceMigrationJobsManagement.ReportAlert(alert);
        }


    }
}
