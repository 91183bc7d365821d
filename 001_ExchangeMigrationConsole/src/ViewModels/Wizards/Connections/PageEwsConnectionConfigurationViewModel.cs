/*
 * Drives the connection setup flow for EWS-based connections. It runs a server check, then checks
 * management roles through a PowerShell client, then assigns the roles that did not pass.
 * OnConfigureConnection calls these steps in order and stops at the first one that reports false.
 * Each step is a virtual hook, so derived pages can replace the server check, the access-denied
 * handling and the pre-assignment check. Role steps are picked out of ConfigurationSteps by type,
 * and the Update helpers rewrite their status, description and error report using the shared
 * RoleAssignee and SuperUserPrincipalName values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Models;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.RBAC;
using ExchangeMigration.Exchange.Client;

using EVVEREL;
using C2Common;
using EVVEREL.Powershell.Client;
using EVVEREL.Powershell.Client.Extensions;
using EVVEREL.Ews.Client.Abstractions;

using C2ExchangeMigration.Common.Settings.Connections;
using C2ExchangeMigration.Common.Services;

using C2Wpf.Common;
using C2Wpf.Common.Mvvm;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
   internal abstract class PageEwsConnectionConfigurationViewModel : PageConnectionConfigurationViewModel
   {
      /// <summary>
      /// Opens PowerShell clients and resets their sessions. The constructor rejects null, so later
      /// calls use it without checking.
      /// </summary>
      protected readonly IMigrationExchangeService m_serviceExchange;
      /// <summary>
      /// Account whose role assignments are checked and named in reports. Each verification run
      /// sets it from the connection's user principal name.
      /// </summary>
      protected string RoleAssignee { get; private set; }
      /// <summary>
      /// Account named in error reports as the one doing the checks and assignments. Verification
      /// sets it to the same user principal name as RoleAssignee.
      /// </summary>
      protected string SuperUserPrincipalName { get; set; }

      protected PageEwsConnectionConfigurationViewModel(ConnectionConfigurationModel configuration, string strLearnMoreUrl, bool bIsTargetConnection, bool bIsNoDomainConnection, IMigrationExchangeService serviceExchange, IDialogService serviceDialogs,
         IMessageBoxService serviceMessageBox) :
            base(configuration, strLearnMoreUrl, bIsTargetConnection, bIsNoDomainConnection, serviceDialogs, serviceMessageBox)
      {
         C2Common.Ensure.ParamNotNull(serviceExchange, nameof(serviceExchange));
         m_serviceExchange = serviceExchange;
      }

      /// <summary>
      /// Lazy filter: each enumeration re-reads ConfigurationSteps, so it sees steps added or
      /// removed later and yields only ConfigurationStepRoleViewModel entries.
      /// </summary>
      protected IEnumerable<ConfigurationStepRoleViewModel> RoleConfigurationSteps => ConfigurationSteps.OfType<ConfigurationStepRoleViewModel>();

      protected override async Task OnConfigureConnection(C2ExchangeMigration.Common.Settings.Connections.Connection connection, CancellationToken cancellation)
      {
         // Resets every role step to NotStarted so that results from an earlier run do not show
         // during this one.
         RoleConfigurationSteps.ForEach(step => UpdateRoleVerificationStatus(step, CheckActionState.NotStarted));

         // A hook returns false to end the flow at that point, and the steps keep whatever state
         // that hook gave them.
         if (!await OnCheckServerConnection(connection as EwsConnection, cancellation))
         {
            return;
         }

         if (!await OnVerifyManagementRoles(connection as EwsConnection, cancellation))
         {
            return;
         }

         // all steps with failure are to be assigned 
         List<ConfigurationStepRoleViewModel> stepsToBeAssigned = RoleConfigurationSteps.Where(step => step.ActionStatus != CheckActionState.Finished).ToList();

         // The step list was taken as a ToList snapshot, so it stays fixed while assignment
         // changes each step's ActionStatus. If every role passed verification the list is empty,
         // the base hook returns false, and assignment is skipped.
         if (!OnPrepareRoleAssignmentsConfiguration(connection as EwsConnection, stepsToBeAssigned))
         {
            return;
         }

         await OnAssignManagementRoles(connection as EwsConnection, stepsToBeAssigned, cancellation);
      }
      /// <summary>
      /// The base version does no server check and always lets the flow go on; derived pages
      /// override it to test the connection first.
      /// </summary>
      protected virtual async Task<bool> OnCheckServerConnection(EwsConnection connection, CancellationToken cancellation)
      {
         return await Task.FromResult(true);
      }

      /// <summary>
      /// Called when a PowerShell command fails with access denied or command not found.
      /// bIsInVerificationMode is true from verification and false from assignment. Returning true
      /// makes the caller reset the session and run its loop again; the base version returns false,
      /// which ends that step.
      /// </summary>
      protected virtual bool OnAccessDeniedException(bool bIsInVerificationMode, CancellationToken cancellation)
      {
         return false;
      }

      /// <summary>
      /// Base rule: assignment goes ahead only when at least one role step is not Finished; an
      /// empty list gives false.
      /// </summary>
      protected virtual bool OnPrepareRoleAssignmentsConfiguration(EwsConnection connection, List<ConfigurationStepRoleViewModel> steps)
      {
         return steps.Any();
      }

      /// <summary>
      /// Maps a verification result back to its step by role Type, and drops results for roles that
      /// have no matching step. true gives Finished and false gives Failure.
      /// </summary>
      protected virtual void OnRoleVerificationCallback(RoleDesc role, bool bIsAssigned)
      {
         var configurationStep = FindRoleConfigurationStep(role);
         if (configurationStep == null)
         {
            return;
         }

         UpdateRoleVerificationStatus(configurationStep, bIsAssigned ? CheckActionState.Finished : CheckActionState.Failure);
      }
      /// <summary>
      /// Uses the same mapping as verification but writes the assignment wording through
      /// UpdateRoleConfigurationStatus.
      /// </summary>
      protected virtual void OnRoleAssignmentCallback(RoleDesc role, bool bIsAssigned)
      {
         var configurationStep = FindRoleConfigurationStep(role);
         if (configurationStep == null)
         {
            return;
         }

         UpdateRoleConfigurationStatus(configurationStep, bIsAssigned ? CheckActionState.Finished : CheckActionState.Failure);
      }

      /// <summary>
      /// Loops again only when the access-denied hook asks for it. Returns true once every
      /// PowerShell role has been checked, and false on any other error or when the hook declines.
      /// </summary>
      protected virtual async Task<bool> OnVerifyManagementRoles(EwsConnection connection, CancellationToken cancellation)
      {
         // Both names are taken from the connection before any check, so the status texts built
         // during the loop name the right account.
         RoleAssignee = connection.UserPrincipalName;
         SuperUserPrincipalName = connection.UserPrincipalName;

         while (true)
         {
            // Only steps whose Role is a PsRoleDesc are queried below. Other role steps are set to
            // InProgress here and keep that state, so OnConfigureConnection later counts them as
            // not Finished.
            var steps = ConfigurationSteps.OfType<ConfigurationStepRoleViewModel>();
            steps.ForEach(step => UpdateRoleVerificationStatus(step, CheckActionState.InProgress));

            IPsClient? psClient = null;

            try
            {
               // Each pass opens a new client, and its session is reset before the first query.
               psClient = await ConnectPsClient(cancellation);

               await m_serviceExchange.ResetPsSession(psClient, cancellation);

               var psRoles = steps.Select(step => step.Role).OfType<PsRoleDesc>();
               foreach (PsRoleDesc psRole in psRoles)
               {
                  // Each answer goes through the callback, so a step becomes Finished or Failure
                  // as soon as its own check returns.
                  bool bIsAssigned = await psClient.ServiceRoleAssignment.HasManagementRoleAssignmentAsync(psRole.Role, RoleAssignee, cancellation);
                  OnRoleVerificationCallback(psRole, bIsAssigned);
               }
               return true;
            }
            catch (Exception ex)
            {
               // Steps already Finished keep their result; every other step gets Failure with the
               // exception message in its report.
               var unfinishedSteps = steps.Where(step => step.ActionStatus != CheckActionState.Finished);
               unfinishedSteps.ForEach(step => OnUpdateRoleVerificationStatus(step, ex));

               // Only these two PowerShell errors can lead to a retry; any other exception ends
               // verification with false instead of propagating.
               if (ex is RuntimeException rex && (rex.IsAccessDeniedException() || rex.IsCommandNotFoundException()))
               {
                  if (!OnAccessDeniedException(true, cancellation))
                  {
                     return false;
                  }

                  // The session is reset before the client is dropped, so the next pass starts
                  // with a new client and session.
                  if (psClient != null)
                     await m_serviceExchange.ResetPsSession(psClient, cancellation);

                  psClient = null;
                  continue;
               }

               return false;
            }
         }
      }
      /// <summary>
      /// Works like verification with two differences. An empty step list returns true at once, and
      /// errors other than access denied or command not found are rethrown to the caller instead of
      /// becoming false.
      /// </summary>
      protected virtual async Task<bool> OnAssignManagementRoles(EwsConnection connection, IEnumerable<ConfigurationStepRoleViewModel> steps, CancellationToken cancellation)
       {
         while (true)
         {
            if (!steps.Any())
            {
               return true;
            }
            steps.ForEach(step => UpdateRoleConfigurationStatus(step, CheckActionState.InProgress));

            IPsClient? psClient = null;

            try
            {
               psClient = await ConnectPsClient(cancellation);

               var psRoles = steps.Select(step => step.Role).OfType<PsRoleDesc>();
               foreach (PsRoleDesc psRole in psRoles)
               {
                  // Roles are assigned to the connection's user principal name, and the boolean
                  // result sets Finished or Failure through the callback.
                  bool bIsAssigned = await psClient.ServiceRoleAssignment.CreateManagementRoleAssignmentAsync(psRole.Role, connection.UserPrincipalName, cancellation);
                  OnRoleAssignmentCallback(psRole, bIsAssigned);
               }
               return true;
            }
            catch (Exception ex)
            {
               var unfinishedSteps = steps.Where(step => step.ActionStatus != CheckActionState.Finished);
               unfinishedSteps.ForEach(step => OnUpdateRoleConfigurationStatus(step, ex));
               if (ex is RuntimeException rex && (rex.IsAccessDeniedException() || rex.IsCommandNotFoundException()))
               {
                  if (!OnAccessDeniedException(false, cancellation))
                  {
                     return false;
                  }

                  if (psClient != null)
                     await m_serviceExchange.ResetPsSession(psClient, cancellation);

                  psClient = null;
                  continue;
               }

               throw;
            }
         }
      }
      /// <summary>
      /// Builds the client from Configuration.ConfigureConnection() cast to ExchangeConnection, not
      /// from the connection passed to the verify and assign hooks.
      /// </summary>
      protected virtual async Task<IPsClient> ConnectPsClient(CancellationToken cancellation)
      {
         var connection = Configuration.ConfigureConnection() as ExchangeConnection;
         return await m_serviceExchange.ConnectPsAsync(connection, cancellation);
      }

      /// <summary>
      /// Matches on Role.Type alone, so when two steps share a type the first one in
      /// ConfigurationSteps wins; returns null when none matches.
      /// </summary>
      protected ConfigurationStepRoleViewModel? FindRoleConfigurationStep(RoleDesc role)
      {
         var configurationStep = (from step in RoleConfigurationSteps where step.Role.Type == role.Type select step).FirstOrDefault();
         return configurationStep;
      }
      /// <summary>
      /// Sets the status and the description text. Finished, Warning and Failure also replace
      /// ErrorReport with a report naming RoleAssignee, while NotStarted and InProgress keep the
      /// earlier report. Any other state changes only ActionStatus.
      /// </summary>
      protected void UpdateRoleVerificationStatus(ConfigurationStepRoleViewModel step, CheckActionState state)
      {
         step.ActionStatus = state;

         switch (state)
         {
            case CheckActionState.NotStarted:
               step.Description = $"Check if role '{step.Role.DisplayName}' is assigned to admin account";
               break;

            case CheckActionState.InProgress:
               step.Description = $"Checking if role '{step.Role.DisplayName}' is assigned to admin account";
               break;

            case CheckActionState.Finished:
               step.Description = $"Role '{step.Role.DisplayName}' is assigned to admin account";
               step.ErrorReport = new DefaultErrorMessageReport(step.Url, $"Role '{step.Role.DisplayName}' is assigned to admin account '{RoleAssignee}'.\n\n{step.UsageDescription}");
               break;

            case CheckActionState.Warning:
            case CheckActionState.Failure:
               step.Description = $"Role '{step.Role.DisplayName}' is not assigned to admin account";
               step.ErrorReport = new DefaultErrorMessageReport(step.Url, $"Role '{step.Role.DisplayName}' is not assigned to admin account '{RoleAssignee}'.\n\n{step.UsageDescription}");
               break;
         }
      }
      /// <summary>
      /// Used for every unfinished step when verification throws. The report names both accounts
      /// and adds the exception message.
      /// </summary>
      protected virtual void OnUpdateRoleVerificationStatus(ConfigurationStepRoleViewModel step, Exception ex)
      {
         step.ActionStatus = CheckActionState.Failure;
         step.Description = $"Failed to check if role '{step.Role.DisplayName}' is assigned to admin account";
         step.ErrorReport = new DefaultErrorMessageReport(step.Url, $"Failed to check, using account '{SuperUserPrincipalName}', if role '{step.Role.DisplayName}' is assigned to account '{RoleAssignee}'.\n\n{step.UsageDescription}\n\n{ex.Message}");
      }

      /// <summary>
      /// Assignment counterpart of UpdateRoleVerificationStatus. NotStarted has no case here, so it
      /// only sets ActionStatus; Finished, Warning and Failure replace ErrorReport with a report
      /// naming both accounts.
      /// </summary>
      protected void UpdateRoleConfigurationStatus(ConfigurationStepRoleViewModel step, CheckActionState state)
      {
         step.ActionStatus = state;

         switch (state)
         {
            case CheckActionState.InProgress:
               step.Description = $"Assigning role '{step.Role.DisplayName}' to admin account";
               break;

            case CheckActionState.Finished:
               step.Description = $"Role '{step.Role.DisplayName}' successfully assigned to admin account";
               step.ErrorReport = new DefaultErrorMessageReport(step.Url, $"The '{step.Role.DisplayName}' role was successfully assigned to admin account '{RoleAssignee}' using account '{SuperUserPrincipalName}'.\n\n{step.UsageDescription}");
               break;

            case CheckActionState.Warning:
            case CheckActionState.Failure:
               step.Description = $"Failed to assign role '{step.Role.DisplayName}' to admin account";
               step.ErrorReport = new DefaultErrorMessageReport(step.Url, $"Failed to assign the '{step.Role.DisplayName}' role to admin account '{RoleAssignee}' using account '{SuperUserPrincipalName}'.\n\n{step.UsageDescription}");
               break;
         }
      }
      /// <summary>
      /// Writes the same text as the Failure case of UpdateRoleConfigurationStatus, with the
      /// exception message added.
      /// </summary>
      protected virtual void OnUpdateRoleConfigurationStatus(ConfigurationStepRoleViewModel step, Exception ex)
      {
         step.ActionStatus = CheckActionState.Failure;
         step.Description = $"Failed to assign role '{step.Role.DisplayName}' to admin account";
         step.ErrorReport = new DefaultErrorMessageReport(step.Url, $"Failed to assign the '{step.Role.DisplayName}' role to admin account '{RoleAssignee}' using account '{SuperUserPrincipalName}'.\n\n{step.UsageDescription}\n\n{ex.Message}");
      }
   }
}
