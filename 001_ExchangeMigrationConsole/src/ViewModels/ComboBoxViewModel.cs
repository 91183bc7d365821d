using System;
using System.Linq;
using System.Collections.Generic;
using C2Common;
using C2Wpf.Common;
using ExchangeMigration.Console.Models;
using C2Wpf.Common.Mvvm;

namespace ExchangeMigration.Console.ViewModels
{
    /// <summary>
    /// Represents view model for the combo box list.
    /// </summary>
    public class ComboBoxViewModel : ViewModelBase
    {
        #region Private Members

        /// <summary>
        /// Represents current selected item in the combo box.
        /// </summary>
        protected ComboBoxItemModel m_selectedItem;

        #endregion

        #region Public Methods & Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="items">The items collections to show in the combo box.</param>
        public ComboBoxViewModel(IEnumerable<ComboBoxItemModel> items)
        {
            Items = new ObservableList<ComboBoxItemModel>(items);

            // The first non-command item starts out selected. This is null if the list is empty or
            // holds only commands.
            m_selectedItem = Items.FirstOrDefault(x => !(x is ComboBoxItemCommandModel));
        }

        /// <summary>
        /// Adds the new item to the combo box.
        /// </summary>
        public virtual void AddItem(ComboBoxItemModel item)
        {
            // if an item with the same name is already present in the combo box,
            // then just select it
            ComboBoxItemModel findItem = Items.FirstOrDefault(x => x.DisplayName == item.DisplayName);
            // Names are compared case-sensitively here, but ReloadItems matches names ignoring
            // case.
            if (findItem != null)
            {
                SelectedItem = findItem;

                return;
            }

            // if a command item has been attached to box, insert item before the command item
            var commandsCount = Items.Count(command => command is ComboBoxItemCommandModel);
            // With no commands the new item is added at the end and is not selected. A name match
            // above still selects the existing item.
            if (commandsCount == 0)
            {
                Items.Add(item);
            }
            else
            {
                // Commands are kept at the end of the list. For example, with 5 items of which 2
                // are commands, the item goes in at index 3, just ahead of them.
                Items.Insert(Items.Count - commandsCount, item);

                SelectedItem = item;
            }
        }

        /// <summary>
        /// Reloads items in the combobox.
        /// </summary>
        /// <param name="items">The items to reload.</param>
        public virtual void ReloadItems(IEnumerable<ComboBoxItemModel> items)
        {
            // make a copy of selected item to restore after combo list update
            var copyOfSelecteItem = SelectedItem;

            // store and remove already attached commands to box
            var restoreCommands = new List<ComboBoxItemCommandModel>(Items.OfType<ComboBoxItemCommandModel>());

            // Commands are saved first because Clear would drop them. They are added again last so
            // they stay at the end.
            Items.Clear();
            Items.AddRange(items);

            // restore all filter commands
            Items.AddRange(restoreCommands);

            // When nothing was selected, or a command was selected, the selection falls back to
            // the first real item.
            if (copyOfSelecteItem == null)
            {
                // select first mailbox filter
                SelectedItem = Items.FirstOrDefault(x => x != null && !(x is ComboBoxItemCommandModel));

                return;
            }

            // here we try to get the same selected item in the new list of items
            var finditem = Items.FirstOrDefault(x =>
            x.DisplayName.Equals(copyOfSelecteItem.DisplayName, StringComparison.OrdinalIgnoreCase) &&
            !(x is ComboBoxItemCommandModel));

            // If the old selected item is gone from the new list, the first real item is selected
            // instead. This is null if there is none.
            if (finditem == null)
            {
                // select first mailbox filter
                finditem = Items.FirstOrDefault(x => x != null && !(x is ComboBoxItemCommandModel));
            }

            SelectedItem = finditem;
        }

        /// <summary>
        /// Selects the item by predicate function.
        /// </summary>
        /// <returns>True if one of items matches the predicated criteria.</returns>
        public Boolean SelectItem<T>(Predicate<T> predicate) where T: ComboBoxItemModel
        {
            Ensure.ParamNotNull(predicate, nameof(predicate));

            foreach (var item in Items.OfType<T>())
            {
                if (predicate(item))
                {
                    SelectedItem = item;

                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a elements collection of a combo box.
        /// </summary>
        public ObservableList<ComboBoxItemModel> Items { get; private set; }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        public virtual ComboBoxItemModel SelectedItem
        {
            get
            {
                return m_selectedItem;
            }

            set
            {
                // The index is taken before the assignment. After it, m_selectedItem already
                // points at the command.
                var previousIndex = Items.IndexOf(m_selectedItem);

                SetProperty(ref m_selectedItem, value);

                // if there is a command attached to item, then just execute it
                if (value is ComboBoxItemCommandModel command)
                {
                    // make a post for to save UI responsive
                    System.Threading.SynchronizationContext.Current.Post(new System.Threading.SendOrPostCallback(o =>
                    {
                        ComboBoxItemModel curItem = null;

                        // restore previous selected value
                        if (-1 < previousIndex && previousIndex < Items.Count)
                        {
                            curItem = Items[previousIndex];
                        }
                        // SetProperty is used instead of the property setter so that restoring the
                        // selection does not run a command or raise SelectedItemChanged.
                        SetProperty(ref m_selectedItem, curItem);

                        command.Execute();
                    }), null);
                }
                else
                {
                    // Only real items raise the event. Selecting a command never notifies
                    // listeners.
                    SelectedItemChanged?.Invoke(value);
                }
            }
        }

        #endregion

        #region Public Events

        /// <summary>
        /// The event called when the combo box list item has been changed.
        /// </summary>
        public event Action<ComboBoxItemModel> SelectedItemChanged;

        #endregion
    }
}
