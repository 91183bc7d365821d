/*
 * Dialog view model holding one details string, set by the constructor and read-only afterwards.
 */
using C2Wpf.Controls.ViewModels;

namespace ExchangeMigration.Console.ViewModels.MailboxMatching
{
    public class DlgAutomatchDetailsViewModel : DialogViewModel
    {
        public string Details { get; private set; }

        public DlgAutomatchDetailsViewModel(string strDetails)
        {
            Details = strDetails;
        }
    }
}
