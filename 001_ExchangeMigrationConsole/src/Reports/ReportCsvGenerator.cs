using System.Collections.Generic;
using System.Linq;
using System.Text;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Statistics;
using System;

namespace ExchangeMigration.Console.Reports
{
    // The class contains processing of migration statistics
    internal class ReportCsvGenerator
    {
        /// <summary>
        /// Separator used by the summary, the header and every folder row. Changing it changes all
        /// three.
        /// </summary>
        protected string m_strFieldSeparator = ";";
        protected char m_chValueDelimiter = '"';

        public ReportCsvGenerator()
        {
        }

        /// <summary>
        /// Output order is the summary block, a blank line, the column header, then the folder
        /// rows. entry.Folders must be set.
        /// </summary>
        public string Proceed(MailboxReportDataFacade entry)
        {
            StringBuilder builder = new StringBuilder();

            builder.Append(GenerateMailboxSummary(entry));
            builder.Append(System.Environment.NewLine);
            builder.Append(GenerateHeader());

            builder.Append(GenerateFolderRows(entry.Folders.Folders));

            return builder.ToString();
        }

        private string GenerateMailboxSummary(MailboxReportDataFacade entry)
        {
            var stringBuilder = new StringBuilder();
            
            stringBuilder
                .AppendLine("Mailbox summary")
                .AppendLine("Mailbox name: " + entry.SourceEmailAddress)
                .AppendLine("Source mailbox type: " + entry.SourceTypeName)
                .AppendLine("Target mailbox address: " + entry.TargetEmailAddress)
                .AppendLine("Target mailbox type: " + entry.TargetTypeName)
                .AppendLine("Mailbox status: " + entry.MailboxCondition.Status.ToDescription())
                .AppendLine("Percent: " + entry.Percentage)
                .AppendLine("Start time: " + entry.StartTime)
                .AppendLine("Finish time: " + entry.TimeFrame)
                .AppendLine("Migration time: " + entry.Duration)
                .AppendLine("Average speed: " + entry.BytesPerSecond);

            stringBuilder.Append(System.Environment.NewLine)
                .Append("Total items") .Append(m_strFieldSeparator)
                .Append("Migrated items").Append(m_strFieldSeparator)
                .Append("Excluded items").Append(m_strFieldSeparator)
                .Append("Failed items").Append(m_strFieldSeparator)
                .Append(System.Environment.NewLine);

            stringBuilder
                .AppendLine(string.Join(m_strFieldSeparator, entry.TotalItemCount, entry.MigratedItemCount, entry.ExcludedItemCount, entry.FailedItemCount));

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Writes a folder's own rows before recursing into its subfolders, so parents always come
        /// before their children. The recursion depth follows the folder tree depth.
        /// </summary>
        private string GenerateFolderRows(IEnumerable<FolderMigrationStatistics> folders)
        {
            StringBuilder sb = new StringBuilder();

            foreach (FolderMigrationStatistics folder in folders)
            {
                string data = GetDataFromFolder(folder);

                // A folder with no exclusions or failures adds nothing, but its subfolders are
                // still visited.
                if (!string.IsNullOrEmpty(data))
                {
                    sb.Append(data);
                }

                sb.Append(GenerateFolderRows(folder.Folders));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Writes one row per exclusion or failure, in the six columns of GenerateHeader. Rows are
        /// grouped by kind: folder exclusions, item exclusions, folder failures, then item
        /// failures. Null gives no rows.
        /// </summary>
        private string GetDataFromFolder(FolderMigrationStatistics folder)
        {
            if (folder == null)
            {
                return string.Empty;
            }

            StringBuilder builder = new StringBuilder();

            foreach (FolderMigrationExclusion exclusion in folder.Exclusions.OfType<FolderMigrationExclusion>())
            {
                // Folder-level rows have no date and put the affected item count in the Topic
                // column, e.g. "Affected Item Count 12".
                builder.AppendLine(string.Join(m_strFieldSeparator, EscapeCSVValue(folder.Name), folder.FolderType, "N/A", "Affected Item Count " + exclusion.AffectedItemCount.ToString(), EscapeCSVValue(exclusion.Description), "Excluded"));
            }

            foreach (ItemMigrationExclusion exclusion in folder.Exclusions.OfType<ItemMigrationExclusion>())
            {
                string time = "N/A";
                if (exclusion.FilteringTime.HasValue)
                {
                    // The time is converted to local time and formatted with the current culture,
                    // so the text depends on the machine that exports it.
                    time = exclusion.FilteringTime.Value.ToLocalTime().ToString();
                }
                builder.AppendLine(string.Join(m_strFieldSeparator, EscapeCSVValue(folder.Name), folder.FolderType, time, EscapeCSVValue(exclusion.Subject), EscapeCSVValue(exclusion.Description), "Excluded"));
            }

            foreach (FolderMigrationFailure failure in folder.Failures.OfType<FolderMigrationFailure>())
            {
                builder.AppendLine(string.Join(m_strFieldSeparator, EscapeCSVValue(folder.Name), folder.FolderType, "N/A", "Affected Item Count " + failure.AffectedItemCount.ToString(), EscapeCSVValue(failure.Description), "Failure"));
            }

            foreach (ItemMigrationFailure failure in folder.Failures.OfType<ItemMigrationFailure>())
            {
                string time = "N/A";
                if (failure.FilteringTime.HasValue)
                {
                    time = failure.FilteringTime.Value.ToLocalTime().ToString();
                }
                builder.AppendLine(string.Join(m_strFieldSeparator, EscapeCSVValue(folder.Name), folder.FolderType, time, EscapeCSVValue(failure.Subject), EscapeCSVValue(failure.Description), "Failure"));
            }

            return builder.ToString();
        }

        /// <summary>
        /// Column names must stay in step, in count and order, with the fields written by
        /// GetDataFromFolder.
        /// </summary>
        private string GenerateHeader()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("Folder name").Append(m_strFieldSeparator);
            builder.Append("Folder type").Append(m_strFieldSeparator);
            builder.Append("Filtered date").Append(m_strFieldSeparator);
            builder.Append("Topic").Append(m_strFieldSeparator);
            builder.Append("Message").Append(m_strFieldSeparator);
            builder.Append("Migration status").Append(m_strFieldSeparator);

            builder.Append(Environment.NewLine);

            return builder.ToString();
        }

        /// <summary>
        /// Wraps the value in double quotes and doubles any quotes inside it, e.g. a"b becomes
        /// "a""b". Only carriage returns are replaced with spaces. Null or empty gives "".
        /// </summary>
        private string EscapeCSVValue(string strValue)
        {
            if (!string.IsNullOrEmpty(strValue))
            {
                strValue = strValue.Replace(m_chValueDelimiter.ToString(), (new string(new[] { m_chValueDelimiter, m_chValueDelimiter })));
                strValue = strValue.Replace('\r', ' ');
            }
            else
            {
                strValue = "";
            }

            return m_chValueDelimiter + strValue + m_chValueDelimiter;
        }
    }
}
