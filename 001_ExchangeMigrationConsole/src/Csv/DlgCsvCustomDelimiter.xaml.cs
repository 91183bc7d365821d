using System;
using System.Windows;
using ExchangeMigration.Console.ViewModels.Csv;

namespace ExchangeMigration.Console.Csv
{
    /// <summary>
    /// Asks for a CSV delimiter character that is not in the predefined list.
    /// </summary>
    public partial class DlgCsvCustomDelimiter : Window
    {
        public DlgCsvCustomDelimiter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The view model finishes through ActionFinish, which closes the dialog with true.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            if (DataContext is CsvOtherDelimiterViewModel viewModel)
                viewModel.ActionFinish = () => DialogResult = true;
        }
    }
}
