/*
 * Extends ObservableList<T> with an IsEmpty property kept in step with change notifications, a
 * params AddRange and a linear index search.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using C2Wpf.Common;

namespace ExchangeMigration.Console.Common
{
    internal class ObservableListEx<T> : ObservableList<T>
    {
        public bool IsEmpty => !this.Any();

        public ObservableListEx()
        {
        }

        public ObservableListEx(IEnumerable<T> elements) : base(elements)
        {
        }

        public void AddRange(params T[] elements)
        {
            this.AddRange((IEnumerable<T>)elements);
        }

        /// <summary>
        /// Scans in enumeration order and returns the position of the first match, or -1 when
        /// nothing matches or the list is empty.
        /// </summary>
        internal int FindIndex(Predicate<T> predicate)
        {
            int index = 0;
            foreach (T element in this)
            {
                if (predicate(element))
                    return index;

                index++;
            }

            return -1;
        }

        /// <summary>
        /// Every collection change is followed by a PropertyChanged for IsEmpty, raised after the
        /// base notification. Bindings therefore re-read it even when emptiness did not change.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            base.OnPropertyChanged(new PropertyChangedEventArgs("IsEmpty"));
        }
    }
}
