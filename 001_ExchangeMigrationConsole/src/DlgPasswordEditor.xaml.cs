using System.Windows;
using C2Wpf.Common;
using C2Wpf.Controls.Views;

namespace ExchangeMigration.Console
{
    /// <summary>
    /// Edits a password. A PasswordBox cannot be bound, so the box starts from the view model's
    /// password and writes every change back to it.
    /// </summary>
    public partial class DlgPasswordEditor : DialogWindow
    {
        public DlgPasswordEditor()
        {
            InitializeComponent();
            DataContextChanged += (sender, e) => m_wndPassword.Password = (e.NewValue as DlgPasswordEditorViewModel)?.Password ?? string.Empty;
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is DlgPasswordEditorViewModel vm)
                vm.Password = m_wndPassword.Password;
        }
    }
}
