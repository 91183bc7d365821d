using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Automatch;
using ExchangeMigration.Console.Automatch;
using ExchangeMigration.Console.Csv;
using ExchangeMigration.Console.Models.MailboxMatching;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services.MailboxMatching;
using ExchangeMigration.Console.ViewModels.MailboxMatching;
using Xunit;

namespace ExchangeMigration.Tests.Console
{
    /// <summary>
    /// Each test writes its CSV into its own temp directory, and Dispose deletes it with everything
    /// in it.
    /// </summary>
    public class CsvMatchingTests : IDisposable
    {
        /// <summary>
        /// Shared ids let several rows repeat the same source mailbox. T1 is the target id checked
        /// on the first assignment.
        /// </summary>
        static readonly Guid G1 = Guid.NewGuid(), T1 = Guid.NewGuid();
        /// <summary>
        /// xUnit builds a new instance for every test case, so each case gets a fresh directory and
        /// the fixed file name never collides.
        /// </summary>
        readonly string m_dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        public void Dispose() => Directory.Delete(m_dir, true);

        /// <summary>
        /// The i-th column argument is mapped to field index i. The file is always ';'-delimited,
        /// '"'-quoted UTF-8.
        /// </summary>
        CsvFileParsingSettings WriteCsv(string text, bool headers, params EnumCsvColumn[] columns)
        {
            string path = Path.Combine(m_dir, "users.csv");
            File.WriteAllText(path, text);
            var map = new CsvColumnAssociationsDictionary();
            for (int i = 0; i < columns.Length; i++)
                map[columns[i]] = i;
            return new CsvFileParsingSettings(path, "utf-8", ';', '"', headers, map);
        }

        [Theory]
        [InlineData(MigrationType.PrimaryMailboxes | MigrationType.ArchiveMailboxes, "P,A,P,P", "4:NoSourceEmailProvided 5:NoSourceIdProvided 6:WrongSourceTypeProvided 7:DuplicatedSourceIdAndType 8:WrongTargetTypeProvided 9:NoTargetEmailProvided 10:NoTargetIdProvided")]
        [InlineData(MigrationType.PrimaryMailboxes, "P,P,P,P", "3:DuplicatedSourceIdAndType 4:NoSourceEmailProvided 5:NoSourceIdProvided 7:DuplicatedSourceIdAndType 8:WrongTargetTypeProvided 9:NoTargetEmailProvided 10:NoTargetIdProvided")]
        [InlineData(MigrationType.ArchiveMailboxes, "A,A,A,A", "3:DuplicatedSourceIdAndType 4:NoSourceEmailProvided 5:NoSourceIdProvided 7:DuplicatedSourceIdAndType 8:WrongTargetTypeProvided 9:NoTargetEmailProvided 10:NoTargetIdProvided")]
        public void MailboxesFileGivesAssignmentsAndRowErrors(MigrationType type, string kinds, string errors)
        {
            // The quoted display name keeps its ';' inside one field, so the row still has nine
            // fields.
            var settings = WriteCsv(
                "SourceEmail;SourceId;First;Last;Display;SourceType;TargetEmail;TargetId;TargetType\n" +
                $"ann@s.example;{G1};Ann;Lee;\"Lee; Ann\";Primary;ann@t.example;{T1};Primary\n" +
                $"ann@s.example;{G1};Ann;Lee;Ann Lee;Archive;ann@t.example;{Guid.NewGuid()};Archive\n" +
                $";{Guid.NewGuid()};No;Mail;;;x@t.example;{Guid.NewGuid()};\n" +
                "bob@s.example;not-a-guid;Bob;Brown;;;bob@t.example;;\n" +
                $"cid@s.example;{Guid.NewGuid()};Cid;Cole;;Public;cid@t.example;{Guid.NewGuid()};\n" +
                $"ann@s.example;{G1};Ann;Lee;;primary;;;\n" +
                $"dan@s.example;{Guid.NewGuid()};Dan;Doe;;;dan@t.example;{Guid.NewGuid()};Mailbox\n" +
                $"eve@s.example;{Guid.NewGuid()};Eve;Fox;;;  ;;\n" +
                $"fay@s.example;{Guid.NewGuid()};Fay;Gray;;;fay@t.example;0;\n",
                true, EnumCsvColumn.SourceEmail, EnumCsvColumn.SourceUserId, EnumCsvColumn.SourceFirstName, EnumCsvColumn.SourceLastName,
                EnumCsvColumn.SourceDisplayName, EnumCsvColumn.SourceUserType, EnumCsvColumn.AdditionalTargetEmail, EnumCsvColumn.AdditionalTargetUserId, EnumCsvColumn.TargetUserType);
            var loader = new CsvExchangeMailboxesLoader(settings, type);

            loader.ParseCsvFile();

            // There are four assignments but seven error lines in the two-type case. So some rows
            // reported with an error still produce an assignment, and the last one has no target.
            Assert.Equal(kinds, string.Join(",", loader.Assignments.Select(a => a.MigrationSource is MigrationSourceMailboxArchive ? "A" : "P")));
            Assert.Equal(errors, string.Join(" ", loader.MailboxesWithErrors.Select(e => e.LineNumber + ":" + e.ErrorReason)));
            var first = loader.Assignments[0];
            Assert.Equal("Lee; Ann", ((MigrationSourceMailbox)first.MigrationSource).DisplayName);
            Assert.Equal(T1, ((MigrationTargetMailboxExchange)first.MigrationTarget).MailboxID);
            // A target id in the file gives the id-based matching mode.
            Assert.Equal(MatchingMode.ParamMailboxId, first.MatchingDescription.Mode);
            Assert.IsType<MigrationTargetNone>(loader.Assignments.Last().MigrationTarget);
        }

