using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace C2ExchangeMigration.Common.MailboxColumns
{
    /// <summary>
    /// Visible columns of a job's mailbox grid, in display order.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ExchangeColumnsCollection))]
    [KnownType(typeof(ImapColumnsCollection))]
    public class ColumnsCollectionBase : IEnumerable<MailboxGridColumns>
    {
        /// <summary>
        /// The data member name is fixed, so renaming the field keeps stored layouts readable.
        /// </summary>
        [DataMember(Name = "Columns")]
        private List<MailboxGridColumns> m_columns = new List<MailboxGridColumns>();

        public List<MailboxGridColumns> Columns
        {
            // DataContractSerializer skips constructors and field initializers, so after loading
            // m_columns can be null. This rebuilds it.
            get { return m_columns ?? (m_columns = new List<MailboxGridColumns>()); }
        }

        public IEnumerator<MailboxGridColumns> GetEnumerator()
        {
            return Columns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
