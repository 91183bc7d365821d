// Stand-in for the maker's C2EWSUI wizard model UsersEnumeratorExchange: lists the mailboxes of an
// on-premises Exchange organisation (the product's connection) through the server's remote PowerShell.
using System;
using System.Collections.Generic;
using System.Threading;
using C2Common;
using C2ExchangeMigration.Common.PowerShell.Exchange;
using C2ExchangeMigration.Common.Settings.Connections;
using C2EWS.PowerShell;
using C2ExchangeMigration.Common;

namespace C2EWSUI.ConnectionWizard2.WizardModels
{
    public class UsersEnumeratorExchange
    {
        private readonly ExchangeConnection m_connection;

        public UsersEnumeratorExchange(ExchangeConnection connection)
        {
            Ensure.ParamNotNull(connection, "connection");
            m_connection = connection;
            MaxResultSize = int.MaxValue;
        }

        /// <summary>
        /// At most this many mailboxes are listed.
        /// </summary>
        public int MaxResultSize { get; set; }

        /// <summary>
        /// Primary SMTP addresses of the mailboxes. Throws when the server cannot be found or the
        /// account may not list them.
        /// </summary>
        public List<string> Enumerate(CancellationToken cancellation)
        {
            Uri url = EwsUrlsCache.AcquireUrl(m_connection, null);
            if (url == null)
                throw new InvalidOperationException(string.Format("Unable to locate the Exchange server of '{0}'.", m_connection.UserPrincipalName));

            var mailboxes = new List<string>();
            using (var executor = new ExchangePowerShellExecutor(url.Host, m_connection.UserPrincipalName, m_connection.Password.ToString()))
            {
                executor.Proceed(x =>
                {
                    mailboxes.Add(x.GetValueOrDefault<string>("PrimarySmtpAddress"));
                    return !cancellation.IsCancellationRequested;
                }, new CPowerShellCommand("Get-Mailbox").AddParameter("ResultSize", MaxResultSize));
            }
            cancellation.ThrowIfCancellationRequested();
            return mailboxes;
        }
    }
}
