/*
 * Lets the user add, edit and remove migration target connections in a dialog, and tracks Azure
 * applications that must be uninstalled when the dialog closes. Add and edit both run the
 * connection wizard through InternalConnectionEdit. It rejects a second connection with the same
 * user principal name, then merges the wizard's result into Connections by ID. Whenever the wizard
 * registered an application, RememberConnectionToUnregister queues the one that may become
 * unwanted, tagged with the dialog outcome under which it is obsolete. When the dialog closes,
 * UnregisterOutdatedApplications uninstalls the queued entries that match the final dialog result.
 */
using EVVEREL.Authentication;
using C2Common;
using C2Common.AD;
using C2Common.LogFile;
using C2Common.Patterns;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Certificates;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Connections;
using C2ExchangeMigration.Engine.Services;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.ViewModels;
using ExchangeMigration.Console;
using ExchangeMigration.Console.ActiveDirectory;
using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Model;
using ExchangeMigration.Console.ViewModels.Wizards.Connections;
using Microsoft.Identity.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security;
using System.Threading.Tasks;

namespace ExchangeMigration.Console.ViewModels
{
    //------------------------------------------------------------------------------
    /// <summary>
    /// Defines viewmodel of the manage migration target connections dialog.
    /// </summary>
    internal class DlgManageTargetConnectionsViewModel : DialogViewModel
    {
        private readonly IMigrationExchangeService m_serviceExchange;
        /// <summary>
        /// Backing field of SelectedConnection; the constructor writes it directly, so the initial
        /// selection raises no property change notification.
        /// </summary>
        private ServerConnectionModel m_connection;
        private readonly ICertificateStore m_certificateStore;

        public ServerConnectionModel SelectedConnection
        {
            get => m_connection;
            set => SetProperty(ref m_connection, value, "SelectedConnection");
        }

        public ObservableListEx<ServerConnectionModel> Connections { get; private set; }

        public RelayCommand CommandAddConnection { get; private set; }
        public RelayCommand CommandEditConnection { get; private set; }
        public RelayCommand CommandRemoveConnection { get; private set; }

        /// <summary>
        /// Applications queued by RememberConnectionToUnregister; each entry carries the
        /// CloseReason under which UnregisterOutdatedApplications will uninstall it, together with
        /// the token and cloud needed to do so.
        /// </summary>
        List<ApplicationToUnregister> m_applicationsToUnregister = new List<ApplicationToUnregister>();

