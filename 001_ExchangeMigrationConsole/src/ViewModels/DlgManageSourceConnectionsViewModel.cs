/*
 * Lets the user keep a list of source mail connections (IMAP, Exchange and Office 365) in a
 * dialog, adding, editing and removing entries through wizard dialogs after checking display names
 * for clashes. Office 365 wizards can leave an application behind, so the add and edit handlers
 * record which application should be uninstalled for which outcome of this dialog. These records
 * collect in one shared list until the dialog closes. The close handler then passes the dialog
 * result to UnregisterOutdatedApplications, which uninstalls the matching applications. Removing a
 * connection is refused while any downloaded migration job still names it as its source.
 */
using C2Common;
using ExchangeMigration.Console.ActiveDirectory;
using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Model;
using ExchangeMigration.Console.ViewModels.Wizards.Connections;
using ExchangeMigration.Console.Services;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Connections;
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using C2ExchangeMigration.Engine.Services;
using C2ExchangeMigration.Common.Certificates;
using System.ComponentModel;
using EVVEREL.Authentication;
using Microsoft.Identity.Client;
using ExchangeMigration.Console.Properties;

namespace ExchangeMigration.Console.ViewModels
{
    /// <summary>
    /// Dialog view model holding the editable list of source connections; each command handler
    /// catches its own exceptions and reports them in a message box instead of letting them escape.
    /// </summary>
    internal class DlgManageSourceConnectionsViewModel : DialogViewModel
    {
        private readonly IMigrationExchangeService             m_serviceExchange;
        /// <summary>
        /// Backs SelectedConnection; it may be null, and the edit and remove commands then do
        /// nothing.
        /// </summary>
        private          ServerConnectionModel                 m_selectedConnection;
        /// <summary>
        /// Passed only to the wizard that adds a new Exchange connection.
        /// </summary>
        private readonly bool                                  m_bJobUseNoDomain;
        private readonly ICertificateStore m_certificateStore;

        /// <summary>
        /// Each entry wraps one Connection. Entries are matched by Data.ID when they are replaced
        /// or removed, and by DisplayName when checking for clashes.
        /// </summary>
        public ObservableListEx<ServerConnectionModel> Connections { get; private set; }


        /// <summary>
        /// Set after each add, edit and remove, so the new entry or a remaining one becomes the
        /// selection.
        /// </summary>
        public ServerConnectionModel SelectedConnection
        {
            get { return m_selectedConnection; }
            set
            {
                SetProperty( ref m_selectedConnection
                            , value
                            , nameof( SelectedConnection ) );
            }
        }

        public RelayCommand CommandAddNewImapConnection { get; private set; }

        public RelayCommand CommandAddNewExchangeConnection { get; private set; }

        public RelayCommand CommandAddNewOffice365Connection { get; private set; }

        public RelayCommand CommandEditConnection { get; private set; }

        public RelayCommand CommandRemoveConnection { get; private set; }

        /// <summary>
        /// Pending removals gathered while the dialog is open. Entries are only ever added here;
        /// they are read once, on close, by UnregisterOutdatedApplications, which filters them by
        /// CloseReason.
        /// </summary>
        List<ApplicationToUnregister> m_applicationsToUnregister = new List<ApplicationToUnregister>();
        public DlgManageSourceConnectionsViewModel( IEnumerable<Connection>          connections
                                                    , IMigrationExchangeService      serviceExchange
                                                    , IDialogServiceEx               serviceDialogs
                                                    , IServiceMigrationJobs          serviceJobs
                                                    , ICertificateStore certificateStore
                                                    , bool bJobUseNoDomain
                                                    )
            : base( serviceDialogs
                  , serviceDialogs.MessageBoxService )
        {
            Ensure.ParamNotNull( connections, nameof( connections ) );
            Ensure.ParamNotNull( serviceJobs, nameof( serviceJobs ) );
            Ensure.ParamNotNull( serviceExchange, nameof( serviceExchange ) );
            Ensure.ParamNotNull( certificateStore, nameof( certificateStore ) );

            m_serviceExchange          = serviceExchange;
            m_certificateStore         = certificateStore;
            m_bJobUseNoDomain          = bJobUseNoDomain;

            // Wraps every incoming connection in a model; the list keeps the order given and
            // starts with no selection.
            var models = connections.Select( c => new ServerConnectionModel( c ) );
            Connections = new ObservableListEx<ServerConnectionModel>( models );

            CommandAddNewImapConnection      = new RelayCommand( OnCommandAddNewImapConnection );
            CommandAddNewExchangeConnection  = new RelayCommand( OnCommandAddNewExchangeConnection );
            CommandAddNewOffice365Connection = new RelayCommand( OnCommandAddNewOffice365Connection );
            CommandEditConnection            = new RelayCommand( OnCommandEditConnection );
            CommandRemoveConnection          = new RelayCommand( OnCommandRemoveConnection );

            // Runs when the dialog closes, and the dialog result decides which recorded
            // applications are removed. Errors are swallowed here, so closing is never interrupted
            // by a failed unregistration.
            this.OnViewModelClose += async (sender, args) => {
                try
                {
                    await UnregisterOutdatedApplications(args.DialogResult).ConfigureAwait(false);
                }
                catch (Exception) { }
            };
        }

