using System;
using System.Collections.Generic;

namespace C2ExchangeMigration.Common.Alerts
{
    /// <summary>
    /// Alert raised by the migration service; alerts without a job are global.
    /// </summary>
    [Serializable]
    public class MigrationAlert
    {
        public Guid AlertID { get; set; }

        public AlertType AlertType { get; set; }

        public DateTime OccurrenceTime { get; set; }

        public string Title { get; set; }

        public List<string> DescriptionLines { get; set; }

        /// <summary>
        /// True for success notices, false for warnings and errors.
        /// </summary>
        public bool IsGoodNews { get; set; }

        /// <summary>
        /// Guid.Empty for global alerts.
        /// </summary>
        public Guid JobId { get; set; }

        public string JobName { get; set; }

        public MigrationAlert()
        {
            AlertID = Guid.NewGuid();
            OccurrenceTime = DateTime.Now;
            Title = string.Empty;
            DescriptionLines = new List<string>();
            JobName = string.Empty;
        }
    }
}
