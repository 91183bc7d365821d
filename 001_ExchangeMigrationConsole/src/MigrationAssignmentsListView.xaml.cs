/*
 * Code-behind for the grid of migration assignments, which handles text filtering, per-job column
 * choice and order, sorting that persists across jobs, and cell edits. When the grid's items
 * source changes and the view model's job is new, the handler downloads that job's column
 * settings, rebuilds the visible columns from the archive and reapplies the saved sort. The column
 * dialog edits the same column list and uploads it for the current job. The filter is set on the
 * grid's item view and is applied on Enter or the search icon; clearing the box removes it.
 */
using C2Common.LogFile;
using C2Common.Patterns;
using C2ExchangeMigration.Common.MailboxColumns;
using ExchangeMigration.Console.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ExchangeMigration.Console.ViewModels;
using ExchangeMigration.Console.Data;
using ExchangeMigration.Console.Models;
using Visibility = System.Windows.Visibility;
using ListBox = System.Windows.Controls.ListBox;
using C2Wpf.Common.Mvvm;
using TextBox = System.Windows.Controls.TextBox;
using System.Diagnostics.CodeAnalysis;

namespace ExchangeMigration.Console
{
	public partial class MigrationAssignmentsListView
	{
		/// <summary>
		/// Ordered columns chosen for the current job; null until the first job is loaded.
		/// </summary>
		private ColumnsCollectionBase m_activeColumns;
		private IConsoleSettingsService m_serviceConsoleSettings;
		/// <summary>
		/// Job whose column settings are loaded; starts as Guid.Empty, so the first real job always
		/// loads its settings.
		/// </summary>
		private Guid m_jobID;

		/// <summary>
		/// Every column declared in XAML, kept so that columns removed from the grid can be added
		/// back later.
		/// </summary>
		private readonly List<DataGridColumn> m_columnsArchive = new List<DataGridColumn>();

		public RelayCommand CommandSelectAllMailboxes { get; private set; }

		public MigrationAssignmentsListView()
		{
			InitializeComponent();

			// Captured before any settings run, while the grid still holds all declared columns.
			m_columnsArchive.AddRange(DataGridMailboxes.Columns);
			DataGridMailboxes.ItemsSourceChange += OnDataGridItemsSourceChange;
			DataContextChanged += OnDataContextChanged;
			CommandSelectAllMailboxes = DataGridMailboxes.CommandSelectAllMailboxes;
		}

		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// The handler is only attached once the data context is the expected view model, which
			// supplies the settings service.
			if (!(DataContext is MigrationAssignmentsListViewModel viewModel))
			{
				return;
			}

			m_serviceConsoleSettings = viewModel.m_serviceConsoleSettings;

			DataGridMailboxes.PreviewKeyDown += OnDataGridMailboxesPreviewKeyDown;
		}

		private void OnDataGridMailboxesPreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return)
			{
				DataGridColumn currentColumn = DataGridMailboxes.CurrentCell.Column;

				// Enter in any other column is ignored; e.Handled is never set, so the grid still
				// processes the key.
				if (currentColumn == null || !StringComparer.OrdinalIgnoreCase.Equals(currentColumn.Header, MailboxColumnsDefinitions.TargetMailbox))
				{
					return;
				}

				if (!(DataContext is MigrationAssignmentsListViewModel viewModel))
				{
					return;
				}

				viewModel.CommandMatchTargetMailbox.Execute(null);
			}
		}

		public void FilterMailboxes()
		{
			if (DataGridMailboxes == null || DataGridMailboxes.Items == null)
			{
				return;
			}

			if (IsFilterEmpty)
			{
				if (DataGridMailboxes.Items.Filter != null)
				{
					DataGridMailboxes.Items.Filter = null;
				}
				return;
			}

			// An item matches when its display name or source email address contains the box text,
			// ignoring case. For example, "team" matches a display name of "Sales Team"; a null
			// field is skipped.
			DataGridMailboxes.Items.Filter = data =>
			{
				if (!(data is MigrationAssignmentListItem mailboxItem))
				{
					return false;
				}

				var filterValues = new List<string>();

				if (mailboxItem.Description.DisplayName != null)
				{
					filterValues.Add(mailboxItem.Description.DisplayName);
				}

				if (mailboxItem.Assignment.SourceEmailAddress != null)
				{
					filterValues.Add(mailboxItem.Assignment.SourceEmailAddress);
				}

				return filterValues.Any(strValue => strValue.IndexOf(TextBoxMailboxFilter.Text, StringComparison.OrdinalIgnoreCase) != -1);
			};
		}

		private void TextBoxMailboxFilter_KeyUp(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.Key == Key.Return)
				{
					FilterMailboxes();
				}
			}
			catch (Exception ex)
			{
				CLogFile.Instance.LogException(ex, "MigrationAssignmentsListView.TextBoxMailboxFilter_KeyUp");
			}
		}

		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Wywołanie z XAML-a")]
		private void OnSearchIconClick(object sender, RoutedEventArgs e)
		{
			try
			{
				FilterMailboxes();
			}
			catch (Exception ex)
			{
				CLogFile.Instance.LogException(ex, "MigrationAssignmentsListView.OnSearchIconClick");
			}
		}

		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Wywołanie z XAML-a")]
		private void OnClearFilterIconClick(object sender, RoutedEventArgs e)
		{
			try
			{
				TextBoxMailboxFilter.Text = string.Empty;
			}
			catch (Exception ex)
			{
				CLogFile.Instance.LogException(ex, "MigrationAssignmentsListView.OnClearFilterIconClick");
			}
		}

		private void TextBoxMailboxFilter_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				// Typing never applies a non-empty filter; only an emptied box removes it here.
				if (IsFilterEmpty)
				{
					FilterMailboxes();
				}

				TextBlockFilterInformation.Visibility = IsFilterEmpty ? Visibility.Visible : Visibility.Collapsed;
			}
			catch (Exception ex)
			{
				CLogFile.Instance.LogException(ex, "MigrationAssignmentsListView.TextBoxMailboxFilter_TextChanged");
			}
		}

		private bool IsFilterEmpty
		{
			get
			{
				// Whitespace-only text counts as empty.
				return string.IsNullOrWhiteSpace(TextBoxMailboxFilter.Text);
			}
		}

		private void OnClickChooseColumnHeader(object sender, RoutedEventArgs e)
		{
			try
			{
				// Columns that ApplyColumnsSettings left collapsed are passed to the dialog as
				// hidden.
				var hiddenColumns = new List<MailboxGridColumns>();

				foreach (var column in m_columnsArchive)
				{
					if (column.Visibility != Visibility.Visible)
					{
						hiddenColumns.Add(ColumnHelpers.ColumnNameToEnum(column.Header.ToString()));
					}
				}

				if (!(DataContext is MigrationAssignmentsListViewModel viewModel))
				{
					return;
				}

				// Needs m_activeColumns set by a loaded job; any exception here is swallowed.
				var dlg = new DlgColumnSettingsViewModel(viewModel.DialogService, m_activeColumns.Columns.ToList(), hiddenColumns);
				if (viewModel.DialogService.ShowDialog(dlg) == false)
				{
					return;
				}

				// The checked columns, kept in the dialog's order, replace the list, are applied
				// and are then uploaded for the current job.
				m_activeColumns.Columns.Clear();
				m_activeColumns.Columns.AddRange(dlg.Columns.Where(x => x.IsChecked).Select(y => y.Column));
				ApplyColumnsSettings();
				m_serviceConsoleSettings.UploadJobColumnsSettings(m_jobID, m_activeColumns);
			}
			catch (Exception)
			{
				// ignore
			}
		}

		private void ApplyColumnsSettings()
		{
			try
			{
				// An empty selection leaves the grid as it is, rather than showing no columns.
				if (!m_activeColumns.Columns.Any())
				{
					return;
				}

				DataGridMailboxes.Columns.Clear();
				m_columnsArchive.ForEach(x => x.Visibility = Visibility.Collapsed);

				var displayIndex = 0;
				foreach (var element in m_activeColumns.Columns)
				{
					// Each active column is matched to an archived column by its resource header,
					// ignoring case. Columns with no match are skipped and take no display index:
					// for [A, X, B] where X has no match, A gets index 0 and B gets index 1.
					var column = m_columnsArchive.FirstOrDefault(x => StringComparer.OrdinalIgnoreCase.Equals(x.Header.ToString(),
						ColumnHelpers.ToResourceStringEx(element)));

					if (column == null)
					{
						continue;
					}

					column.DisplayIndex = displayIndex;
					column.Visibility = Visibility.Visible;
					DataGridMailboxes.Columns.Add(column);

					displayIndex++;
				}
			}
			catch (Exception)
			{
				// Ignore
			}
		}

		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Wywołanie z XAMLA")]
		private void OnDataGridSorting(object sender, DataGridSortingEventArgs e)
		{
			try
			{
				// Saves the direction the grid is about to apply: none or descending becomes
				// ascending, and ascending becomes descending. The grid still performs the sort
				// itself.
				if (e.Column.SortDirection == null)
				{
					m_serviceConsoleSettings.SaveSortSettings(e.Column.Header.ToString(), ListSortDirection.Ascending);
				}
				else
				{
					var direction = e.Column.SortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;

					m_serviceConsoleSettings.SaveSortSettings(e.Column.Header.ToString(), direction);
				}
			}
			catch (Exception ex)
			{
				CLogFile.Instance.LogException(ex, "MigrationAssignmentsListView.OnDataGridSorting");
			}
		}

		private void OnDataGridItemsSourceChange(object sender, EventArgs e)
		{
			try
			{
				// Focuses the grid before the checks below, whether or not a job is present.
				DataGridMailboxes.Focus();

				if (!(DataContext is MigrationAssignmentsListViewModel viewModel) || viewModel.m_job == null || viewModel.m_job.ID == Guid.Empty)
				{
					return;
				}

				// The same job only needs its sort reapplied, because its columns are already in
				// place.
				if (viewModel.m_job.ID == m_jobID)
				{
					Sort();
					return;
				}

				m_jobID = viewModel.m_job.ID;
				m_activeColumns = m_serviceConsoleSettings.DownloadJobColumnsSettings(m_jobID, viewModel.m_job.MigrationJobType);

				ApplyColumnsSettings();

				if (string.IsNullOrEmpty(Properties.Settings.Default.ColumnSettingsLastSortedName))
				{
					// With no stored sort column, the source mailbox email column, ascending, is
					// saved as the default before sorting.
					m_serviceConsoleSettings.SaveSortSettings(ColumnHelpers.ToResourceStringEx(MailboxGridColumns.SourceMailboxEmail), ListSortDirection.Ascending);
				}

				Sort();
			}
			catch (Exception ex)
			{
				CLogFile.Instance.LogException(ex, "MigrationAssignmentsListView.OnDataGridItemsSourceChange");
			}
		}

		private void Sort()
		{
			// Matches the stored header name exactly and case-sensitively; if the column is not
			// currently shown, nothing is sorted.
			var sortedColumn = DataGridMailboxes.Columns.FirstOrDefault(x => x.Header.ToString() == Properties.Settings.Default.ColumnSettingsLastSortedName);
			if (sortedColumn == null)
			{
				return;
			}

			// Replaces any sort with a single key on the column's sort member path, sets the
			// header arrow to match, then refreshes the view.
			DataGridMailboxes.Items.SortDescriptions.Clear();
			DataGridMailboxes.Items.SortDescriptions.Add(new SortDescription(sortedColumn.SortMemberPath, Properties.Settings.Default.ColumnSettingsLastSortedDirection));

			DataGridMailboxes.Columns.FirstOrDefault(x => x == sortedColumn).SortDirection = Properties.Settings.Default.ColumnSettingsLastSortedDirection;
			DataGridMailboxes.Items.Refresh();
		}

		private void OnFilterFocusChange(object sender, RoutedEventArgs e)
		{
			try
			{
				var textBox = sender as TextBox;
				// The hint only changes while the box is empty: it is hidden while the box has
				// focus and shown otherwise.
				if (textBox == null || !IsFilterEmpty)
				{
					return;
				}

				TextBlockFilterInformation.Visibility = textBox.IsFocused ? Visibility.Collapsed : Visibility.Visible;
			}
			catch
			{
				// ignored
			}
		}

		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Posiada przypisane odwołanie na kontrolce, tylko w taki sposób, że tego nie widać")]
		private void OnCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
		{
			try
			{
				if (DataGridEditAction.Commit != e.EditAction)
				{
					return;
				}

				DataGridColumn column = e.Column;

				// Only committed edits in the column headed "Priority" are handled.
				if (!StringComparer.OrdinalIgnoreCase.Equals(column.Header, "Priority"))
				{
					return;
				}

				if (!(DataContext is MigrationAssignmentsListViewModel viewModel))
				{
					return;
				}

				if (!(e.EditingElement is TextBox textBox))
				{
					return;
				}

				// Non-integer text is dropped without updating; the row's item is passed through
				// an 'as' cast, so it can be null.
				if (!int.TryParse(textBox.Text, out int priority))
				{
					return;
				}

				viewModel.OnUpdatePriority(e.Row.DataContext as MigrationAssignmentListItem, priority);
			}
			catch
			{
			}
		}

		private void OnPriorityTextBoxPreviewKeyUp(object sender, KeyEventArgs e)
		{
			try
			{
				TextBox textBox = sender as TextBox;
				if (textBox == null)
				{
					return;
				}

				// On Delete, the selection is removed if there is one; otherwise the character
				// after the caret is removed. For example, "123" with the caret at 1 becomes "13"
				// with the caret kept at 1.
				var currentIndex = textBox.CaretIndex;

				if (e.Key == Key.Delete)
				{
					if (textBox.SelectionLength != 0)
					{
						textBox.Text = textBox.Text.Remove(textBox.SelectionStart, textBox.SelectionLength);
					}
					else
					{
						if (textBox.Text.Length > currentIndex)
						{
							textBox.Text = textBox.Text.Remove(currentIndex, 1);
							textBox.CaretIndex = currentIndex;
						}
					}
				}
			}
			catch (Exception)
			{
				// Ignore
			}
		}
	}
}
