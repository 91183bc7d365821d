// Stand-in for the maker's C2Wpf.Common.Mvvm.BindableBase: INotifyPropertyChanged plumbing for
// models and view models. Uses no WPF type, so it runs without WPF.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace C2Wpf.Common.Mvvm
{
    /// <summary>
    /// Raises PropertyChanged for the properties its derived class sets.
    /// </summary>
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Stores value and raises PropertyChanged when it differs from the stored one; the name
        /// defaults to the calling property's. Returns whether it changed.
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string strPropertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;

            storage = value;
            OnPropertyChanged(strPropertyName);
            return true;
        }

        /// <summary>
        /// As above, naming the property by an expression such as () => Name.
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, Expression<Func<T>> property)
        {
            return SetProperty(ref storage, value, GetPropertyName(property));
        }

        protected virtual void OnPropertyChanged(string strPropertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(strPropertyName));
        }

        /// <summary>
        /// Tells bindings that every property may have changed (an empty property name).
        /// </summary>
        protected void OnAnyPropertyChanged()
        {
            OnPropertyChanged(string.Empty);
        }

        private static string GetPropertyName<T>(Expression<Func<T>> property)
        {
            var member = property?.Body as MemberExpression;
            if (member == null)
                throw new ArgumentException("The expression must name a property, e.g. () => Name.", nameof(property));
            return member.Member.Name;
        }
    }
}
