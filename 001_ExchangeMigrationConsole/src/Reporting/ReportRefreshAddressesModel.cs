/*
 * Holds the outcome of refreshing email addresses for a migration job. The outcome is split, for
 * the source and the target connection, into refreshed, unchanged, not found and other groups, and
 * can be rendered as an HTML report. The constructor copies each address sequence into an array
 * but keeps the dictionaries as passed. CreateHtmlReport builds one table per side from those
 * groups and the totals, then writes the result to a timestamped file.
 */
using ExchangeMigration.Console.Services;
using C2Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using ExchangeMigration.Console.Properties;

namespace ExchangeMigration.Console.Reporting
{
    public class ReportRefreshAddressesModel
    {
        public string MigrationJobName { get; set; }
        public string SourceConnectionName { get; set; }
        public string TargetConnectionName { get; set; }
        /// <summary>
        /// In the report, keys appear under the old-address header and values under the email
        /// header.
        /// </summary>
        public IDictionary<string, string> SourceAddressesRefreshed { get; private set; }
        public string[] SourceAddressesNotChanged { get; set; }
        public string[] SourceAddressesNotFound { get; private set; }
        public IDictionary<string, string> TargetAddressesRefreshed { get; private set; }
        public string[] TargetAddressesNotChanged { get; set; }
        public string[] TargetAddressesManuallyMatched { get; set; }
        public string[] TargetAddressesNotCreated { get; set; }
        public IDictionary<string, Descriptor> TargetAddressesNotFound { get; private set; }

        public ReportRefreshAddressesModel(string strJobName, string strSourceConnectionName, string strTargetConnectionName,
            IDictionary<string, string> sourceAddressesRefreshed, IEnumerable<string> sourceAddressesNotChanged, IEnumerable<string> sourceAddressesNotFound,
            IDictionary<string, string> targetAddressesRefreshed, IEnumerable<string> targetAddressesNotChanged, IEnumerable<string> targetAddressesManuallyMatched,
            IEnumerable<string> targetAddressesNotCreated, IDictionary<string, Descriptor> targetAddressesNotFound)
        {
            Ensure.ParamNotNull(strJobName, "strJobName");
            Ensure.ParamNotNull(strSourceConnectionName, "strSourceConnectionName");
            Ensure.ParamNotNull(strTargetConnectionName, "strTargetConnectionName");
            Ensure.ParamNotNull(sourceAddressesRefreshed, "sourceAddressesRefreshed");
            Ensure.ParamNotNull(sourceAddressesNotChanged, "sourceAddressesNotChanged");
            Ensure.ParamNotNull(sourceAddressesNotFound, "sourceAddressesNotFound");
            Ensure.ParamNotNull(targetAddressesRefreshed, "targetAddressesRefreshed");
            Ensure.ParamNotNull(targetAddressesNotChanged, "targetAddressesNotChanged");
            Ensure.ParamNotNull(targetAddressesManuallyMatched, "targetAddressesManuallyMatched");
            Ensure.ParamNotNull(targetAddressesNotCreated, "targetAddressesNotCreated");
            Ensure.ParamNotNull(targetAddressesNotFound, "targetAddressesNotFound");

            MigrationJobName = strJobName;
            SourceConnectionName = strSourceConnectionName;
            TargetConnectionName = strTargetConnectionName;
            SourceAddressesRefreshed = sourceAddressesRefreshed;
            // ToArray enumerates each sequence once and fixes its contents here. The dictionaries
            // keep the passed references, so later changes to them show in the counts and the
            // report.
            SourceAddressesNotChanged = sourceAddressesNotChanged.ToArray();
            SourceAddressesNotFound = sourceAddressesNotFound.ToArray();
            TargetAddressesRefreshed = targetAddressesRefreshed;
            TargetAddressesNotChanged = targetAddressesNotChanged.ToArray();
            TargetAddressesManuallyMatched = targetAddressesManuallyMatched.ToArray();
            TargetAddressesNotCreated = targetAddressesNotCreated.ToArray();
            TargetAddressesNotFound = targetAddressesNotFound;
        }

        public int SourceAddressesTotalCount
        {
            // For 2 refreshed, 1 unchanged and 0 not found addresses this gives 3; the value is
            // computed on every read.
            get { return SourceAddressesRefreshed.Count + SourceAddressesNotChanged.Length + SourceAddressesNotFound.Length; }
        }

        public int TargetAddressesTotalCount
        {
            // Sums all five target groups, which equals the number of data rows in the target
            // table; the source total likewise equals the source table's rows.
            get { return TargetAddressesRefreshed.Count + TargetAddressesNotChanged.Length + TargetAddressesManuallyMatched.Length + TargetAddressesNotCreated.Length + TargetAddressesNotFound.Count; }
        }

