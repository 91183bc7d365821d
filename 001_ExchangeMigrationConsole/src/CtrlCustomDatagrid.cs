/*
 * Extends the WPF DataGrid for view-model binding. Every selection change copies the grid's
 * selected items into a bindable dependency property. A Delete key press is swallowed before the
 * grid acts on it. A relay command selects every row. A plain event is raised each time the items
 * source is replaced.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using C2Wpf.Common.Mvvm;

using ExchangeMigration.Console.ViewModels;

namespace ExchangeMigration.Console
{
	internal class CtrlCustomDatagrid : DataGrid
	{
		public CtrlCustomDatagrid()
		{
			// SelectedItems is not bindable, so every selection change copies it into
			// SelectedItemsList for view-model binding.
			SelectionChanged += OnEventDataGridSelectionChanged;

			// Marking Delete as handled in the preview stage stops the grid from handling the key,
			// such as deleting rows.
			PreviewKeyDown += OnEventKeyPressed;

			// Wraps SelectAll so a binding or button can trigger it as a command.
			CommandSelectAllMailboxes = new RelayCommand(OnCommandSelectAllMailboxes);
		}

		public static readonly DependencyProperty SelectedItemsListProperty =
			DependencyProperty.Register("SelectedItemsList", typeof(IList), typeof(CtrlCustomDatagrid), new PropertyMetadata(null));

		public RelayCommand CommandSelectAllMailboxes { get; private set; }

		public IList SelectedItemsList
		{
			get => (IList)GetValue(SelectedItemsListProperty);
			set => SetValue(SelectedItemsListProperty, value);
		}

		public event EventHandler ItemsSourceChange;

		private void OnCommandSelectAllMailboxes()
		{
			SelectAll();
		}

		private void OnEventDataGridSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Each change stores a new ArrayList snapshot. The property therefore gets a new
			// reference every time, and later changes to SelectedItems do not alter the copy
			// already handed out.
			SelectedItemsList = new ArrayList(SelectedItems);
		}

		private void OnEventKeyPressed(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Delete)
			{
				e.Handled = true;
			}
		}

		protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
		{
			base.OnItemsSourceChanged(oldValue, newValue);

			// Raised after the base call, so handlers run once the grid has processed the new
			// source.
			ItemsSourceChange?.Invoke(this, EventArgs.Empty);
		}
	}
}
