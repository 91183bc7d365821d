using System.Windows;
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.Views;

namespace ExchangeMigration.Console
{
    /// <summary>
    /// A message over a list of entries. The buttons follow the view model's MessageBoxButton:
    /// OK alone, OK and Cancel, or Yes (OK) and No (Cancel).
    /// </summary>
    public partial class DlgListMessageBox : DialogWindow
    {
        public DlgListMessageBox()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(e.NewValue is DlgListMessageBoxViewModel vm))
                return;

            bool bYesNo = vm.Buttons == MessageBoxButton.YesNo || vm.Buttons == MessageBoxButton.YesNoCancel;
            m_wndButtonOk.Content = bYesNo ? "Yes" : "OK";
            m_wndButtonCancel.Content = bYesNo ? "No" : "Cancel";
            m_wndButtonCancel.Visibility = vm.Buttons == MessageBoxButton.OK ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
