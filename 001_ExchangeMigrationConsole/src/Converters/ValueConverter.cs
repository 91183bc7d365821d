/*
 * Typed base for the converters here: the untyped overrides check the runtime type and then call
 * the typed Convert or ConvertBack that subclasses implement.
 */
using System;
using System.Globalization;

namespace ExchangeMigration.Console.Converters
{
    internal abstract class ValueConverter<_Source, _Target> : C2Wpf.Common.ValueConverter
    {
        public abstract _Target Convert(_Source value);

        public abstract _Source ConvertBack(_Target value);

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or a value of the wrong type yields the target type's default, e.g. false for
            // bool, or Visible (enum value 0) for Visibility.
            return (value is _Source ? Convert((_Source)value) : default(_Target));
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value is _Target ? ConvertBack((_Target)value) : default(_Source));
        }
    }
}
