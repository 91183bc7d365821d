using C2Wpf.Controls.Views;

namespace ExchangeMigration.Console.Views
{
    /// <summary>
    /// Chooses the columns of the mailboxes grid; Space toggles the selected entries.
    /// </summary>
    public partial class DlgColumnSettings : DialogWindow
    {
        public DlgColumnSettings()
        {
            InitializeComponent();
        }
    }
}
