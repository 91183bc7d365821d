// Stand-in for the maker's EVVEREL.Ews.Client.Abstractions: the EWS client the console gets from
// IMigrationExchangeService.ConnectEwsAsync, its services, and the helpers on EWS exceptions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EVVEREL.Ews.Client.Abstractions.Services.Mailboxes;
using Microsoft.Exchange.WebServices.Data;

namespace EVVEREL.Ews.Client.Abstractions
{
    public interface IEwsClient
    {
        IExchangeServerInfoService ExchangeServerInfoService { get; }

        IMailboxService MailboxService { get; }

        /// <summary>
        /// The primary mailbox of the address; strAutodiscoverAddress, when given, is the address
        /// the endpoint was discovered for.
        /// </summary>
        IMailboxDataService GetDataServiceMailbox(string strEmailAddress, string strAutodiscoverAddress = null);

        IMailboxDataService GetDataServiceArchiveMailbox(string strEmailAddress);
    }

    public interface IExchangeServerInfoService
    {
        /// <summary>
        /// The EWS endpoint the client talks to.
        /// </summary>
        Uri ConnectedUri { get; }

        Task<ExchangeVersion> GetVersionAsync(CancellationToken cancellation);

        /// <summary>
        /// Identifies the organisation behind the endpoint, so that a stored connection can be
        /// checked to still reach the same one; the request also proves the sign-in works.
        /// </summary>
        Task<string> GetConnectionIdAsync(CancellationToken cancellation);

        Task<bool> PublicFoldersExists(CancellationToken cancellation);
    }

    public interface IMailboxService
    {
        /// <summary>
        /// Those of the addresses that have a mailbox.
        /// </summary>
        Task<IList<string>> ConfirmMailboxesAsync(IEnumerable<string> addresses, CancellationToken cancellation);
    }
}

namespace EVVEREL.Ews.Client.Abstractions.Services.Mailboxes
{
    public interface IMailboxDataService
    {
        /// <summary>
        /// Id of the mailbox's top folder ("Top of Information Store").
        /// </summary>
        Task<string> GetMainFolderIdAsync(CancellationToken cancellation);
    }
}

namespace EVVEREL.Ews.Client.Abstractions.Extensions
{
    public static class ServiceResponseExceptionExtensions
    {
        /// <summary>
        /// The mailbox or folder asked for does not exist.
        /// </summary>
        public static bool IsResourceNotFoundException(this ServiceResponseException e)
        {
            return e.ErrorCode == ServiceError.ErrorNonExistentMailbox || e.ErrorCode == ServiceError.ErrorFolderNotFound || e.ErrorCode == ServiceError.ErrorItemNotFound;
        }

        /// <summary>
        /// The server may answer the same request later.
        /// </summary>
        public static bool IsTransient(this ServiceResponseException e)
        {
            return new[] { ServiceError.ErrorServerBusy, ServiceError.ErrorInternalServerTransientError, ServiceError.ErrorMailboxStoreUnavailable, ServiceError.ErrorTimeoutExpired }.Contains(e.ErrorCode);
        }
    }
}
