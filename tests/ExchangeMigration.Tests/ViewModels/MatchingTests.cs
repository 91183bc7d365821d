using System;
using System.Linq;
using System.Threading;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Exceptions;
using C2ExchangeMigration.Common.Settings;
using ExchangeMigration.Console;
using ExchangeMigration.Console.Models.MailboxMatching;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.ViewModels;
using ExchangeMigration.Console.ViewModels.MailboxMatching;
using ExchangeMigration.Tests.MailServers;
using Xunit;

namespace ExchangeMigration.Tests.ViewModels
{
    /// <summary>
    /// Mailbox matching against the on-premises mail server stand-in (Contoso): the target user picker, the
    /// verification of a target address and the account check before listing.
    /// </summary>
    [Collection("Services")]
    public class MatchingTests
    {
        /// <summary>
        /// Starts the picker and waits up to 20 s until it lists a matching or any dialog or
        /// message appears. A timeout returns the picker as it is, so callers assert on what it
        /// holds.
        /// </summary>
        static DlgTargetUserPickerViewModel Pick(GridDialogs dialogs, C2ExchangeMigration.Common.Settings.Connections.EwsConnection connection, bool bArchive)
        {
            var picker = new DlgTargetUserPickerViewModel(dialogs, Organizations.NewService(), connection, false, bArchive);
            picker.ExecuteOperation();
            // Waiting on dialogs as well keeps a refused connection from holding the test for the
            // full 20 s.
            SpinWait.SpinUntil(() => picker.Matchings.Count > 0 || dialogs.Messages.Count + dialogs.Shown.Count > 0, 20000);
            return picker;
        }

        [Fact]
        public void PickerListsTargetUsersAndClosesOnASelectedOne()
        {
            var dialogs = new GridDialogs();
            var picker = Pick(dialogs, Organizations.Contoso(), false);

            Assert.IsType<TargetMatchingMailboxModel>(picker.Matchings.Single(m => m.EmailAddress == "anna.smith@contoso.com"));
            Assert.Equal("Dave Brown", picker.Matchings.OfType<TargetMatchingUserModel>().Single().Name);

            // With nothing selected, OK must leave the dialog open, so Close answers null. Only
            // after a selection does it close with true.
            Assert.Null(GridDialogs.Close(picker, () => picker.CommandOk.Execute(null)));
            picker.SelectedMatching = picker.Matchings.First(m => m.Name == "Bob Jones");
            Assert.True(GridDialogs.Close(picker, () => picker.CommandOk.Execute(null)));
        }

        [Fact]
        public void ArchivePickerOffersOnlyUsersWithAMailbox()
        {
            var picker = Pick(new GridDialogs(), Organizations.Contoso(), true);

            // Every entry must be an archive mailbox. The user listed without a mailbox in the
            // primary picker has nothing to offer here.
            Assert.All(picker.Matchings, m => Assert.IsType<TargetMatchingArchiveMailboxModel>(m));
            Assert.DoesNotContain(picker.Matchings, m => m.Name == "Dave Brown");
        }

        [Fact]
        public void PickerRefusesAConnectionNowReachingAnotherOrganisation()
        {
            var dialogs = new GridDialogs();
            var connection = Organizations.Contoso();
            // A stored ID different from the account's makes the picker list nothing and show a
            // single message box instead.
            connection.ValidationID = "another-organisation";

            var picker = Pick(dialogs, connection, false);

            Assert.Empty(picker.Matchings);
            Assert.IsType<DlgTemplateMessageBoxViewModel>(Assert.Single(dialogs.Shown));
        }

        [Theory]
        [InlineData("", true)]
        [InlineData("another-organisation", false)]
        public void ConnectionAccountIsVerifiedAgainstTheStoredId(string strValidationID, bool bAccepted)
        {
            var connection = Organizations.Contoso();
            connection.ValidationID = strValidationID;
            var client = Organizations.NewService().ConnectEwsAsync(connection, CancellationToken.None).Result;

            // Wait wraps the task's failure in an AggregateException, so the discrepancy is
            // checked on InnerException.
            var error = Record.Exception(() => EwsConnectionVerifier.VerifyConnectionAccount(client, connection, false, CancellationToken.None).Wait());

            Assert.Equal(bAccepted, error == null);
            if (!bAccepted)
                Assert.IsType<ConnectionDiscrepancyException>(error.InnerException);
        }

