using System;
using System.Linq;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Alerts;
using C2ExchangeMigration.Common.MailboxColumns;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Connections;
using C2ExchangeMigration.Engine.Services;
using EVVEREL.Ews.Client.Abstractions.Extensions;
using ExchangeMigration.Console.Data;
using ExchangeMigration.Console.Services;
using Microsoft.Exchange.WebServices.Data;
using Xunit;
using static ExchangeMigration.Tests.Services.ServicesCollection;

namespace ExchangeMigration.Tests.Services
{
    [Collection("Services")]
    public class MigrationJobsTests
    {
        /// <summary>
        /// Every test job is a new Exchange job with a new ID, so it never clashes with other jobs
        /// in the shared store.
        /// </summary>
        static MigrationJob Job(string strName)
        {
            return new MigrationJobExchange(Guid.NewGuid()) { DisplayName = strName };
        }

        [Fact]
        public void NewJobIsStoredWithItsAssignmentsAfterTheLastJob()
        {
            var jobs = NewJobs();
            // Gives -1 when the store holds no jobs, so the expected priority is then 0. Otherwise
            // it is one past the highest: a highest of 4 expects 5.
            int nLast = jobs.MigrationJobs.Select(j => j.Priority).DefaultIfEmpty(-1).Max();
            var job = Job("Sales");
            // The second assignment has no target; Assignment builds it with the source only.
            var assignments = new MigrationAssignments(new[] { Assignment("anna.smith@contoso.com", "anna@fabrikam.com"), Assignment("bob.jones@contoso.com", null) });
            jobs.StoreMigrationJob(job, assignments, false);

            Assert.Equal(nLast + 1, jobs.MigrationJobs.Single(f => f.ID == job.UniqueID).Priority);
            var stored = NewJobs();
            Assert.Equal("Sales", stored.MigrationJobs.Single(f => f.ID == job.UniqueID).JobName);
            // A new service returns the assignments in the order they were stored.
            Assert.Equal(assignments.Select(a => a.AssignmentID), stored.DownloadMigrationAssignments(job.UniqueID).Select(a => a.AssignmentID));
        }

        [Fact]
        public void EditedJobReplacesChangedAssignmentsAndUnregistersRemovedOnes()
        {
            var jobs = NewJobs();
            var job = Job("Finance");
            var kept = Assignment("carol.white@contoso.com", null);
            var removed = Assignment("bob.jones@contoso.com", "bob@fabrikam.com");
            jobs.StoreMigrationJob(job, new MigrationAssignments(new[] { kept, removed }), false);
            // Kept to check that an edit updates this same facade rather than replacing it.
            var facade = jobs.MigrationJobs.Single(f => f.ID == job.UniqueID);

            job.DisplayName = "Finance and HR";
            // The changed target must replace the stored copy of the kept assignment. The
            // assignment left out must be unregistered.
            kept.MigrationTarget = new MigrationTargetMailboxExchange(Guid.NewGuid(), "carol@fabrikam.com");
            var added = Assignment("dave.brown@contoso.com", "dave@fabrikam.com");
            jobs.StoreMigrationJob(job, new MigrationAssignments(new[] { kept, added }), false);

            Assert.Same(facade, jobs.MigrationJobs.Single(f => f.ID == job.UniqueID));
            Assert.Equal("Finance and HR", facade.JobName);
            var stored = jobs.DownloadMigrationAssignments(job.UniqueID);
            // The order follows the new list, kept then added, and the removed assignment is gone.
            Assert.Equal(new[] { kept.AssignmentID, added.AssignmentID }, stored.Select(a => a.AssignmentID));
            Assert.Equal("carol@fabrikam.com", stored[kept.AssignmentID].MigrationTarget.TargetName);
        }

        [Fact]
        public void StoringAJobWithNoAssignmentsClearsThem()
        {
            var jobs = NewJobs();
            var job = Job("Empty");
            jobs.StoreMigrationJob(job, new MigrationAssignments(new[] { Assignment("anna.smith@contoso.com", null) }), false);

            // An empty assignment list clears the stored ones; it is not ignored.
            jobs.StoreMigrationJob(job, new MigrationAssignments(), false);

            Assert.Empty(jobs.DownloadMigrationAssignments(job.UniqueID));
        }

        [Fact]
        public void JobMovedUpKeepsItsPlaceInTheService()
        {
            var jobs = NewJobs();
            var first = Job("First");
            var second = Job("Second");
            jobs.StoreMigrationJob(first, new MigrationAssignments(), false);
            jobs.StoreMigrationJob(second, new MigrationAssignments(), false);

            // This is the list the console shows. Moving an entry and uploading the IDs in list
            // order sets each priority to its index.
            var list = jobs.MigrationJobs;
            int nSecond = list.IndexOf(list.Single(f => f.ID == second.UniqueID));
            list.Move(nSecond, nSecond - 1);
            jobs.UploadMigrationJobSequence(list.Select(f => f.ID).ToArray());

            // The priority equals the new index: a job at index 5 moved up ends at 4.
            Assert.Equal(nSecond - 1, list.Single(f => f.ID == second.UniqueID).Priority);
            var order = NewJobs().MigrationJobs.Select(f => f.ID).ToList();
            // A fresh service reads the order back from the store: second before first.
            Assert.True(order.IndexOf(second.UniqueID) < order.IndexOf(first.UniqueID));
        }

