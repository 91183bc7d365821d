using System.Collections.Generic;
using System.Linq;
using C2Common;
using C2Wpf.Controls.ViewModels;

namespace ExchangeMigration.Console.ViewModels
{
    /// <summary>
    /// Extension methods for list item collections.
    /// </summary>
    public static class ObservableCollectionExtension
    {
        #region Public Methods

        /// <summary>
        /// Removes the item from the collection if present and adds it at the end.
        /// </summary>
        public static void AddUnique<_value>(this ListItemCollection<_value> coll, _value newItem) where _value : ListItemModel
        {
            Ensure.ParamNotNull(coll, nameof(coll));

            // Removing first moves an existing entry to the end instead of leaving a second copy;
            // removal relies on the collection's own equality for the item.
            coll.Remove(newItem);
            coll.Add(newItem);
        }

        /// <summary>
        /// Removes the items from the collection if present and adds them at the end.
        /// </summary>
        public static void AddUnique<_value>(this ListItemCollection<_value> coll, IEnumerable<_value> newItems) where _value : ListItemModel
        {
            Ensure.ParamNotNull(coll, nameof(coll));

            // Same order as the single-item overload, so items already present end up after the
            // rest, in the order of newItems.
            coll.Remove(newItems);
            coll.Add(newItems);
        }

        /// <summary>
        /// Removes the items that occur more than once in the collection and adds the new items.
        /// </summary>
        public static void AddUnique<_value>(this ListItemCollection<_value> coll, IEnumerable<_value> newItems, IEqualityComparer<_value> equalityComparer) where _value : ListItemModel
        {
            Ensure.ParamNotNull(coll, nameof(coll));

            // Only entries that occur more than once under the comparer are removed. A new item
            // that matches exactly one existing entry still gets added next to it.
            coll.Remove(coll.GroupBy(x => x, equalityComparer)
                            .Where(group => group.Count() > 1)
                            .Select(group => group.Key));
            // The new items are added without checking them against what is left, so duplicates
            // inside newItems stay.
            coll.Add(newItems);
        }

        #endregion
    }
}
