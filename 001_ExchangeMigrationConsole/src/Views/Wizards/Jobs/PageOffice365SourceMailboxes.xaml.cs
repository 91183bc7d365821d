/*
 * Code-behind for the Office 365 source mailbox page. After initialization it sorts the inclusion
 * and exclusion lists by Text, and it opens the include-filter context menu next to the
 * add-inclusion button. It blocks changes to an already selected connection when the view model
 * reports the connection as not editable. There is a single menu handler here, with the menu logic
 * written inline rather than in a shared helper.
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
	/// Interaction logic for PageOffice365SourceMailboxes.xaml
	/// </summary>
	public partial class PageOffice365SourceMailboxes : System.Windows.Controls.UserControl
	{
		public PageOffice365SourceMailboxes()
		{
			InitializeComponent();
		}

		#region Base overrides

		protected override void OnInitialized(System.EventArgs e)
		{
			base.OnInitialized(e);

			#region Sortowanie list

			// Sorting by Text keeps list entries ordered as items are added.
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

				// A missing key makes FindResource throw, which lands in the catch below. The null
				// check only handles a resource of another type.
				System.Windows.Controls.ContextMenu menu = FindResource("MenuIncludeFilters") as System.Windows.Controls.ContextMenu;
				if (menu == null) return;

				menu.PlacementTarget = button;
				menu.Placement = System.Windows.Controls.Primitives.PlacementMode.Right;
				menu.IsOpen = true;
			}
			catch (System.Exception)
			{
				// swallow
			}
		}

		private void OnConnectionsDropDownOpened(object sender, System.EventArgs e)
		{
			try
			{
				PageOffice365SourceMailboxesViewModel model = DataContext as PageOffice365SourceMailboxesViewModel;
				if (model == null) return;

				if (model.IsConnectionEditable)
					return;

				if (model.ConnectionsComboBox.SelectedItem == null)
					return;

				// The message is shown before the drop-down is closed, and the resource string
				// takes "source" as its argument.
				model.ServiceDialogs.ShowDialog(new DlgTemplateMessageBoxViewModel(string.Format(Properties.Resources.IDS_PAGE_SOURCE_MAILBOXES_CANT_CHAGE_SOURCE_SERVER, "source"), Urls.UrlManageConnectionsReconfiguration));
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
