// Stand-in for the maker's EWS client (EVVEREL.Ews.Client): IEwsClient over one EWS Managed API
// service, for the account or application it signed in with.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EVVEREL.Ews.Client.Abstractions;
using EVVEREL.Ews.Client.Abstractions.Extensions;
using EVVEREL.Ews.Client.Abstractions.Services.Mailboxes;
using Microsoft.Exchange.WebServices.Data;

namespace EVVEREL.Ews.Client
{
    public class EwsClient : IEwsClient, IExchangeServerInfoService, IMailboxService
    {
        private readonly ExchangeService m_service;
        private readonly string m_strAccountAddress;
        private readonly string m_strConnectionId;

        /// <param name="strAccountAddress">The mailbox whose requests prove the sign-in.</param>
        /// <param name="strConnectionId">What GetConnectionIdAsync answers: the tenant, or the server on premises.</param>
        public EwsClient(ExchangeService service, string strAccountAddress, string strConnectionId)
        {
            m_service = service ?? throw new ArgumentNullException(nameof(service));
            m_strAccountAddress = strAccountAddress;
            m_strConnectionId = strConnectionId;
        }

        public IExchangeServerInfoService ExchangeServerInfoService => this;

        public IMailboxService MailboxService => this;

        public Uri ConnectedUri => m_service.Url;

        public IMailboxDataService GetDataServiceMailbox(string strEmailAddress, string strAutodiscoverAddress = null)
        {
            return new MailboxDataService(m_service, strEmailAddress, WellKnownFolderName.MsgFolderRoot);
        }

        public IMailboxDataService GetDataServiceArchiveMailbox(string strEmailAddress)
        {
            return new MailboxDataService(m_service, strEmailAddress, WellKnownFolderName.ArchiveMsgFolderRoot);
        }

        public async Task<ExchangeVersion> GetVersionAsync(CancellationToken cancellation)
        {
            await GetConnectionIdAsync(cancellation).ConfigureAwait(false);
            ExchangeServerInfo info = m_service.ServerInfo;
            if (info.MajorVersion < 14)
                return ExchangeVersion.Exchange2007_SP1;
            if (info.MajorVersion == 14)
                return info.MinorVersion == 0 ? ExchangeVersion.Exchange2010 : info.MinorVersion == 1 ? ExchangeVersion.Exchange2010_SP1 : ExchangeVersion.Exchange2010_SP2;
            return info.MajorVersion == 15 && info.MinorVersion == 0 ? ExchangeVersion.Exchange2013 : ExchangeVersion.Exchange2013_SP1;
        }

        public async Task<string> GetConnectionIdAsync(CancellationToken cancellation)
        {
            await Task.Run(() => Folder.Bind(m_service, new FolderId(WellKnownFolderName.MsgFolderRoot, new Mailbox(m_strAccountAddress))), cancellation).ConfigureAwait(false);
            return m_strConnectionId;
        }

        public async Task<bool> PublicFoldersExists(CancellationToken cancellation)
        {
            try
            {
                await Task.Run(() => Folder.Bind(m_service, WellKnownFolderName.PublicFoldersRoot), cancellation).ConfigureAwait(false);
                return true;
            }
            catch (ServiceResponseException e) when (e.IsResourceNotFoundException())
            {
                return false;
            }
        }

        public Task<IList<string>> ConfirmMailboxesAsync(IEnumerable<string> addresses, CancellationToken cancellation)
        {
            return Task.Run(() =>
            {
                IList<string> confirmed = new List<string>();
                foreach (string strAddress in addresses)
                {
                    cancellation.ThrowIfCancellationRequested();
                    try
                    {
                        Folder.Bind(m_service, new FolderId(WellKnownFolderName.MsgFolderRoot, new Mailbox(strAddress)));
                        confirmed.Add(strAddress);
                    }
                    catch (ServiceResponseException e) when (e.IsResourceNotFoundException())
                    {
                    }
                }
                return confirmed;
            }, cancellation);
        }

        private class MailboxDataService : IMailboxDataService
        {
            private readonly ExchangeService m_service;
            private readonly FolderId m_folderId;

            public MailboxDataService(ExchangeService service, string strEmailAddress, WellKnownFolderName root)
            {
                m_service = service;
                m_folderId = new FolderId(root, new Mailbox(strEmailAddress));
            }

            public Task<string> GetMainFolderIdAsync(CancellationToken cancellation)
            {
                return Task.Run(() => Folder.Bind(m_service, m_folderId).Id.UniqueId, cancellation);
            }
        }
    }
}
