/*
 * Generates an HTML migration report through the migration service and opens the resulting file,
 * either for one job or for all jobs.
 */
using C2ExchangeMigration.Engine.Services;
using System;
using System.Diagnostics;

namespace ExchangeMigration.Console.Services
{
    internal class ReportDialogService : IReportDialogService
    {
        public void ShowJobReport(Guid jobID)
        {
            GenerateAndOpenReport(jobID);
        }

        public void ShowOverallJobsReport()
        {
            GenerateAndOpenReport();
        }

        void GenerateAndOpenReport(Guid jobID = default)
        {
            ServiceCallerMigrationReport report = new ServiceCallerMigrationReport();
            // Guid.Empty selects the overall report, so ShowJobReport(Guid.Empty) also produces
            // it.
            string reportFile = jobID == Guid.Empty
                    ? report.Service.GenerateOverallHtmlReport()
                    : report.Service.GenerateHtmlReport(jobID);

            Process.Start(reportFile);
        }
    }
}
