using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Automatch;
using C2ExchangeMigration.Common.Settings.Connections;
using ExchangeMigration.Console.Automatch;
using ExchangeMigration.Console.Models.MailboxMatching;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.ViewModels.MailboxMatching;
using HtmlAgilityPack;
using Xunit;

namespace ExchangeMigration.Tests.Console
{
    public class AutomatchReportTests
    {
        /// <summary>
        /// Its display name appears in the report summary.
        /// </summary>
        static readonly Connection SourceConnection = new ExchangeConnection(Guid.NewGuid(), "admin@s.example", "admin@s.example", "", true, "", "", "");
        /// <summary>
        /// Expected action text for a primary mailbox migration.
        /// </summary>
        static readonly string Primary = Resources.IDS_MAILBOXTYPE_NAME_PRIMARY, MigratePrimary = string.Format(Resources.IDS_AUTOMATCH_REPORT_MIGRATION_ACTION_MIGRATE, Resources.IDS_PRIMARY_MAILBOX_IMPLICITE);

        static MigrationSourceMailbox Source(string first, string last, string email)
        {
            return new MigrationSourceMailboxExchange(Guid.NewGuid(), email) { FirstName = first, LastName = last, DisplayName = first + " " + last };
        }

        static AutomatchPattern FirstLast()
        {
            var pattern = new AutomatchPattern();
            pattern.SentenceSource.AddRange(new IPlaceholder[] { new PlaceholderFirstName(), new PlaceholderLastName() });
            pattern.SentenceTarget.AddRange(new IPlaceholder[] { new PlaceholderFirstName(), new PlaceholderLastName() });
            return pattern;
        }

        static AutomatchProcessingData Data(AutomatchSettings settings)
        {
            return new AutomatchProcessingData(new MailboxCreationSettings(), settings, new ExchangeConnection(Guid.NewGuid(), "admin@t.example", "admin@t.example", "", true, "", "", ""), true);
        }

        static UserDescription Target(string first, string last, string email)
        {
            return new UserDescription(email) { FirstName = first, LastName = last, PrimarySmtpAddress = email, HasMailbox = true, Guid = Guid.NewGuid() };
        }

        /// <summary>
        /// Creates the report, checks that it and the six icons land in Directories.Reports, and
        /// parses it.
        /// </summary>
        static HtmlDocument Report(AutomatchProcessingData data, params MailboxMatchingEntryModel[] entries)
        {
            string file = AutomatchReportGenerator.CreateReport(data, entries, SourceConnection, "Job 1");
            Assert.Equal(Directories.Reports, Path.GetDirectoryName(file));
            Assert.All(new[] { "arrow-icon", "header-icon", "warning-icon", "x-icon", "collapsed16x16", "expanded16x16" }, icon => Assert.True(File.Exists(Path.Combine(Directories.Reports, icon + ".png"))));
            string html = File.ReadAllText(file);
            // Catches any upper-case brace token left unreplaced from the template.
            Assert.DoesNotMatch(@"\{[A-Z0-9_]+\}", html);
            var doc = new HtmlDocument();
            doc.LoadHtml(html);
            return doc;
        }

        // A table's rows after the header: the icon cell's class, then the cells' text but the arrow's.
        static string[][] Rows(HtmlDocument doc, string id)
        {
            // The Where index counts the class cell too, so each row comes out as class, number,
            // name, email, source type, target type, target email, action.
            return doc.GetElementbyId(id).Descendants("tr").Skip(1)
                .Select(tr => tr.Elements("td").Select((td, i) => i == 0 ? td.GetAttributeValue("class", "") : HtmlEntity.DeEntitize(td.InnerText)).Where((text, i) => i != 5).ToArray()).ToArray();
        }

        static string[] Lines(HtmlNode table)
        {
            // Cells joined by "|", e.g. "Job|Job 1".
            return table.Descendants("tr").Select(tr => string.Join("|", tr.Elements("td").Select(td => HtmlEntity.DeEntitize(td.InnerText)))).ToArray();
        }

