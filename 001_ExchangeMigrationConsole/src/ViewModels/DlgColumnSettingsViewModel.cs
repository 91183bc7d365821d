/*
 * Builds the checkable column list for the column-settings dialog and refuses to close while no
 * column is checked. The constructor turns two sequences of column values into
 * ColumnCheckListItemModel entries, each labelled by its resource string, with the checked ones
 * first. The toggle command sets a whole group of items to one state. OnClosing inspects Columns
 * on every attempt to close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using C2Common;
using C2ExchangeMigration.Common.MailboxColumns;
using ExchangeMigration.Console.Models;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.ViewModels;

namespace ExchangeMigration.Console.ViewModels
{
    /// <summary>
    /// Interaction logic for DlgColumnSettings.xaml
    /// </summary>
    internal class DlgColumnSettingsViewModel : DialogViewModel
	{
        public DlgColumnSettingsViewModel(IDialogServiceEx dialogService, IEnumerable<MailboxGridColumns> listselectedColumns, IEnumerable<MailboxGridColumns> listNotSelectedColumns)
            : base(dialogService, dialogService.MessageBoxService)
        {
            CommandToggleColumns = new RelayCommand<IEnumerable>(OnCommandToggleColumns);

            Columns = CreateColumnModels(listselectedColumns, listNotSelectedColumns);
		}

        /// <summary>
        /// Holds the selected columns in their given order, followed by the unselected ones. A
        /// value present in both input lists appears twice.
        /// </summary>
        public List<ColumnCheckListItemModel> Columns { get; private set; }

        public RelayCommand<IEnumerable> CommandToggleColumns { get; private set; }

        /// <summary>
        /// Only CheckListItemModel elements take part, and each of them gets the inverse of the
        /// first one's state. For example, checked, unchecked, checked all become unchecked, so a
        /// mixed group ends up uniform.
        /// </summary>
        private void OnCommandToggleColumns(IEnumerable elements)
        {
            try
            {
                var column = elements.OfType<CheckListItemModel>().ToArray();
                // An empty selection, or one with no CheckListItemModel items, changes nothing.
                if (!column.Any())
                    return;

                var bVal = column.First().IsChecked;

                foreach (var element in column)
                {
                    element.IsChecked = !bVal;
                }
            }
            catch (Exception)
            {
            }
        }

		#region DialogViewModel

        public override bool OnClosing(bool? bDialogResult)
        {
            // Runs for every close attempt, whatever bDialogResult is, and returning false keeps
            // the dialog open. All is also true for an empty Columns list, so the warning appears
            // in that case too.
            if (Columns.All(x => x.IsChecked == false))
            {
                this.MessageBoxService.ShowWarning("No columns have been selected. Please select at least one column.");
                return false;
            }

            return base.OnClosing(bDialogResult);
        }

		#endregion DialogViewModel

        private List<ColumnCheckListItemModel> CreateColumnModels(IEnumerable<MailboxGridColumns> listselectedColumns, IEnumerable<MailboxGridColumns> listNotSelectedColumns)
        {
            // Both lists are checked for null before any item is built.
            Ensure.ParamNotNull(listselectedColumns, nameof(listselectedColumns));
            Ensure.ParamNotNull(listNotSelectedColumns, nameof(listNotSelectedColumns));

            var resultList = new List<ColumnCheckListItemModel>();

            foreach (var eColumnName in listselectedColumns)
            {
	            resultList.Add(new ColumnCheckListItemModel(eColumnName, 
					bIsChecked: true, 
					strDisplayName: eColumnName.ToResourceStringEx()
				));
            }

			foreach (var eColumnName in listNotSelectedColumns)
			{
				resultList.Add(new ColumnCheckListItemModel(eColumnName,
					bIsChecked: false,
					strDisplayName: eColumnName.ToResourceStringEx()
				));
			}
			return resultList;
        }
    }
}
