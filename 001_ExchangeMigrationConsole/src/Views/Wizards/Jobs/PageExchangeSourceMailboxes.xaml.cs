/*
 * Code-behind for a source mailbox selection page. After initialization it sorts the inclusion and
 * exclusion lists by their Text property, and each add button opens a context menu from resources
 * beside itself. Opening the connections drop-down is cancelled with a message once a connection
 * is chosen and the view model marks it as not editable. Every handler swallows exceptions, so a
 * failure leaves the page unchanged instead of surfacing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ExchangeMigration.Console.ViewModels;
using ExchangeMigration.Console.ViewModels.Wizards.Jobs;
using ExchangeMigration.Console.Common;

namespace ExchangeMigration.Console.Views.Wizards.Jobs
{
	/// <summary>
	/// Interaction logic for PageExchangeSourceMailboxes.xaml
	/// </summary>
	public partial class PageExchangeSourceMailboxes : System.Windows.Controls.UserControl
	{
		public PageExchangeSourceMailboxes()
		{
			InitializeComponent();
		}

		#region Base overrides

		protected override void OnInitialized(System.EventArgs e)
		{
			base.OnInitialized(e);

			#region Sortowanie list

			// Sorting is applied to the item collection's view, so entries stay ordered by Text as
			// the bound collections change.
			ListViewInclusions.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription("Text", System.ComponentModel.ListSortDirection.Ascending));
			ListViewExclusions.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription("Text", System.ComponentModel.ListSortDirection.Ascending));
			#endregion
		}
		#endregion

		#region UI Events handling

		private void OnButtonAddInclusionClick(object sender, System.Windows.RoutedEventArgs e)
		{
			try
			{
				System.Windows.Controls.Button button = sender as System.Windows.Controls.Button;
				if (button == null) return;

				ShowContextMenu(button, true);
			}
			catch (System.Exception)
			{
				// swallow
			}
		}

		private void OnButtonAddExclusionClick(object sender, System.Windows.RoutedEventArgs e)
		{
			try
			{
				System.Windows.Controls.Button button = sender as System.Windows.Controls.Button;
				if (button == null) return;

				ShowContextMenu(button, false);
			}
			catch (System.Exception)
			{
				// swallow
			}
		}

		private void ShowContextMenu(System.Windows.Controls.Button button, bool bInclusions)
		{
			// FindResource throws when the key is missing, and the calling handlers catch that.
			// The null check covers a resource that exists but is not a ContextMenu.
			System.Windows.Controls.ContextMenu menu = FindResource(bInclusions ? "MenuInsertInclusion" : "MenuInsertExclusion") as System.Windows.Controls.ContextMenu;
			if (menu == null) return;

			menu.PlacementTarget = button;
			// Placement is relative to PlacementTarget, so the menu opens to the right of the
			// clicked button.
			menu.Placement = System.Windows.Controls.Primitives.PlacementMode.Right;
			menu.IsOpen = true;
		}

		private void OnConnectionsDropDownOpened(object sender, System.EventArgs e)
		{
			try
			{
				PageExchangeSourceMailboxesViewModel model = DataContext as PageExchangeSourceMailboxesViewModel;
				if (model == null) return;

				if (model.IsConnectionEditable)
					return;

				// With nothing selected yet, the user may still pick a first connection.
				if (model.ConnectionsComboBox.SelectedItem == null)
					return;

				model.ServiceDialogs.ShowDialog(new DlgTemplateMessageBoxViewModel(string.Format(Properties.Resources.IDS_PAGE_SOURCE_MAILBOXES_CANT_CHAGE_SOURCE_SERVER, "source"), Urls.UrlManageConnectionsReconfiguration));
				// Closing the drop-down after the message keeps the locked selection from being
				// changed.
				ComboboxConnections.IsDropDownOpen = false;
			}
			catch (System.Exception)
			{
				// swallow
			}
		}
		#endregion
	}
}
