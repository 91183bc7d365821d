using System;
using System.Collections.Generic;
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
using Xunit;

namespace ExchangeMigration.Tests.Console
{
    /// <summary>
    /// Drives ComparisonProcessManager end to end with in-memory sources and targets.
    /// </summary>
    public class AutomatchTests
    {
        /// <summary>
        /// Shorthand placeholders reused across patterns.
        /// </summary>
        static readonly IPlaceholder F = new PlaceholderFirstName(), L = new PlaceholderLastName(), FL = new PlaceholderFirstLetterFirstName(),
            LL = new PlaceholderFirstLetterLastName(), Any = new PlaceholderAnyText();

        static IPlaceholder T(string text) => new PlaceholderExactText(text);

        static MigrationSourceMailbox Source(string first, string last, string email, bool archive = false)
        {
            MigrationSourceMailbox source = archive ? new MigrationSourceMailboxArchive(Guid.NewGuid(), email) : new MigrationSourceMailboxExchange(Guid.NewGuid(), email);
            source.FirstName = first;
            source.LastName = last;
            source.DisplayName = first + " " + last;
            return source;
        }

        static UserDescription Target(string first, string last, string upn)
        {
            return new UserDescription(upn) { FirstName = first, LastName = last, DisplayName = first + " " + last, PrimarySmtpAddress = upn, HasMailbox = true, Guid = Guid.NewGuid() };
        }

        static AutomatchPattern Pattern(IEnumerable<IPlaceholder> source, IEnumerable<IPlaceholder> target)
        {
            var pattern = new AutomatchPattern();
            pattern.SentenceSource.AddRange(source);
            pattern.SentenceTarget.AddRange(target);
            return pattern;
        }

        /// <summary>
        /// Expects one record per source, in source order.
        /// </summary>
        static List<AutomatchReportRecord> Run(AutomatchSettings settings, IEnumerable<MigrationSourceMailbox> sources, IEnumerable<UserDescription> targets, MailboxCreationSettings creation = null)
        {
            var connection = new ExchangeConnection(Guid.NewGuid(), "admin@target.example", "admin@target.example", "", true, "", "", "");
            var result = new List<AutomatchReportRecord>();
            new ComparisonProcessManager(sources, targets, new AutomatchProcessingData(creation ?? new MailboxCreationSettings(), settings, connection, true)).Proceed(result, CancellationToken.None);
            return result;
        }

        [Fact]
        public void FirstAndLastNamePatternMatchesOneTargetAndLeavesTheOtherUnmatched()
        {
            var settings = new AutomatchSettings();
            settings.Patterns.Add(Pattern(new[] { F, L }, new[] { F, L }));
            var targets = new[] { Target("John", "Smith", "john.smith@target.example"), Target("Bob", "Brown", "bob@target.example") };

            var result = Run(settings, new[] { Source("John", "Smith", "john@source.example"), Source("Ann", "Lee", "ann@source.example") }, targets);

            Assert.Equal(2, result.Count);
            var matched = Assert.IsType<TargetMatchingMailboxModel>(result[0].TargetMailbox);
            Assert.Equal(targets[0].Guid, matched.MailboxID);
            Assert.Equal("john.smith@target.example", matched.EmailAddress);
            Assert.Equal(MatchingMode.Automatch, matched.Description.Mode);
            // An unmatched source still gets a record, with a None target.
            Assert.IsType<TargetMatchingNoneModel>(result[1].TargetMailbox);
        }

