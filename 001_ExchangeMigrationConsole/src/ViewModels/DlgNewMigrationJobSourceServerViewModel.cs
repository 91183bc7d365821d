/*
 * Holds the choice of source server kind for a new migration job as three bindable flags for
 * Exchange, Office 365 and IMAP.
 */
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.ViewModels;
using System;

namespace ExchangeMigration.Console.ViewModels
{
    internal class DlgNewMigrationJobSourceServerViewModel : DialogViewModel
    {
        public DlgNewMigrationJobSourceServerViewModel(IDialogService serviceDialogs, IMessageBoxService serviceMessageBox)
            : base(serviceDialogs, serviceMessageBox)
        {
        }

        /// <summary>
        /// Exchange starts as the selected kind; each setter goes through SetProperty to raise the
        /// change notification, and no setter clears the other two flags.
        /// </summary>
        private bool m_bIsSelectedExchangeServer = true;
        public bool IsSelectedExchangeServer
        {
            get => m_bIsSelectedExchangeServer;
            set => SetProperty(ref m_bIsSelectedExchangeServer, value, "IsSelectedExchangeServer");
        }

        private bool m_bIsSelectedOffice365Server = false;
        public bool IsSelectedOffice365Server
        {
            get => m_bIsSelectedOffice365Server;
            set => SetProperty(ref m_bIsSelectedOffice365Server, value, "IsSelectedOffice365Server");
        }

        private bool m_bIsSelectedImapServer = false;
        public bool IsSelectedImapServer
        {
            get => m_bIsSelectedImapServer;
            set => SetProperty(ref m_bIsSelectedImapServer, value, "IsSelectedImapServer");
        }
    }
}
