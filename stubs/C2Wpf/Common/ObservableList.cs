// Stand-in for the maker's C2Wpf.Common.ObservableList<T>: an ObservableCollection that can take
// many items with one notification. Uses no WPF type, so view models using it run without WPF.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace C2Wpf.Common
{
    /// <summary>
    /// Observable collection with AddRange and RemoveAll.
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

        /// <summary>
        /// Removes the items that match, then raises the same notifications as AddRange; returns
        /// how many were removed.
        /// </summary>
        public int RemoveAll(Predicate<T> match)
        {
            CheckReentrancy();
            int nRemoved = 0;
            for (int i = Items.Count - 1; i >= 0; i--)
            {
                if (match(Items[i]))
                {
                    Items.RemoveAt(i);
                    nRemoved++;
                }
            }
            if (nRemoved == 0)
                return 0;

            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            return nRemoved;
        }
    }
}
