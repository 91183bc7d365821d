using System;
using System.Threading;
using System.Threading.Tasks;
using C2ExchangeMigration.Common.Exceptions;
using C2ExchangeMigration.Common.Settings.Connections;
using EVVEREL.Ews.Client.Abstractions;

namespace C2ExchangeMigration.Common
{
    /// <summary>
    /// Checks that a stored EWS connection still reaches the organization it was set up for, as the
    /// connection pages do when the account is entered.
    /// </summary>
    public static class EwsConnectionVerifier
    {
        /// <summary>
        /// Throws ConnectionDiscrepancyException when the ID the server gives differs from the
        /// connection's ValidationID. A connection with no stored ID is accepted; with
        /// bStoreValidationID its ID is then stored.
        /// </summary>
        public static async Task VerifyConnectionAccount(IEwsClient ewsClient, EwsConnection connection, bool bStoreValidationID, CancellationToken cancellation)
        {
            string strConnectionID = await ewsClient.ExchangeServerInfoService.GetConnectionIdAsync(cancellation).ConfigureAwait(false);

            if (string.IsNullOrEmpty(connection.ValidationID))
            {
                if (bStoreValidationID)
                    connection.ValidationID = strConnectionID;
                return;
            }

            if (!string.Equals(strConnectionID, connection.ValidationID, StringComparison.Ordinal))
                throw new ConnectionDiscrepancyException(string.Format("The account {0} does not match the account of the connected server.", connection.UserPrincipalName));
        }
    }
}
