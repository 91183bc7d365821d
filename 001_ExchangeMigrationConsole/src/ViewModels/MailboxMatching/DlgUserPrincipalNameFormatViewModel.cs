/*
 * Reuses the new-user email format dialog for user principal names. The second constructor runs
 * the base setup and then applies the given placeholder through SetPlaceholder.
 */
using C2ExchangeMigration.Common.Settings.Automatch;
using ExchangeMigration.Console.Services;

namespace ExchangeMigration.Console.ViewModels.MailboxMatching
{
    internal class DlgUserPrincipalNameFormatViewModel : DlgNewUserEmailFormatViewModel
    {
        public DlgUserPrincipalNameFormatViewModel(IDialogServiceEx dialogService)
            : base(dialogService) { }

        public DlgUserPrincipalNameFormatViewModel(IDialogServiceEx dialogService, PlaceholderEmail placeholder)
            : this(dialogService)
        {
            SetPlaceholder(placeholder);
        }
    }
}
