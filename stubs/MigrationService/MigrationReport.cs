// Stand-in for the migration Windows service's HTML reports and their caller
// (ServiceCallerMigrationReport): plain pages listing the jobs of the shared MigrationServiceStore
// with their statistics, written to the reports folder.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings;

namespace C2ExchangeMigration.Engine.Services
{
    public class ServiceCallerMigrationReport
    {
        public IServiceMigrationReport Service
        {
            get { return new MigrationReport(MigrationServiceStore.Instance); }
        }
    }

    internal class MigrationReport : IServiceMigrationReport
    {
        private readonly IServiceMigrationJobsManagement m_store;

        public MigrationReport(IServiceMigrationJobsManagement store)
        {
            m_store = store;
        }

        /// <summary>
        /// The job's line, then one line per mailbox; an unknown job throws.
        /// </summary>
        public string GenerateHtmlReport(Guid jobID)
        {
            MigrationJob job = m_store.DownloadMigrationJob(jobID);
            if (job == null)
                throw new InvalidOperationException(string.Format("The migration job {0} does not exist.", jobID));

            var html = Begin("Migration report: " + job.DisplayName);
            AppendJobs(html, new[] { job });
            html.Append("<h2>Mailboxes</h2>\n<table border=\"1\">\n");
            Row(html, "th", "Source", "Target", "Status", "Items", "Migrated", "Excluded", "Failed");
            foreach (MigrationAssignment assignment in m_store.DownloadMigrationAssignments(jobID))
            {
                var statistics = m_store.DownloadMailboxStatistics(jobID, assignment.AssignmentID);
                Row(html, "td", assignment.MigrationSource.SourceName, assignment.MigrationTarget.TargetName,
                    statistics.Condition.Status.ToDescription(), statistics.MailboxItemCount, statistics.MigratedItemCount,
                    statistics.ExcludedItemCount, statistics.FailedItemCount);
            }
            html.Append("</table>\n");
            return Write("Migration Report " + jobID + ".html", html);
        }

        public string GenerateOverallHtmlReport()
        {
            var html = Begin("Migration report: all jobs");
            AppendJobs(html, m_store.DownloadMigrationJobs().OrderBy(j => j.Priority));
            return Write("Migration Report.html", html);
        }

        private static StringBuilder Begin(string strTitle)
        {
            var html = new StringBuilder("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>");
            html.Append(WebUtility.HtmlEncode(strTitle)).Append("</title></head><body>\n<h1>").Append(WebUtility.HtmlEncode(strTitle));
            html.AppendFormat("</h1>\n<p>Generated {0:yyyy-MM-dd HH:mm:ss}</p>\n", DateTime.Now);
            return html;
        }

        /// <summary>
        /// A migrated mailbox is one whose status is Completed.
        /// </summary>
        private void AppendJobs(StringBuilder html, System.Collections.Generic.IEnumerable<MigrationJob> jobs)
        {
            html.Append("<table border=\"1\">\n");
            Row(html, "th", "Job", "Status", "Mailboxes", "Migrated mailboxes", "Items", "Migrated", "Excluded", "Failed", "Progress");
            foreach (var job in jobs)
            {
                var statistics = m_store.DownloadJobStatistics(job.UniqueID);
                var assignments = m_store.DownloadMigrationAssignments(job.UniqueID);
                int nMigrated = assignments.Count(a => m_store.DownloadMailboxStatistics(job.UniqueID, a.AssignmentID).Condition.Status == MigrationStatus.Completed);
                Row(html, "td", job.DisplayName, statistics.Condition.Status.ToDescription(), assignments.Count, nMigrated,
                    statistics.MailboxesItemCount, statistics.MigratedItemCount, statistics.ExcludedItemCount, statistics.FailedItemCount,
                    string.Format("{0:0}%", statistics.CalculateProgress().Percentage * 100));
            }
            html.Append("</table>\n");
        }

        private static void Row(StringBuilder html, string strCell, params object[] values)
        {
            html.Append("<tr>");
            foreach (var value in values)
                html.AppendFormat("<{0}>{1}</{0}>", strCell, WebUtility.HtmlEncode(Convert.ToString(value)));
            html.Append("</tr>\n");
        }

        private static string Write(string strFileName, StringBuilder html)
        {
            string strPath = Path.Combine(Directories.Reports, strFileName);
            File.WriteAllText(strPath, html.Append("</body></html>\n").ToString(), Encoding.UTF8);
            return strPath;
        }
    }
}
