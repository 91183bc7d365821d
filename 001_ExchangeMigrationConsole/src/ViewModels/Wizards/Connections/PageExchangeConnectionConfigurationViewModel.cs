using EVVEREL.Powershell.Client;
using C2Common;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Extensions;
using C2ExchangeMigration.Common.Settings.Connections;
using C2ExchangeMigration.Common.Services;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Exceptions;
using ExchangeMigration.Console.Models;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.RBAC;
using Microsoft.Exchange.WebServices.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    /// <summary>
    /// Simple version of the page that manages exchange connection parameters and allows to configure RBAC.
    /// </summary>
    internal class PageExchangeConnectionConfigurationViewModel : PageEwsConnectionConfigurationViewModel
    {
        /// <summary>
        /// Initial login that is related to the specific connection configuration. Avoid to use it in general 'Username' mean. Because if Username is changed and we don't have an Admin password
        /// than we should run RBAC checks for the same user we already working with.
        /// </summary>
        protected string InitialUsername { get; private set; }

        /// <summary>
        /// The exchange server version connected on O365 is always Unknown. Hence use this property to notify UI which have to show user what type of roles have to applied.
        /// </summary>
        protected ExchangeVersion ExchangeVersion { get; private set; }



        #region Private fields

        /// <summary>
        /// Specifies whether this connection is a target connection or not.
        /// </summary>
        private readonly bool m_bIsTargetConnection;

        /// <summary>
        /// Indicates whether user has provided super admin credentials that have to be used for PowerShell connection.
        /// </summary>
        private bool m_bHasLogedAsSuperAdmin = false;

        /// <summary>
        /// Roles that user has chosen to assign.
        /// </summary>
        private List<RoleDesc> m_selectedRoles = new List<RoleDesc>();
        
        #endregion //Private fields





        #region Public properties

        /// <summary>
        /// Reference to the UI step that shows user the result of connecting to source exchange server.
        /// </summary>
        internal ConfigurationStepViewModel ConfigurationStepServerConnection
        {
            get;
            set;
        }

        /// <summary>
        /// In case when we need to get SuperUser credentials to perform configuration step of SourceExchange verification
        /// we save the provided password in this property.
        /// </summary>
        internal string SuperUserPassword
        {
            get;
            set;
        }

        #endregion //Public properties




        #region Public constructor

        /// <summary>
        /// Initializes an instance of Page for management connection.
        /// </summary>
        /// <param name="configuration">model contains all connection related configuration parameters.</param>
        /// <param name="bIsTargetConnection">true if configuration parameters relate to target connection; false for source connection.</param>
        /// <param name="serviceExchange">Exchange custom service that provides Powershell connection set up.</param>
        /// <param name="serviceDialogs">Dialog service to use.</param>
        /// <param name="serviceMessageBox">Message box service to use.</param>
        public PageExchangeConnectionConfigurationViewModel( ConnectionConfigurationExchangeModel configuration, bool bIsTargetConnection, IMigrationExchangeService serviceExchange,
            IDialogService serviceDialogs, IMessageBoxService serviceMessageBox )
            :base( configuration, bIsTargetConnection ? Urls.HelpConfigurationEwsTargetSummary : Urls.HelpConfigurationEwsSourceSummary, bIsTargetConnection, false, serviceExchange, serviceDialogs, serviceMessageBox )
        {
            // The flag is kept separately from the base class so role step lists and the
            // credentials dialog can pick source or target behaviour.
            m_bIsTargetConnection   = bIsTargetConnection;
            // The login is captured once at construction so later edits to the username can be
            // told apart from the user the stored validation ID belongs to.
            InitialUsername         = configuration.UserPrincipalName;
        }

        #endregion //Public constructor





        #region PageConnectionSettingsBaseViewModel implementation

        /// <inheritdoc />
        public override void OnPageEntered()
        {
            // The base class runs first, then the step list is rebuilt from scratch, so
            // re-entering the page never duplicates steps.
            base.OnPageEntered();

            // Remove all earlier added steps.

            ConfigurationSteps.Clear();

            // The first step is always a server connection checking.
            ConfigurationStepServerConnection = new ConfigurationStepViewModel( ServiceDialogs, Resources.IDS_CONNECTION_EXCHANGE_ACTION_CHECK_CONNECTION_NOTSTARTED, Urls.HelpConfigurationEwsServerConnectionFailed );
            // The connection step is added before any role step, so it is always the first step
            // and the role steps come after it.
            ConfigurationSteps.Add( ConfigurationStepServerConnection );

            //Prepare list of roles configuration steps. Steps are related to the target or source connection configuration.
            var rolesSteps = new List<ConfigurationStepRoleViewModel>();
            // The target list holds six roles, and the last three are marked not required, so a
            // missing one does not block the page. The source list holds only two roles, both
            // required.
            if ( m_bIsTargetConnection )
            {
                //Target roles.
                rolesSteps.Add( new ConfigurationStepRoleViewModel( Roles.ViewOnlyConfigurationOnTarget, Urls.HelpConfigurationStepRoleViewOnlyConfiguration, ServiceDialogs ) );
                rolesSteps.Add( new ConfigurationStepRoleViewModel( Roles.ViewOnlyRecipients, Urls.HelpConfigurationStepRoleViewOnlyRecipients, ServiceDialogs ) );
                rolesSteps.Add( new ConfigurationStepRoleViewModel( Roles.ApplicationImpersonation, Urls.HelpConfigurationStepRoleApplicationImpersonation, ServiceDialogs ) );
                rolesSteps.Add( new ConfigurationStepRoleViewModel( Roles.PublicFolders, Urls.HelpConfigurationStepRolePublicFolders, ServiceDialogs ) { IsRequired = false } );
                rolesSteps.Add( new ConfigurationStepRoleViewModel( Roles.MailRecipientCreation, Urls.HelpConfigurationStepRoleForMailboxCreation, ServiceDialogs ) { IsRequired = false } );
                rolesSteps.Add( new ConfigurationStepRoleViewModel( Roles.MailRecipients, Urls.HelpConfigurationStepRoleForMailboxCreation, ServiceDialogs ) { IsRequired = false } );
            }
            else
            {
                //Source roles.
                rolesSteps.Add( new ConfigurationStepRoleViewModel( Roles.ViewOnlyConfigurationOnSource, Urls.HelpConfigurationStepRoleViewOnlyConfiguration, ServiceDialogs ) );
                rolesSteps.Add( new ConfigurationStepRoleViewModel( Roles.ApplicationImpersonation, Urls.HelpConfigurationStepRoleApplicationImpersonation, ServiceDialogs ) );
            }

            // These steps are the last and will be executed after a server connection step.
            foreach ( var step in rolesSteps )
                ConfigurationSteps.Add( step );
        }

        /// <inheritdoc />
        protected override async Task<bool> OnCheckServerConnection( EwsConnection connection, CancellationToken cancellation )
        {
            // The step is moved to the in-progress state before any network call, so the UI shows
            // activity while the awaits run.
            ConfigurationStepServerConnection.Update( CheckActionState.InProgress, Resources.IDS_CONNECTION_EXCHANGE_ACTION_CHECK_CONNECTION_INPROGRESS );

            // This is the fallback value if the EWS calls fail. The property is only assigned once
            // the EWS part succeeds.
            var exchangeVersion = ExchangeVersion.Exchange2010;
            Uri uriEws;

            // The EWS check and the PowerShell check are separate try blocks, so a failure reports
            // which channel broke. Either failure returns false before the success message is
            // built.
            try
            {
                // Initial validation ID. This is used when changing user details to detect a connection to a different server.
                string initialValidationId = connection.ValidationID;

                // Verify connection.
                var client = await m_serviceExchange.ConnectEwsAsync( connection, cancellation );

                // Use discovered URL going forward.
                uriEws = client.ExchangeServerInfoService.ConnectedUri;

                // Get the server version.
                exchangeVersion = await client.ExchangeServerInfoService.GetVersionAsync( cancellation );

                // Get the server key.
                string strValidationID = await client.ExchangeServerInfoService.GetConnectionIdAsync( cancellation );

                // Check connection.
                if ( (StringComparer.OrdinalIgnoreCase.Equals( InitialUsername, connection.UserPrincipalName ))      &&
                     (!StringComparer.Ordinal.Equals( strValidationID, initialValidationId ))  &&
                     (!string.IsNullOrEmpty( initialValidationId )) )
                {
                    // Mismatch User. This is 99% a permissions error so we should display and error and ask to re-prrovide authentication.
                    string strMessageUser = string.Format( Resources.IDS_CONNECTION_ACTION_CHECK_CONNECTION_FAILED_MISMATCH, connection.UserPrincipalName );
                    // The mismatch branch only fires when three things hold. The username is
                    // unchanged, ignoring case. A validation ID was stored before. The server key
                    // differs from it. A changed username or an empty stored ID skips this check.
                    ConfigurationStepServerConnection.Update( CheckActionState.Failure, Resources.IDS_CONNECTION_ACTION_CHECK_CONNECTION_FAILED_DETAILS_TITLE_MISMATCH,
                        strMessageUser, Urls.HelpConfigurationEwsServerConnectionFailedMismatch, true );

                    // Show explanation window.
                    var dlgError = new DlgTemplateMessageBoxViewModel(strMessageUser, Urls.HelpConfigurationEwsServerConnectionFailedMismatch, System.Windows.MessageBoxImage.Hand);
                    ServiceDialogs.ShowDialog(dlgError);
                    // Returning here leaves the stored ValidationID unchanged, so the next attempt
                    // compares against the same server key.
                    return false;

                }

                // Set new value.
                connection.ValidationID = strValidationID;
            }
            catch ( Exception ex )
            {
                //Update the step to the error state with the detailed message explained what is a reason of the failure.
                var strMessage = string.Format( Resources.IDS_CONNECTION_SOURCE_EXCHANGE_ACTION_CHECK_CONNECTION_FAILED_DETAILS, connection.UserPrincipalName, ex.Message );
                ConfigurationStepServerConnection.Update( CheckActionState.Failure, Resources.IDS_CONNECTION_SOURCE_EXCHANGE_ACTION_CHECK_CONNECTION_FAILED, strMessage );
                return false; //Exit here because we can't dig further.
            }

            // Role handling below compares this version against the Exchange 2010 SP1 and SP2
            // values, so it must be set before the role steps run.
            ExchangeVersion = exchangeVersion;

            try
            {
                // The PowerShell session is opened from the page configuration rather than from
                // the EWS connection argument. Reading the admin's own mailbox proves the session
                // can run cmdlets.
                var client = await m_serviceExchange.ConnectPsAsync( (Configuration.ConfigureConnection() as ExchangeConnection), cancellation );
                var serviceMailboxes = client.ServiceMailboxes;
                await serviceMailboxes.GetMailboxAsync( connection.SmtpAddress, cancellation );
            }
            catch ( Exception ex )
            {
                //Update the step to the error state with the detailed message explained what is a reason of the failure.
                var strMessage = string.Format( Resources.IDS_CONNECTION_SOURCE_EXCHANGE_POWERSHELL_ACTION_CHECK_CONNECTION_FAILED_DETAILS, connection.UserPrincipalName, ex.Message );
                // A failure here is reported with the PowerShell-specific resource strings, even
                // though the EWS check already passed.
                ConfigurationStepServerConnection.Update( CheckActionState.Failure, Resources.IDS_CONNECTION_SOURCE_EXCHANGE_POWERSHELL_ACTION_CHECK_CONNECTION_FAILED, strMessage );
                return false; //Exit here because we can't dig further.
            }

            //Update the step to the final state with the detailed message explained the found server name and username.
            var strMessageResult = "Connected to Exchange Server '" + uriEws.Host + "' using admin account '" + connection.UserPrincipalName + "'";
            // The host shown comes from the URL the client actually connected to, which may be an
            // autodiscovered one and not the typed one.
            ConfigurationStepServerConnection.Update( CheckActionState.Finished, Resources.IDS_CONNECTION_SOURCE_EXCHANGE_ACTION_CHECK_CONNECTION_FINISHED, strMessageResult );
            return true;
        }

        /// <inheritdoc />
        protected override Task<bool> OnAssignManagementRoles( EwsConnection connection, IEnumerable<ConfigurationStepRoleViewModel> steps, CancellationToken cancellation )
        {
            // Only roles the user ticked in the missing-roles dialog are assigned. Public folder
            // steps always pass this first filter.
            steps = steps.Where( step => (step.Role.Type == RoleType.PublicFolders) || (m_selectedRoles.Any( r => (r.Type == step.Role.Type) )) );

            // Public folder steps are dropped unless the user selected them, except on Exchange
            // 2010 SP1 or SP2. There they stay, and the verification overrides turn them into a
            // warning.
            if ( (!m_selectedRoles.Any( r => r.Type == RoleType.PublicFolders )) && (!ExchangeVersion.EqualsOneOf( ExchangeVersion.Exchange2010_SP1, ExchangeVersion.Exchange2010_SP2 )))
                steps = steps.Where( step => step.Role.Type != RoleType.PublicFolders );

            // With nothing selected and the first filter applied, the base receives at most the
            // public folder steps.
            return base.OnAssignManagementRoles( connection, steps, cancellation );
        }

        /// <inheritdoc />
        protected override bool OnPrepareRoleAssignmentsConfiguration(EwsConnection connection, List<ConfigurationStepRoleViewModel> steps)
        {
            //Exchange 2010 doesn't contain any public folder roles.
            if ( ExchangeVersion.EqualsOneOf( ExchangeVersion.Exchange2010_SP1, ExchangeVersion.Exchange2010_SP2 ) )
                steps.RemoveAll( step => step.Role.Type == RoleType.PublicFolders );

            // The list may be empty after the Exchange 2010 removal. In that case there is nothing
            // to prompt for and the call reports success.
            var missingRoles = steps.Select( step => step.Role );
            if (!missingRoles.Any())
                return true;

            var dlgMissingRoles = new DlgPromptMissingRolesViewModel(connection.UserPrincipalName, missingRoles);
            // A cancelled or closed dialog returns false, which stops the assignment.
            if (ServiceDialogs.ShowDialog(dlgMissingRoles) == false)
                return false;

            // Each dialog entry can carry several roles, so all of them are added. Repeated
            // prompts append again, and duplicates are possible in the list.
            foreach ( var missingRole in dlgMissingRoles.MissingRoles.Where( role => role.Selected ) )
                m_selectedRoles.AddRange( missingRole.Roles );

            return true;
        }

        /// <inheritdoc />
        protected override bool OnAccessDeniedException( bool bIsInVerificationMode, CancellationToken cancellation )
        {

            // Mark that we tried to get SuperAdmin but it required by some reason.
            var fNeedAdminPasswordResolved = !(RoleAssignee.Equals(SuperUserPrincipalName, StringComparison.OrdinalIgnoreCase));
            // If the role assignee differs from the stored super user (case-insensitive), a hint
            // variant with a failure message is used. In verification mode the dialog asks for
            // credentials instead of only hinting.
            var type = fNeedAdminPasswordResolved ? DlgManageRoleCredentialsViewModel.Mode.AssignExchangeSuperAdmin : DlgManageRoleCredentialsViewModel.Mode.AssignExchange;
            if ( bIsInVerificationMode )
            {
                type = fNeedAdminPasswordResolved ? DlgManageRoleCredentialsViewModel.Mode.VerifySuperAdmin : DlgManageRoleCredentialsViewModel.Mode.Verify;
            }

            var dlg = new DlgManageRoleCredentialsViewModel(type, !m_bIsTargetConnection, RoleAssignee, SuperUserPrincipalName, ServiceDialogs, ServiceMessageBox);
            // Declining leaves the super admin flag unchanged, so PowerShell keeps using the
            // previous credentials.
            if ( ServiceDialogs.ShowDialog( dlg ) == false )
                return false;

            SuperUserPrincipalName = dlg.UserPrincipalName;
            SuperUserPassword = dlg.UserPassword;
            // From here on ConnectPsClient uses the elevated account for every PowerShell
            // connection on this page.
            m_bHasLogedAsSuperAdmin = true;
            return true;
        }

        /// <inheritdoc />
        protected override async Task<IPsClient> ConnectPsClient( CancellationToken cancellation )
        {
            // Use admin password if any is provided by user.
            if ( m_bHasLogedAsSuperAdmin )
            {
                // Perform Powershell connection using elivated PrinsipalName (without changing main window inputs)
                var connection = Configuration.ConfigureConnection() as ExchangeConnection;
                // The override is applied to a freshly configured connection object, so the
                // username shown on the main page is not changed.
                connection.UserPrincipalName = SuperUserPrincipalName;
                connection.Password = new C2Common.Crypt.EncryptedString( SuperUserPassword );
                return await m_serviceExchange.ConnectPsAsync( connection, cancellation );
            }

            // Without elevated credentials, the connection uses the base class's default
            // PowerShell client.
            return await base.ConnectPsClient( cancellation );
        }

        /// <inheritdoc />
        protected override void OnRoleVerificationCallback( RoleDesc role, bool bIsAssigned )
        {
            // On Exchange 2010 SP1 and SP2 the public folder result is ignored. The step is shown
            // as an unsupported-feature warning, whether or not the role is assigned.
            if ( ((role.Type == RoleType.PublicFolders)) && ( ExchangeVersion.EqualsOneOf( ExchangeVersion.Exchange2010_SP1, ExchangeVersion.Exchange2010_SP2 ) ) )
            {
                var step = FindRoleConfigurationStep( role );
                UpdatePublicFoldersRoleForExchange2010( step );
                return;
            }


            base.OnRoleVerificationCallback( role, bIsAssigned );
        }

        /// <inheritdoc />
        protected override void OnUpdateRoleVerificationStatus( ConfigurationStepRoleViewModel step, Exception ex )
        {
            // This keeps the same Exchange 2010 rule as the verification callback, so an exception
            // does not replace the warning with an error.
            if ( ((step.Role.Type == RoleType.PublicFolders)) && ( ExchangeVersion.EqualsOneOf( ExchangeVersion.Exchange2010_SP1, ExchangeVersion.Exchange2010_SP2 ) ) )
            {
                UpdatePublicFoldersRoleForExchange2010( step );
                return;
            }

            base.OnUpdateRoleConfigurationStatus( step, ex );
        }

        /// <summary>
        /// Update the ConfigurationStepRoleViewModel to manage public unsuported feature on Exchange2010
        /// </summary>
        /// <param name="step">step to update</param>
        private void UpdatePublicFoldersRoleForExchange2010( ConfigurationStepRoleViewModel step )
        {
            // The warning state, rather than failure, means the step does not block the connection
            // on Exchange 2010.
            step.ActionStatus = CheckActionState.Warning;
            step.Description = Resources.IDS_CHECK_PUBLIC_FOLDERS_EXCHANGE_2010;
            step.ErrorReport = new DefaultErrorMessageReport( Urls.HelpConfigurationStepRolePublicFoldersExchange2010, Resources.IDS_CHECK_PUBLIC_FOLDERS_EXCHANGE_2010_DETAILS ) { LinkLabel = Resources.IDS_CHECK_PUBLIC_FOLDERS_EXCHANGE_2010_DETAILS_LEARN_MORE };
        }
        #endregion //PageConnectionSettingsBaseViewModel implementation
    }
}
