using System.ComponentModel;
using System.Windows;
using C2Wpf.Controls.Views;
using ExchangeMigration.Console.ViewModels.MailboxMatching;

namespace ExchangeMigration.Console.Views.MailboxMatching
{
    /// <summary>
    /// Edits one new target user. A PasswordBox cannot be bound, so its text is kept in step with the view
    /// model's Password here (defaults regenerate it).
    /// </summary>
    public partial class DlgNewUserEditor : DialogWindow
    {
        public DlgNewUserEditor()
        {
            InitializeComponent();
            // Each view model set as DataContext is tracked, so a later change of password reaches
            // the box.
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is DlgNewUserEditorViewModel vmOld)
                vmOld.PropertyChanged -= OnViewModelPropertyChanged;
            if (e.NewValue is DlgNewUserEditorViewModel vmNew)
            {
                vmNew.PropertyChanged += OnViewModelPropertyChanged;
                // A null password shows as an empty box.
                m_wndPasswordBox.Password = vmNew.Password ?? string.Empty;
            }
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var vm = (DlgNewUserEditorViewModel)sender;
            // Setting Password raises PasswordChanged, which writes back to the view model; the
            // equality check stops that loop.
            if (e.PropertyName == nameof(DlgNewUserEditorViewModel.Password) && m_wndPasswordBox.Password != (vm.Password ?? string.Empty))
                m_wndPasswordBox.Password = vm.Password ?? string.Empty;
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is DlgNewUserEditorViewModel vm)
                vm.Password = m_wndPasswordBox.Password;
        }
    }
}
