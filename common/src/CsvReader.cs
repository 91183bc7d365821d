using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace C2ExchangeMigration.Common
{
    /// <summary>
    /// Reads delimited text (CSV) into rows of fields. A field enclosed in the qualifier may hold
    /// delimiters, line breaks and doubled qualifiers; a '\0' qualifier turns quoting off.
    /// </summary>
    public class CsvReader
    {
        private readonly Stream m_stream;
        private readonly Encoding m_encoding;
        private readonly char m_delimiter;
        private readonly char m_qualifier;

        /// <summary>
        /// The stream is read from its current position and left open.
        /// </summary>
        public CsvReader(Stream stream, Encoding encoding, char delimiter, char qualifier)
        {
            m_stream = stream ?? throw new ArgumentNullException(nameof(stream));
            m_encoding = encoding ?? throw new ArgumentNullException(nameof(encoding));
            m_delimiter = delimiter;
            m_qualifier = qualifier;
        }

        /// <summary>
        /// Rows in file order, read lazily; empty lines are skipped. A byte order mark overrides
        /// the encoding.
        /// </summary>
        public IEnumerable<string[]> ReadCsv()
        {
            using (var reader = new StreamReader(m_stream, m_encoding, true, 4096, true))
            {
                var fields = new List<string>();
                var field = new StringBuilder();
                bool bQuoted = false;
                bool bRowHasData = false;
                int c;

                while ((c = reader.Read()) != -1)
                {
                    char ch = (char)c;
                    if (bQuoted)
                    {
                        if (ch != m_qualifier)
                            field.Append(ch);
                        else if (reader.Peek() == m_qualifier)
                            field.Append((char)reader.Read());
                        else
                            bQuoted = false;
                    }
                    else if (m_qualifier != '\0' && ch == m_qualifier)
                    {
                        bQuoted = true;
                        bRowHasData = true;
                    }
                    else if (ch == m_delimiter)
                    {
                        fields.Add(field.ToString());
                        field.Clear();
                        bRowHasData = true;
                    }
                    else if (ch == '\r' || ch == '\n')
                    {
                        if (ch == '\r' && reader.Peek() == '\n')
                            reader.Read();
                        if (bRowHasData || field.Length > 0)
                        {
                            fields.Add(field.ToString());
                            yield return fields.ToArray();
                        }
                        fields.Clear();
                        field.Clear();
                        bRowHasData = false;
                    }
                    else
                    {
                        field.Append(ch);
                    }
                }

                if (bRowHasData || field.Length > 0)
                {
                    fields.Add(field.ToString());
                    yield return fields.ToArray();
                }
            }
        }
    }
}