        static MailboxMatchingEntryModel Entry(MigrationSource source, MigrationTarget target = null, MatchingMode mode = MatchingMode.NotSpecified, bool enabled = true)
        {
            return new MailboxMatchingEntryModel(new MigrationAssignment(Guid.NewGuid(), source, target) { Enabled = enabled, MatchingDescription = new MatchingDescription(mode) });
        }

        [Fact]
        public void ReportOfAnAutomatchRunListsEachMailboxInItsTableAndFillsTheSummary()
        {
            var settings = new AutomatchSettings();
            settings.Patterns.Add(FirstLast());
            var data = Data(settings);
            // Ann has no last name, so the first-and-last pattern cannot match her; Zed has no
            // target and is assigned by hand afterwards.
            var entries = new[] { Source("John", "Smith", "john@s.example"), Source("Bob", "Brown", "bob@s.example"), Source("Ann", null, "ann@s.example"), Source("Zed", "Young", "zed@s.example") }
                .Select(source => Entry(source)).ToArray();
            var targets = new[] { Target("John", "Smith", "john.smith@t.example"), Target("Bob", "Brown", "bob.brown@t.example") };
            var records = new List<AutomatchReportRecord>();
            // Runs the automatch and applies each record to its entry, as a real run would.
            new ComparisonProcessManager(entries.Select(e => (MigrationSourceMailbox)e.MigrationSource), targets, data).Proceed(records, CancellationToken.None);
            foreach (var record in records)
                entries.Single(e => e.MigrationSource == record.MigrationSource).AssignUser(record.TargetMailbox);
            entries[3].AssignUser(new TargetMatchingMailboxModel(true, new MigrationTargetSmtpMailbox("zed@t.example"), new MatchingDescription(MatchingMode.Manual)));

            var doc = Report(data, entries);

            // Rows are numbered from 1 within each table and sorted by the "Last, First" name, so
            // Bob precedes John.
            Assert.Equal(new[]
            {
                new[] { "success", "1", "Brown, Bob", "bob@s.example", Primary, Primary, "bob.brown@t.example", MigratePrimary },
                new[] { "success", "2", "Smith, John", "john@s.example", Primary, Primary, "john.smith@t.example", MigratePrimary },
            }, Rows(doc, "AutoMatchedTable"));
            Assert.Equal(new[] { new[] { "manual_match", "1", "Young, Zed", "zed@s.example", Primary, Primary, "zed@t.example", MigratePrimary } }, Rows(doc, "ManualMatchTable"));
            // An unmatched row has an empty name when the last name is null, and no target type,
            // address or action.
            Assert.Equal(new[] { new[] { "fail", "1", "", "ann@s.example", Primary, "", "", "" } }, Rows(doc, "NotMatchedTable"));
            // The "Created" row is left out because its value is not fixed.
            Assert.Equal(new[] { "Job|Job 1", "Source|" + Resources.IDS_CONNECTION_TYPE_EXCHANGE_EWS + " - " + SourceConnection.DisplayName,
                "Target|" + Resources.IDS_CONNECTION_TYPE_EXCHANGE_EWS + " - " + data.ConnectionTarget.DisplayName, "Rematch mailboxes|OFF", "Create users|OFF",
                "Automatched|2", "Manually matched|1", "Not matched|1" }, Lines(doc.DocumentNode.Descendants("table").First()).Where(row => !row.StartsWith("Created|")));
            // The first paragraph holds the pattern sentence.
            Assert.Equal(new AutomatchPatternSentenceGenerator().Generate(settings.Patterns[0]), HtmlEntity.DeEntitize(doc.DocumentNode.SelectSingleNode("//p").InnerText).Trim());
            Assert.Equal("Email address format|" + data.MailboxCreationSettings.EmailFormat.Format, Lines(doc.GetElementbyId("tableMailboxSettings"))[0]);
        }

