/*
 * Verifies a MAPI source in three ordered steps: reinstall and start the migration service under
 * the service account, test MAPI connectivity to the server, then check group membership.
 * OnPageEntered rebuilds the three step view models in display order. OnConfigureConnection first
 * resets them to NotStarted so a rerun starts clean, then awaits each action in turn. Each action
 * catches its own exceptions and marks only its own step Failure, so a failed step does not stop
 * the ones after it. The blocking work of every action runs on a worker thread through Task.Run.
 */
using C2Wpf.Common.Mvvm;
using System;
using System.Threading;
using System.Threading.Tasks;

using Urls = ExchangeMigration.Console.Common.Urls;

using C2ExchangeMigration.MAPI;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings.Connections;

using ExchangeMigration.Console.Properties;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    class PageMapiConnectionConfigurationViewModel : PageConnectionConfigurationViewModel
    {
        protected ConfigurationStepViewModel ActionConfigureService
        {
            get;
            private set;
        }

        protected ConfigurationStepViewModel ActionVerifyServerConnection
        {
            get;
            private set;
        }

        protected ConfigurationStepViewModel ActionVerifyGroupMembership
        {
            get;
            private set;
        }
        public PageMapiConnectionConfigurationViewModel(ConnectionConfigurationModel configuration, C2Wpf.Common.IDialogService serviceDialogs, IMessageBoxService serviceMessageBox)
            : base(configuration, Urls.HelpConfigurationMapiSummary, false, false, serviceDialogs, serviceMessageBox)
        {
        }

        public override void OnPageEntered()
        {
            base.OnPageEntered();

            // Clearing first keeps repeated entries from piling up duplicate steps and drops the
            // results of an earlier run.
            ConfigurationSteps.Clear();

            ActionConfigureService = new ConfigurationStepViewModel(ServiceDialogs, Resources.IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CONFIGURE_SERVICE_NOTSTARTED,
                Urls.HelpConfigurationMapiServiceFailed);

            ActionVerifyServerConnection = new ConfigurationStepViewModel(ServiceDialogs, Resources.IDS_CONNECTION_EXCHANGE_ACTION_CHECK_CONNECTION_NOTSTARTED,
                Urls.HelpConfigurationMapiServerConnectionFailed);

            ActionVerifyGroupMembership = new ConfigurationStepViewModel(ServiceDialogs, Resources.IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CHECK_GROUP_NOTSTARTED,
                Urls.HelpConfigurationMapiAdminGroupMembershipConfirmationFailed);

            // Display order here matches the order in which OnConfigureConnection runs the
            // actions.
            ConfigurationSteps.AddRange(new ConfigurationStepViewModel[] { ActionConfigureService, ActionVerifyServerConnection, ActionVerifyGroupMembership });
        }

        protected override async Task OnConfigureConnection(Connection connection, CancellationToken cancellation)
        {
            // Reset before running so that, on a rerun after a Failure, steps not yet reached
            // don't still show the previous result.
            ActionConfigureService.Update(CheckActionState.NotStarted, Resources.IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CONFIGURE_SERVICE_NOTSTARTED);
            ActionVerifyServerConnection.Update(CheckActionState.NotStarted, Resources.IDS_CONNECTION_EXCHANGE_ACTION_CHECK_CONNECTION_NOTSTARTED);
            ActionVerifyGroupMembership.Update(CheckActionState.NotStarted, Resources.IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CHECK_GROUP_NOTSTARTED);

            // Each action is awaited before the next begins. The service is reinstalled and
            // started before the connectivity test, and that test finishes before the group check.
            var actions = new Func<MapiConnection, Task>[]{ OnActionConfigureService,
                                                            OnActionVerifyServerConnection,
                                                            OnActionVerifyGroupMembership };

            foreach (var func in actions)
            {
                await func(connection as MapiConnection);
            }
        }

        private async Task OnActionConfigureService(MapiConnection connection)
        {
            try
            {
                ActionConfigureService.Update(CheckActionState.InProgress, Resources.IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CONFIGURE_SERVICE_INPROGRESS);

                // The controller is built with ApplicationInfo.IsOffice365, and its ServiceName is
                // quoted in the success details.
                var mapiMigrationController = new MapiServiceController(ApplicationInfo.IsOffice365);

                // Reinstall, then start, in that order, using the connection's username and its
                // password converted with ToString. An exception from either skips the success
                // update and fails the step.
                await Task.Run(() => 
                {
                    mapiMigrationController.ReinstallService(connection.Username, connection.Password.ToString());
                    mapiMigrationController.StartService();
                });

                var strDetails = string.Format(Resources.IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CONFIGURE_SERVICE_FINISHED_DETAILS, mapiMigrationController.ServiceName, connection.Username);
                ActionConfigureService.Update(CheckActionState.Finished, Resources.IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CONFIGURE_SERVICE_FINISHED, strDetails);
            }
            catch (Exception e)
            {
                var strDetails = string.Format(Resources.IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CONFIGURE_SERVICE_FAILED_DETAILS, e.Message);
                ActionConfigureService.Update(CheckActionState.Failure, Resources.IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CONFIGURE_SERVICE_FAILED, strDetails);
            }
        }

        private async Task OnActionVerifyServerConnection(MapiConnection connection)
        {
            try
            {
                ActionVerifyServerConnection.Update(CheckActionState.InProgress, Resources.IDS_CONNECTION_EXCHANGE_ACTION_CHECK_CONNECTION_INPROGRESS);

                // A new tester is created inside the task for this check, and the server info it
                // returns replaces the one the connection had.
                var serverInfo = await Task.Run(() =>
                {
                    var mailStoreProviderTester = new CMessageStoreProviderExchangeTester();
                    return mailStoreProviderTester.TestMapiConnectivity(connection.ServerInfo);
                });

                // Written back only on success, so the resolved server info, whose FQDN is shown
                // in the details, stays on the connection object passed in.
                connection.ServerInfo = serverInfo;

                var strDetails = string.Format(Resources.IDS_CONNECTION_SOURCE_EXCHANGE_ACTION_CHECK_CONNECTION_FINISHED_DETAILS, serverInfo.FQDN, connection.Username);
                ActionVerifyServerConnection.Update(CheckActionState.Finished, Resources.IDS_CONNECTION_SOURCE_EXCHANGE_ACTION_CHECK_CONNECTION_FINISHED, strDetails);
            }
            catch (Exception e)
            {
                // Failure details name the account and carry the exception message.
                var strDetails = string.Format(Resources.IDS_CONNECTION_SOURCE_EXCHANGE_ACTION_CHECK_CONNECTION_FAILED_DETAILS, connection.Username, e.Message);
                ActionVerifyServerConnection.Update(CheckActionState.Failure, Resources.IDS_CONNECTION_SOURCE_EXCHANGE_ACTION_CHECK_CONNECTION_FAILED, strDetails);
            }
        }

        private async Task OnActionVerifyGroupMembership(MapiConnection connection)
        {
            try
            {
                ActionVerifyGroupMembership.Update(CheckActionState.InProgress, Resources.IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CHECK_GROUP_INPROGESS);

                // This check passes nothing from the connection to the tester; its result supplies
                // the user and group names for the details.
                var groupMembership = await Task.Run(() =>
                {
                    var mailStoreProviderTester = new CMessageStoreProviderExchangeTester();
                    return mailStoreProviderTester.TestExchangeGroupMembership();
                });

                var strDetails = string.Format(Resources.IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CHECK_GROUP_FINISHED_DETAILS, groupMembership.UserName, groupMembership.GroupName);
                ActionVerifyGroupMembership.Update(CheckActionState.Finished, Resources.IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CHECK_GROUP_FINISHED, strDetails);
            }
            catch (Exception e)
            {
                var strDetails = string.Format(Resources.IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CHECK_GROUP_FAILED_DETAILS, e.Message);
                ActionVerifyGroupMembership.Update(CheckActionState.Failure, Resources.IDS_CONNECTION_SOURCE_EXCHANGE_MAPI_ACTION_CHECK_GROUP_FAILED, strDetails);
            }
        }
    }
}
