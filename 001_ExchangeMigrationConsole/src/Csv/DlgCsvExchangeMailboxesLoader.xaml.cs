using System;
using System.Windows;
using ExchangeMigration.Console.ViewModels.Csv;

namespace ExchangeMigration.Console.Csv
{
    /// <summary>
    /// Reads the mailboxes of a CSV job and their targets: file options, a preview, and which
    /// column holds each mailbox field.
    /// </summary>
    public partial class DlgCsvExchangeMailboxesLoader : Window
    {
        public DlgCsvExchangeMailboxesLoader()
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

            if (DataContext is CsvExchangeMailboxesLoaderViewModel viewModel)
            {
                viewModel.ActionFinish = () => DialogResult = true;
                viewModel.PreviewChanged += (sender, args) => CsvPreviewGrid.Show(m_wndGridPreview, viewModel.Preview);
                CsvPreviewGrid.Show(m_wndGridPreview, viewModel.Preview);
            }
        }
    }
}
