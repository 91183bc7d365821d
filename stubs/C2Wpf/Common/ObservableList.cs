// Stand-in for the maker's C2Wpf.Common.ObservableList<T>: an ObservableCollection that can take
// many items with one notification. Uses no WPF type, so view models using it run without WPF.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace C2Wpf.Common
{
    /// <summary>
    /// Observable collection with AddRange.
    /// </summary>
    public class ObservableList<T> : ObservableCollection<T>
    {
        public ObservableList()
        {
        }

        public ObservableList(IEnumerable<T> elements) : base(elements)
        {
        }

        /// <summary>
        /// Appends the items in order, then raises Count, Item[] and a single Reset change
        /// (WPF views reject multi-item Add notifications). Nothing is raised for no items.
        /// </summary>
        public void AddRange(IEnumerable<T> elements)
        {
            CheckReentrancy();
            int nCount = Items.Count;
            foreach (T element in elements)
                Items.Add(element);
            if (Items.Count == nCount)
                return;

            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
