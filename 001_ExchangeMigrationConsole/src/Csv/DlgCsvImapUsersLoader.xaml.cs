using System;
using System.Windows;
using ExchangeMigration.Console.ViewModels.Csv;

namespace ExchangeMigration.Console.Csv
{
    /// <summary>
    /// Reads the IMAP users of a CSV file: file options, a preview, and which column holds each
    /// user field.
    /// </summary>
    public partial class DlgCsvImapUsersLoader : Window
    {
        public DlgCsvImapUsersLoader()
        {
            InitializeComponent();
        }

        /// <summary>
        /// OK closes with true through ActionFinish; the preview follows the view model's
        /// PreviewChanged.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            if (DataContext is CsvUsersLoaderViewModel viewModel)
            {
                viewModel.ActionFinish = () => DialogResult = true;
                viewModel.PreviewChanged += (sender, args) => CsvPreviewGrid.Show(m_wndGridPreview, viewModel.Preview);
                CsvPreviewGrid.Show(m_wndGridPreview, viewModel.Preview);
            }
        }
    }
}
