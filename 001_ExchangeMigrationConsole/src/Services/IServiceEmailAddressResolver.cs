using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings.Connections;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ExchangeMigration.Console.Services
{
    /// <summary>
    /// Describes interface of the service providing the translation for SMTP email addresses of target users from their identifiers in source system.
    /// </summary>
    /// <remarks>
    /// Used to emulate translation for live Exchange due to lack of the ES method which provides such translation in target Microsoft Exchange.
    /// </remarks>
    public interface IServiceEmailAddressResolver
    {
        /// <summary>
        /// Resolves addresses from local data without connecting to any server.
        /// </summary>
        Task<IDictionary<Guid, String>> ResolveEmailAddressesLocalAsync(ICollection<Guid> ids, IProgressEx<Pair<int, int>> progress, CancellationToken cancellation);

        /// <remarks>
        /// Returned dictionary may contain only those email addresses which could be found by the underlying mechanism.
        /// </remarks>
        Task<IDictionary<Guid, String>> ResolveEmailAddressesAsync(Office365Connection connection, ICollection<Guid> ids, IProgressEx<Pair<int, int>> progress, CancellationToken cancellation);

        /// <remarks>
        /// Returned dictionary may contain only those email addresses which could be found by the underlying mechanism.
        /// </remarks>
        Task<IDictionary<Guid, String>> ResolveEmailAddressesAsync(ExchangeConnection connection, ICollection<Guid> ids, IProgressEx<Pair<int, int>> progress, CancellationToken cancellation);
    }
}
