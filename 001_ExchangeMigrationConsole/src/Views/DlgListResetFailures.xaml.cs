using C2Wpf.Controls.Views;

namespace ExchangeMigration.Console.Views
{
    /// <summary>
    /// Lists the mailboxes whose migration state could not be reset.
    /// </summary>
    public partial class DlgListResetFailures : DialogWindow
    {
        public DlgListResetFailures()
        {
            InitializeComponent();
        }
    }
}
