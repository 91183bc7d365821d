using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using C2Wpf.Controls.Views;
using ExchangeMigration.Console.ViewModels;

namespace ExchangeMigration.Console.Views
{
    /// <summary>
    /// Picks Office 365 users by a filter text. The grid's selection is kept in the picker's
    /// ItemsSelected, which the view model reads on OK.
    /// </summary>
    public partial class DlgOffice365UsersPicker : DialogWindow
    {
        public DlgOffice365UsersPicker()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loads the users once the window is visible.
        /// </summary>
        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            (DataContext as DlgOffice365UsersPickerViewModel)?.UsersPickerViewModel.CommandSearch.Execute(null);
        }

        private void OnUsersSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!(DataContext is DlgOffice365UsersPickerViewModel viewModel))
                return;

            foreach (object item in e.RemovedItems)
                viewModel.UsersPickerViewModel.ItemsSelected.Remove(item);
            foreach (object item in e.AddedItems)
                viewModel.UsersPickerViewModel.ItemsSelected.Add(item);
        }

        private void OnUsersMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only a double click on a row counts, not one on a header or the empty area.
            if (ItemsControl.ContainerFromElement((DataGrid)sender, e.OriginalSource as DependencyObject) is DataGridRow)
                (DataContext as DlgOffice365UsersPickerViewModel)?.UsersPickerViewModel.OnItemDoubleClick();
        }
    }
}
