using System;
using System.Windows;
using ExchangeMigration.Console.ViewModels;

namespace ExchangeMigration.Console.Views
{
    /// <summary>
    /// Shows one alert, or the alerts gathered in a cumulative alert, with the HTML details the
    /// view model formats.
    /// </summary>
    public partial class DlgAlertDetails : Window
    {
        public DlgAlertDetails()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The details are HTML, so they go to the browser control, once it is shown, rather than
        /// through a binding.
        /// </summary>
        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);

            if (DataContext is DlgAlertDetailsViewModel viewModel)
                m_wndBrowserDetails.NavigateToString(viewModel.AlertFormattedDetails);
        }
    }
}
