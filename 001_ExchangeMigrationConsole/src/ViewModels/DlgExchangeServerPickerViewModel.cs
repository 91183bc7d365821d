/*
 * A dialog model for picking an Exchange server. A refresh command clears the list and the
 * selection, enumerates servers on a worker thread and fills the list again. Closing with OK is
 * refused until a server has been selected.
 */
using System;
using System.Threading.Tasks;
using C2ExchangeMigration.MAPI.Configuration;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.ViewModels;
using ExchangeMigration.Console.Properties;

namespace ExchangeMigration.Console.ViewModels
{
    internal class DlgExchangeServerPickerViewModel : DialogViewModel
    {
        #region Public Properties

        /// <summary>
        /// Cleared and refilled on each refresh; it is never replaced, so views bound to it keep
        /// the same collection.
        /// </summary>
        public ObservableList<SExchServerData> ExchangeServers { get; private set; } = new ObservableList<SExchServerData>();

        public Int32 SelectedIndex
        {
            get => m_nSelectedIndex;
            set => SetProperty(ref m_nSelectedIndex, value);
        }

        /// <summary>
        /// Null means no server is chosen; OnClosing checks this before it lets an OK result close
        /// the dialog.
        /// </summary>
        public SExchServerData? SelectedExchangeServer
        {
            get => m_selection;
            set => SetProperty(ref m_selection, value);
        }

        #endregion

        #region Public Commands

        public RelayCommand CommandRefresh { get; private set; }

        #endregion

        #region Constructor

        public DlgExchangeServerPickerViewModel(IDialogService serviceDialog, IMessageBoxService serviceMessageBox)
            : base(serviceDialog, serviceMessageBox)
        {
            CommandRefresh = new RelayCommand(OnCommandRefresh);
        }

        #endregion

        #region DialogViewModel Related

        /// <summary>
        /// Only an OK result without a selection is blocked: the warning is shown and false keeps
        /// the dialog open. Cancel or a null result always goes on to the base handling.
        /// </summary>
        public override Boolean OnClosing(Boolean? bDialogResult)
        {
            if (bDialogResult == true && !m_selection.HasValue)
            {
                MessageBoxService.ShowWarning(Resources.IDS_WARNING_NO_SERVER_SELECTED);
                return false;
            }

            return base.OnClosing(bDialogResult);
        }

        #endregion

        #region Private Methods

        private async void OnCommandRefresh()
        {
            try
            {
                // The old selection and list are cleared before the await, so stale servers are
                // not shown while the search runs.
                SelectedExchangeServer = null;

                ExchangeServers.Clear();

                // The await resumes on the caller's context, so the list is filled on the thread
                // that started the refresh.
                var data = await InternalEnumerateExchangeServers();

                ExchangeServers.AddRange(data);

                SelectedIndex = 0;
            }
            catch (Exception exc)
            {
                // Any failure in discovery or while filling the list ends up here and is shown to
                // the user; nothing escapes the async void handler.
                MessageBoxService.Show(exc, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        private async Task<SExchServerData[]> InternalEnumerateExchangeServers()
        {
            // Discovery runs on a thread-pool task so the dialog stays responsive; the callee
            // fills the array through the ref argument.
            return await Task.Run(() =>
            {
                var discover = new CMAPIConfigurationDiscover(CLogFile.Instance);

                SExchServerData[] data = null;

                discover.EnumMAPIAccessServers(ref data);

                return data;
            });
        }

        #endregion

        #region Private Members

        private SExchServerData? m_selection;

        private Int32 m_nSelectedIndex;

        #endregion
    }
}
