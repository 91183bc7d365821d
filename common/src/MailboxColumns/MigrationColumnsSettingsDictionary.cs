using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace C2ExchangeMigration.Common.MailboxColumns
{
    /// <summary>
    /// Grid column layout of each job, by job ID; stored in the console's settings file.
    /// </summary>
    [CollectionDataContract(ItemName = "Job", KeyName = "JobID", ValueName = "Columns")]
    public class MigrationColumnsSettingsDictionary : Dictionary<Guid, ColumnsCollectionBase>
    {
    }
}
