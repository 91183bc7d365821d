using System;

namespace ExchangeMigration.Console.Services
{
    /// <summary>
    /// Opens report dialogs for one job or for all jobs together.
    /// </summary>
    interface IReportDialogService
    {
        /// <summary>
        /// Shows report for a given job identified by its jobId.
        /// </summary>
        void ShowJobReport(Guid jobID);

        /// <summary>
        /// Shows a report with summary statistics for all migration jobs.
        /// </summary>
        void ShowOverallJobsReport();
    }
}
