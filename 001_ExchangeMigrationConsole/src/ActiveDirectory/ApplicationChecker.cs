/*
 * Polls an Office 365 connection until authentication and the services behind it accept requests,
 * using Polly retry policies. WaitApplicationReady needs only token acquisition to succeed,
 * WaitEwsReady needs an EWS server call to succeed, and WaitGraphReady needs a Graph lookup of the
 * connection's user to succeed. MSAL unauthorized_client errors, HTTP 401 or 403 and transient EWS
 * responses are retried after a fixed delay. Any other error, or the last failure once retries run
 * out, reaches the caller.
 */
using EVVEREL.Ews.Client.Abstractions.Extensions;
using C2Common;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings.Connections;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Exchange.Client.Extensions;
using Microsoft.Exchange.WebServices.Data;
using Microsoft.Graph;
using Microsoft.Identity.Client;
using Polly;
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace ExchangeMigration.Console.ActiveDirectory
{
    class ApplicationChecker
    {
        #region Public members
        public ApplicationChecker(IMigrationExchangeService exchangeService, Office365Connection connection)
        {
            Ensure.ParamNotNull(exchangeService, nameof(exchangeService));
            Ensure.ParamNotNull(connection, nameof(connection));
            m_connection = connection;
            m_exchangeService = exchangeService;
            // The same delay separates every retry in every policy; there is no backoff.
            m_retryDelay = TimeSpan.FromSeconds(Settings.Default.ConnectionWizardValidateStepIntervaleSeconds);
        }

        async public Task WaitApplicationReady(CancellationToken cancellationToken)
        {
            // An EWS 401 or 403 is swallowed inside the action, so this completes once a token can
            // be acquired, even if EWS still refuses access.
            await GetMsalPolicy().ExecuteAsync(async () =>
            {
                try
                {
                    var e = await m_exchangeService.ConnectEwsAsync(m_connection, cancellationToken);
                    await e.ExchangeServerInfoService.GetConnectionIdAsync(cancellationToken);
                }
                catch (ServiceRequestException ex) when (IsEwsAuthorizationException(ex))
                {
                }
            });
        }

        async public Task WaitEwsReady(CancellationToken cancellationToken)
        {
            // The MSAL policy wraps the EWS policy, so each MSAL retry re-runs the EWS policy with
            // a fresh count; the worst case is 21 × 21 attempts.
            await Policy.WrapAsync(GetMsalPolicy(), GetEwsPolicy()).ExecuteAsync(async () =>
            {
                var e = await m_exchangeService.ConnectEwsAsync(m_connection, cancellationToken);
                var id = await e.ExchangeServerInfoService.GetConnectionIdAsync(cancellationToken);
            });
        }

        async public Task WaitGraphReady(CancellationToken cancellationToken)
        {
            await Policy.WrapAsync(GetMsalPolicy(), GetGraphPolicy()).ExecuteAsync(async () =>
            {
                var client = m_exchangeService.ConnectGraph(m_connection);
                // A Graph 401 or 403 on this lookup is retried; other Graph errors are not.
                await client.UserService.GetUserAsync(m_connection.UserPrincipalName, cancellationToken);
            });
        }
        #endregion

        #region Private members

        IAsyncPolicy GetMsalPolicy()
        {
            const string strUnathorizedClient = "unauthorized_client";
            // OrInner also matches an MSAL error carried as an inner exception. With 20 retries
            // and, say, a 15-second delay, waiting can last about five minutes before the last
            // error is rethrown.
            return Policy.Handle<MsalServiceException>(ex => ex.ErrorCode == strUnathorizedClient)
                         .OrInner<MsalServiceException>(ex => ex.ErrorCode == strUnathorizedClient)
                         .WaitAndRetryAsync(m_nMaxTries, nRetry =>  m_retryDelay);
        }

        IAsyncPolicy GetEwsPolicy()
        {
            // Authorization failures and responses that the IsTransient extension reports as
            // transient are retried, whether thrown directly or carried as inner exceptions.
            return Policy.Handle<ServiceRequestException>(ex => IsEwsAuthorizationException(ex))
                         .Or<ServiceResponseException>(ex => ex.IsTransient())
                         .OrInner<ServiceRequestException>(ex => IsEwsAuthorizationException(ex))
                         .OrInner<ServiceResponseException>(ex => ex.IsTransient())
                         .WaitAndRetryAsync(m_nMaxTries, nRetry => m_retryDelay);
        }


        IAsyncPolicy GetGraphPolicy()
        {
            return Policy.Handle<ServiceException>(ex =>
                {
                    if (ex.StatusCode == HttpStatusCode.Unauthorized
                            || ex.StatusCode == HttpStatusCode.Forbidden)
                    {
                        return true;
                    }

                    return false;
                })
                .OrInner<ServiceException>(ex =>
                 {
                     if (ex.StatusCode == HttpStatusCode.Unauthorized
                         || ex.StatusCode == HttpStatusCode.Forbidden)
                     {
                         return true;
                     }

                     return false;
                 })
            .WaitAndRetryAsync(m_nMaxTries, nRetry => m_retryDelay);
        }


        /// <summary>
        /// A request exception that carries no HTTP status is not treated as an authorization
        /// error, so it is not retried.
        /// </summary>
        static bool IsEwsAuthorizationException(ServiceRequestException ex)
        {
            var httpStatus = ex.GetHttpStatusCode();
            if (!httpStatus.HasValue)
            {
                return false;
            }

            if (httpStatus.HasValue)
            {
                var status = httpStatus.Value;

                if (status == HttpStatusCode.Unauthorized
                    || status == HttpStatusCode.Forbidden)
                {
                    return true;
                }
            }

            return false;
        }

        readonly Office365Connection m_connection;
        readonly IMigrationExchangeService m_exchangeService;
        readonly TimeSpan m_retryDelay;
        /// <summary>
        /// Used as the retry count, so each policy makes up to 21 attempts: the first call plus 20
        /// retries.
        /// </summary>
        readonly int m_nMaxTries = 20;

        #endregion
    }
}
