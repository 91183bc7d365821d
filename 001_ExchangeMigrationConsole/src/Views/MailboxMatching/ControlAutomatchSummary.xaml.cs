using System.Windows;
using System.Windows.Controls;

namespace ExchangeMigration.Console.Views.MailboxMatching {
    /// <summary>
    /// Logika interakcji dla klasy ControlAutomatchSummary.xaml
    /// </summary>
    public partial class ControlAutomatchSummary : UserControl {
        /// <summary>
        /// Holds no code-behind logic beyond loading its XAML.
        /// </summary>
        public ControlAutomatchSummary() {
            InitializeComponent();
        }
    }
}
