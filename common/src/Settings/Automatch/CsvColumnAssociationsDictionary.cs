using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace C2ExchangeMigration.Common.Settings.Automatch
{
    /// <summary>
    /// Zero-based CSV column index of each mapped field; unmapped fields have no entry.
    /// </summary>
    [Serializable]
    public class CsvColumnAssociationsDictionary : Dictionary<EnumCsvColumn, int>
    {
        public CsvColumnAssociationsDictionary()
        {
        }

        protected CsvColumnAssociationsDictionary(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
