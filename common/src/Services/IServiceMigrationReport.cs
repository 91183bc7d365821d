using System;

namespace C2ExchangeMigration.Common.Services
{
    /// <summary>
    /// Migration service reports: each call writes an HTML file and returns its path.
    /// </summary>
    public interface IServiceMigrationReport
    {
        string GenerateHtmlReport(Guid jobID);

        /// <summary>
        /// One report over all jobs.
        /// </summary>
        string GenerateOverallHtmlReport();
    }
}