        [Theory]
        [InlineData("initials")]
        [InlineData("email format")]
        [InlineData("exact email")]
        [InlineData("exact display name")]
        [InlineData("display name format")]
        [InlineData("alias")]
        [InlineData("diacritics")]
        [InlineData("complex")]
        [InlineData("two patterns")]
        public void PatternMatchesOnlyTheTargetItDescribes(string kind)
        {
            // Only the first target fits any of the patterns below; Bob Brown never should.
            var source = Source("Jack", "Smith", "jack.smith@source.example");
            var targets = new[] { Target("Jack", "Smith", "jack.smith@target.example"), Target("Bob", "Brown", "bob@target.example") };
            var settings = new AutomatchSettings();
            var email = new PlaceholderEmail(new[] { F, T("."), L, T("@"), Any });
            switch (kind)
            {
                case "initials":
                    // Jim and Jack share the initial J, so the initials pattern still matches.
                    targets[0].FirstName = "Jim";
                    settings.Patterns.Add(Pattern(new[] { FL, LL }, new[] { FL, LL }));
                    break;
                case "email format":
                    // Names are null, so first and last name must come from the source address
                    // format.
                    source = Source(null, null, "jack.smith@source.example");
                    settings.Patterns.Add(Pattern(new[] { email }, new[] { F, L }));
                    break;
                case "exact email":
                    // Names differ and the address differs from the target's in case and domain,
                    // yet a match is expected.
                    source = Source("Other", "Name", "JACK.SMITH@source.example");
                    settings.Patterns.Add(Pattern(new[] { new PlaceholderExactEmail() }, new[] { new PlaceholderExactEmail() }));
                    break;
                case "exact display name":
                    // The address changes so only the display name can match.
                    source.EmailAddress = "other@source.example";
                    settings.Patterns.Add(Pattern(new[] { new PlaceholderExactDisplayName() }, new[] { new PlaceholderExactDisplayName() }));
                    break;
                case "display name format":
                    source = Source(null, null, "x@source.example");
                    // "Smith, Jack" is read through the last name, ", ", first name format.
                    source.DisplayName = "Smith, Jack";
                    settings.Patterns.Add(Pattern(new[] { new PlaceholderDisplayName(new[] { L, T(", "), F }) }, new[] { F, L }));
                    break;
                case "alias":
                    // The primary address no longer fits; the match must come through the alias.
                    targets[0].PrimarySmtpAddress = "js@target.example";
                    targets[0].Aliases.Add("jack.smith@target.example");
                    settings.Patterns.Add(Pattern(new[] { F, L }, new[] { email }));
                    break;
                case "diacritics":
                    // Jäck Smíth is expected to match jack.smith, so accents are dropped when
                    // comparing.
                    source = Source("Jäck", "Smíth", "x@source.example");
                    settings.Patterns.Add(Pattern(new[] { F, L }, new[] { email }));
                    break;
                case "complex":
                    // No separator between the names, yet "jacksmith" is still expected to match
                    // Jack Smith.
                    source = Source(null, null, "jacksmith@source.example");
                    settings.Patterns.Add(Pattern(new[] { new PlaceholderEmail(new[] { F, L, T("@"), Any }) }, new[] { F, L }));
                    break;
                case "two patterns":
                    // Both patterns lead to the same target, which must count as one match, not
                    // many.
                    settings.Patterns.Add(Pattern(new[] { F, L }, new[] { F, L }));
                    settings.Patterns.Add(Pattern(new[] { new PlaceholderExactEmail() }, new[] { new PlaceholderExactEmail() }));
                    break;
            }

            var record = Assert.Single(Run(settings, new[] { source }, targets));

            Assert.Equal(targets[0].Guid, Assert.IsType<TargetMatchingMailboxModel>(record.TargetMailbox).MailboxID);
        }

        /// <summary>
        /// Two matches are ambiguous; an archive source needs a target mailbox; a mailbox-less user
        /// is enabled only with creation on; with no match creation makes a new mailbox but still
        /// gives the not-found reason; a null last name blocks the generated UPN.
        /// </summary>
        [Theory]
        [InlineData(2, true, false, false, "Smith", typeof(TargetMatchingNoneModel), nameof(Resources.IDS_AUTOMATCH_REPORT_REASON_MANY_RESULTS))]
        [InlineData(1, true, true, false, "Smith", typeof(TargetMatchingArchiveMailboxModel), null)]
        [InlineData(1, false, false, false, "Smith", typeof(TargetMatchingNoneModel), nameof(Resources.IDS_AUTOMATCH_REPORT_REASON_USER_NOT_FOUND))]
        [InlineData(1, false, true, true, "Smith", typeof(TargetMatchingNoneModel), nameof(Resources.IDS_AUTOMATCH_REPORT_REASON_ARCHIVE_NOT_FOUND))]
        [InlineData(1, false, false, true, "Smith", typeof(TargetMatchingUserModel), null)]
        [InlineData(0, true, false, true, "Smith", typeof(TargetMatchingNewMailboxModel), nameof(Resources.IDS_AUTOMATCH_REPORT_REASON_USER_NOT_FOUND))]
        [InlineData(0, true, true, true, "Smith", typeof(TargetMatchingNoneModel), nameof(Resources.IDS_AUTOMATCH_REPORT_REASON_ARCHIVE_NOT_FOUND))]
        [InlineData(0, true, false, true, null, typeof(TargetMatchingNoneModel), nameof(Resources.IDS_AUTOMATCH_REPORT_REASON_CANNOT_GENERATE_UPN))]
        public void OutcomeFollowsMatchCountMailboxArchiveAndCreationSetting(int matches, bool hasMailbox, bool archive, bool creation, string lastName, Type expected, string reason)
        {
            var settings = new AutomatchSettings { EnableMailboxCreation = creation };
            settings.Patterns.Add(Pattern(new[] { F, L }, new[] { F, L }));
            // Bob Brown is always added as a target that never matches.
            var targets = Enumerable.Range(0, matches).Select(i => Target("John", "Smith", "john" + i + "@target.example")).Append(Target("Bob", "Brown", "bob@target.example")).ToList();
            targets.ForEach(t => t.HasMailbox = hasMailbox);

            var record = Assert.Single(Run(settings, new[] { Source("John", lastName, "john@source.example", archive) }, targets));

            Assert.IsType(expected, record.TargetMailbox);
            // No reason means an empty preview.
            Assert.Equal(reason == null ? string.Empty : Resources.ResourceManager.GetString(reason), record.TargetMailbox.Description.Preview);
        }

