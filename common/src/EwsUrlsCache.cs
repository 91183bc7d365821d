using System;
using System.Collections.Generic;
using System.Net;
using C2Common.LogFile;
using C2EWS.Exchange.Autodiscover;
using Microsoft.Exchange.WebServices.Autodiscover;
using C2ExchangeMigration.Common.Settings.Connections;
using Microsoft.Exchange.WebServices.Data;

namespace C2ExchangeMigration.Common
{
    /// <summary>
    /// EWS URLs of connections, found once per connection and endpoint setting.
    /// </summary>
    public static class EwsUrlsCache
    {
        private const string Office365EwsUrl = "https://outlook.office365.com/EWS/Exchange.asmx";
        private static readonly Dictionary<string, Uri> s_urls = new Dictionary<string, Uri>();

        /// <summary>
        /// Office 365's endpoint, the given URL or server, or what autodiscover finds for the
        /// connection's mailbox (in its domain, signed in as its account). Null when autodiscover
        /// finds no server or no mailbox; a refused sign-in throws. Failures go to the log when
        /// one is given.
        /// </summary>
        public static Uri AcquireUrl(EwsConnection connection, IC2LogFile2 log)
        {
            var exchange = connection as ExchangeConnection;
            if (exchange == null)
                return new Uri(Office365EwsUrl);
            if (!exchange.UseAutodiscover)
                return new Uri(string.IsNullOrWhiteSpace(exchange.Url) ? "https://" + exchange.ServerName.Trim() + "/EWS/Exchange.asmx" : exchange.Url.Trim());

            string strAddress = string.IsNullOrEmpty(exchange.SmtpAddress) ? exchange.UserPrincipalName : exchange.SmtpAddress;
            string strKey = exchange.ID + "|" + strAddress + "|" + exchange.Domain;
            lock (s_urls)
            {
                Uri url;
                if (s_urls.TryGetValue(strKey, out url))
                    return url;
            }

            try
            {
                string strDomain = string.IsNullOrEmpty(exchange.Domain) ? strAddress.Substring(strAddress.LastIndexOf('@') + 1) : exchange.Domain;
                Uri url = new CAutodiscoverLocal(ExchangeVersion.Exchange2010_SP1, strDomain, new NetworkCredential(exchange.UserPrincipalName, exchange.Password.ToString()), log).GetEwsUrl(strAddress);
                lock (s_urls)
                    s_urls[strKey] = url;
                return url;
            }
            catch (Exception e) when (e is AutodiscoverLocalException || e is InvalidOperationException)
            {
                return null;
            }
        }
    }
}
