using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using C2Common;

namespace ExchangeMigration.Console.Converters
{
	/// <summary>
	/// True when the bound value equals the converter parameter, as used by radio-button style
	/// bindings.
	/// </summary>
	public class ConverterEqualityToBoolean : C2Wpf.Common.ValueConverter
	{
        public override object Convert(
           object value,
           Type   targetType,
           object parameter,
           CultureInfo culture )
        {
            // A null value throws instead of comparing false.
            Ensure.ParamNotNull( value, "value" );

            // Equals is called on the value, so a boxed enum compared with a string parameter is
            // false.
            return value.Equals( parameter );
        }

        public override object ConvertBack(
           object value,
           Type   targetType,
           object parameter,
           CultureInfo culture)
        {
            // Only a checked control writes its parameter back; a cleared one leaves the source as
            // it is.
            return true.Equals( value ) ? parameter : Binding.DoNothing;
        }
    }
}
