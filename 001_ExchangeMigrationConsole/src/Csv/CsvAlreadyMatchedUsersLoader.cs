using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using C2Common;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Automatch;

namespace ExchangeMigration.Console.Csv
{
    /// <summary>
    /// Reads a CSV file of users already matched to their targets, one row per source mailbox or
    /// archive, for the file-based automatch.
    /// </summary>
    internal class CsvAlreadyMatchedUsersLoader
    {
        private readonly CsvFileParsingSettings m_parsingSettings;

        public List<CsvRowDescriptor> Result { get; private set; }

        public MigrationType MigrationType { get; private set; }

        public CsvAlreadyMatchedUsersLoader(CsvFileParsingSettings parsingSettings, MigrationType migrationType)
        {
            Ensure.ParamNotNull(parsingSettings, "parsingSettings");

            Result = new List<CsvRowDescriptor>();
            m_parsingSettings = parsingSettings;
            MigrationType = migrationType;
        }

        /// <summary>
        /// A missing file leaves the result empty. Line numbers are 1-based file lines.
        /// </summary>
        public void ParseCsvFile()
        {
            if (string.IsNullOrEmpty(m_parsingSettings.CsvFilePath) || !File.Exists(m_parsingSettings.CsvFilePath))
            {
                return;
            }

            using (FileStream fs = new FileStream(m_parsingSettings.CsvFilePath, FileMode.Open, FileAccess.Read))
            {
                List<string[]> rows = new CsvReader(fs, Encoding.GetEncoding(m_parsingSettings.EncodingName), m_parsingSettings.DelimiterCharacter, m_parsingSettings.QualifierCharacter)
                    .ReadCsv().ToList();

                int firstLine = m_parsingSettings.FileHasHeaders ? 1 : 0;
                long number = firstLine;
                foreach (string[] row in rows.Skip(firstLine))
                {
                    number++;
                    Result.Add(new CsvRowDescriptor
                    {
                        LineNumber = number,
                        LoginOrEmail = GetValue(row, EnumCsvColumn.LOGIN_EMAIL),
                        // Spaces around a password are part of it.
                        Password = GetValue(row, EnumCsvColumn.PASSWORD, false),
                        FirstName = GetValue(row, EnumCsvColumn.FIRST_NAME),
                        LastName = GetValue(row, EnumCsvColumn.LAST_NAME),
                        DisplayName = GetValue(row, EnumCsvColumn.DISPLAY_NAME),
                        SourceType = GetSourceType(row),
                        TargetType = GetValue(row, EnumCsvColumn.TARGET_TYPE),
                        MatchedToEmail = GetValue(row, EnumCsvColumn.MATCH_WITH)
                    });
                }
            }
        }

        /// <summary>
        /// As for the mailboxes file: with both flags set the type comes from the file, with a
        /// single flag every row is of that type.
        /// </summary>
        private string GetSourceType(string[] row)
        {
            if (MigrationType.HasFlag(MigrationType.PrimaryMailboxes) && MigrationType.HasFlag(MigrationType.ArchiveMailboxes))
            {
                return GetValue(row, EnumCsvColumn.SOURCE_TYPE);
            }

            return MigrationType.HasFlag(MigrationType.ArchiveMailboxes) ? "Archive" : "Primary";
        }

        /// <summary>
        /// An unmapped column or a short row gives an empty value; a value is trimmed unless bTrim is false.
        /// </summary>
        private string GetValue(string[] row, EnumCsvColumn column, bool bTrim = true)
        {
            int index;
            if (!m_parsingSettings.CsvColumnsDicionary.TryGetValue(column, out index) || index < 0 || index >= row.Length)
            {
                return string.Empty;
            }

            return bTrim ? row[index].Trim() : row[index];
        }
    }
}
