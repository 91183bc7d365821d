// Stand-in for the maker's C2EWS.Exchange.CExchangeService: an EWS service bound to an endpoint
// and an account, checked by a first request.
using System;
using Microsoft.Exchange.WebServices.Data;

namespace C2EWS.Exchange
{
    public class CExchangeService
    {
        public CExchangeService(ExchangeVersion version)
        {
            Service = new ExchangeService(version);
        }

        public ExchangeService Service { get; private set; }

        /// <summary>
        /// Points the service at the EWS URL with the credentials and binds the account's mailbox
        /// root, so a wrong endpoint, account or password fails here.
        /// </summary>
        public void Connect(Uri url, ExchangeCredentials credentials)
        {
            Service.Url = url;
            Service.Credentials = credentials;
            Folder.Bind(Service, WellKnownFolderName.MsgFolderRoot);
        }
    }
}
