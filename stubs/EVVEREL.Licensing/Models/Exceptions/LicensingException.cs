// Stand-in for the maker's EVVEREL.Licensing.Models.Exceptions: the errors of the licensing client.
using System;

namespace EVVEREL.Licensing.Models.Exceptions
{
    /// <summary>
    /// The licence server refused a request; the message is the server's.
    /// </summary>
    public class LicensingException : Exception
    {
        public LicensingException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// The client certificate that identifies the product to the licence server cannot be used.
    /// </summary>
    public class LicensingAssemblyCertificateException : LicensingException
    {
        public LicensingAssemblyCertificateException(string message) : base(message)
        {
        }
    }
}
