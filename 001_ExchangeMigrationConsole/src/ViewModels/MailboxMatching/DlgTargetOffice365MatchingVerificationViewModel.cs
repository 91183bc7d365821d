/*
 * Verification dialog for Office 365 targets that relies entirely on the base EWS checks and adds
 * no steps of its own.
 */
using EVVEREL.Ews.Client.Abstractions;
using ExchangeMigration.Console.Models.MailboxMatching;
using ExchangeMigration.Console.Services;
using System.Threading;

namespace ExchangeMigration.Console.ViewModels.MailboxMatching
{
    internal class DlgTargetOffice365MatchingVerificationViewModel : DlgTargetMatchingVerificationViewModel
    {
        public DlgTargetOffice365MatchingVerificationViewModel(
             IDialogServiceEx serviceDialogs,
             TargetMatchingModel matching,
             IEwsClient ewsClientTarget)
            : base(serviceDialogs, matching, ewsClientTarget)
        {
        }

        /// <summary>
        /// Left empty because Office 365 verification needs no PowerShell lookup.
        /// </summary>
        protected override void OnWorkerOperationExecuteAdditionalSteps(
            TargetMatchingModel matching,
            CancellationToken cancellation)
        {

        }
    }
}
