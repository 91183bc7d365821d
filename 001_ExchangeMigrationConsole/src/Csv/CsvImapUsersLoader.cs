using System;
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
    /// Reads a CSV file of IMAP users: one source mailbox per row, logged in with its email (or
    /// login) and password.
    /// </summary>
    internal class CsvImapUsersLoader
    {
        private readonly CsvFileParsingSettings m_parsingSettings;

        /// <summary>
        /// The mailboxes read, by login; logins differing only in case are the same mailbox.
        /// </summary>
        public Dictionary<string, MigrationSourceMailboxImap> Mailboxes { get; private set; }

        public List<CsvRowDescriptor> UsersWithErrors { get; private set; }

        /// <summary>
        /// The columns of the loaded users grid that no row fills; the file has no destination
        /// password, so that column is always among them.
        /// </summary>
        public List<EnumCsvColumn> EmptyColumnsList { get; private set; }

        public CsvImapUsersLoader(CsvFileParsingSettings parsingSettings)
        {
            Ensure.ParamNotNull(parsingSettings, "parsingSettings");

            m_parsingSettings = parsingSettings;
            Mailboxes = new Dictionary<string, MigrationSourceMailboxImap>(StringComparer.OrdinalIgnoreCase);
            UsersWithErrors = new List<CsvRowDescriptor>();
            EmptyColumnsList = new List<EnumCsvColumn>();
        }

        /// <summary>
        /// A row without a login or password, or repeating an earlier login, goes to
        /// UsersWithErrors; the first row of a login is kept. Line numbers are 1-based file lines.
        /// </summary>
        public void ParseCsvFile()
        {
            List<CsvRowDescriptor> rows = new List<CsvRowDescriptor>();
            if (!string.IsNullOrEmpty(m_parsingSettings.CsvFilePath) && File.Exists(m_parsingSettings.CsvFilePath))
            {
                using (FileStream fs = new FileStream(m_parsingSettings.CsvFilePath, FileMode.Open, FileAccess.Read))
                {
                    int firstLine = m_parsingSettings.FileHasHeaders ? 1 : 0;
                    long number = firstLine;
                    foreach (string[] row in new CsvReader(fs, Encoding.GetEncoding(m_parsingSettings.EncodingName), m_parsingSettings.DelimiterCharacter, m_parsingSettings.QualifierCharacter)
                        .ReadCsv().Skip(firstLine).ToList())
                    {
                        rows.Add(new CsvRowDescriptor
                        {
                            LineNumber = ++number,
                            LoginOrEmail = GetValue(row, EnumCsvColumn.LOGIN_EMAIL).Trim(),
                            // Spaces around a password are part of it.
                            Password = GetValue(row, EnumCsvColumn.PASSWORD),
                            FirstName = GetValue(row, EnumCsvColumn.FIRST_NAME).Trim(),
                            LastName = GetValue(row, EnumCsvColumn.LAST_NAME).Trim(),
                            DisplayName = GetValue(row, EnumCsvColumn.DISPLAY_NAME).Trim(),
                            MatchedToEmail = GetValue(row, EnumCsvColumn.MATCH_WITH).Trim()
                        });
                    }
                }
            }

            foreach (CsvRowDescriptor row in rows)
            {
                if (string.IsNullOrEmpty(row.LoginOrEmail))
                    row.ErrorReason = CsvLoadError.NoLoginOrEmailProvided;
                else if (string.IsNullOrEmpty(row.Password))
                    row.ErrorReason = CsvLoadError.EmptyPassword;
                else if (Mailboxes.ContainsKey(row.LoginOrEmail))
                    row.ErrorReason = CsvLoadError.DuplicatedEntry;
                else
                {
                    Mailboxes.Add(row.LoginOrEmail, new MigrationSourceMailboxImap(row.LoginOrEmail, row.Password) { FirstName = row.FirstName, LastName = row.LastName, DisplayName = row.DisplayName });
                    continue;
                }

                UsersWithErrors.Add(row);
            }

            AddIfEmpty(rows, EnumCsvColumn.Destination, row => row.MatchedToEmail);
            AddIfEmpty(rows, EnumCsvColumn.Password, row => row.Password);
            AddIfEmpty(rows, EnumCsvColumn.DestinationPassword, row => null);
            AddIfEmpty(rows, EnumCsvColumn.Surname, row => row.LastName);
            AddIfEmpty(rows, EnumCsvColumn.GivenName, row => row.FirstName);
        }

        private void AddIfEmpty(List<CsvRowDescriptor> rows, EnumCsvColumn column, Func<CsvRowDescriptor, string> value)
        {
            if (rows.All(row => string.IsNullOrEmpty(value(row))))
                EmptyColumnsList.Add(column);
        }

        /// <summary>
        /// An unmapped column or a short row gives an empty value.
        /// </summary>
        private string GetValue(string[] row, EnumCsvColumn column)
        {
            int index;
            if (!m_parsingSettings.CsvColumnsDicionary.TryGetValue(column, out index) || index < 0 || index >= row.Length)
                return string.Empty;

            return row[index];
        }
    }
}
