/*
 * Turns rows of a delimited mailbox file into migration assignments and error records.
 * ParseCsvFile reads every row with CsvReader and skips a header row if the settings say there is
 * one. It passes each row's mapped column values to ProcessRow, along with a running line number.
 * ProcessRow validates the source, applies the MigrationType flags, checks for duplicates against
 * assignments already added, and then validates the target. Results go into the public Assignments
 * and MailboxesWithErrors lists, which only this class fills and which are never cleared.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

using C2Common;

using C2ExchangeMigration;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Automatch;


namespace ExchangeMigration.Console.Csv
{
    class CsvExchangeMailboxesLoader
    {
        private readonly CsvFileParsingSettings m_parsingSettings;


        /// <summary>
        /// Holds one entry per accepted source. A row whose target email or target ID is missing
        /// still adds a source-only assignment here.
        /// </summary>
        public List<MigrationAssignment> Assignments { get; private set; }

        /// <summary>
        /// Rejected rows, plus rows accepted without a target, each carrying its ErrorReason and
        /// file line number.
        /// </summary>
        public List<CsvMailboxRowDescriptor> MailboxesWithErrors { get; private set; }

        /// <summary>
        /// Flags that decide which source kinds are kept and whether the source type is read from
        /// the file or fixed.
        /// </summary>
        public MigrationType MigrationType { get; private set; }

        public CsvExchangeMailboxesLoader(CsvFileParsingSettings parsingSettings, MigrationType migrationType)
        {
            Ensure.ParamNotNull(parsingSettings, "parsingSettings");

            Assignments = new List<MigrationAssignment>();
            MailboxesWithErrors = new List<CsvMailboxRowDescriptor>();

            m_parsingSettings = parsingSettings;
            MigrationType = migrationType;
        }

        public void ParseCsvFile()
        {

            // A missing or empty path returns quietly and adds nothing, so the caller sees no
            // error.
            if (string.IsNullOrEmpty(m_parsingSettings.CsvFilePath) || !File.Exists(m_parsingSettings.CsvFilePath))
            {
                return;
            }

            using (FileStream fs = new FileStream(m_parsingSettings.CsvFilePath, FileMode.Open, FileAccess.Read))
            {
                // Encoding, delimiter and qualifier all come from the settings, and the whole file
                // is read into a list before any row is processed.
                List<string[]> rows = new CsvReader(fs, Encoding.GetEncoding(m_parsingSettings.EncodingName), m_parsingSettings.DelimiterCharacter, m_parsingSettings.QualifierCharacter)
                    .ReadCsv().ToList();

                int firstLine = m_parsingSettings.FileHasHeaders ? 1 : 0;

                // The counter is incremented before each row, so it starts one below the first
                // number used. With headers it starts at 1 and the first data row gets 2; without
                // headers the first row gets 1.
                long number = firstLine;
                foreach (string[] row in rows.Skip(firstLine))
                {
                    number++;

                    ProcessRow(number,
                        GetValueFromCsvLine(row, EnumCsvColumn.SourceEmail),
                        GetValueFromCsvLine(row, EnumCsvColumn.SourceUserId),
                        GetValueFromCsvLine(row, EnumCsvColumn.SourceFirstName),
                        GetValueFromCsvLine(row, EnumCsvColumn.SourceLastName),
                        GetValueFromCsvLine(row, EnumCsvColumn.SourceDisplayName),
                        GetValueFromCsvLine(row, EnumCsvColumn.AdditionalTargetEmail),
                        GetValueFromCsvLine(row, EnumCsvColumn.AdditionalTargetUserId),
                        GetSourceType(row),
                        GetValueFromCsvLine(row, EnumCsvColumn.TargetUserType)
                        );
                }
            }
        }
      
        /// <summary>
        /// The type column is read only when both flags are set. With only ArchiveMailboxes set,
        /// every row is Archive whatever the column says; with neither flag, every row is Primary.
        /// </summary>
        private string GetSourceType(string[] csvLineColumns)
        {
            if (MigrationType.HasFlag(MigrationType.PrimaryMailboxes) && MigrationType.HasFlag(MigrationType.ArchiveMailboxes))
            {
                return GetValueFromCsvLine(csvLineColumns, EnumCsvColumn.SourceUserType);
            }

            if (MigrationType.HasFlag(MigrationType.ArchiveMailboxes))
            {
                return "Archive";
            }

            return "Primary";
        }


        /// <summary>
        /// Returns the trimmed cell at the index mapped for this column. An unmapped column, or an
        /// index past the end of a short row, yields an empty string instead of throwing. Any other
        /// exception is logged and also yields an empty string.
        /// </summary>
        private string GetValueFromCsvLine(string[] csvLineColumns, EnumCsvColumn column)
        {
            try
            {
                if (!m_parsingSettings.CsvColumnsDicionary.ContainsKey(column)) { return string.Empty; }
                if (m_parsingSettings.CsvColumnsDicionary[column] >= csvLineColumns.Length) { return string.Empty; }

                return csvLineColumns[m_parsingSettings.CsvColumnsDicionary[column]].Trim();
            }
            catch (Exception e)
            {
                CLogFile.Instance.LogException(e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure decides the outcome: source email,
        /// source ID, source type together with the flag filter, duplicate check, target type, then
        /// target email and target ID.
        /// </summary>
        private void ProcessRow(
            long nLineNumber,
            string strSourceEmail,
            string strSourceId, string strSourceFN, string strSourceLN, string strSourceDN, string strTargetEmail, string strTargetId,
            string strSourceType, string strTargetType)
        {
            CsvMailboxRowDescriptor mailbox = new CsvMailboxRowDescriptor() { LineNumber = nLineNumber, SourceEmail = strSourceEmail, SourceId = strSourceId, FirstName = strSourceFN, LastName = strSourceLN, DisplayName = strSourceDN, TargetEmail = strTargetEmail, TargetId = strTargetId, SourceType = strSourceType, TargetType = strTargetType };

            // A row with no source email is recorded with no further checks, so it gets no
            // assignment.
            if (string.IsNullOrWhiteSpace(strSourceEmail))
            {
                mailbox.ErrorReason = CsvMailboxLoadError.NoSourceEmailProvided;
                MailboxesWithErrors.Add(mailbox);
            }


            else if (!Guid.TryParse(strSourceId, out Guid sourceGuid) || sourceGuid == Guid.Empty)
            {
                // The ID must parse as a GUID; otherwise the row is rejected before its type is
                // looked at.
                mailbox.ErrorReason = CsvMailboxLoadError.NoSourceIdProvided;
                MailboxesWithErrors.Add(mailbox);
            }
            else
            {
                MigrationSource source = null;

                // Type names are compared case-insensitively, so "archive" and "ARCHIVE" both
                // match.
                if (string.Equals(strSourceType, "Archive", StringComparison.OrdinalIgnoreCase))
                {
                    if (!MigrationType.HasFlag(MigrationType.ArchiveMailboxes))
                    {
                        // A type excluded by MigrationType is dropped silently, and the row
                        // appears in neither list.
                        return;
                    }

                    source = new MigrationSourceMailboxArchive(sourceGuid, strSourceEmail)
                    {
                        FirstName = strSourceFN,
                        LastName = strSourceLN,
                        DisplayName = strSourceDN
                    };

                    // The scan covers all assignments so far, so a source ID may appear once as
                    // archive and once as primary, but not twice as the same kind.
                    if (Assignments.FirstOrDefault(a => a.MigrationSource.SourceID == source.SourceID && a.MigrationSource is MigrationSourceMailboxArchive) != null)
                    {
                        mailbox.ErrorReason = CsvMailboxLoadError.DuplicatedSourceIdAndType;
                        MailboxesWithErrors.Add(mailbox);
                        return;
                    }
                }
                else if (string.IsNullOrEmpty(strSourceType) || string.Equals(strSourceType, "Primary", StringComparison.OrdinalIgnoreCase))
                {
                    // An empty type column counts as Primary, so files without a type column
                    // default to primary mailboxes.
                    if (!MigrationType.HasFlag(MigrationType.PrimaryMailboxes))
                    {
                        return;
                    }

                    source = new MigrationSourceMailboxExchange(sourceGuid, strSourceEmail)
                    {
                        FirstName = strSourceFN,
                        LastName = strSourceLN,
                        DisplayName = strSourceDN
                    };

                    if (Assignments.FirstOrDefault(a => a.MigrationSource.SourceID == source.SourceID && !(a.MigrationSource is MigrationSourceMailboxArchive)) != null)
                    {
                        mailbox.ErrorReason = CsvMailboxLoadError.DuplicatedSourceIdAndType;
                        MailboxesWithErrors.Add(mailbox);
                        return;
                    }
                }
                else
                {
                    // Any type name other than Archive, Primary or blank is reported as an error.
                    mailbox.ErrorReason = CsvMailboxLoadError.WrongSourceTypeProvided;
                    MailboxesWithErrors.Add(mailbox);
                    return;
                }

                // The target type is validated only after the source has passed every check, so a
                // duplicate source is reported as a duplicate even if its target type is also
                // wrong.
                if (!string.IsNullOrEmpty(strTargetType) && 
                    !string.Equals(strTargetType,"Primary", StringComparison.OrdinalIgnoreCase) && 
                    !string.Equals(strTargetType, "Archive", StringComparison.OrdinalIgnoreCase))
                {
                    mailbox.ErrorReason = CsvMailboxLoadError.WrongTargetTypeProvided;
                    MailboxesWithErrors.Add(mailbox);
                    return;
                }

                // The source is still assigned without a target, and the row is also listed as an
                // error, so it appears in both lists.
                if(string.IsNullOrWhiteSpace(strTargetEmail))
                {
                    Assignments.Add(new MigrationAssignment(Guid.NewGuid(), source));

                    mailbox.ErrorReason = CsvMailboxLoadError.NoTargetEmailProvided;
                    MailboxesWithErrors.Add(mailbox);
                   
                }
                else if (!Guid.TryParse(strTargetId, out Guid targetGuid) || targetGuid == Guid.Empty)
                {
                    // An unparsable target ID is handled like a missing target email: a
                    // source-only assignment plus an error entry.
                    Assignments.Add(new MigrationAssignment(Guid.NewGuid(), source));

                    mailbox.ErrorReason = CsvMailboxLoadError.NoTargetIdProvided;
                    MailboxesWithErrors.Add(mailbox);

                }
                else
                {
                    MigrationTarget target = null;

                    if (string.Equals(strTargetType, "Archive", StringComparison.OrdinalIgnoreCase))
                    {
                        target = new MigrationTargetMailboxArchive(targetGuid, strTargetEmail);
                    }
                    else if (string.IsNullOrEmpty(strTargetType) || string.Equals(strTargetType, "Primary", StringComparison.OrdinalIgnoreCase))
                    {
                        target = new MigrationTargetMailboxExchange(targetGuid, strTargetEmail);
                    }
                    else
                    {
                        return;
                    }

                    // Each full assignment gets a fresh random ID and is marked as matched by the
                    // mailbox IDs taken from the file.
                    Assignments.Add(new MigrationAssignment(Guid.NewGuid(), source, target)
                    {
                        MatchingDescription = new MatchingDescription(MatchingMode.ParamMailboxId)
                    });
                }
            }

            return;
        }        
    }
}
