using System;
using System.Windows;
using C2Common;
using C2Wpf.Controls.Views;
using ExchangeMigration.Console.ViewModels;

namespace ExchangeMigration.Console.Views
{
    /// <summary>
    /// Message box whose text comes from the template the view model names, with a "Learn more"
    /// link to its URL. Yes/OK closes with true, No and Cancel with false.
    /// </summary>
    public partial class DlgTemplateMessageBox : DialogWindow
    {
        public DlgTemplateMessageBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Picks the template and the buttons once the dialog service has set the view model.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            if (!(DataContext is DlgTemplateMessageBoxViewModel viewModel))
                return;

            m_wndContent.ContentTemplate = (TryFindResource(viewModel.TemplateName) ?? FindResource("DefaultTemplate")) as DataTemplate;

            bool bYesNo = viewModel.ButtonsConfiguration == MessageBoxButton.YesNo || viewModel.ButtonsConfiguration == MessageBoxButton.YesNoCancel;
            m_wndButtonOk.Content = bYesNo ? Properties.Resources.IDS_BUTTON_YES : Properties.Resources.IDS_BUTTON_OK;
            m_wndButtonNo.Visibility = bYesNo ? Visibility.Visible : Visibility.Collapsed;
            m_wndButtonCancel.Visibility = viewModel.ButtonsConfiguration == MessageBoxButton.OKCancel || viewModel.ButtonsConfiguration == MessageBoxButton.YesNoCancel
                ? Visibility.Visible : Visibility.Collapsed;
        }

        private void OnLearnMoreClick(object sender, RoutedEventArgs e)
        {
            try
            {
                HyperlinkNavigator.Open((DataContext as DlgTemplateMessageBoxViewModel)?.Url);
            }
            catch (Exception)
            {
            }
        }
    }
}