        /// <summary>
        /// Writes the report as an HTML file to the Reports folder, as the automatch report is, and gives its
        /// path: a table of the source addresses and one of the target addresses, each row with its outcome.
        /// </summary>
        public string CreateHtmlReport()
        {
            // The job name, the connection names and every cell are HTML-encoded, so angle
            // brackets or ampersands in them show as text.
            var html = new StringBuilder($"<html><head><meta charset=\"utf-8\"/></head><body><h2>{WebUtility.HtmlEncode(MigrationJobName)}</h2>");
            // Local function that appends one table: a heading row, then the rows of each group in
            // the order passed, then a total row with the count in the third cell.
            void Table(string strConnection, int nTotal, params IEnumerable<string[]>[] rows)
            {
                // The heading joins the refreshed-new resource text and the connection name with
                // ": " before encoding.
                html.Append($"<h3>{WebUtility.HtmlEncode(Resources.IDS_REPORT_UPDATE_EMAILS_HEADER_REFRESHED_NEW + ": " + strConnection)}</h3><table border=\"1\">");
                // Every row is a three-cell array: email, old address, outcome text. A group with
                // no entries adds no rows, so an empty side shows only the heading row and a total
                // of 0.
                foreach (var row in new[] { new[] { Resources.IDS_REPORT_UPDATE_EMAILS_HEADER_EMAIL, Resources.IDS_REPORT_UPDATE_EMAILS_HEADER_REFRESHED_OLD, "" } }.Concat(rows.SelectMany(x => x)).Concat(new[] { new[] { Resources.IDS_REPORT_UPDATE_EMAILS_CELL_TOTAL, "", nTotal.ToString() } }))
                    html.Append("<tr>" + string.Concat(row.Select(x => "<td>" + WebUtility.HtmlEncode(x) + "</td>")) + "</tr>");
                html.Append("</table>");
            }
            // Rows for unchanged or unmatched addresses leave the old-address cell empty and put
            // the given outcome text in the third cell.
            IEnumerable<string[]> Rows(IEnumerable<string> addresses, string strCell) => addresses.Select(x => new[] { x, "", strCell });
            // For an entry with key old@a and value new@a, the row reads new@a, old@a, then the
            // refreshed text.
            IEnumerable<string[]> Refreshed(IDictionary<string, string> addresses) => addresses.Select(x => new[] { x.Value, x.Key, Resources.IDS_REPORT_UPDATE_EMAILS_CELL_REFRESHED });

            Table(SourceConnectionName, SourceAddressesTotalCount, Refreshed(SourceAddressesRefreshed), Rows(SourceAddressesNotChanged, Resources.IDS_REPORT_UPDATE_EMAILS_CELL_NOT_CHANGED),
                Rows(SourceAddressesNotFound, Resources.IDS_REPORT_UPDATE_EMAILS_CELL_NOT_CHANGED_MISSING_MAILBOX));
            // Target groups, in order: refreshed, unchanged, manually matched, not created and not
            // found. Not-found rows use the descriptor's message and details, joined by a space,
            // as their outcome text.
            Table(TargetConnectionName, TargetAddressesTotalCount, Refreshed(TargetAddressesRefreshed), Rows(TargetAddressesNotChanged, Resources.IDS_REPORT_UPDATE_EMAILS_CELL_NOT_CHANGED),
                Rows(TargetAddressesManuallyMatched, Resources.IDS_REPORT_UPDATE_EMAILS_CELL_NOT_CHANGED_MANUAL_SMTP_MATCHING), Rows(TargetAddressesNotCreated, Resources.IDS_REPORT_UPDATE_EMAILS_CELL_NOT_CHANGED_NOT_CREATED),
                TargetAddressesNotFound.Select(x => new[] { x.Key, "", x.Value.Message + " " + x.Value.Details }));

            Directory.CreateDirectory(C2ExchangeMigration.Common.Directories.Reports);
            // The name holds the local time to the second. Two reports written within the same
            // second get the same name, and the later write replaces the earlier file.
            string strFile = Path.Combine(C2ExchangeMigration.Common.Directories.Reports, $"RefreshAddresses {DateTime.Now:yyyy.MM.dd HH.mm.ss}.html");
            File.WriteAllText(strFile, html.Append("</body></html>").ToString());
            return strFile;
        }

        public class Descriptor
        {
            public string Message { get; private set; }
            public string Details { get; private set; }

            public Descriptor(string strMessage, string strDetails)
            {
                Message = strMessage;
                Details = strDetails;
            }
        }
    }
}
