using System.Windows.Controls;
using System.Windows.Data;
using ExchangeMigration.Console.ViewModels.Csv;

namespace ExchangeMigration.Console.Csv
{
    /// <summary>
    /// Fills the preview grid of the CSV loader dialogs: one column per header, each row a line of
    /// the file. The preview model raises no change notification, so the dialogs call this again
    /// on the view model's PreviewChanged.
    /// </summary>
    internal static class CsvPreviewGrid
    {
        public static void Show(DataGrid grid, CsvUsersLoaderViewModel.PreviewModel preview)
        {
            grid.ItemsSource = null;
            grid.Columns.Clear();
            if (preview == null)
                return;

            for (int i = 0; i < preview.ColumnHeaders.Count; i++)
                grid.Columns.Add(new DataGridTextColumn { Header = preview.ColumnHeaders[i], Binding = new Binding("[" + i + "]") });
            grid.ItemsSource = preview.CsvPreviewData;
        }
    }
}
