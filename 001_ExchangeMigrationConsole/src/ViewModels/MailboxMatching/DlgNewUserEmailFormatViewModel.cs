/*
 * View model for the dialog that edits the email-address format for new mailboxes, built on an
 * SMTP placeholder builder. It adds a command that inserts the exact-email placeholder and a Learn
 * More link. Validate renders an example address from the current placeholders and accepts the
 * format only if that example is a valid email address.
 */
using EVVEREL.Ews.Client.Abstractions;
using C2Common;
using C2ExchangeMigration.Common.Configuration;
using C2ExchangeMigration.Common.Settings.Automatch;
using ExchangeMigration.Console.Automatch;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Console.ViewModels.Csv;
using System;
using C2Wpf.Common.Mvvm;
using C2WinUI;

namespace ExchangeMigration.Console.ViewModels.MailboxMatching
{
    internal class DlgNewUserEmailFormatViewModel : PlaceholdersBuilderSmtpViewModel
    {
        public RelayCommand CommandInsertExactEmail { get; private set; }

        public DlgNewUserEmailFormatViewModel(IDialogServiceEx dialogService)
            : base(dialogService)
        {
            CommandInsertExactEmail = new RelayCommand(OnCommandInsertExactEmail);
        }

        public DlgNewUserEmailFormatViewModel(IDialogServiceEx dialogService, PlaceholderEmail placeholder)
            : this(dialogService)
        {
            // Chains to the first constructor so the insert command exists before the given
            // placeholder is loaded.
            SetPlaceholder(placeholder);
        }

        private void OnCommandInsertExactEmail()
        {
            try
            {
                SetPlaceholder(new PlaceholderModel(
                    Resources.IDS_CREATE_MAILBOX_FORMAT_PLACEHOLDER_EXACT_EMAIL,
                    C2ExchangeMigration.Common.Properties.Resources.IDS_PLACEHOLDER_CREATE_EXACT_EMAIL));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Empty text is invalid. Otherwise the generator turns the placeholder structure into a
        /// sample string, and EmailValidator decides; a format whose sample lacks a valid address
        /// shape, such as "{FirstName}" alone, fails.
        /// </summary>
        protected override bool Validate()
        {
            if (String.IsNullOrEmpty(PlaceholderText))
            {
                return false;
            }

            var textGenerator = new AutomatchPatternSentenceGenerator();
            return EmailValidator.IsValidEmailAddress(textGenerator.GenerateExample(GetPlaceholderComplex(), true));
        }

        protected override void OnCommandLearnMore()
        {
            try
            {
                C2Common.HyperlinkNavigator.Open(CHelpConfigLoader<HelpConfig>.Load().UrlHelpAutomatachEmailFormat);
            }
            catch (Exception)
            {
            }
        }
    }
}
