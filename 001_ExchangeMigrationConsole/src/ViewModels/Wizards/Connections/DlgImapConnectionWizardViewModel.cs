/*
 * Builds the IMAP connection wizard. The given connection, or a new one when null, is wrapped in
 * one model shared by three pages, and verification is delegated to the last page. Any exception
 * from that page, cancellation included, is shown in a message box and reported as Failure rather
 * than propagated.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using C2Wpf.Common;
using C2Wpf.Common.Mvvm;

using ExchangeMigration.Console.Properties;

using C2ExchangeMigration.Common.Settings.Connections;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    class DlgImapConnectionWizardViewModel : DlgConnectionWizardViewModel
    {
        public DlgImapConnectionWizardViewModel(ImapConnection connection, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox)
            : base(Resources.IDS_SOURCE_CONNECTION_WIZARD_IMAP_TITLE, serviceDialogs, serviceMessageBox)
        {
            var model = new ConnectionConfigurationImapModel(connection ?? new ImapConnection());
            Configuration = model;

            Pages.Add(new PageImapServerConnectionViewModel(model, serviceDialogs, serviceMessageBox));
            Pages.Add(new PageImapThrottlingViewModel(model, serviceDialogs, serviceMessageBox));
            Pages.Add(new PageImapConnectionConfigurationViewModel(model, serviceDialogs, serviceMessageBox));

            //
            // Start with first page
            //
            SelectedPageIndex = 0;
            Pages[0].Seen = true;
        }

        protected override async Task<CheckActionState> OnConfigureConnection(CancellationToken cancellation)
        {
            CheckActionState nRet;

            try
            {
                // Relies on the configuration page being the last one added in the constructor.
                // Any other last page would make the as cast yield null, and the call would throw
                // into the catch below.
                nRet = await ((Pages.LastOrDefault() as PageImapConnectionConfigurationViewModel).ConfigureConnection(ServerConnection as ImapConnection, cancellation));
            }
            catch (Exception e)
            {
                ServiceMessageBox.Show(e, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
                nRet = CheckActionState.Failure;
            }

            return nRet;
        }
    }
}
