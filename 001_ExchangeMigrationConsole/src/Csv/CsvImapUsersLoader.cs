using System;
using System.Collections.Generic;
using System.Linq;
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
            // The rows are read as the already-matched users' file is: the same columns.
            var reader = new CsvAlreadyMatchedUsersLoader(m_parsingSettings, MigrationType.PrimaryMailboxes);
            reader.ParseCsvFile();
            List<CsvRowDescriptor> rows = reader.Result;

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

    }
}
