/*
 * Lets the user choose between autodiscover and a specific Exchange server for a MAPI connection.
 * The constructor seeds the fields straight from the configuration. The browse command fills the
 * server name and version from a picker dialog, and OnPageLeaving validates the choice and writes
 * it back. Version changes are passed on through ExchangeServerVersionChanged, but only when the
 * value actually changes.
 */
using System;

using C2Wpf.Common;
using C2Wpf.Common.Mvvm;

using ExchangeMigration.Console.Properties;

using C2ExchangeMigration.MAPI.Configuration;
using C2ExchangeMigration.Common.Settings.Connections;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    class PageMapiServerConnectionViewModel : PageConnectionSettingsBaseViewModel
    {
        private bool m_bUseAutodiscover = true;
        public bool UseAutodiscover
        {
            get { return m_bUseAutodiscover; }
            set { SetProperty(ref m_bUseAutodiscover, value); }
        }

        /// <summary>
        /// Kept separately from UseAutodiscover; OnPageLeaving reads only UseAutodiscover.
        /// </summary>
        private bool m_bUseManualConnection = false;
        public bool UseManualConnection
        {
            get { return m_bUseManualConnection; }
            set { SetProperty(ref m_bUseManualConnection, value); }
        }

        private string m_strExchangeServerName = string.Empty;
        public string ExchangeServerName
        {
            get { return m_strExchangeServerName; }
            set { SetProperty(ref m_strExchangeServerName, value); }
        }

        /// <summary>
        /// Zero means no version chosen; OnPageLeaving refuses it in manual mode.
        /// </summary>
        private int m_nExchangeServerVersion = 0;
        public int ExchangeServerVersion
        {
            get { return m_nExchangeServerVersion; }
            set
            {
                // The event fires only when SetProperty reports a change, so assigning the current
                // value raises nothing.
                if (SetProperty(ref m_nExchangeServerVersion, value))
                {
                    NotifyExchangeServerVersionChanged(value);
                }
            }
        }

        public RelayCommand CommandBrowseExchangeServer
        {
            get;
            private set;
        }

        public event Action<int> ExchangeServerVersionChanged;

        public PageMapiServerConnectionViewModel(ConnectionConfigurationMapiModel configuration, IDialogService serviceDialog, IMessageBoxService serviceMessageBox)
            : base(configuration, Resources.IDS_CONNECTION_SOURCE_EXCHANGE_PAGE_MAPI_SERVERCONNECTION_NAME, serviceDialog, serviceMessageBox)
        {
            // Fields are set directly, so no change notification or version event fires for the
            // loaded values. Name and version load only in manual mode; otherwise they stay empty
            // and zero.
            if (configuration != null)
            {
                m_bUseAutodiscover = configuration.UseAutodiscover;
                m_bUseManualConnection = !configuration.UseAutodiscover;
                if (m_bUseManualConnection && configuration.ServerInfo != null)
                {
                    m_strExchangeServerName = configuration.ServerInfo.FQDN;
                    m_nExchangeServerVersion = configuration.ServerInfo.Version;
                }
            }

            CommandBrowseExchangeServer = new RelayCommand(OnCommandBrowseExchangeServer);
        }

        private void OnCommandBrowseExchangeServer()
        {
            try
            {
                var viewModel = new DlgExchangeServerPickerViewModel(ServiceDialogs, ServiceMessageBox);
                var bResult = ServiceDialogs.ShowDialog(viewModel);
                // Only an explicit false cancels; a null result goes on to read the selection.
                // With no selection, GetValueOrDefault gives the default value, whose null name
                // OnPageLeaving then refuses.
                if (false == bResult)
                {
                    return;
                }

                var exchServer = viewModel.SelectedExchangeServer.GetValueOrDefault();
                ExchangeServerName = exchServer.FQDN;
                ExchangeServerVersion = exchServer.Version;
            }
            catch (Exception e)
            {
                ServiceMessageBox.ShowError(e.Message);
            }
        }

        /// <summary>
        /// Base checks run first. With autodiscover, the page leaves without touching ServerInfo,
        /// while manual mode needs a non-blank name and a nonzero version. For example, a set name
        /// with version 0 shows the version warning and keeps the page.
        /// </summary>
        public override bool OnPageLeaving()
        {
            if (!base.OnPageLeaving())
            {
                return false;
            }

            var configuration = Configuration as ConnectionConfigurationMapiModel;
            if (null == configuration)
            {
                return false;
            }

            // Stored before the manual checks, so a page that fails validation has already
            // switched the configuration off autodiscover.
            configuration.UseAutodiscover = UseAutodiscover;
            if (UseAutodiscover)
            {
                return true;
            }

            if (string.IsNullOrWhiteSpace(ExchangeServerName))
            {
                ServiceMessageBox.ShowWarning(Resources.IDS_CONNECTION_SOURCE_EXCHANGE_PAGE_MAPI_SERVERCONNECTION_NOEXCHANGESELECTED_WARNING);
                return false;
            }

            if (0 == ExchangeServerVersion)
            {
                ServiceMessageBox.ShowWarning(Resources.IDS_CONNECTION_SOURCE_EXCHANGE_PAGE_MAPI_SERVERCONNECTION_NOEXCHANGEVERSION_WARNING);
                return false;
            }

            configuration.ServerInfo = new MapiServerInfo(ExchangeServerName, ExchangeServerVersion);
            return true;
        }

        private void NotifyExchangeServerVersionChanged(int value)
        {
            if (null == ExchangeServerVersionChanged)
            {
                return;
            }

            ExchangeServerVersionChanged.Invoke(value);
        }
    }
}