        /// <summary>
        /// Archive targets show Archive type and action; manual and PowerShell modes go to the
        /// manual table; a disabled entry gets no action.
        /// </summary>
        [Theory]
        [InlineData("archive", MatchingMode.Automatch, true, "AutoMatchedTable", "Archive", "migrate archive")]
        [InlineData("mailbox", MatchingMode.Manual, true, "ManualMatchTable", "Primary", "migrate primary")]
        [InlineData("folders", MatchingMode.Automatch, true, "AutoMatchedTable", "Public folders", "migrate primary")]
        [InlineData("new user", MatchingMode.Automatch, true, "AutoMatchedTable", "Primary", "IDS_AUTOMATCH_REPORT_MIGRATION_ACTION_CREATE_USER_MAILBOX")]
        [InlineData("user", MatchingMode.PowerShell, true, "ManualMatchTable", "Primary", "IDS_AUTOMATCH_REPORT_MIGRATION_ACTION_ENABLE_MAILBOX")]
        [InlineData("user", MatchingMode.Automatch, false, "AutoMatchedTable", "Primary", "IDS_AUTOMATCH_REPORT_MIGRATION_ACTION_NONE")]
        public void TargetKindAndModeDecideTableTypeAndAction(string kind, MatchingMode mode, bool enabled, string table, string type, string action)
        {
            MigrationTarget target = kind == "archive" ? new MigrationTargetSmtpArchive("a@t.example") : kind == "mailbox" ? new MigrationTargetSmtpMailbox("a@t.example")
                : kind == "folders" ? new MigrationTargetPublicFolders() : (MigrationTarget)new MigrationTargetMailboxNew(kind == "new user");
            string expected = action == "migrate archive" ? string.Format(Resources.IDS_AUTOMATCH_REPORT_MIGRATION_ACTION_MIGRATE, Resources.IDS_ARCHIVE_MAILBOX)
                : action == "migrate primary" ? MigratePrimary : Resources.ResourceManager.GetString(action);

            var row = Assert.Single(Rows(Report(Data(new AutomatchSettings()), Entry(Source("Ann", "Lee", "ann@s.example"), target, mode, enabled)), table));

            // Target type and action columns.
            Assert.Equal(new[] { type, expected }, new[] { row[5], row[7] });
        }

        [Theory]
        [InlineData(true, 2, "Mailboxes are matched from the file: /tmp/users.csv", "ON")]
        [InlineData(false, 2, "{0}\n<br><strong>or</strong><br>\n{0}", "OFF")]
        [InlineData(false, 0, "", "OFF")]
        public void PatternsSectionShowsTheCsvFileOrEveryPatternSentence(bool useFile, int patterns, string expected, string onOff)
        {
            // One flag drives all three settings, so both summary rows read the same.
            var settings = new AutomatchSettings { UseFileMatching = useFile, RematchMailboxes = useFile, EnableMailboxCreation = useFile };
            // The file is set in every case but is expected to appear only when file matching is
            // on.
            settings.FileMatchingSettings = new CsvFileParsingSettings("/tmp/users.csv", "utf-8", ',', '"', true, null);
            for (int i = 0; i < patterns; i++)
                settings.Patterns.Add(FirstLast());

            var doc = Report(Data(settings));

            string sentence = new AutomatchPatternSentenceGenerator().Generate(FirstLast());
            // Several sentences are joined by a bold "or" between line breaks; no patterns leaves
            // the paragraph empty. Line endings are normalised first.
            Assert.Equal(string.Format(expected, sentence), doc.DocumentNode.SelectSingleNode("//p").InnerHtml.Replace("\r\n", "\n").Trim(), ignoreCase: true);
            // The four rows skipped include the "Created" row.
            Assert.Equal(new[] { "Rematch mailboxes|" + onOff, "Create users|" + onOff }, Lines(doc.DocumentNode.Descendants("table").First()).Skip(4).Take(2));
        }

        [Fact]
        public void FailureIsReportedAsInvalidOperationWithTheCause()
        {
            // A null source connection is expected to surface wrapped in InvalidOperationException
            // with the generic message.
            var ex = Assert.Throws<InvalidOperationException>(() => AutomatchReportGenerator.CreateReport(Data(new AutomatchSettings()), new MailboxMatchingEntryModel[0], null, "Job 1"));

            Assert.Equal(Resources.IDS_FMT_AUTOMATCH_FAILED_TO_GENERATE_REPORT, ex.Message);
            Assert.IsType<ArgumentNullException>(ex.InnerException);
        }
    }
}