        /// <summary>
        /// A null target leaves the source unmatched. Setting archive switches to the archive
        /// source type.
        /// </summary>
        static MailboxMatchingEntryModel Entry(string first, string last, string email, bool archive = false, MigrationTarget target = null)
        {
            MigrationSourceMailbox source = archive ? new MigrationSourceMailboxArchive(Guid.NewGuid(), email) : new MigrationSourceMailboxExchange(Guid.NewGuid(), email);
            source.FirstName = first;
            source.LastName = last;
            return new MailboxMatchingEntryModel(new MigrationAssignment(Guid.NewGuid(), source, target));
        }

        /// <summary>
        /// The UPN doubles as SMTP address and display name. The fresh Guid lets the assertions
        /// tell which user was matched.
        /// </summary>
        static UserDescription User(string upn, bool hasMailbox) => new UserDescription(upn) { PrimarySmtpAddress = upn, HasMailbox = hasMailbox, Guid = Guid.NewGuid(), DisplayName = upn };

        /// <summary>
        /// Records come back one per source and in source order. Bob is found by name because his
        /// file row has no address. Eve has no row at all. Fay already has a target, which is kept
        /// over her file row and flagged as an existing match.
        /// </summary>
        [Fact]
        public void AlreadyMatchedUsersFileMatchesEachSourceByAddressOrName()
        {
            var automatch = new AutomatchSettings
            {
                UseFileMatching = true,
                EnableMailboxCreation = true,
                FileMatchingSettings = WriteCsv(
                    "ann@s.example;;;Primary;Primary;ann@t.example\n" +
                    ";Bob;Brown;;;bob@t.example\n" +
                    "cid@s.example;;;;;\n" +
                    "dan@s.example;;;;;new.dan@t.example\n" +
                    "ann@s.example;;;Archive;Archive;ann.archive@t.example\n" +
                    "fay@s.example;;;;;fay.new@t.example\n",
                    false, EnumCsvColumn.LOGIN_EMAIL, EnumCsvColumn.FIRST_NAME, EnumCsvColumn.LAST_NAME, EnumCsvColumn.SOURCE_TYPE, EnumCsvColumn.TARGET_TYPE, EnumCsvColumn.MATCH_WITH),
            };
            // Without IsPublicFoldersOnTarget the public-folder source would not get a
            // PublicFolders target.
            var data = new AutomatchProcessingData(new MailboxCreationSettings(), automatch, null, true) { IsPublicFoldersOnTarget = true };
            data.SourceMailboxes.AddRange(new[]
            {
                Entry("Ann", "Lee", "ann@s.example"), Entry("Bob", "Brown", "robert@s.example"), Entry("Cid", "Cole", "cid@s.example"),
                Entry("Dan", "Doe", "dan@s.example"), Entry("Eve", "Fox", "eve@s.example"), Entry("Ann", "Lee", "ann@s.example", true),
                new MailboxMatchingEntryModel(new MigrationAssignment(Guid.NewGuid(), new MigrationSourcePublicFolders())),
                Entry("Fay", "Gray", "fay@s.example", false, new MigrationTargetSmtpMailbox("fay@t.example")),
            });
            var ann = User("ann@t.example", true);
            var annArchive = User("ann.archive@t.example", true);

            // Archive users go in their own list. The archive row for Ann can only match there,
            // while her primary row matches the mailbox list.
            var records = new FileMailboxMatcher(data).MatchMailboxes(new List<UserDescription> { ann, User("bob@t.example", false) }, new List<UserDescription> { annArchive }, MigrationType.PrimaryMailboxes | MigrationType.ArchiveMailboxes, CancellationToken.None);

            Assert.Equal(new[] { "Mailbox", "User", "None", "NewMailbox", "None", "ArchiveMailbox", "PublicFolders", "Mailbox" },
                records.Select(r => r.TargetMailbox.GetType().Name.Replace("TargetMatching", "").Replace("Model", "")));
            Assert.Equal(ann.Guid, ((TargetMatchingMailboxModel)records[0].TargetMailbox).MailboxID);
            Assert.Equal(annArchive.Guid, ((TargetMatchingArchiveMailboxModel)records[5].TargetMailbox).MailboxID);
            Assert.Equal(new[] { "bob@t.example", Resources.IDS_AUTOMATCH_REPORT_REASON_MAILBOX_NOT_ENABLE }, new[] { records[1].TargetMailbox.EmailAddress, records[1].TargetMailbox.Description.Preview });
            Assert.Equal(Resources.IDS_AUTOMATCH_REPORT_REASON_USER_NOT_FOUND, records[2].TargetMailbox.Description.Preview);
            var created = (TargetMatchingNewMailboxModel)records[3].TargetMailbox;
            Assert.Equal(new[] { "new.dan@t.example", "Dan Doe" }, new[] { created.UserPrincipalName, created.Name });
            Assert.Equal(Resources.IDS_AUTOMATCH_REPORT_REASON_NO_SOURCE, records[4].TargetMailbox.Description.Preview);
            Assert.Equal(new[] { false, false, false, false, false, false, false, true }, records.Select(r => r.AlreadyMatch));
            Assert.Same(data.SourceMailboxes[7].MigrationSource, records[7].MigrationSource);
        }

