/*
 * Builds an HTML report of a mailbox-matching run and writes it, with its image files, into the
 * reports folder. CreateReport sorts the matchings into three lists: automatically matched,
 * manually matched and unmatched. It fills placeholders in an HTML template from resources with
 * job, connection and setting values. It then parses the template with MSHTML and adds one table
 * row per matching to three tables found by element id. The serialized page is saved under a
 * timestamped name, and the path is returned. Any failure along the way is rethrown as
 * InvalidOperationException.
 */
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Automatch;
using C2ExchangeMigration.Common.Settings.Connections;
using ExchangeMigration.Console.Converters;
using ExchangeMigration.Console.Model;
using ExchangeMigration.Console.Models.MailboxMatching;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.ViewModels.MailboxMatching;
using mshtml;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace ExchangeMigration.Console.Automatch
{
    /// <summary>
    /// Generuje raport z automatchu.
    /// </summary>
    class AutomatchReportGenerator
    {
        #region Metody

        /// <summary>
        /// Metoda statyczna generująca raport dla automatch.
        /// </summary>
        /// <param name="matchingData">Ustawienia dopasowań z automatchu.</param>
        /// <param name="matchings">Dopasowania w skrzynkami.</param>
        /// <param name="sourceConnection">Połączenie sourcowe.</param>
        /// <param name="strJobName">Nazwa joba dla którego generowany jest raport.</param>
        /// <exception cref="InvalidOperationException">Zostanie zgłoszony wyjątek gdy nie powiezie sięz generowanym raportem lub skopiowaniem zasobów do folderu z raportem.</exception>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Musimy koniecznie refaktoring zrobić")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public static string CreateReport(AutomatchProcessingData matchingData, IEnumerable<MailboxMatchingEntryModel> matchings, Connection sourceConnection, string strJobName)
        {
            // One try block covers every step, from reading settings to saving the icons, so the
            // catch at the end can wrap a failure from any of them.
            try
            {
                var matchList = new List<MailboxMatchingEntryModel>();
                var unmatchedList = new List<MailboxMatchingEntryModel>();
                var manuallyMatchedList = new List<MailboxMatchingEntryModel>();

                // Entries are sorted by SourceName before being split, so each of the three report
                // tables lists its rows in that order. Each entry goes into exactly one list. The
                // TargetMatchingNoneModel test comes first, so an entry of that type counts as
                // unmatched whatever its Mode is. Only Mode == Automatch counts as matched, and
                // any other mode counts as manual.
                foreach (var matching in matchings.OrderBy(m => m.MigrationSource.SourceName))
                {
                    if (matching.TargetMatching is TargetMatchingNoneModel)
                    {
                        unmatchedList.Add(matching);
                    }
                    else if (matching.TargetMatching.Mode == MatchingMode.Automatch)
                    {
                        matchList.Add(matching);
                    }
                    else
                    {
                        manuallyMatchedList.Add(matching);
                    }
                }

                // The template is the MergeReport resource string. Its {NAME} tokens are replaced
                // below, before the string is parsed as HTML.
                var strReportFile = ExchangeMigration.Console.Properties.Resources.MergeReport;
                var reportParams = new Dictionary<string, string>();
                // The report shows the RematchMailboxes setting as "ON" or "OFF" in the {FORCE}
                // slot.
                var rematchMailboxesString = "OFF";
                if (matchingData.AutomatchSettings.RematchMailboxes)
                {
                    rematchMailboxesString = "ON";
                }
                reportParams.Add("{JOB_NAME}", strJobName);
                reportParams.Add("{EXCHANGE_OR_O365}", ApplicationInfo.Name);
                // The timestamp is formatted with the current culture, so its text depends on the
                // machine's regional settings.
                reportParams.Add("{DATETIME}", String.Format(CultureInfo.CurrentCulture, "{0}", DateTime.Now));
                var objSourceConnection = new ServerConnectionModel(sourceConnection);
                // Server cells are built as "TypeName - DisplayName" through
                // ServerConnectionModel. The {ADMIN} slot below uses the target connection from
                // matchingData.
                reportParams.Add("{SOURCE_SERVER}", String.Format("{0} - {1}", objSourceConnection.TypeName, objSourceConnection.DisplayName));
                var objTargetConnection = new ServerConnectionModel(matchingData.ConnectionTarget);
                reportParams.Add("{ADMIN}", String.Format("{0} - {1}", objTargetConnection.TypeName, objTargetConnection.DisplayName));

                reportParams.Add("{FORCE}", rematchMailboxesString);
                // The three counts equal the list sizes, so they always match the number of rows
                // added to the three tables later.
                reportParams.Add("{MATCHED}", matchList.Count().ToString());
                reportParams.Add("{FAILED}", unmatchedList.Count().ToString());
                reportParams.Add("{MANUAL_MATCH}", manuallyMatchedList.Count().ToString());

                reportParams.Add("{CREATE_USER_OPTIONS}", (matchingData.AutomatchSettings.EnableMailboxCreation ? "ON" : "OFF"));
                // Each creation format is written through ToString of its Format value. This
                // happens even when mailbox creation is "OFF", so MailboxCreationSettings and its
                // three formats must not be null.
                reportParams.Add("{NEW_MAILBOX_FORMAT}", matchingData.MailboxCreationSettings.EmailFormat.Format.ToString());
                reportParams.Add("{NEW_UPN_FORMAT}", matchingData.MailboxCreationSettings.UserPrincipalNameFormat.Format.ToString());
                reportParams.Add("{NEW_DISPLAYNAME_FORMAT}", matchingData.MailboxCreationSettings.DisplayNameFormat.Format.ToString());

                // With file matching on, the pattern slot shows only the CSV path, placed into the
                // IDS_AUTOMATCH_REPORT_HTML_FILE_PATH format string. Otherwise it shows one
                // generated sentence per pattern.
                if (matchingData.AutomatchSettings.UseFileMatching)
                {
                    reportParams.Add("{AUTOMATCH_PATTERNS}", String.Format(Resources.IDS_AUTOMATCH_REPORT_HTML_FILE_PATH, matchingData.AutomatchSettings.FileMatchingSettings.CsvFilePath));
                }
                else
                {
                    var engine = new AutomatchPatternSentenceGenerator();
                    var reportPatternsInfo = new StringBuilder();
                    for (int i = 0; i < matchingData.AutomatchSettings.Patterns.Count; ++i)
                    {
                        // The separator is added before every pattern except the first. Three
                        // patterns give "s1, or, s2, or, s3", and an empty pattern list leaves
                        // {AUTOMATCH_PATTERNS} empty.
                        if (0 < i)
                            reportPatternsInfo.AppendLine("<BR/><strong>or</strong><BR/>");
                        reportPatternsInfo.AppendLine(engine.Generate(matchingData.AutomatchSettings.Patterns[i]));
                    }
                    reportParams.Add("{AUTOMATCH_PATTERNS}", reportPatternsInfo.ToString());
                }

                // Each key is replaced at every place it occurs in the whole template. This is
                // plain text substitution, run in the dictionary's enumeration order.
                foreach (var param in reportParams)
                {
                    strReportFile = strReportFile.Replace(param.Key, param.Value);
                }

                // The filled template is parsed into an MSHTML document so the tables can be
                // changed through the DOM, not by building strings.
                IHTMLDocument2 doc = (IHTMLDocument2)new HTMLDocument();
                doc.write(strReportFile);

                IHTMLDocument3 docExt = (IHTMLDocument3)doc;

                // For Office 365 builds, the row at index 1 of the tableMailboxSettings table is
                // removed. If that id is missing, the cast gives null and the call throws, which
                // the catch block wraps.
                if (ApplicationInfo.IsOffice365)
                    ((docExt.getElementById("tableMailboxSettings") as IHTMLTable)).deleteRow(1);

                // The three tables are found by the ids AutoMatchedTable, ManualMatchTable and
                // NotMatchedTable. These ids must exist in the template; otherwise the cast yields
                // null and inserting a row throws.
                IHTMLTable table = (docExt.getElementById("AutoMatchedTable") as IHTMLTable);
                var converter = new ConverterTargetMatchingToDescription();
                // Row numbers start at 1 and are reset for each table, so every table counts its
                // own rows.
                int iLp = 1;
                foreach (var matching in matchList)
                {
                    // insertRow with no index adds the row at the end of the table. Cells are
                    // inserted at indexes 0 to 8, so each row has nine columns in a fixed order
                    // matching the template's headers.
                    IHTMLTableRow tableMatch = table.insertRow();
                    var cellIcon = (IHTMLElement)tableMatch.insertCell(0);
                    cellIcon.innerHTML = "";
                    cellIcon.className = "success";
                    var cellLicznik = (IHTMLElement)tableMatch.insertCell(1);
                    cellLicznik.innerText = (iLp++).ToString();
                    cellLicznik.className = "number";
                    var cellLastFirstname = (IHTMLElement)tableMatch.insertCell(2);
                    // A non-empty last name gives "Last, First", so "Smith" and "Anna" become
                    // "Smith, Anna", and an empty first name gives "Smith, ". An empty or null
                    // last name is written as is, and the first name is then not shown.
                    cellLastFirstname.innerText = String.IsNullOrEmpty(matching.LastName) ? matching.LastName : String.Format("{0}, {1}", matching.LastName, matching.FirstName);
                    cellLastFirstname.className = "lastFirstname";
                    var cellSourceEmail = (IHTMLElement)tableMatch.insertCell(3);
                    // A null source address is written as an empty string.
                    if (String.IsNullOrEmpty(matching.EmailAddress))
                    {
                        cellSourceEmail.innerText = String.Empty;
                    }
                    else
                    {
                        cellSourceEmail.innerText = matching.EmailAddress;
                    }

                    cellSourceEmail.className = "sourceEmail";
                    var cellSourceType = (IHTMLElement)tableMatch.insertCell(4);
                    cellSourceType.innerText = matching.SourceMailboxTypeName;
                    cellSourceType.className = "sourceType";

                    // The arrow cell holds only a non-breaking space. Its look comes from the
                    // matchingArrow class in the template's styles.
                    var cellArrowImg = (IHTMLElement)tableMatch.insertCell(5);
                    cellArrowImg.className = "matchingArrow";
                    cellArrowImg.innerHTML = "&nbsp;";

                    var cellTargetType = (IHTMLElement)tableMatch.insertCell(6);
                    cellTargetType.innerText = matching.TargetMailboxTypeName;
                    cellTargetType.className = "targetType";
                    var cellTargetEmail = (IHTMLElement)tableMatch.insertCell(7);
                    if (matching.TargetMatching is TargetMatchingNoneModel)
                    {
                        cellTargetEmail.innerText = String.Empty;
                    }
                    else
                    {
                        cellTargetEmail.innerText = matching.TargetMatching.EmailAddress;
                    }
                    cellTargetEmail.className = "targetEmail";
                    var cellAction = (IHTMLElement)tableMatch.insertCell(8);
                    cellAction.className = "action";
                    // The archive type is tested first so it gets the archive wording. Mailbox and
                    // public-folder targets share the primary-mailbox wording. Every other target
                    // type falls back to the text from ConverterTargetMatchingToDescription, which
                    // is called with null for its other three arguments.
                    if (matching.TargetMatching is TargetMatchingArchiveMailboxModel)
                    {
                        cellAction.innerText = String.Format(Resources.IDS_AUTOMATCH_REPORT_MIGRATION_ACTION_MIGRATE, Resources.IDS_ARCHIVE_MAILBOX);
                    }
                    else if (matching.TargetMatching is TargetMatchingMailboxModel
                        || matching.TargetMatching is TargetMatchingPublicFoldersModel)
                    {
                        cellAction.innerText = String.Format(Resources.IDS_AUTOMATCH_REPORT_MIGRATION_ACTION_MIGRATE, Resources.IDS_PRIMARY_MAILBOX_IMPLICITE);
                    }
                    else
                    {
                        cellAction.innerText = converter.Convert(matching.TargetMatching, null, null, null).ToString();
                    }
                }

                // Manually matched rows use the same nine-cell layout and action wording as the
                // automatic table. They differ only in the manual_match icon class.
                table = (docExt.getElementById("ManualMatchTable") as IHTMLTable);
                iLp = 1;
                foreach (var matching in manuallyMatchedList)
                {
                    IHTMLTableRow tableMatch = table.insertRow();
                    var cellIcon = (IHTMLElement)tableMatch.insertCell(0);
                    cellIcon.innerHTML = "";
                    cellIcon.className = "manual_match";
                    var cellLicznik = (IHTMLElement)tableMatch.insertCell(1);
                    cellLicznik.innerText = (iLp++).ToString();
                    cellLicznik.className = "number";
                    var cellLastFirstname = (IHTMLElement)tableMatch.insertCell(2);
                    cellLastFirstname.innerText = String.IsNullOrEmpty(matching.LastName) ? matching.LastName : String.Format("{0}, {1}", matching.LastName, matching.FirstName);
                    cellLastFirstname.className = "lastFirstname";
                    var cellSourceEmail = (IHTMLElement)tableMatch.insertCell(3);
                    if (String.IsNullOrEmpty(matching.EmailAddress))
                    {
                        cellSourceEmail.innerText = String.Empty;
                    }
                    else
                    {
                        cellSourceEmail.innerText = matching.EmailAddress;
                    }
                    cellSourceEmail.className = "sourceEmail";
                    var cellSourceType = (IHTMLElement)tableMatch.insertCell(4);
                    cellSourceType.innerText = matching.SourceMailboxTypeName;
                    cellSourceType.className = "sourceType";
                    var cellArrowImg = (IHTMLElement)tableMatch.insertCell(5);
                    cellArrowImg.className = "matchingArrow";
                    cellArrowImg.innerHTML = "&nbsp;";
                    var cellTargetType = (IHTMLElement)tableMatch.insertCell(6);
                    cellTargetType.innerText = matching.TargetMailboxTypeName;
                    cellTargetType.className = "targetType";
                    var cellTargetEmail = (IHTMLElement)tableMatch.insertCell(7);
                    if (matching.TargetMatching is TargetMatchingNoneModel)
                    {
                        cellTargetEmail.innerText = String.Empty;
                    }
                    else
                    {
                        cellTargetEmail.innerText = matching.TargetMatching.EmailAddress;
                    }
                    cellTargetEmail.className = "targetEmail";
                    var cellAction = (IHTMLElement)tableMatch.insertCell(8);
                    cellAction.className = "action";
                    if (matching.TargetMatching is TargetMatchingArchiveMailboxModel)
                    {
                        cellAction.innerText = String.Format(Resources.IDS_AUTOMATCH_REPORT_MIGRATION_ACTION_MIGRATE, Resources.IDS_ARCHIVE_MAILBOX);
                    }
                    else if (matching.TargetMatching is TargetMatchingMailboxModel
                        || matching.TargetMatching is TargetMatchingPublicFoldersModel)
                    {
                        cellAction.innerText = String.Format(Resources.IDS_AUTOMATCH_REPORT_MIGRATION_ACTION_MIGRATE, Resources.IDS_PRIMARY_MAILBOX_IMPLICITE);
                    }
                    else
                    {
                        cellAction.innerText = converter.Convert(matching.TargetMatching, null, null, null).ToString();
                    }
                }

                // Unmatched rows have no target. The arrow cell gets the equals class, and the
                // three target cells are left empty with no class names.
                table = (docExt.getElementById("NotMatchedTable") as IHTMLTable);
                iLp = 1;
                foreach (var matching in unmatchedList)
                {
                    IHTMLTableRow tableMatch = table.insertRow();
                    var cellIcon = (IHTMLElement)tableMatch.insertCell(0);
                    cellIcon.innerHTML = "";
                    cellIcon.className = "fail";
                    var cellLicznik = (IHTMLElement)tableMatch.insertCell(1);
                    cellLicznik.innerText = (iLp++).ToString();
                    cellLicznik.className = "number";
                    var cellLastFirstname = (IHTMLElement)tableMatch.insertCell(2);
                    cellLastFirstname.innerText = String.IsNullOrEmpty(matching.LastName) ? matching.LastName : String.Format("{0}, {1}", matching.LastName, matching.FirstName);
                    cellLastFirstname.className = "lastFirstname";
                    var cellSourceEmail = (IHTMLElement)tableMatch.insertCell(3);
                    // Here the source address is assigned directly, without the empty-string check
                    // used in the other two tables.
                    cellSourceEmail.innerText = matching.EmailAddress;
                    cellSourceEmail.className = "sourceEmail";
                    var cellSourceType = (IHTMLElement)tableMatch.insertCell(4);
                    cellSourceType.innerText = matching.SourceMailboxTypeName;
                    cellSourceType.className = "sourceType";
                    var cellArrowImg = (IHTMLElement)tableMatch.insertCell(5);
                    cellArrowImg.className = "equals";
                    var cellTargetType = (IHTMLElement)tableMatch.insertCell(6);
                    cellTargetType.innerText = "";
                    var cellTargetEmail = (IHTMLElement)tableMatch.insertCell(7);
                    cellTargetEmail.innerText = "";
                    var cellAction = (IHTMLElement)tableMatch.insertCell(8);
                    cellAction.innerText = "";
                }
                // The whole page is taken from the root HTML element's outerHTML. This is the
                // markup after the DOM changes above, not the original template string.
                var report = docExt.getElementsByTagName("HTML");

                string str = ((IHTMLElement)report.item(0)).outerHTML;
                // Every "about:" substring is removed from the serialized markup, wherever it
                // appears.
                str = str.Replace("about:", "");


                // The reports folder is created if it does not yet exist, before the report and
                // the icons are written into it.
                var path = C2ExchangeMigration.Common.Directories.Reports;
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);

                // The name uses the "hh" 12-hour field, so 14:05:09 becomes "02.05.09".
                // StreamWriter with append set to false overwrites an existing file with the same
                // name.
                var reportName = System.IO.Path.Combine(path, string.Format("AutoMatch {0}.html", DateTime.Now.ToString("yyyy.MM.dd hh.mm.ss")));
                using (var reportFile = new StreamWriter(reportName, false))
                {
                    reportFile.Write(str);
                }

                // The six image resources are saved into the reports folder on every call, next to
                // the HTML file. Each file name is fixed, so the same six files are shared by all
                // reports in that folder.
                Resources.arrow_icon.Save(System.IO.Path.Combine(path, "arrow-icon.png"));
                Resources.header_icon.Save(System.IO.Path.Combine(path, "header-icon.png"));
                Resources.warning_icon.Save(System.IO.Path.Combine(path, "warning-icon.png"));
                Resources.x_icon.Save(System.IO.Path.Combine(path, "x-icon.png"));

                Resources.collapsed16x16.Save(System.IO.Path.Combine(path, "collapsed16x16.png"));
                Resources.expanded16x16.Save(System.IO.Path.Combine(path, "expanded16x16.png"));

                // The full path of the saved HTML file is returned.
                return reportName;
            }
            catch (Exception ex)
            {
                // Any exception, including null references from missing settings or table ids, is
                // wrapped in InvalidOperationException. Its message is built from the resource
                // format and the inner message, and the original exception is kept as
                // InnerException.
                throw new InvalidOperationException(String.Format(Resources.IDS_FMT_AUTOMATCH_FAILED_TO_GENERATE_REPORT, ex.Message), ex);
            }
        }
        #endregion
    }
}
