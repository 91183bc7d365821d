/*
 * Holds the endpoint URL and Exchange version of an EWS connection; both are set once in the
 * constructor and are read-only from outside.
 */
using System;
using Microsoft.Exchange.WebServices.Data;

namespace ExchangeMigration.Console.Services
{
    public class EwsConnectionResponse
    {
        public Uri Url { get; private set; }
        public ExchangeVersion ExchangeVersion { get; private set; }

        public EwsConnectionResponse(Uri url, ExchangeVersion version)
        {
            this.Url = url;
            this.ExchangeVersion = version;
        }
    }
}