        /// <summary>
        /// Runs the Exchange wizard; if the user accepts it and the name is not taken, the new
        /// connection is appended and selected.
        /// </summary>
        void OnCommandAddNewExchangeConnection()
        {
            try
            {
                // True when no existing entry holds a MapiConnection, which tells the wizard
                // whether this is the first Exchange source.
                var fIsFirstSourceConnection =
                    !(from connection in Connections
                      where connection.Data is C2ExchangeMigration.Common.Settings.Connections.MapiConnection
                      select connection).Any();


                var vmConnection = new DlgSourceExchangeConnectionWizardViewModel(fIsFirstSourceConnection, true, m_serviceExchange, DialogService, MessageBoxService, m_bJobUseNoDomain);

                // ShowDialog returns a nullable bool; null counts as a cancel, the same as false.
                if (false == ( DialogService.ShowDialog( vmConnection ) ?? false ))
                    return;

                // A clash is found by display name, ignoring case; the wizard's result is then
                // dropped and a warning is shown.
                if (ConnectionExists(vmConnection.ServerConnection))
                {
                    MessageBoxService.ShowWarning(Properties.Resources.IDS_WARNING_NEW_SOURCE_EWS_CONNECTION_ALREADY_EXISTS);
                    return;
                }

                var model = new ServerConnectionModel(vmConnection.ServerConnection);
                Connections.Add(model);

                SelectedConnection = model;
            }
            catch( Exception ex )
            {
                MessageBoxService.ShowError( String.Format( Properties.Resources.IDS_ERROR_OCCURRED, ex.Message ) );
            }
        }

        /// <summary>
        /// Same flow as the Exchange handler, but the IMAP wizard starts on a fresh ImapConnection.
        /// No removal is recorded, because RememberConnectionToUnregister acts only on Office 365
        /// connections.
        /// </summary>
        void OnCommandAddNewImapConnection()
        {
            try
            {
                var vmConnection = new DlgImapConnectionWizardViewModel(new C2ExchangeMigration.Common.Settings.Connections.ImapConnection(), DialogService, MessageBoxService);

                if (false == (DialogService.ShowDialog(vmConnection) ?? false))
                    return;

                if (ConnectionExists(vmConnection.ServerConnection))
                {
                    MessageBoxService.ShowWarning(Properties.Resources.IDS_WARNING_NEW_SOURCE_IMAP_CONNECTION_ALREADY_EXISTS);
                    return;
                }

                var model = new ServerConnectionModel(vmConnection.ServerConnection);
                Connections.Add(model);

                SelectedConnection = model;
            }
            catch( Exception ex )
            {
                MessageBoxService.ShowError( String.Format( Properties.Resources.IDS_ERROR_OCCURRED, ex.Message ) );
            }
        }

