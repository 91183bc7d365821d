// Stand-in for the maker's C2Wpf.Common.ValueConverter: base of the console's binding converters.
using System;
using System.Globalization;
using System.Windows.Data;

namespace C2Wpf.Common
{
    /// <summary>
    /// A WPF IValueConverter whose two directions the derived class supplies.
    /// </summary>
    public abstract class ValueConverter : IValueConverter
    {
        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        public abstract object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}
