using System;
using System.Linq;
using System.Windows;
using C2ExchangeMigration.Common.Settings;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Messages;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Console.ViewModels;
using Xunit;
using static ExchangeMigration.Tests.Services.ServicesCollection;
using static ExchangeMigration.Tests.ViewModels.MainJobsListTests;

namespace ExchangeMigration.Tests.ViewModels
{
    /// <summary>
    /// The boxes beside the job list: the job summary of the jobs tab, and the dashboard's jobs and how-to-start boxes.
    /// </summary>
    [Collection("Services")]
    public class MainBoxesTests
    {
        [Fact]
        public void SummaryFollowsTheJobSelectedInTheList()
        {
            var job = new MigrationJobImap(Guid.NewGuid()) { DisplayName = "Summary IMAP" };
            // Stored through one NewJobs() instance and read through another.
            NewJobs().StoreMigrationJob(job, new MigrationAssignments(new[] { Assignment("anna@contoso.com", null), Assignment("bob@contoso.com", null) }), false);
            var dialogs = new Dialogs();
            var jobs = NewJobs();
            var summary = new JobSummaryViewModel(dialogs, new ServiceConnections(), jobs, Licence());
            var list = List(dialogs, jobs);

            // The summary is not given the list; it must follow the selection on its own.
            list.SelectedItem = list.MigrationJobs.Single(f => f.ID == job.UniqueID);

            Assert.Equal("Summary IMAP", summary.JobSummary.JobName);
            // Two stored mailboxes take the plural text with 2.
            Assert.Equal(string.Format(Resources.IDS_JOB_SUMMARY_MAILBOXES_IMAP_PLURAL, 2), summary.JobSummary.MailboxesDescription);
        }

        [Fact]
        public void JobsBoxGoesToTheJobsTabWithTheFirstJobSelected()
        {
            var dialogs = new Dialogs();
            var jobs = Store("Box A", "Box B");
            var box = new JobsBoxViewModel(ExchangeService, new ServiceConnections(), jobs, dialogs, null, Licence(), Certificates);
            var list = List(dialogs, jobs);
            // The last job is selected first, so the switch to the first job is observable.
            list.SelectedItem = jobs.MigrationJobs.Last();

            box.CommandGoToJobsTab.Execute(null);

            Assert.False(box.IsJobsListEmpty);
            Assert.Same(jobs.MigrationJobs.First(), list.SelectedItem);
        }

        [Fact]
        public void HowToStartBoxClosedStaysClosedOnlyOnceAJobAndASourceExist()
        {
            var dialogs = new Dialogs();
            // Depends on what the shared stores already hold, so the expectation is computed
            // before the box is closed.
            bool bSetUp = new ServiceConnections().SourceConnections.Any() && NewJobs().MigrationJobs.Any();
            var box = new HowToStartBoxViewModel(ExchangeService, new ServiceConnections(), NewJobs(), dialogs, Certificates);

            box.CommandClose.Execute(null);
            var reopened = new HowToStartBoxViewModel(ExchangeService, new ServiceConnections(), NewJobs(), dialogs, Certificates);

            Assert.Equal(Visibility.Collapsed, box.HowToStartIsVisible);
            // Closing hides this box at once; a new box stays hidden only once a source and a job
            // exist.
            Assert.Equal(bSetUp ? Visibility.Collapsed : Visibility.Visible, reopened.HowToStartIsVisible);
            Assert.Empty(dialogs.Messages);
        }
    }
}
