/*
 * View model for the dialog that edits the display-name format used when creating new mailboxes;
 * the placeholder editing itself comes from the base builder. It adds a command that inserts the
 * exact-display-name placeholder and overrides OK and Learn More. Both the insert command and OK
 * read IsDisplayNameAvailable from the base. When no display name is available, they show a
 * warning with the CSV-loading help link instead of going ahead.
 */
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Console.ViewModels.Csv;
using System;
using C2Wpf.Common.Mvvm;
using C2ExchangeMigration.Common.Configuration;
using C2WinUI;
using C2ExchangeMigration.Common.Settings.Automatch;
using C2ExchangeMigration.Common.Extensions;

namespace ExchangeMigration.Console.ViewModels.MailboxMatching
{
    internal class DlgNewUserDisplayNameFormatViewModel : PlaceholdersBuilderDisplayNameViewModel
    {
        public RelayCommand CommandInsertExactDisplayName { get; private set; }

        public DlgNewUserDisplayNameFormatViewModel(IDialogServiceEx dialogService)
            : base(dialogService)
        {
            CommandInsertExactDisplayName = new RelayCommand(OnCommandInsertExactDisplayName);
        }

        /// <summary>
        /// Chains to the first constructor so the insert command exists before SetPlaceholder seeds
        /// the text with the given placeholder.
        /// </summary>
        public DlgNewUserDisplayNameFormatViewModel(IDialogServiceEx dialogService, PlaceholderDisplayName placeholder)
            : this(dialogService)
        {
            SetPlaceholder(placeholder);
        }

        private void OnCommandInsertExactDisplayName()
        {
            try
            {
                // The exact-display-name placeholder only makes sense when the data has a display
                // name, so insertion is refused with a warning.
                if (!IsDisplayNameAvailable)
                {
                    var viewModel = new DlgTemplateMessageBoxViewModel(
                        string.Format(Resources.IDS_WARNING_FMT_FORMAT_REQUIRED_FILED_MISSING, "Display Name", Resources.IDS_CREATE_MAILBOX_FORMAT_PLACEHOLDER_EXACT_DISPLAYNAME),
                        CHelpConfigLoader<HelpConfig>.Load().UrlHelpLoadMailboxFromCSV);

                    m_dialogService.ShowDialog(viewModel);
                    return;
                }

                // The model pairs the label shown to the user with the token resource that the
                // format text stores.
                SetPlaceholder(new PlaceholderModel(
                    Resources.IDS_CREATE_MAILBOX_FORMAT_PLACEHOLDER_EXACT_DISPLAYNAME,
                    C2ExchangeMigration.Common.Properties.Resources.IDS_PLACEHOLDER_DISPLAY_NAME));
            }
            catch (Exception)
            {
            }
        }

        protected override void OnCommandLearnMore()
        {
            try
            {
                C2Common.HyperlinkNavigator.Open(CHelpConfigLoader<HelpConfig>.Load().UrlHelpAutomatachNameFormat);
            }
            catch (Exception)
            {
            }
        }

        protected override void OnCommandButtonOk()
        {
            // OK is blocked only when the text uses the token, compared ignoring case. For
            // example, "{displayname} (new)" with no display name available shows the warning and
            // keeps the dialog open, while "{FirstName}" passes.
            if (!IsDisplayNameAvailable && PlaceholderText.Contains("{DisplayName}", StringComparison.OrdinalIgnoreCase))
            {
                var viewModel = new DlgTemplateMessageBoxViewModel(
                    string.Format(Resources.IDS_WARNING_FMT_FORMAT_REQUIRED_FILED_MISSING, "Display Name", Resources.IDS_CREATE_MAILBOX_FORMAT_PLACEHOLDER_EXACT_DISPLAYNAME),
                    CHelpConfigLoader<HelpConfig>.Load().UrlHelpLoadMailboxFromCSV);

                m_dialogService.ShowDialog(viewModel);
                return;
            }

            base.OnCommandButtonOk();
        }
    }
}
