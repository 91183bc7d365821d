using System;
using System.Linq;
using System.Threading;
using C2Common;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;
using ExchangeMigration.Console.Services;
using Xunit;
using static ExchangeMigration.Tests.Services.ServicesCollection;

namespace ExchangeMigration.Tests.Services
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another. These tests share the stored jobs
    /// and service state that NewJobs() gives, so they must not run in parallel with the other
    /// "Services" classes.
    /// </summary>
    [Collection("Services")]
    public class UpdatersTests
    {
        /// <summary>
        /// Each call makes a new job ID, so no two tests ever write to the same job.
        /// </summary>
        static MigrationJob Store(ServiceMigrationJobs jobs, params MigrationAssignment[] assignments)
        {
            var job = new MigrationJobExchange(Guid.NewGuid()) { DisplayName = "Updated" };
            jobs.StoreMigrationJob(job, new MigrationAssignments(assignments), false);
            return job;
        }

        /// <summary>
        /// Checks up to 100 times, 100 ms apart, which is about 10 s in all. The final assert tries
        /// the condition once more, so a timeout fails the test instead of passing silently.
        /// </summary>
        internal static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(100);
            Assert.True(condition());
        }

        /// <summary>
        /// The jobs list starts, stops and rescans a job while the updater threads run as
        /// ServiceDispatcher starts them: the job's counts and condition and its mailbox rows follow
        /// the service's figures.
        /// </summary>
        [Fact]
        public void UpdaterThreadsFollowAJobStartedStoppedAndRescanned()
        {
            var jobs = NewJobs();
            var anna = Assignment("anna.smith@contoso.com", "anna@fabrikam.com");
            var bob = Assignment("bob.jones@contoso.com", null);
            var job = Store(jobs, anna, bob);
            // This object is read once and checked after the threads have run, so the asserts rely
            // on the updaters changing this same object.
            var statistics = jobs.MigrationJobs.Single(f => f.ID == job.UniqueID).Statistics;
            var providers = new MailboxMigrationsProviderManager();
            // The provider is opened through the same manager the mailbox updater thread is given,
            // so that thread's passes reach it.
            var provider = new MailboxMigrationsService(providers).OpenMailboxMigrationsProvider(job.UniqueID);
            var threads = new C2WorkerThreadBase2[] { new ThreadMailboxMigrationsUpdater(providers), new ThreadMigrationJobStatusUpdater(jobs) };
            // The ?. makes the check false, not a throw, while the first mailbox has no row yet.
            Func<MigrationStatus, MigrationStatus, bool> shown = (jobStatus, annaStatus) =>
                statistics.Condition.Status == jobStatus && provider.FindMailbox(anna.AssignmentID)?.Statistics.Condition.Status == annaStatus;
            string strStopped;
            // The threads start before the job does. The finally block stops (waiting up to 2 s)
            // and disposes them even when a wait fails, so no thread outlives the test.
            Array.ForEach(threads, t => t.Start());
            try
            {
                jobs.StartMigrationJob(job.UniqueID);
                WaitFor(() => shown(MigrationStatus.Migrating, MigrationStatus.InProgress));
                jobs.StopMigrationJob(job.UniqueID);
                WaitFor(() => shown(MigrationStatus.Stopped, MigrationStatus.Stopped));
                // The finish time is taken between stop and rescan. It must be set on stop and
                // reset to "N/A" by the rescan (see the asserts below).
                strStopped = statistics.FinishTime;
                jobs.RescanMigration(job.UniqueID);
                WaitFor(() => shown(MigrationStatus.Migrating, MigrationStatus.InProgress));
            }
            finally
            {
                Array.ForEach(threads, t => { t.Stop(2000); t.Dispose(); });
            }

            // Two mailboxes: the one with no target counts as left out and stays NotStarted, and
            // the other is in progress. That gives total 2, in progress 1, migrated 0, left out 1.
            Assert.Equal(new long[] { 2, 1, 0, 1 }, new[] { statistics.TotalMailboxCount, statistics.InProgressMailboxesCount, statistics.MigratedMailboxCount, statistics.DontMigrateMailboxCount });
            Assert.NotEqual("N/A", strStopped);
            Assert.Equal("N/A", statistics.FinishTime);
            // Rows keep the order in which the assignments were stored.
            Assert.Equal(new[] { anna.AssignmentID, bob.AssignmentID }, provider.MailboxMigrationsItems.Select(m => m.AssignmentID));
            Assert.Equal(MigrationStatus.NotStarted, provider.FindMailbox(bob.AssignmentID).Statistics.Condition.Status);
        }

        /// <summary>
        /// A pass recounts the job's mailboxes (disabled ones count as left out); the service's own
        /// statistics are taken only on a pass that finds the counts unchanged. A listed job the
        /// service no longer holds is skipped.
        /// </summary>
        [Fact]
        public void JobCountsAreRecountedBeforeTheServicesStatisticsAreTaken()
        {
            var jobs = NewJobs();
            // Stores an empty job and removes it through a second jobs instance, so this list
            // still holds a job the service no longer has. The passes below must skip it.
            NewJobs().RemoveMigrationJob(Store(jobs).UniqueID);
            var done = Assignment("anna.smith@contoso.com", "anna@fabrikam.com");
            var left = Assignment("bob.jones@contoso.com", "bob@fabrikam.com");
            var job = Store(jobs, done, left, Assignment("carol.white@contoso.com", "carol@fabrikam.com"), Assignment("dave.brown@contoso.com", null));
            jobs.UpdateMigrationAssignmentCondition(job.UniqueID, done.AssignmentID, new MigrationCondition(MigrationStatus.Completed));
            jobs.UpdateMigrationAssignmentCondition(job.UniqueID, left.AssignmentID, new MigrationCondition(MigrationStatus.DontMigrate));
            jobs.StartMigrationJob(job.UniqueID);
            var statistics = jobs.MigrationJobs.Single(f => f.ID == job.UniqueID).Statistics;

            // The first pass changes the counts, so the job keeps NotStarted although it was
            // started. The second pass finds the counts unchanged and takes Migrating from the
            // service.
            new MigrationJobStatusUpdater().Proceed(jobs, CancellationToken.None);
            var first = statistics.Condition.Status;
            new MigrationJobStatusUpdater().Proceed(jobs, CancellationToken.None);

            // Total 4. Migrated 1 (the completed one). Left out 2 (the DontMigrate one and the one
            // with no target). In progress 1.
            Assert.Equal(new long[] { 4, 1, 1, 2 }, new[] { statistics.TotalMailboxCount, statistics.InProgressMailboxesCount, statistics.MigratedMailboxCount, statistics.DontMigrateMailboxCount });
            Assert.Equal(new[] { MigrationStatus.NotStarted, MigrationStatus.Migrating }, new[] { first, statistics.Condition.Status });
        }

        /// <summary>
        /// A mailbox row takes the stored condition, its mailbox creation status reset while the job runs.
        /// </summary>
        [Fact]
        public void RowTakesTheStoredConditionWithTheCreationStatusResetOnARunningJob()
        {
            var jobs = NewJobs();
            var anna = Assignment("anna.smith@contoso.com", "anna@fabrikam.com");
            var job = Store(jobs, anna);
            jobs.StartMigrationJob(job.UniqueID);
            var provider = new MailboxMigrationsProvider(job.UniqueID);
            // The mailbox must be listed before the statistics pass can fill its row.
            new MailboxMigrationsProvidersUpdater().Proceed(provider, CancellationToken.None);
            // The stored condition is changed after listing, and its creation status Failed is
            // expected back as None because the job runs.
            jobs.UpdateMigrationAssignmentCondition(job.UniqueID, anna.AssignmentID, new MigrationCondition(MigrationStatus.Completed) { MailboxCreationStatus = MailboxCreationStatus.Failed });

            new MailboxMigrationStatisticsUpdater().Proceed(provider, CancellationToken.None);

            var condition = provider.FindMailbox(anna.AssignmentID).Statistics.Condition;
            Assert.Equal(new object[] { MigrationStatus.Completed, MailboxCreationStatus.None }, new object[] { condition.Status, condition.MailboxCreationStatus });
        }

        [Fact]
        public void ProvidersUpdaterListsTheJobsMailboxesAndDropsThoseTheServiceNoLongerHas()
        {
            var jobs = NewJobs();
            var anna = Assignment("anna.smith@contoso.com", "anna@fabrikam.com");
            var job = Store(jobs, anna, Assignment("bob.jones@contoso.com", null));
            var provider = new MailboxMigrationsProvider(job.UniqueID);
            new MailboxMigrationsProvidersUpdater().Proceed(provider, CancellationToken.None);

            ((MigrationSourceMailbox)anna.MigrationSource).DisplayName = "Anna Smith-Jones";
            jobs.StoreMigrationJob(job, new MigrationAssignments(new[] { anna }), false);
            new MailboxMigrationsProvidersUpdater().Proceed(provider, CancellationToken.None);

            Assert.Equal(new[] { anna.AssignmentID }, provider.GetAssignmentsIDs());
            Assert.Equal(new[] { anna.AssignmentID }, provider.MailboxMigrationsItems.Select(m => m.AssignmentID));
            Assert.Equal("Anna Smith-Jones", provider.FindMailbox(anna.AssignmentID).Description.DisplayName);
            Assert.True(provider.IsComplete);
        }

        [Fact]
        public void CancelledPassesChangeNothing()
        {
            var jobs = NewJobs();
            var anna = Assignment("anna.smith@contoso.com", "anna@fabrikam.com");
            var job = Store(jobs, anna);
            // This provider is listed before the job starts, so its row could change status. The
            // second provider is never listed.
            var listed = new MailboxMigrationsProvider(job.UniqueID);
            new MailboxMigrationsProvidersUpdater().Proceed(listed, CancellationToken.None);
            jobs.StartMigrationJob(job.UniqueID);
            var provider = new MailboxMigrationsProvider(job.UniqueID);
            // The token is cancelled before any pass begins.
            var cancelled = new CancellationToken(true);

            new MailboxMigrationsProvidersUpdater().Proceed(provider, cancelled);
            new MailboxMigrationStatisticsUpdater().Proceed(listed, cancelled);
            new MigrationJobStatusUpdater().Proceed(jobs, cancelled);

            Assert.Empty(provider.GetAssignmentsIDs());
            Assert.False(provider.IsComplete);
            Assert.Equal(MigrationStatus.NotStarted, listed.FindMailbox(anna.AssignmentID).Statistics.Condition.Status);
            // Zero because the job was never recounted. Storing alone leaves the count at 0.
            Assert.Equal(0, jobs.MigrationJobs.Single(f => f.ID == job.UniqueID).Statistics.TotalMailboxCount);
        }
    }
}
