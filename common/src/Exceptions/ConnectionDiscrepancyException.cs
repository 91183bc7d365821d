using System;
using System.Runtime.Serialization;

namespace C2ExchangeMigration.Common.Exceptions
{
    /// <summary>
    /// Thrown when a server reached through a connection is not the one the connection was set up
    /// for (e.g. another organization or tenant), so its data must not be used.
    /// </summary>
    [Serializable]
    public class ConnectionDiscrepancyException : Exception
    {
        public ConnectionDiscrepancyException(string strMessage)
            : base(strMessage)
        {
        }

        public ConnectionDiscrepancyException(string strMessage, Exception innerException)
            : base(strMessage, innerException)
        {
        }

        protected ConnectionDiscrepancyException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
