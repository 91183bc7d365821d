/*
 * Keeps an Exchange server version combo box and a PageMapiServerConnectionViewModel in step in
 * both directions. When the data context changes, the page moves its subscription to the new view
 * model's ExchangeServerVersionChanged event and selects the item matching that model's current
 * version. A user's selection flows back by writing the chosen item's Tag, or 0 when nothing is
 * selected, into ExchangeServerVersion.
 */
using ExchangeMigration.Console.ViewModels.Wizards.Connections;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ExchangeMigration.Console.Views.Wizards.Connections
{
    /// <summary>
    /// Interaction logic for PageMapiServerConnection.xaml
    /// </summary>
    public partial class PageMapiServerConnection : UserControl
    {
        public PageMapiServerConnection()
        {
            InitializeComponent();

            this.DataContextChanged += OnDataContextChanged;

            // Each Tag is a boxed int, and both handlers below cast it back with (int), so any
            // item added later needs an int Tag as well.
            ComboBoxExchangeServerVersions.Items.Add(new ComboBoxItem() { Content = "Exchange Server 2010", Tag = 14 });
            ComboBoxExchangeServerVersions.Items.Add(new ComboBoxItem() { Content = "Exchange Server 2013", Tag = 15 });
        }

        #region Methods

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                var oldViewModel = e.OldValue as PageMapiServerConnectionViewModel;
                // Detaching from the old view model stops it from driving this page's selection
                // after it has been replaced.
                if (oldViewModel != null)
                {
                    oldViewModel.ExchangeServerVersionChanged -= OnExchangeServerVersionChanged;
                }

                var newViewModel = e.NewValue as PageMapiServerConnectionViewModel;
                if (newViewModel != null)
                {
                    newViewModel.ExchangeServerVersionChanged += OnExchangeServerVersionChanged;
                    // Called once right away so the selection shows the version the view model
                    // already holds, not only later changes.
                    OnExchangeServerVersionChanged(newViewModel.ExchangeServerVersion);
                }
            }
            catch (Exception) { }
        }

        private void OnExchangeServerVersionChanged(int nVersion)
        {
            try
            {
                // The first item whose Tag equals nVersion is selected; if none matches, for
                // example 0, the current selection is left as it is.
                foreach (ComboBoxItem comboBoxItem in ComboBoxExchangeServerVersions.Items)
                {
                    if (((int)comboBoxItem.Tag) == nVersion)
                    {
                        comboBoxItem.IsSelected = true;
                        break;
                    }
                }
            }
            catch (Exception) { }
        }

        #endregion Methods

        #region EventHandlers

        private void OnComboBoxExchangeVersionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                var viewModel = this.DataContext as PageMapiServerConnectionViewModel;
                if (viewModel == null)
                {
                    return;
                }

                // An empty AddedItems means the selection was cleared, which is stored as version
                // 0.
                if (e.AddedItems.Count == 0)
                {
                    viewModel.ExchangeServerVersion = 0;
                    return;
                }

                var comboBoxItem = e.AddedItems[0] as ComboBoxItem;
                if (comboBoxItem == null)
                {
                    return;
                }

                // For example, picking the item labelled Exchange Server 2013 writes 15.
                viewModel.ExchangeServerVersion = ((int)comboBoxItem.Tag);
            }
            catch (Exception) { }
        }

        #endregion EventHandlers
    }
}
