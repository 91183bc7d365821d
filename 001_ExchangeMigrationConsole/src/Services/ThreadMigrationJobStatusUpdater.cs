/*
 * Runs MigrationJobStatusUpdater against the jobs service on a worker thread, one pass per loop
 * iteration.
 */
using System.Threading;
using C2Common;

namespace ExchangeMigration.Console.Services
{
    internal class ThreadMigrationJobStatusUpdater : C2WorkerThreadBase2
    {
        MigrationJobStatusUpdater m_updater;
        IServiceMigrationJobs m_service;

        public ThreadMigrationJobStatusUpdater(IServiceMigrationJobs service)
            :base(1000, 1000)
        {
            m_updater = new MigrationJobStatusUpdater();
            m_service = service;
        }

        protected override bool OnThreadLoop(CancellationToken token)
        {
            // A cancellation that arrives before the pass throws instead of returning.
            token.ThrowIfCancellationRequested();
            m_updater.Proceed(m_service, token);
            // Returns false when cancellation arrived during the pass, and true otherwise.
            return !token.IsCancellationRequested;
        }
    }
}
