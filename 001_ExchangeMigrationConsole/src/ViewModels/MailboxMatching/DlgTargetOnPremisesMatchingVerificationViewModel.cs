/*
 * Verification dialog for on-premises targets that adds PowerShell checks to the base EWS
 * verification. For a new mailbox, it looks up the UPN and then the display name on the target and
 * warns if either is already taken.
 */
using EVVEREL.Ews.Client.Abstractions;
using EVVEREL.Powershell.Client;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings.Connections;
using ExchangeMigration.Console.Models.MailboxMatching;
using ExchangeMigration.Console.Services;
using System;
using System.Threading;
using C2Common;

namespace ExchangeMigration.Console.ViewModels.MailboxMatching
{
    internal class DlgTargetOnPremisesMatchingVerificationViewModel : DlgTargetMatchingVerificationViewModel
    {
        private readonly IPsClient m_psClientTarget;

        public DlgTargetOnPremisesMatchingVerificationViewModel(IDialogServiceEx serviceDialogs,
            TargetMatchingModel matching,
            IEwsClient ewsClientTarget,
            IPsClient psClientTarget)
            : base(serviceDialogs, matching, ewsClientTarget)
        {
            // The PowerShell client is required because every new-mailbox check below depends on
            // it.
            Ensure.ParamNotNull(psClientTarget, nameof(psClientTarget));

            m_psClientTarget = psClientTarget;
        }

        protected override void OnWorkerOperationExecuteAdditionalSteps(
            TargetMatchingModel matching,
            CancellationToken cancellation)
        {
            // Only new-mailbox models carry a UPN and name to check; existing-mailbox matches
            // return here with nothing added.
            if (!(matching is TargetMatchingNewMailboxModel userMailboxExchange))
            {
                return;
            }

            // The lookup is blocked on synchronously inside the worker operation, using its
            // cancellation token.
            var testUser = m_psClientTarget
                .ServiceUsers
                .GetUserAsync(userMailboxExchange.UserPrincipalName, cancellation)
                .GetAwaiter()
                .GetResult();

            // A UPN clash is reported as a warning and ends the checks, so at most one conflict is
            // reported per run.
            if (testUser != null)
            {
                ReportProgress(
                    $"User Principal Name '{userMailboxExchange.UserPrincipalName}' is already used by another user on the target server. Provide a different UPN.",
                    CheckActionState.Warning);
                return;
            }

            // The display name goes through the same GetUserAsync lookup used for the UPN.
            testUser = m_psClientTarget
                .ServiceUsers
                .GetUserAsync(userMailboxExchange.Name, cancellation)
                .GetAwaiter()
                .GetResult();

            if (testUser != null)
            {
                ReportProgress(
                    $"Display Name '{userMailboxExchange.Name}' is already used by another user. Provide a different Display Name.",
                    CheckActionState.Warning);
                return;
            }
        }
    }
}