        /// <summary>
        /// The file target exists in neither server list. Creation never applies to an archive
        /// source. For a primary source whose last name is null, creation reports that no UPN can
        /// be generated.
        /// </summary>
        [Theory]
        [InlineData(false, false, nameof(Resources.IDS_AUTOMATCH_REPORT_REASON_USER_NOT_FOUND))]
        [InlineData(true, true, nameof(Resources.IDS_AUTOMATCH_REPORT_REASON_USER_NOT_FOUND))]
        [InlineData(true, false, nameof(Resources.IDS_AUTOMATCH_REPORT_REASON_CANNOT_GENERATE_UPN))]
        public void FileTargetMissingOnTheServerIsNotMatchedUnlessItCanBeCreated(bool creation, bool archive, string reason)
        {
            var automatch = new AutomatchSettings
            {
                EnableMailboxCreation = creation,
                FileMatchingSettings = WriteCsv("ann@s.example;Archive;Archive;ann.new@t.example\nann@s.example;Primary;Primary;ann.new@t.example\n", false,
                    EnumCsvColumn.LOGIN_EMAIL, EnumCsvColumn.SOURCE_TYPE, EnumCsvColumn.TARGET_TYPE, EnumCsvColumn.MATCH_WITH),
            };
            var data = new AutomatchProcessingData(new MailboxCreationSettings(), automatch, null, true);
            data.SourceMailboxes.Add(Entry("Ann", null, "ann@s.example", archive));

            var record = Assert.Single(new FileMailboxMatcher(data).MatchMailboxes(new List<UserDescription>(), new List<UserDescription>(), MigrationType.PrimaryMailboxes | MigrationType.ArchiveMailboxes, CancellationToken.None));

            Assert.IsType<TargetMatchingNoneModel>(record.TargetMailbox);
            Assert.Equal(Resources.ResourceManager.GetString(reason), record.TargetMailbox.Description.Preview);
        }
    }
}