        /// <summary>
        /// Reads the wizard's state before checking its result. An application the wizard set up
        /// must be recorded for removal even when the wizard itself is cancelled.
        /// </summary>
        void OnCommandAddNewOffice365Connection()
        {
            try
            {
                var vmConnection = new DlgOffice365ConnectionWizardViewModel(new C2ExchangeMigration.Common.Settings.Connections.Office365Connection(), m_serviceExchange, DialogService, MessageBoxService, m_certificateStore);
                var dialogResult = DialogService.ShowDialog(vmConnection);
                var conn = vmConnection.ServerConnection;
                var checkActionState = vmConnection.ConfigurationState;
                // Looks up the registration-type page to get the OAuth token acquired in the
                // wizard. If the page or its configuration is absent the token is null, and
                // RememberConnectionToUnregister then records nothing.
                var registrationConfiguration = (vmConnection.Pages.FirstOrDefault(x => x is PageOffice365ApplicationRegistrationTypeViewModel) as PageOffice365ApplicationRegistrationTypeViewModel)
                    ?.Configuration as ConnectionConfigurationOffice365Model;
                var token = registrationConfiguration?.OAuthToken;
                // Set to the public Azure cloud on this path; it is stored with the token and
                // later passed to the uninstall call.
                AzureCloudInstance? cloudInstance = AzureCloudInstance.AzurePublic;

                // Wizard cancelled: if its configuration check reached Finished or Warning, the
                // connection's application is recorded as Always, so it is removed however this
                // dialog closes.
                if (false == (dialogResult ?? false)) //REMEMBER FOR THE UNREGISTRATION IF Office365Connection
                {
                    if (checkActionState == CheckActionState.Finished || checkActionState == CheckActionState.Warning)
                        RememberConnectionToUnregister(CloseReason.Always, conn, conn, token, cloudInstance);
                    return;
                }
                else
                    RememberConnectionToUnregister(CloseReason.Cancel, conn, conn, token, cloudInstance);

                // Reaching this point means the wizard was accepted, and the Cancel record just
                // made removes the new application if this dialog is cancelled. On a name clash,
                // the Always record below makes that removal unconditional when the check reached
                // Finished or Warning.
                if (ConnectionExists(vmConnection.ServerConnection))
                {
                    MessageBoxService.ShowWarning(Properties.Resources.IDS_WARNING_NEW_SOURCE_EWS_CONNECTION_ALREADY_EXISTS);
                    if (checkActionState == CheckActionState.Finished || checkActionState == CheckActionState.Warning)
                        RememberConnectionToUnregister(CloseReason.Always, conn, conn, token, cloudInstance);
                    return;
                }

                // Only a connection that was accepted and has no clash is appended and selected.
                var model = new ServerConnectionModel(vmConnection.ServerConnection);

                Connections.Add(model);
                SelectedConnection = model;
            }
            catch (Exception ex)
            {
                // Uses the overload that takes the exception itself; the other handlers pass only
                // its message.
                MessageBoxService.Show(ex, String.Format(Properties.Resources.IDS_ERROR_OCCURRED, ex.Message));
            }
        }

