/*
 * Polls the migration jobs management service for queued alerts on a worker thread. Any non-empty
 * batch is handed to the alerts service on the WPF UI dispatcher.
 */
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using C2Common;
using C2ExchangeMigration.Common.Services;

namespace ExchangeMigration.Console.Services
{
    internal class MigrationAlertsUpdater
    {
        private IAlertsService m_alertsService;
        private IServiceMigrationJobsManagement m_serviceMigrationJobsManagement;

        public MigrationAlertsUpdater( IAlertsService alertsService, IServiceMigrationJobsManagement serviceMigrationJob )
        {
            m_serviceMigrationJobsManagement = serviceMigrationJob;
            m_alertsService = alertsService;
        }

        public void Proceed( )
        {
            var alerts = m_serviceMigrationJobsManagement.DequeueAlerts();
            // An empty batch, with no job alerts and no global alerts, posts nothing to the UI.
            if( !alerts.JobAlerts.Keys.Any() && !alerts.GlobalAlerts.Any() )
            {
                return;
            }
            // BeginInvoke queues the update and returns without waiting, so the worker loop is not
            // held up by the UI thread.
            Application.Current.Dispatcher.BeginInvoke( new System.Action( ( ) => m_alertsService.UpdateAlerts(alerts) ) );
        }
    }

    internal class ThreadMigrationAlertsUpdater : C2Common.C2WorkerThreadBase2
	{
		private MigrationAlertsUpdater m_updater;

		public ThreadMigrationAlertsUpdater( IAlertsService alertsService, IServiceMigrationJobsManagement serviceMigrationJob )
            :base(1000, 1000)
		{
            m_updater = new MigrationAlertsUpdater(alertsService, serviceMigrationJob);
		}

		protected override bool OnThreadLoop( CancellationToken token )
		{
			// Each pass checks cancellation once before dequeuing.
			token.ThrowIfCancellationRequested();
            m_updater.Proceed();
			return !token.IsCancellationRequested;
		}
	}
}
