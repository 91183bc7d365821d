/*
 * Code-behind for a CSV mailbox page that guards its source and target connection drop-downs. Both
 * handlers read the same IsConnectionEditable flag from the view model. When it is false and the
 * matching combo box already has a selection, they show the same message resource, filled with
 * "source" or "target", and close the drop-down. Exceptions are swallowed.
 */
using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.ViewModels;
using ExchangeMigration.Console.ViewModels.Wizards.Jobs;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ExchangeMigration.Console.Views.Wizards.Jobs
{
	/// <summary>
	/// Interaction logic for PageMailboxesCsv.xaml
	/// </summary>
	public partial class PageMailboxesCsv : System.Windows.Controls.UserControl
	{
		public PageMailboxesCsv()
		{
			InitializeComponent();
		}

		#region Base overrides

		protected override void OnInitialized(System.EventArgs e)
		{
			// This only defers to the base, so no list sorting is set up on this page.
			base.OnInitialized(e);
		}
		#endregion

   
		#region UI Events Handling

		private void OnSourceConnectionsDropDownOpened(object sender, System.EventArgs e)
		{
			try
			{
				PageMailboxesCsvViewModel model = DataContext as PageMailboxesCsvViewModel;
				if (model == null) return;

				if (model.IsConnectionEditable)
					return;

				// Each check looks at its own combo box selection, so one side can be locked while
				// the other, still empty, stays open.
				if (model.SourceConnectionsComboBox.SelectedItem == null)
					return;

				model.ServiceDialogs.ShowDialog(new DlgTemplateMessageBoxViewModel(string.Format(Properties.Resources.IDS_PAGE_SOURCE_MAILBOXES_CANT_CHAGE_SOURCE_SERVER, "source"), Urls.UrlManageConnectionsReconfiguration));
				ComboboxSourceConnections.IsDropDownOpen = false;
			}
			catch (System.Exception)
			{
				// swallow
			}
		}

		private void OnTargetConnectionsDropDownOpened(object sender, System.EventArgs e)
		{
			try
			{
				PageMailboxesCsvViewModel model = DataContext as PageMailboxesCsvViewModel;
				if (model == null) return;

				if (model.IsConnectionEditable)
					return;

				if (model.TargetConnectionsComboBox.SelectedItem == null)
					return;

				// The same resource string is reused, and only the inserted word differs from the
				// source handler.
				model.ServiceDialogs.ShowDialog(new DlgTemplateMessageBoxViewModel(string.Format(Properties.Resources.IDS_PAGE_SOURCE_MAILBOXES_CANT_CHAGE_SOURCE_SERVER, "target"), Urls.UrlManageConnectionsReconfiguration));
				ComboboxTargetConnections.IsDropDownOpen = false;
			}
			catch (System.Exception)
			{
				// swallow
			}
		}
		#endregion
	}
}
