/*
 * Reports whether the bound value equals the converter parameter. Converting back returns the
 * parameter itself.
 */
using System;
using System.Globalization;
using System.Windows;
using C2Common;

namespace ExchangeMigration.Console.Converters
{
	public class ConverterEqualityToBoolean : C2Wpf.Common.ValueConverter
	{
        public override object Convert(
           object value,
           Type   targetType,
           object parameter,
           CultureInfo culture )
        {
            // Rejects a null bound value before Equals is called on it.
            Ensure.ParamNotNull( value, "value" );

            return value.Equals( parameter );
        }

        public override object ConvertBack(
           object value,
           Type   targetType,
           object parameter,
           CultureInfo culture)
        {
            // The parameter is returned whatever the incoming boolean is, including false.
            return parameter;
        }
    }
}
