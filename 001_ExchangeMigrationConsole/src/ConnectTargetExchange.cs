/*
 * Asks the target server once, through the EWS client's server-info service, whether public
 * folders exist, and remembers the answer for all later calls. A probe that throws is logged and
 * remembered as false.
 */
using C2Common.Patterns;
using C2Common;
using EVVEREL.Ews.Client.Abstractions;
using System.Threading;
using System;
using System.Threading.Tasks;

using CLogFile = ExchangeMigration.Console.CLogFile;

namespace ExchangeMigration.Console
{
    internal class ConnectTargetExchange
    {
        private readonly IEwsClient m_ewsClient;
        /// <summary>
        /// Stays null until the first probe ends; from then on it holds the answer, so the server
        /// is never asked again.
        /// </summary>
        private bool? m_bCachedResult;

        public ConnectTargetExchange(IEwsClient ewsClient)
        {
            Ensure.ParamNotNull(ewsClient, nameof(ewsClient));

            m_ewsClient = ewsClient;
        }

        public async Task<bool> PublicFoldersExists(CancellationToken cancellation)
        {
            if (m_bCachedResult.HasValue)
            {
                return m_bCachedResult.Value;
            }

            try
            {
                // probe for Exchange
                bool fExists = await m_ewsClient.ExchangeServerInfoService
                    .PublicFoldersExists(cancellation)
                    .ConfigureAwait(false);

                m_bCachedResult = fExists;
            }
            catch (Exception e)
            {
                CLogFile logFile = CSingletonT<CLogFile>.Instance;
                logFile.LogException(e, "Unable to access target Public Folders mailbox");
                // Any exception is cached as false, a cancelled probe included, so later calls
                // return false without retrying.
                m_bCachedResult = false;
            }

            return m_bCachedResult.Value;
        }
    }
}
