/*
 * Mirrors the connections service's target connections into an observable list of
 * ServerConnectionModel wrappers and rebuilds that list whenever the service collection raises
 * CollectionChanged. Two commands open DlgManageTargetConnectionsViewModel over the current list:
 * one shows the full management dialog, the other runs its edit command directly for one
 * connection. Accepted changes are pushed back through ReloadTargetConnections. Failures are
 * logged and reported in a message box.
 */
using C2Common;
using C2Common.LogFile;
using C2Common.Patterns;
using C2ExchangeMigration.Common.Certificates;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings.Connections;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Model;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;
using System;
using System.Linq;
using System.Collections.Specialized;
using System.Threading.Tasks;

namespace ExchangeMigration.Console.ViewModels
{
    internal class TargetConnectionsBoxViewModel : ViewModelBase
    {
        private readonly IMigrationExchangeService m_serviceExchange;
        private readonly IServiceConnections m_serviceConnections;
        private readonly IDialogServiceEx m_serviceDialogs;
        private readonly ICertificateStore m_certificateStore;

        /// <summary>
        /// Holds wrappers, not the service's own items, so the list is replaced entirely rather
        /// than edited in place.
        /// </summary>
        public ObservableListEx<ServerConnectionModel> Connections { get; private set; }

        public RelayCommand CommandManageConnections { get; private set; }
        public RelayCommand<ServerConnectionModel> CommandEditConnection { get; private set; }

        public TargetConnectionsBoxViewModel(
            IMigrationExchangeService serviceExchange,
            IServiceConnections serviceConnections,
            IDialogServiceEx serviceDialogs,
            ICertificateStore certificateStore)
        {
            Ensure.ParamNotNull(serviceExchange, nameof(serviceExchange));
            Ensure.ParamNotNull(certificateStore, nameof(certificateStore));

            m_serviceExchange = serviceExchange;
            m_serviceConnections = serviceConnections;
            m_serviceDialogs = serviceDialogs;
            m_certificateStore = certificateStore;
            
            var viewmodels = m_serviceConnections.TargetConnections.Select(c => new ServerConnectionModel(c));

            Connections = new ObservableListEx<ServerConnectionModel>();
            Connections.AddRange(viewmodels);

            // Without this handler, Connections would stay a snapshot from construction time.
            m_serviceConnections.TargetConnections.CollectionChanged += OnTargetConnectionChange;

            CommandManageConnections = new RelayCommand(OnCommandManageConnections);
            CommandEditConnection = new RelayCommand<ServerConnectionModel>(OnCommandEditConnection);
        }

        /// <summary>
        /// Ignores the change details and rebuilds every wrapper from the service's current
        /// collection. Errors are only logged, with no message shown.
        /// </summary>
        private void OnTargetConnectionChange(object sender, NotifyCollectionChangedEventArgs e)
        {
            try
            {
                var viewmodels = m_serviceConnections.TargetConnections.Select(c => new ServerConnectionModel(c));
                Connections.Clear();
                Connections.AddRange(viewmodels);
            }
            catch (Exception ex)
            {
                CLogFile.Instance.LogException(ex, nameof(TargetConnectionsBoxViewModel));
            }
        }

        private void OnCommandManageConnections()
        {
            try
            {
                // Each wrapper's Data is cast with "as", so an entry that is not an EwsConnection
                // reaches the dialog as null.
                DlgManageTargetConnectionsViewModel viewModel = new DlgManageTargetConnectionsViewModel(
                    Connections.Select(x => x.Data as EwsConnection),
                    m_serviceExchange,
                    m_serviceDialogs,
                    m_serviceDialogs.MessageBoxService,
                    m_certificateStore
                );

                var result = m_serviceDialogs.ShowDialog(viewModel);

                // Only an explicit false result from ShowDialog leaves the service untouched;
                // otherwise the dialog's edited list replaces the target connections.
                if (result == false)
                {
                    return;
                }

                m_serviceConnections.ReloadTargetConnections(viewModel.Connections.Select(x => x.Data as EwsConnection));
            }
            catch (Exception ex)
            {
                CLogFile.Instance.LogException(ex);
                m_serviceDialogs.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_CONNECTION_EDIT_TARGET);
            }
        }

        /// <summary>
        /// Skips the management dialog and runs its edit command straight away on a new view model
        /// preselected with the given connection.
        /// </summary>
        private void OnCommandEditConnection(ServerConnectionModel data)
        {
            try
            {
                var connections = Connections.Select(x => x.Data as EwsConnection);

                DlgManageTargetConnectionsViewModel viewModel = new DlgManageTargetConnectionsViewModel(
                    connections,
                    m_serviceExchange,
                    m_serviceDialogs,
                    m_serviceDialogs.MessageBoxService,
                    m_certificateStore
                )
                {
                    SelectedConnection = data
                };

                viewModel.CommandEditConnection.Execute(data);

                // If the selection still refers to the same model, no reload happens and outdated
                // applications are unregistered with false. Task.Run followed by Wait blocks this
                // thread until that work finishes, and a failure there reaches the catch below.
                if (viewModel.SelectedConnection == data)
                {
                    //We are not changing connection - we remove outdated apps from all other connections.
                    Task.Run(() => viewModel.UnregisterOutdatedApplications(false)).Wait();
                    return;
                }

                //We are changing connection - we remove outdated apps from all connections
                Task.Run(() => viewModel.UnregisterOutdatedApplications(true)).Wait();

                // This reload runs only when the edit changed the selected connection, after the
                // blocking unregister call with true has completed.
                m_serviceConnections.ReloadTargetConnections(
                    viewModel.Connections.Select(conn => conn.Data as EwsConnection)
                );
            }
            catch (Exception ex)
            {
                CLogFile.Instance.LogException(ex);
                m_serviceDialogs.MessageBoxService.Show(ex, Resources.IDS_EXCEPTION_FAILED_CONNECTION_EDIT_TARGET);
            }
        }
    }
}