        /// <summary>
        /// Verify in the typed-address editor, its dialog played as its view plays it: the check runs when shown, a
        /// warning stays on show with the dialog open, and the dialog's button closes it without an error message.
        /// </summary>
        [Fact]
        public void VerifyShowsItsWarningUntilTheUserClosesTheDialog()
        {
            // Captured inside OnShow, because the state and the dialog result are only observable
            // while the dialog is shown.
            var shown = (CheckActionState.NotStarted, "", (bool?)null);
            var dialogs = new GridDialogs { OnShow = vm =>
            {
                var verification = (DlgTargetMatchingVerificationViewModel)vm;
                bool? result = null;
                verification.OnViewModelClose += (s, e) => result = e.DialogResult;
                // Set on this thread before ExecuteOperation so that the operation's awaits
                // capture this context.
                SynchronizationContext.SetSynchronizationContext(new OrderedSynchronizationContext());
                verification.ExecuteOperation();
                // Waits for the warning itself, not only for the run to end, so the captured
                // description is the final one.
                SpinWait.SpinUntil(() => !verification.IsRunnning && verification.OperationState == CheckActionState.Warning, 20000);
                // Here result must still be null: the warning alone must not close the dialog.
                shown = (verification.OperationState, verification.OperationDescription, result);
                // Cancel is the dialog's own button. The close it raises must add no message,
                // which is asserted below.
                verification.CommandCancel.Execute(null);
                return result;
            } };
            // The last argument makes this an archive check, which is why the expected warning
            // names the archive mailbox.
            var editor = new DlgTargetMailboxAddressEditorViewModel("bob.jones@contoso.com", Organizations.Contoso(), Organizations.NewService(), dialogs, dialogs, true);

            editor.CommandVerifyUserData.Execute(null);

            var warning = string.Format(Resources.IDS_TARGET_MATCHING_VERIFICATION_WARNING, Resources.IDS_ARCHIVE_MAILBOX_CAPITALIZED, "bob.jones@contoso.com");
            Assert.Equal((CheckActionState.Warning, warning, (bool?)null), shown);
            Assert.Empty(dialogs.Messages);
        }

        /// <summary>
        /// Anna's address is found as both a mailbox and an archive. Bob's archive is not found,
        /// which gives Warning instead of Finished.
        /// </summary>
        [Theory]
        [InlineData("anna.smith@contoso.com", false, true)]
        [InlineData("anna.smith@contoso.com", true, true)]
        [InlineData("bob.jones@contoso.com", true, false)]
        public void TypedTargetAddressIsVerifiedOnTheTarget(string strAddress, bool bArchive, bool bFound)
        {
            var connection = Organizations.Contoso();
            var service = Organizations.NewService();
            TargetMatchingModel target = bArchive
                ? new TargetMatchingArchiveMailboxModel(true, new MigrationTargetSmtpArchive(strAddress), new MatchingDescription())
                : (TargetMatchingModel)new TargetMatchingMailboxModel(true, new MigrationTargetSmtpMailbox(strAddress), new MatchingDescription());

            using (var verification = new DlgTargetOnPremisesMatchingVerificationViewModel(new GridDialogs(), target,
                service.ConnectEwsAsync(connection, CancellationToken.None).Result, service.ConnectPsAsync(connection, CancellationToken.None).Result))
            {
                SynchronizationContext.SetSynchronizationContext(new OrderedSynchronizationContext());
                verification.ExecuteOperation();
                // The states NotStarted and InProgress are excluded too, so the state asserted is
                // the outcome rather than a moment before the run began.
                SpinWait.SpinUntil(() => !verification.IsRunnning && verification.OperationState != CheckActionState.InProgress && verification.OperationState != CheckActionState.NotStarted, 20000);
                Assert.Equal(bFound ? CheckActionState.Finished : CheckActionState.Warning, verification.OperationState);
            }
        }
    }
}
