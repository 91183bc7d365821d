using System.Threading;
using System.Threading.Tasks;
using C2ExchangeMigration.Common.Settings.Connections;
using EVVEREL.Authentication;
using EVVEREL.Ews.Client.Abstractions;
using EVVEREL.Graph.Client;
using EVVEREL.Powershell.Client;

namespace C2ExchangeMigration.Common.Services
{
    /// <summary>
    /// The console's way to the mail servers of its connections: EWS for Exchange and Office 365,
    /// remote PowerShell for Exchange, Graph for Office 365.
    /// </summary>
    /// <remarks>
    /// Compiled with the console: the Graph client it hands out depends on the common library.
    /// </remarks>
    public interface IMigrationExchangeService
    {
        Task<IEwsClient> ConnectEwsAsync(EwsConnection connection, CancellationToken cancellation);

        Task<IPsClient> ConnectPsAsync(ExchangeConnection connection, CancellationToken cancellation);

        IGraphClient ConnectGraph(Office365Connection connection);

        /// <summary>
        /// Sign-in of the tenant's administrator, for registering the migration application.
        /// </summary>
        ITokensProvider GetTokensProviderForAppRegistration(CloudInstance cloud);

        /// <summary>
        /// Replaces the client's PowerShell session, so that roles assigned since it opened apply.
        /// </summary>
        Task ResetPsSession(IPsClient client, CancellationToken cancellation);
    }
}
