/*
 * Code-behind for a WPF user control whose three click handlers each open the context menu
 * attached to a specific button, anchored below that button. A tooltip handler re-applies the
 * tooltip's data context whenever it opens. Any exception raised while showing a menu is caught
 * and shown in a message box captioned with the application name, so it does not escape the event
 * handler.
 */
using System;
using System.Windows;
using C2ExchangeMigration.Common;
using ExchangeMigration.Console.Properties;

namespace ExchangeMigration.Console.Views
{
	/// <summary>
	/// Interaction logic for ControlMainTabMigrationJobs.xaml
	/// </summary>
	public partial class ControlMainTabMigrationJobs : System.Windows.Controls.UserControl
	{
		public ControlMainTabMigrationJobs()
		{
			// InitializeComponent loads the XAML and assigns the named fields such as
			// m_wndButtonNewJob, so those fields are null before this call.
			this.InitializeComponent();
		}

		private void OnToolTipOpened(object sender, RoutedEventArgs e)
		{
			System.Windows.Controls.ToolTip tooltip = sender as System.Windows.Controls.ToolTip;

			if (tooltip != null)
			{
				// to force update of tooltip binding
				object temp = tooltip.DataContext;

				// Clearing DataContext and restoring it makes the bindings re-evaluate against the
				// same object, because assigning the unchanged value alone would not trigger a
				// refresh.
				tooltip.DataContext = null;
				tooltip.DataContext = temp;
			}
		}

		#region New Job Button

		private void OnButtonNewJobClick(object sender, System.Windows.RoutedEventArgs e)
		{
			try
			{
				this.m_wndButtonNewJob.ContextMenu.IsEnabled = true;
				// Placement settings are applied before IsOpen so the menu appears under the
				// button instead of at the mouse pointer.
				this.m_wndButtonNewJob.ContextMenu.PlacementTarget = this.m_wndButtonNewJob;
				this.m_wndButtonNewJob.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
				this.m_wndButtonNewJob.ContextMenu.IsOpen = true;
			}
			catch (System.Exception ex)
			{
				// IDS_ERROR_OCCURRED is used as a format string, and the exception message fills
				// its placeholder.
				System.Windows.MessageBox.Show(string.Format(ExchangeMigration.Console.Properties.Resources.IDS_ERROR_OCCURRED, ex.Message), ApplicationInfo.Name, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
			}
		}
		private void OnMatchMailboxes(object sender, System.Windows.RoutedEventArgs e)
		{
			try
			{
				this.m_wndButtonAutomatchJob.ContextMenu.IsEnabled = true;
				this.m_wndButtonAutomatchJob.ContextMenu.PlacementTarget = this.m_wndButtonAutomatchJob;
				this.m_wndButtonAutomatchJob.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
				this.m_wndButtonAutomatchJob.ContextMenu.IsOpen = true;
			}
			catch (System.Exception ex)
			{
				// Errors are reported the same way as in the New Job handler.
				System.Windows.MessageBox.Show(string.Format(ExchangeMigration.Console.Properties.Resources.IDS_ERROR_OCCURRED, ex.Message), ApplicationInfo.Name, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
			}
		}

		private void OnRefreshEmailAddresses(object sender, System.Windows.RoutedEventArgs e)
		{
			try
			{
				this.m_wndButtonRefreshEmailAddresses.ContextMenu.IsEnabled = true;
				this.m_wndButtonRefreshEmailAddresses.ContextMenu.PlacementTarget = this.m_wndButtonRefreshEmailAddresses;
				this.m_wndButtonRefreshEmailAddresses.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
				this.m_wndButtonRefreshEmailAddresses.ContextMenu.IsOpen = true;
			}
			catch (System.Exception ex)
			{
				System.Windows.MessageBox.Show(string.Format(ExchangeMigration.Console.Properties.Resources.IDS_ERROR_OCCURRED, ex.Message), ApplicationInfo.Name, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
			}
		}
		#endregion New Job Button
	}
}
