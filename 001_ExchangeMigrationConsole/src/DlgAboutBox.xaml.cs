/*
 * Shows the about dialog. During initialisation it fills in the version, points two links at URLs
 * from the help configuration, and sets a background image from a packed resource. Any exception
 * in that setup closes the window instead of leaving a half-filled dialog. Clicking a link opens
 * it through HyperlinkNavigator and marks the navigation handled. Open failures are ignored. The
 * close button shuts the dialog.
 */
using System;
using System.Windows;
using System.Windows.Media;
using C2Common;
using ExchangeMigration.Licensing;
using C2Wpf.Common.Mvvm;
using EVVEREL.Licensing.Models;
using EVVEREL.Licensing.Models.Exceptions;
using ExchangeMigration.Console.ViewModels;
using EVVEREL.Licensing.PublicClient.UI.ViewModels;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Configuration;
namespace ExchangeMigration.Console
{
    /// <summary>
    /// The class with a custom form about.
    /// </summary>
    public partial class DlgAboutBox: Window
    {
		public DlgAboutBox()
		{
			InitializeComponent();
		}

		protected override void OnInitialized(EventArgs e)
		{
			try
			{
				base.OnInitialized(e);

				// The main grid and both links get the same Tag value.
				this.m_wndMainGrid.Tag = "O365";
				this.m_wndProgramWebsiteLink.Tag = "O365";
                this.m_wndHomeWebsiteLink.Tag = "O365";

				string photo_path = @"pack://application:,,,/Images/Office-Migration-About-Box_background.png";

				this.m_wndVersionNumberTextBlock.Text = ApplicationInfo.Version;
                // The help configuration is loaded once for each link. A missing or malformed URL
                // makes the Uri constructor throw, and the catch below then closes the dialog.
                this.m_wndProgramWebsiteLink.NavigateUri = new Uri(C2WinUI.CHelpConfigLoader<HelpConfig>.Load().UrlProductPage);
                this.m_wndHomeWebsiteLink.NavigateUri = new Uri(C2WinUI.CHelpConfigLoader<HelpConfig>.Load().UrlCompanyPage);
                // The pack URI resolves the image from the application's own resources.
                this.Background = new ImageBrush(new System.Windows.Media.Imaging.BitmapImage(new Uri(photo_path)));
            }
			catch (Exception) { this.Close(); }
		}

		private void OnProductHyperlinkNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
		{
			try
			{
				HyperlinkNavigator.Open(e.Uri.AbsoluteUri);
				// Set only after Open returns, so a failed open leaves the event unhandled and the
				// exception is discarded.
				e.Handled = true;
			}
			catch (Exception) { }
		}

		/// <summary>
		/// The handler is wired from XAML, so code analysis sees no caller in code and the warning
		/// is suppressed.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Wywołanie jest w XAML")]
		private void OnCloseButton_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}
	}
}
