using System.Windows;

namespace ExchangeMigration.Console.Views
{
    /// <summary>
    /// Fixed message about a licensing certificate failure; its view model has no state, so OK
    /// (a cancel button) just closes it.
    /// </summary>
    public partial class DlgFixCapiMessage : Window
    {
        public DlgFixCapiMessage()
        {
            InitializeComponent();
        }
    }
}