        /// <summary>
        /// Returns true only when an entry with a different ID already has the same display name,
        /// ignoring case; the search stops at the first name match. Example: the list holds "Mail"
        /// with ID 1, so a new "MAIL" with ID 2 gives true, while "MAIL" with ID 1 being edited
        /// gives false.
        /// </summary>
        bool ConnectionExists(Connection connection)
        {
            foreach (var c in Connections)
            {
                if (c.Data.DisplayName.Equals(connection.DisplayName, StringComparison.OrdinalIgnoreCase))
                {
                    if (c.Data.ID == connection.ID) // Wizzard is called on existing connection editing
                        return false;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Opens the wizard that matches the selected connection's type on its current data. It
        /// then replaces the entry with the wizard's result and records application removals for
        /// Office 365 connections.
        /// </summary>
        void OnCommandEditConnection()
        {
            try
            {
                if( null == SelectedConnection )
                    return;

                DlgConnectionWizardViewModel wizardViewModel = null;
                // Kept so that, on accept, the application held before the edit can be recorded
                // for removal.
                var conectionBeforeEdit = SelectedConnection.Data;

                if (SelectedConnection.Data is C2ExchangeMigration.Common.Settings.Connections.ImapConnection)
                {
                    wizardViewModel = new DlgImapConnectionWizardViewModel(SelectedConnection.Data as C2ExchangeMigration.Common.Settings.Connections.ImapConnection, DialogService, MessageBoxService);
                }
                else if (SelectedConnection.Data is C2ExchangeMigration.Common.Settings.Connections.Office365Connection)
                {
                    wizardViewModel = new DlgOffice365ConnectionWizardViewModel(SelectedConnection.Data as C2ExchangeMigration.Common.Settings.Connections.Office365Connection, m_serviceExchange, DialogService, MessageBoxService, m_certificateStore);
                }
                else
                {
                    // Any type other than IMAP and Office 365 falls through to the Exchange source
                    // wizard.
                    wizardViewModel = new DlgSourceExchangeConnectionWizardViewModel(SelectedConnection.Data, m_serviceExchange, DialogService, MessageBoxService, false);
                }

                var dialogResult = DialogService.ShowDialog(wizardViewModel);

                var conn = wizardViewModel.ServerConnection;
                var checkActionState = wizardViewModel.ConfigurationState;
                // Both stay null when the result is not an Office 365 connection, so every
                // RememberConnectionToUnregister call below returns without recording anything.
                OAuthToken token = null;
                AzureCloudInstance? cloudInstance = null;
                if (conn is C2ExchangeMigration.Common.Settings.Connections.Office365Connection)
                {
                    token = ((wizardViewModel.Pages.FirstOrDefault(x => x is PageOffice365ApplicationRegistrationTypeViewModel) as PageOffice365ApplicationRegistrationTypeViewModel)
                        ?.Configuration as ConnectionConfigurationOffice365Model)?.OAuthToken;
                    cloudInstance = AzureCloudInstance.AzurePublic;
                }

                // Cancelled edit: only a Finished check records the wizard's application for
                // removal under every outcome.
                if (false == (dialogResult ?? false))
                {
                    if (checkActionState == CheckActionState.Finished)
                        RememberConnectionToUnregister(CloseReason.Always, conn, conn, token, cloudInstance);
                    return;
                }
                if (ConnectionExists(wizardViewModel.ServerConnection))
                {
                    // The warning text is chosen by the type of the connection before the edit.
                    if (SelectedConnection.Data is C2ExchangeMigration.Common.Settings.Connections.ImapConnection)
                        MessageBoxService.ShowWarning(Properties.Resources.IDS_WARNING_NEW_SOURCE_IMAP_CONNECTION_ALREADY_EXISTS);
                    else
                        MessageBoxService.ShowWarning(Properties.Resources.IDS_WARNING_NEW_SOURCE_EWS_CONNECTION_ALREADY_EXISTS);


                    if (checkActionState == CheckActionState.Finished)
                        RememberConnectionToUnregister(CloseReason.Always, conn, conn, token, cloudInstance);
                    return;
                }

                // Removes every entry whose ID equals the ID of the wizard's connection, then
                // appends the result, so the edited entry ends up last in the list.
                Connections.RemoveAll(element => element.Data.ID == wizardViewModel.ServerConnection.ID);

                var model = new ServerConnectionModel(wizardViewModel.ServerConnection);

                Connections.Add(model);
                // On OK the registration held before the edit is superseded and removed; on cancel
                // the new one is removed, restoring the previous state. A registration the edited
                // connection still uses is not removed on OK.
                if (checkActionState == CheckActionState.Finished || checkActionState == CheckActionState.Warning)
                {
                    // The Accept record names the old connection's application and compares it
                    // with the new connection, so nothing is recorded when both share a ClientId.
                    RememberConnectionToUnregister(CloseReason.Accept, conectionBeforeEdit, conn, token, cloudInstance);
                    RememberConnectionToUnregister(CloseReason.Cancel, conn, conn, token, cloudInstance);
                }

                SelectedConnection = model;
            }
            catch( Exception ex )
            {
                MessageBoxService.ShowError( String.Format( Properties.Resources.IDS_ERROR_OCCURRED, ex.Message ) );
            }
        }

        /// <summary>
        /// Deletes the selected connection unless a migration job still uses it. It then selects
        /// the first remaining entry, or null when the list is empty.
        /// </summary>
        void OnCommandRemoveConnection()
        {
            try
            {
                if( null == SelectedConnection )
                    return;

                if (IsConnectionInUse( SelectedConnection ))
                    return;

                // Removal is by ID, so every entry with that ID is removed.
                Connections.RemoveAll( x => x.Data.ID == SelectedConnection.Data.ID );
                SelectedConnection = Connections.FirstOrDefault();
            }
            catch( Exception ex )
            {
                MessageBoxService.ShowError( String.Format( Properties.Resources.IDS_ERROR_OCCURRED, ex.Message ) );
            }
        }

        /// <summary>
        /// Downloads all migration jobs through a newly created service caller and collects the
        /// display names of jobs whose SourceConnectionID equals this connection's ID. With no
        /// match it returns false without a message; otherwise it warns and returns true. Example:
        /// if jobs "A" and "B" both use the connection, the plural text gets the count 2 and "A,
        /// B".
        /// </summary>
        bool IsConnectionInUse( ServerConnectionModel connection )
        {
            var         serviceJobs       = new ServiceMigrationJobsManagementCaller().Service;
            var         migrationJobs     = serviceJobs.DownloadMigrationJobs();
            var         jobsWithConnection = new List<string>();

            foreach (var job in migrationJobs)
            {
                if (connection.Data.ID == job.SourceConnectionID)
                {
                    jobsWithConnection.Add(job.DisplayName);
                }
            }

            if (false == jobsWithConnection.Any())
                return false;

            string message;

            // With exactly one job, the singular text gets that job's name.
            if (1 == jobsWithConnection.Count())
                message = string.Format(Properties.Resources.IDS_WARNING_DELETE_TARGET_CONNECTION_IS_IN_USE_SIGULAR, jobsWithConnection.FirstOrDefault());
            else
                message = string.Format(Properties.Resources.IDS_WARNING_DELETE_TARGET_CONNECTION_IS_IN_USE_PLURAL, jobsWithConnection.Count(), string.Join(", ", jobsWithConnection));

            MessageBoxService.ShowWarning( message );
            return true;
        }

        /// <summary>
        /// Records the application of connectionToUnregister, with the token and cloud, for removal
        /// when the dialog closes with a result that matches reason. Nothing is recorded without
        /// both a token and a cloud.
        /// </summary>
        private void RememberConnectionToUnregister(CloseReason reason, Connection connectionToUnregister, Connection newlyCreatedConnection, OAuthToken oauthToken, AzureCloudInstance? cloudInstance)
        {
            if (oauthToken == null || cloudInstance == null)
                return;
            if (connectionToUnregister is C2ExchangeMigration.Common.Settings.Connections.Office365Connection o365connectionToUnregister && o365connectionToUnregister.Application != null && !o365connectionToUnregister.ManualConfiguration)
            {
                // Both sides must be automatic and in the same cloud, so the token obtained for
                // the new registration can act on the old one; on OK, the apps must also differ.
                if (newlyCreatedConnection is C2ExchangeMigration.Common.Settings.Connections.Office365Connection o365newlyCreatedConnection && o365newlyCreatedConnection.Application != null && !o365newlyCreatedConnection.ManualConfiguration && o365connectionToUnregister.Cloud == o365newlyCreatedConnection.Cloud
                    && (reason != CloseReason.Accept || o365newlyCreatedConnection.Application.ClientId != o365connectionToUnregister.Application.ClientId))
                {
                    // The record holds the application of the connection to remove, not that of
                    // the new connection.
                    m_applicationsToUnregister.Add(new ApplicationToUnregister(reason, oauthToken, cloudInstance.Value, o365connectionToUnregister.Application));
                }
            }
        }

        /// <summary>
        /// Filters the records by dialog result: true keeps Always and Accept, while false or null
        /// keeps Always and Cancel. Each kept application is uninstalled in turn with its stored
        /// token and cloud. Any exception ends the loop and is swallowed, so later entries are left
        /// in place.
        /// </summary>
        public async Task UnregisterOutdatedApplications(bool? bDialogResult)
        {
            try
            {
                // A new setup object for each call, built on the same certificate store the Office
                // 365 wizards receive.
                var consoleConnectionsService = new ADApplicationSetup(m_certificateStore);
                IEnumerable<ApplicationToUnregister> whichApps;
                if (bDialogResult ?? false)
                    whichApps = m_applicationsToUnregister.Where(app => app.Reason == CloseReason.Always || app.Reason == CloseReason.Accept);
                else
                    whichApps = m_applicationsToUnregister.Where(app => app.Reason == CloseReason.Always || app.Reason == CloseReason.Cancel);
                foreach (var desc in whichApps)
                {
                    await consoleConnectionsService.UninstallAsync(desc.Token, desc.Cloud, desc.ApplicationDesc.ClientId).ConfigureAwait(false);
                }
            }
            catch (Exception) { }
        }
    }
}