        [Theory]
        [InlineData("Zoë", "Brontë Long", "Z.BronteLong@target.example")]
        [InlineData("Ann", "Xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx", "A.Xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx@target.example")]
        public void UnmatchedMailboxGetsNewMailboxWithAddressesFromTheCreationFormats(string first, string last, string address)
        {
            var creation = new MailboxCreationSettings { Password = new C2Common.Crypt.EncryptedString("Secret1!") };

            var record = Assert.Single(Run(new AutomatchSettings { EnableMailboxCreation = true }, new[] { Source(first, last, "x@source.example") }, new UserDescription[0], creation));

            var created = Assert.IsType<TargetMatchingNewMailboxModel>(record.TargetMailbox);
            // The address doubles as the UPN; Name is "first last".
            Assert.Equal(new[] { address, address, first + " " + last, last }, new[] { created.EmailAddress, created.UserPrincipalName, created.Name, created.LastName });
            // The password object is passed through as the same instance.
            Assert.Same(creation.Password, created.Password);
        }

        /// <summary>
        /// Placeholder names match regardless of case; unknown names and a stray "{" stay literal
        /// text; the text round-trips ignoring case.
        /// </summary>
        [Theory]
        [InlineData("{FirstName}.{lastname}@{AnyText}", "FirstName Text:. LastName Text:@ AnyText")]
        [InlineData("{FirstNameLetter}{Unknown}x", "FirstLetterFirstName Text:{Unknown} Text:x")]
        [InlineData("a{b{LastNameLetter}", "Text:a Text:{b FirstLetterLastName")]
        public void ExtractorSplitsPatternTextIntoPlaceholdersAndBack(string text, string expected)
        {
            var extractor = new PlaceholdersExtractor();

            var placeholders = extractor.ExtractPlaceholdersFromText(text).ToList();

            // Substring(11) drops the "Placeholder" prefix, leaving e.g. "FirstName".
            Assert.Equal(expected, string.Join(" ", placeholders.Select(p => p is PlaceholderExactText e ? "Text:" + e.Text : p.GetType().Name.Substring(11))));
            Assert.Equal(text, extractor.GenerateTextFromPlaceholders(placeholders), ignoreCase: true);
        }

        /// <summary>
        /// Email wording differs by side: "Email/Login" for the source, "Email" for the target.
        /// </summary>
        [Theory]
        [InlineData("FirstName", "First Name", "First Name")]
        [InlineData("FirstNameLetter", "Initial of First Name", "Initial of First Name")]
        [InlineData("LastName", "Last Name", "Last Name")]
        [InlineData("LastNameLetter", "Initial of Last Name", "Initial of Last Name")]
        [InlineData("AnyText", "AnyText", "AnyText")]
        [InlineData("TargetDomain", "Target domain", "Target domain")]
        [InlineData("text", "text", "text")]
        [InlineData("FirstName,LastName", "First Name and Last Name", "First Name and Last Name")]
        [InlineData("Email", "Email/Login (in format: {FirstName}.{LastName}@{AnyText})", "Email (in format: {FirstName}.{LastName}@{AnyText})")]
        [InlineData("ExactEmail", "Email/Login (in format: {AnyText})", "Email (in format: {AnyText})")]
        [InlineData("DisplayName", "Display Name (in format: {LastName}, {FirstName})", "Display Name (in format: {LastName}, {FirstName})")]
        [InlineData("ExactDisplayName", "Display Name (in format: {AnyText})", "Display Name (in format: {AnyText})")]
        public void SentenceDescribesEachPlaceholderKind(string kinds, string source, string target)
        {
            var placeholders = kinds.Split(',').Select(kind => kind switch
            {
                "Email" => new PlaceholderEmail(new[] { F, T("."), L, T("@"), Any }),
                "ExactEmail" => new PlaceholderExactEmail(),
                "DisplayName" => new PlaceholderDisplayName(new[] { L, T(", "), F }),
                "ExactDisplayName" => new PlaceholderExactDisplayName(),
                "text" => T("text"),
                _ => new PlaceholdersExtractor().ExtractPlaceholdersFromText("{" + kind + "}").Single(),
            }).ToList();

            Assert.Equal("Match source " + source + " WITH target " + target, new AutomatchPatternSentenceGenerator().Generate(Pattern(placeholders, placeholders)));
        }

        [Fact]
        public void ExampleFillsTheFormatWithSampleNames()
        {
            var generator = new AutomatchPatternSentenceGenerator();

            // Samples use John Doe: the initial pattern gives "J.Doe", and any text becomes
            // "anydomain" in an address.
            Assert.Equal("J.Doe@anydomain", generator.GenerateExample(new PlaceholderEmail(new[] { FL, T("."), L, T("@"), Any }), true));
            Assert.Equal("Doe, John Something", generator.GenerateExample(new PlaceholderDisplayName(new[] { L, T(", "), F, T(" "), Any })));
            Assert.Equal("rambo4@anydomain", generator.GenerateExample(new PlaceholderExactEmail()));
        }
    }
}