        //------------------------------------------------------------------------------
        public DlgManageTargetConnectionsViewModel(
            IEnumerable<EwsConnection> connections,
            IMigrationExchangeService serviceExchange,
            IDialogService serviceDialogs,
            IMessageBoxService serviceMessageBoxes,
            ICertificateStore certificateStore)
            : base(serviceDialogs, serviceMessageBoxes)
        {
            Ensure.ParamNotNull(connections, "connections");
            Ensure.ParamNotNull(serviceExchange, "serviceExchange");
            Ensure.ParamNotNull(certificateStore, "certificateStore");

            m_serviceExchange = serviceExchange;
            m_certificateStore = certificateStore;
            // Each EwsConnection is wrapped in a ServerConnectionModel; the Data.ID of these
            // models is what edit, remove and duplicate checks compare.
            IEnumerable<ServerConnectionModel> listConnections = connections.Select(c => new ServerConnectionModel(c));
            Connections = new ObservableListEx<ServerConnectionModel>(listConnections);

            CommandAddConnection = new RelayCommand(OnCommandAddConnection);
            CommandEditConnection = new RelayCommand(OnCommandEditConnection);
            CommandRemoveConnection = new RelayCommand(OnCommandRemoveConnection);

            // The handler is an async lambda, so the code raising the close event regains control
            // at the first await; any exception is swallowed here because nothing awaits the
            // handler.
            OnViewModelClose += async (sender, args) =>
            {
                try
                {
                    // The dialog result picks which queued applications go: true selects Accept
                    // and Always entries, false or null selects Cancel and Always entries.
                    await UnregisterOutdatedApplications(args.DialogResult).ConfigureAwait(false);
                }
                catch(Exception)
                {
                    // Silently avoid exceptions
                }
            };

            // Select the first server connection. It can be changed later on
            m_connection = Connections.FirstOrDefault();
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// Handles add connection server command.
        /// </summary>
        private void OnCommandAddConnection()
        {
            try
            {
                EwsConnection connectionServer = null;
                // The kind of new connection follows the application mode: an Office365Connection
                // in Office 365 mode, otherwise an ExchangeConnection; InternalConnectionEdit
                // appends it when its ID matches no listed connection.
                if (ApplicationInfo.IsOffice365)
                {
                    connectionServer = new Office365Connection();
                }
                else
                {
                    connectionServer = new ExchangeConnection();
                }

                InternalConnectionEdit(connectionServer);
            }
            catch (Exception exc)
            {
                CLogFile.Instance.LogException(exc);
                MessageBoxService.ShowError(Properties.Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// Handles remove connection server command.
        /// </summary>
        private void OnCommandRemoveConnection()
        {
            try
            {
                // With nothing selected, for example after the last connection was removed, there
                // is nothing to remove.
                if (SelectedConnection == null)
                {
                    return;
                }

                // IsConnectionInUse downloads the migration jobs and, when any of them targets
                // this connection, shows the warning itself before returning true.
                if (IsConnectionInUse(SelectedConnection))
                {
                    // Cannot remove the connection
                    return;
                }

                // Removes every model sharing the selected ID, then selects the first remaining
                // one, or null when the list is now empty.
                Connections.RemoveAll(x => x.Data.ID == SelectedConnection.Data.ID);
                SelectedConnection = Connections.FirstOrDefault();
            }
            catch (Exception exc)
            {
                CLogFile.Instance.LogException(exc);
                MessageBoxService.ShowError(String.Format(Properties.Resources.IDS_ERROR_OCCURRED, exc.Message));
            }
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// Handles edit connection server command.
        /// </summary>
        private void OnCommandEditConnection()
        {
            try
            {
                if (SelectedConnection == null)
                {
                    return;
                }

                // The wizard works on the selected connection's data; a Data that is not an
                // EwsConnection reaches the wizard as null.
                InternalConnectionEdit(SelectedConnection.Data as EwsConnection);
            }
            catch (Exception exc)
            {
                CLogFile.Instance.LogException(exc);
                MessageBoxService.ShowError(String.Format(Properties.Resources.IDS_ERROR_OCCURRED, exc.Message));
            }
        }

        /// <summary>
        /// Runs the target connection wizard for one connection and applies its outcome. Example:
        /// editing an Office 365 connection with app A, the wizard finishes after registering app B
        /// and the user saves; B is queued with Cancel and, if the client IDs differ, A with
        /// Accept, so closing this dialog with OK uninstalls A and cancelling it uninstalls B.
        /// </summary>
        private void InternalConnectionEdit(EwsConnection connection)
        {
            DlgTargetExchangeConnectionWizardViewModel viewModel = new DlgTargetExchangeConnectionWizardViewModel(connection, m_serviceExchange, DialogService, MessageBoxService, m_certificateStore);

            // The wizard's ServerConnection and ConfigurationState are read after it closes;
            // Finished means the wizard ran to its end, which is when an application may have been
            // registered.
            var bDialogResult = DialogService.ShowDialog(viewModel);
            Connection connectionEdited = viewModel.ServerConnection;

            CheckActionState state = viewModel.ConfigurationState;
            OAuthToken token = null;
            AzureCloudInstance? cloudInstance = null;

            // Only Office 365 connections yield a token, taken from the configuration of the
            // application registration type page; for Exchange connections, or when that page or
            // token is missing, the null values make RememberConnectionToUnregister queue nothing.
            if (connectionEdited is Office365Connection)
            {
                var appRegistrationType = viewModel.Pages.FirstOrDefault(x => x is Wizards.Connections.PageOffice365ApplicationRegistrationTypeViewModel) as Wizards.Connections.PageOffice365ApplicationRegistrationTypeViewModel;
                var appConfigurationModel = appRegistrationType?.Configuration as ConnectionConfigurationOffice365Model;

                token = appConfigurationModel?.OAuthToken;
                // The cloud instance is fixed to the Azure public cloud here, independent of the
                // connection's Cloud property.
                cloudInstance = AzureCloudInstance.AzurePublic;
            }

            if (bDialogResult == false)
            {
                // Cancelled, rollback the changes if the wizard was finished
                if (state == CheckActionState.Finished)
                {
                    // Passing the edited connection as both arguments satisfies the same-cloud
                    // check, and the client ID comparison is skipped because the reason is not
                    // Accept, so its automatically registered application is uninstalled however
                    // this dialog closes.
                    RememberConnectionToUnregister(CloseReason.Always, connectionEdited, connectionEdited, token, cloudInstance);
                }

                return;
            }

            // Wizard accepted: its application is queued with Cancel, so it is uninstalled only if
            // this dialog itself is later cancelled and the change is dropped.
            if (state == CheckActionState.Finished)
            {
                RememberConnectionToUnregister(CloseReason.Cancel, connectionEdited, connectionEdited, token, cloudInstance);
            }

            // A result that is not an EwsConnection leaves the list unchanged, while the Cancel
            // entry queued above stays in the queue.
            EwsConnection ewsConnection = viewModel.ServerConnection as EwsConnection;
            if (ewsConnection == null)
            {
                // Server connection not edited
                return;
            }

            // Check if a connection of the types with the same email address
            if (ConnectionExists(ewsConnection))
            {
                // The rejection comes after the Cancel entry was queued, so that entry stays and
                // follows this dialog's outcome.
                MessageBoxService.ShowWarning(Properties.Resources.IDS_WARNING_NEW_TARGET_CONNECTION_ALREADY_EXISTS);
                return;
            }

            // Matching by ID tells an edit from an add: an ID found in the list means the wizard
            // changed an existing connection.
            ServerConnectionModel connectionModelToModify = Connections.FirstOrDefault(c => c.Data.ID == ewsConnection.ID);
            if (connectionModelToModify != null)
            {
                // Update the existing connection
                Connection connectionToUnregister = connectionModelToModify.Data;
                // The old connection's application is queued with Accept, so saving this dialog
                // uninstalls it; when the wizard kept the same client ID,
                // RememberConnectionToUnregister queues nothing.
                RememberConnectionToUnregister(CloseReason.Accept, connectionToUnregister, connectionEdited, token, cloudInstance);

                connectionModelToModify.Update(ewsConnection, false);
            }
            else
            {
                // Add a new connection
                connectionModelToModify = new ServerConnectionModel(ewsConnection);
                Connections.Add(connectionModelToModify);
            }

            // The changed or added model becomes the selection, so the list points at the
            // connection the user just worked on.
            SelectedConnection = connectionModelToModify;
        }

        /// <summary>
        /// Downloads all migration jobs and collects the display names of those whose
        /// TargetConnectionID equals this connection's ID; with none it returns false without a
        /// message, otherwise it warns and returns true. Example: jobs named Sales and HR using it
        /// produce the plural message with 2 and "Sales, HR".
        /// </summary>
        private bool IsConnectionInUse(ServerConnectionModel connection)
        {
            var svc = new ServiceMigrationJobsManagementCaller();
            var jobs = svc.Service.DownloadMigrationJobs();
            var jobNames = new List<string>();

            foreach (MigrationJob job in jobs)
            {
                if (connection.Data.ID == job.TargetConnectionID)
                {
                    jobNames.Add(job.DisplayName);
                }
            }

            if (!jobNames.Any())
            {
                return false;
            }

            string sMessage;
            // One job uses the singular text with its name; several use the plural text with their
            // count and comma-separated names.
            if (jobNames.Count() == 1)
            {
                sMessage = String.Format(Properties.Resources.IDS_WARNING_DELETE_TARGET_CONNECTION_IS_IN_USE_SIGULAR,
                jobNames.FirstOrDefault());
            }
            else
            {
                sMessage = String.Format(Properties.Resources.IDS_WARNING_DELETE_TARGET_CONNECTION_IS_IN_USE_PLURAL,
                                    jobNames.Count,
                                    String.Join(", ", jobNames));

            }

            MessageBoxService.ShowWarning(sMessage);

            return true;
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// Checks if a connection exists.
        /// This is true when a different connection with the same user principal name
        /// exists.
        /// </summary>
        private bool ConnectionExists(EwsConnection connection)
        {
            // The first listed connection whose user principal name matches, ignoring case,
            // decides the result: if it has the same ID, the connection is being edited and
            // passes; otherwise a different connection owns that name. Example: a new connection
            // whose name differs from a listed one only in letter case counts as existing.
            foreach (ServerConnectionModel conn in Connections)
            {
                EwsConnection connectionModel = conn.Data as EwsConnection;
                if (connectionModel.UserPrincipalName.Equals(connection.UserPrincipalName, StringComparison.OrdinalIgnoreCase))
                {
                    // Same user. If the connection ID is not the same, that means that the connection is different.
                    if (conn.Data.ID == connection.ID)
                    {
                        // The same connection
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }

            // No listed connection has that user principal name.
            return false;
        }

        /// <summary>
        /// Collects all the applications to unregister.
        /// </summary>
        private void RememberConnectionToUnregister(CloseReason reason, Connection connectionToUnregister, Connection newlyCreatedConnection, OAuthToken oauthToken, AzureCloudInstance? cloudInstance)
        {
            // Without a token and cloud nothing could be uninstalled later, so nothing is queued;
            // Exchange connections always end here.
            if (oauthToken == null || cloudInstance == null)
            {
                return;
            }

            // Manually configured connections and connections without an application never produce
            // an entry.
            Office365Connection o365ConnectionToUnregister = connectionToUnregister as Office365Connection;
            if (o365ConnectionToUnregister != null && o365ConnectionToUnregister.Application != null && !o365ConnectionToUnregister.ManualConfiguration)
            {
                Office365Connection o365NewlyCreatedConnection = newlyCreatedConnection as Office365Connection;
                // Both connections must have an automatically registered app in the same cloud
                // before the first one's app is queued; on accept, the apps must also differ.
                if (o365NewlyCreatedConnection != null && o365NewlyCreatedConnection.Application != null && !o365NewlyCreatedConnection.ManualConfiguration && o365ConnectionToUnregister.Cloud == o365NewlyCreatedConnection.Cloud
                    && (reason != CloseReason.Accept || o365ConnectionToUnregister.Application.ClientId != o365NewlyCreatedConnection.Application.ClientId))
                {
                    // The entry keeps the token and cloud captured now, because the uninstall
                    // happens only when the dialog closes.
                    m_applicationsToUnregister.Add(new ApplicationToUnregister(reason, oauthToken, cloudInstance.GetValueOrDefault(), o365ConnectionToUnregister.Application));
                }
            }
        }

        /// <summary>
        /// Cleanups existing applications to unregister.
        /// </summary>
        /// <param name="bDialogResult">true - unregister accepted and always-unregistered applications, 
        /// false or null - unregister canceled and always-unregistered applications</param>
        public async Task UnregisterOutdatedApplications(bool? bDialogResult)
        {
            try
            {
                IADApplicationSetup consoleConnectionsService = new ADApplicationSetup(m_certificateStore);

                IEnumerable<ApplicationToUnregister> applicationsToUnregister;
                if (bDialogResult == true)
                {
                    applicationsToUnregister = m_applicationsToUnregister.Where(app => app.Reason == CloseReason.Always || app.Reason == CloseReason.Accept);
                }
                else
                {
                    applicationsToUnregister = m_applicationsToUnregister.Where(app => app.Reason == CloseReason.Always || app.Reason == CloseReason.Cancel);
                }

                // The filter is evaluated lazily as the loop runs; applications are uninstalled
                // one after another with the client ID stored when each was queued, and the first
                // failure ends the loop, since the catch below swallows it and leaves the
                // remaining ones installed.
                foreach (var application in applicationsToUnregister)
                {
                    await consoleConnectionsService.UninstallAsync(application.Token, application.Cloud, application.ApplicationDesc.ClientId).ConfigureAwait(false);
                }
            }
            catch (Exception)
            {
                // Silently ignore
            }
        }
    }
}