        /// <summary>
        /// As the jobs list deletes a job: the service forgets it, the alerts service drops its
        /// alerts on hearing of it, then its grid columns go.
        /// </summary>
        [Fact]
        public void DeletedJobTakesItsAlertsAndColumnSettings()
        {
            var jobs = NewJobs();
            var caller = new ServiceMigrationJobsManagementCaller();
            // Both MailboxFailed and LogfileChange are shown, so the job's alert and the global
            // one both reach Alerts.
            var alerts = NewAlerts(new AlertReportingConfiguration(new[] { AlertType.MailboxFailed, AlertType.LogfileChange }, true, false));
            var settings = alerts.ConsoleSettingsService;
            var job = Job("Deleted");
            jobs.StoreMigrationJob(job, new MigrationAssignments(new[] { Assignment("anna.smith@contoso.com", "anna@fabrikam.com") }), false);
            // Stores an IMAP layout for the job. An Exchange layout after removal then shows the
            // stored one went.
            settings.DownloadJobColumnsSettings(job.UniqueID, EnumSourceConnectionType.IMAP);
            var global = new MigrationAlert { AlertType = AlertType.LogfileChange };
            alerts.ReportAlert(new MigrationAlert { AlertType = AlertType.MailboxFailed, JobId = job.UniqueID });
            alerts.ReportAlert(global);
            // One batch brings both alerts in before the job is deleted.
            new MigrationAlertsUpdater(alerts, caller.Service).Proceed();
            Assert.Contains(alerts.Alerts, a => a.JobId == job.UniqueID);

            // Same order as the jobs list: the service first, then the column settings. The alerts
            // service drops the job's alerts when it hears of the removal, with no call here.
            jobs.RemoveMigrationJob(job.UniqueID);
            settings.RemoveJobViewSettings(job.UniqueID);

            Assert.DoesNotContain(jobs.MigrationJobs, f => f.ID == job.UniqueID);
            Assert.Null(caller.Service.DownloadMigrationJob(job.UniqueID));
            Assert.DoesNotContain(alerts.Alerts, a => a.JobId == job.UniqueID);
            Assert.Contains(alerts.Alerts, a => a.AlertId == global.AlertID);
            var reread = new ConsoleSettingsService(new ServiceSettingsStorageCaller().Service);
            Assert.IsType<ExchangeColumnsCollection>(reread.DownloadJobColumnsSettings(job.UniqueID, EnumSourceConnectionType.Exchange));
        }

        /// <summary>
        /// A mailbox target's top folder is looked up over EWS: found, the cache is reset; not found,
        /// the lookup fails as the mailbox grid expects, and the grid removes the statistics instead.
        /// No target has nothing to reset; public folders need no lookup.
        /// </summary>
        [Theory]
        [InlineData("none", null, MigrationStatus.Completed)]
        [InlineData("folders", null, MigrationStatus.NotStarted)]
        [InlineData("mailbox", "anna.smith@contoso.com", MigrationStatus.NotStarted)]
        [InlineData("archive", "anna.smith@contoso.com", MigrationStatus.NotStarted)]
        [InlineData("archive", "bob.jones@contoso.com", null)]
        [InlineData("mailbox", "nobody@contoso.com", null)]
        public void ResetOfAMailboxMigrationState(string strTarget, string strAddress, MigrationStatus? expected)
        {
            var jobs = NewJobs();
            var job = Job("Reset");
            MigrationTarget target = strTarget == "none" ? new MigrationTargetNone() : strTarget == "folders" ? new MigrationTargetPublicFolders()
                : strTarget == "archive" ? new MigrationTargetMailboxArchive(Guid.NewGuid(), strAddress) : (MigrationTarget)new MigrationTargetMailboxExchange(Guid.NewGuid(), strAddress);
            var assignment = new MigrationAssignment(Guid.NewGuid(), new MigrationSourceMailboxExchange(Guid.NewGuid(), "anna@fabrikam.com"), target);
            jobs.StoreMigrationJob(job, new MigrationAssignments(new[] { assignment }), false);
            // Completed is the state a reset must clear. With no target it stays Completed.
            jobs.UpdateMigrationAssignmentCondition(job.UniqueID, assignment.AssignmentID, new MigrationCondition(MigrationStatus.Completed));
            // These credentials must match the Contoso organisation in the mail servers' data, as
            // Organizations.Contoso uses.
            var connection = new ExchangeConnection(Guid.NewGuid(), "migadmin@contoso.com", "migadmin@contoso.com", "Contoso-Migration-1", true, null, null, null);

            if (expected == null)
            {
                // A missing top folder surfaces as the EWS resource-not-found error the mailbox
                // grid checks for, and the state is left at Completed.
                var e = Assert.Throws<ServiceResponseException>(() => jobs.ResetMigrationState(job.UniqueID, assignment, connection));
                Assert.True(e.IsResourceNotFoundException());
                Assert.Equal(MigrationStatus.Completed, jobs.DownloadMigrationMailboxStatistics(job.UniqueID, assignment.AssignmentID).Condition.Status);
                // What the grid does instead: removing the statistics leaves the assignment at
                // NotStarted, as the final check expects.
                jobs.RemoveMigrationAssignmentStatistics(job.UniqueID, assignment.AssignmentID);
            }
            else
            {
                jobs.ResetMigrationState(job.UniqueID, assignment, connection);
            }

            Assert.Equal(expected ?? MigrationStatus.NotStarted, jobs.DownloadMigrationMailboxStatistics(job.UniqueID, assignment.AssignmentID).Condition.Status);
        }
    }
}
