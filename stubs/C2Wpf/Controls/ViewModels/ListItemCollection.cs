// Stand-in for the maker's C2Wpf.Controls.ViewModels.ListItemCollection<T>: the bound list of a list control, taking
// and dropping several entries with one notification. Uses no WPF type.
using System.Collections.Generic;
using System.Linq;
using C2Wpf.Common;

namespace C2Wpf.Controls.ViewModels
{
    public class ListItemCollection<T> : ObservableList<T> where T : ListItemModel
    {
        public ListItemCollection()
        {
        }

        public ListItemCollection(IEnumerable<T> items) : base(items)
        {
        }

        /// <summary>
        /// Appends the items in order.
        /// </summary>
        public void Add(IEnumerable<T> items)
        {
            AddRange(items);
        }

        /// <summary>
        /// Removes every entry equal (by the entries' own equality) to one of items; returns how many.
        /// </summary>
        public int Remove(IEnumerable<T> items)
        {
            var comparer = EqualityComparer<T>.Default;
            var removed = items.ToList();
            return RemoveAll(entry => removed.Any(item => comparer.Equals(entry, item)));
        }
    }
}
