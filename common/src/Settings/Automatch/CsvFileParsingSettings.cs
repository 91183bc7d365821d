using System;

namespace C2ExchangeMigration.Common.Settings.Automatch
{
    /// <summary>
    /// How to read a CSV file: its path, encoding, delimiter, qualifier, header row and the column
    /// of each field.
    /// </summary>
    [Serializable]
    public class CsvFileParsingSettings
    {
        /// <param name="strEncodingName">A name that Encoding.GetEncoding accepts.</param>
        public CsvFileParsingSettings(
            string strCsvFilePath,
            string strEncodingName,
            char delimiterCharacter,
            char qualifierCharacter,
            bool bFileHasHeaders,
            CsvColumnAssociationsDictionary columns)
        {
            CsvFilePath = strCsvFilePath;
            EncodingName = strEncodingName;
            DelimiterCharacter = delimiterCharacter;
            QualifierCharacter = qualifierCharacter;
            FileHasHeaders = bFileHasHeaders;
            CsvColumnsDicionary = columns ?? new CsvColumnAssociationsDictionary();
        }

        public string CsvFilePath { get; private set; }

        public string EncodingName { get; private set; }

        public char DelimiterCharacter { get; private set; }

        public char QualifierCharacter { get; private set; }

        /// <summary>
        /// When true the first row holds column names and is not data.
        /// </summary>
        public bool FileHasHeaders { get; private set; }

        public CsvColumnAssociationsDictionary CsvColumnsDicionary { get; private set; }
    }
}
