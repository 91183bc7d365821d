/*
 * Shows the source connections of the connection service as a bindable list and lets the user
 * manage or edit them through the source connections dialog. The list is built from
 * IServiceConnections.SourceConnections at construction and rebuilt after every change of that
 * collection. Both commands open a DlgManageSourceConnectionsViewModel over the current connection
 * data. When a change is kept, they pass the dialog's connections to ReloadSourceConnections.
 */
using C2Common;
using C2Common.LogFile;
using C2Common.Patterns;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Certificates;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Connections;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.ViewModels;
using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Model;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using Ensure = C2Common.Ensure;

namespace ExchangeMigration.Console.ViewModels
{
    internal class SourceConnectionsBoxViewModel : ViewModelBase
    {
        #region commands

        public RelayCommand CommandManageConnections { get; private set; }
        public RelayCommand<ServerConnectionModel> CommandEditConnection { get; private set; }

        #endregion

        #region public properties

        public ObservableListEx<ServerConnectionModel> Connections { get; private set; }

        #endregion

        #region private fields

        private IMigrationExchangeService m_serviceExchange;
        private readonly IServiceConnections m_serviceConnections;
        private readonly IDialogServiceEx m_serviceDialogs;
        private readonly IServiceMigrationJobs m_jobsService;
        private readonly ICertificateStore m_certificateStore;

        #endregion

        #region constructors

        public SourceConnectionsBoxViewModel(
            IMigrationExchangeService serviceExchange,
            IServiceConnections connections, 
            ExchangeMigration.Console.Services.IDialogServiceEx dialogs,
            IServiceMigrationJobs jobsService,
            ICertificateStore certificateStore)
        {
            Ensure.ParamNotNull(connections, "connections");
            Ensure.ParamNotNull(dialogs, "dialogs");
            Ensure.ParamNotNull(jobsService, "jobsService");
            Ensure.ParamNotNull(serviceExchange, "serviceExchange");
            Ensure.ParamNotNull(certificateStore, "certificateStore");

            m_serviceExchange = serviceExchange;
            m_serviceConnections = connections;
            m_serviceDialogs = dialogs;
            m_jobsService = jobsService;
            m_certificateStore = certificateStore;

            // The view model for the server connection box is initialized with a list of server connection view models
            // (built on top of the corresponding server connection models).
            var sourceConnections = m_serviceConnections.SourceConnections.Select(c => new ServerConnectionModel(c));
            Connections = new ObservableListEx<ServerConnectionModel>();
            Connections.AddRange(sourceConnections);

            // The subscription keeps the list in step with any change made to the service's
            // collection, including changes made outside this view model.
            m_serviceConnections.SourceConnections.CollectionChanged += OnSourceConnectionChange;

            // Create relay commands
            CommandManageConnections = new RelayCommand(OnCommandManageConnections);
            CommandEditConnection = new RelayCommand<ServerConnectionModel>(OnCommandEditConnection);
        }

        /// <summary>
        /// Any change, whatever its kind, clears the list and rebuilds every model from the service
        /// collection, so earlier model instances are replaced rather than updated.
        /// </summary>
        private void OnSourceConnectionChange(object sender, NotifyCollectionChangedEventArgs e)
        {
            try
            {
                var sourceConnections = m_serviceConnections.SourceConnections.Select(c => new ServerConnectionModel(c));
                Connections.Clear();
                Connections.AddRange(sourceConnections);
            }
            catch (Exception exc)
            {
                CLogFile.Instance.LogException(exc, "SourceConnectionsBoxViewModel");
            }
        }

        #endregion

        #region private functions

        private void OnCommandManageConnections()
        {
            try
            {
                // The dialog gets a new array of the current connection objects, so adding or
                // removing connections inside the dialog does not touch this list until it is
                // saved below.
                DlgManageSourceConnectionsViewModel viewModel = new DlgManageSourceConnectionsViewModel(
                    Connections.Select(x => x.Data).ToArray(),
                    m_serviceExchange,
                    m_serviceDialogs, m_jobsService,
                    m_certificateStore,
                    false);

                bool? bDialogResult = m_serviceDialogs.ShowDialog(viewModel);

                // Only an explicit false skips saving; a null result also reaches
                // ReloadSourceConnections.
                if (bDialogResult == false)
                {
                    return;
                }

                // Save connections
                m_serviceConnections.ReloadSourceConnections(viewModel.Connections.Select(facade => facade.Data));
            }
            catch (Exception exc)
            {
                CLogFile.Instance.LogException(exc);
                m_serviceDialogs.MessageBoxService.ShowError(String.Format(Properties.Resources.IDS_ERROR_OCCURRED, exc.Message));
            }
        }

        /// <summary>
        /// Edits one connection without showing the manage dialog: it builds that dialog's view
        /// model, preselects the given model and runs the dialog's edit command directly.
        /// </summary>
        private void OnCommandEditConnection(ServerConnectionModel data)
        {
            try
            {
                DlgManageSourceConnectionsViewModel viewModel = new DlgManageSourceConnectionsViewModel(
                    Connections.Select(x => x.Data).ToArray(),
                    m_serviceExchange,
                    m_serviceDialogs, m_jobsService,
                    m_certificateStore,
                    false)
                {
                    SelectedConnection = data
                };

                viewModel.CommandEditConnection.Execute(data);

                // Reference equality with the passed model decides the outcome: if the same model
                // is still selected, the edit counts as not made and
                // UnregisterOutdatedApplications gets false; any other selection gets true and the
                // connections are saved.
                if (viewModel.SelectedConnection == data)
                {
                    // Connection not edited.
                    Task.Run(() => viewModel.UnregisterOutdatedApplications(false)).Wait();
                }
                else
                {
                    // Task.Run runs the asynchronous cleanup on the thread pool, and Wait blocks
                    // here until it completes, so the save below happens only after it.
                    Task.Run(() => viewModel.UnregisterOutdatedApplications(true)).Wait();

                    // Save connections
                    m_serviceConnections.ReloadSourceConnections(viewModel.Connections.Select(facade => facade.Data));
                }
            }
            catch (Exception exc)
            {
                CLogFile.Instance.LogException(exc);
                m_serviceDialogs.MessageBoxService.ShowError(String.Format(Properties.Resources.IDS_ERROR_OCCURRED, exc.Message));
            }
        }
        #endregion
    }
}
