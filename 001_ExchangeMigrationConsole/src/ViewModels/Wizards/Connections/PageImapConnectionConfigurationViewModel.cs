/*
 * Verifies an IMAP server by opening a connection to it with the Limilabs IMAP client and
 * reporting the result through a single configuration step. OnPageEntered rebuilds that step each
 * time the page is shown. OnConfigureConnection connects on a worker thread, using SSL when the
 * connection asks for a secure link, then disposes the client. Every exception, including a
 * cancelled task, becomes a Failure on the step with a host-and-port message; nothing is thrown to
 * the wizard.
 */
using System;
using System.Security.Authentication;
using System.Threading;
using System.Threading.Tasks;

using C2Wpf.Common.Mvvm;

using Urls = ExchangeMigration.Console.Common.Urls;

using C2ExchangeMigration.Common.Settings.Connections;

using Limilabs.Client.IMAP;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    class PageImapConnectionConfigurationViewModel : PageConnectionConfigurationViewModel
    {
        protected ConfigurationStepViewModel ActionVerifyServerConnection
        {
            get;
            private set;
        }

        public PageImapConnectionConfigurationViewModel(ConnectionConfigurationImapModel configuration, C2Wpf.Common.IDialogService serviceDialogs, IMessageBoxService serviceMessageBox) : base(
            configuration, Urls.HelpConfigurationImapSummary, false, false, serviceDialogs, serviceMessageBox)
        {
        }

        public override void OnPageEntered()
        {
            base.OnPageEntered();

            // Rebuilding the list on each entry drops any earlier result, so the step starts again
            // in its not-started text.
            ConfigurationSteps.Clear();

            ActionVerifyServerConnection = new ConfigurationStepViewModel(ServiceDialogs, Properties.Resources.IDS_CHECK_CONNECTION_IMAP_CHECK_NOTSTARTED,
                Urls.HelpConfigurationImapServerFailed);

            ConfigurationSteps.Add(ActionVerifyServerConnection);
        }

        protected override async Task OnConfigureConnection(Connection connection, CancellationToken cancellation)
        {
            var imapConnection = connection as ImapConnection;
            // A connection of another type returns without touching the step.
            if (null == imapConnection)
            {
                return;
            }

            try
            {
                ActionVerifyServerConnection.Update(CheckActionState.InProgress, Properties.Resources.IDS_CHECK_CONNECTION_IMAP_CHECK_INPROGRESS);
                
                using (var imap = new Imap())
                {
                    if (imapConnection.UseSecureConnection)
                    {
                        imap.SSLConfiguration.EnabledSslProtocols = SslProtocols.Tls11 | SslProtocols.Tls12 | SslProtocols.Default;
                        // Connect blocks, so it runs on a worker thread. The token is only handed
                        // to Task.Run, which checks it before the work starts.
                        await Task.Run(() => 
                        {
                            imap.ConnectSSL(imapConnection.HostName, imapConnection.Port);
                        }, cancellation);
                    }
                    else
                    {
                        await Task.Run(() => 
                        {
                            imap.Connect(imapConnection.HostName, imapConnection.Port);
                        }, cancellation);
                    }
                }

                // No login is performed, so success means only that the connect call returned; the
                // client has already been disposed by this point.
                var strDetails = string.Format("Successfully connected to IMAP server {0} on TCP port {1}.", imapConnection.HostName, imapConnection.Port);
                ActionVerifyServerConnection.Update(CheckActionState.Finished, Properties.Resources.IDS_CHECK_CONNECTION_IMAP_CHECK_FINISHED, strDetails);
            }
            catch (Exception)
            {
                var strDetails = string.Format("Failed to connect to IMAP server {0} on TCP port {1}. Make sure you have entered the server details correctly.", imapConnection.HostName, imapConnection.Port);
                ActionVerifyServerConnection.Update(CheckActionState.Failure, Properties.Resources.IDS_CHECK_CONNECTION_IMAP_CHECK_FAILED, strDetails);
            }
        }
    }
}
