/*
 * Maps each CsvLoadError from the user CSV load to an icon image: duplicated entry, missing login
 * or email, or empty password. Any other value gives null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using ExchangeMigration.Console.Csv;

namespace ExchangeMigration.Console.Converters
{
   
    internal class ConverterCsvUserErrorToIcon : IValueConverter
    {
        public object Convert(object value,
            Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // There is no type check before this cast. A null value makes the unboxing throw
                // NullReferenceException, and a value of another type makes it throw
                // InvalidCastException. The catch below turns both into null.
                switch ((CsvLoadError)value)
                {
                    case CsvLoadError.DuplicatedEntry:
                        return new BitmapImage(new Uri("/Images/DuplicatedIcon.png", UriKind.Relative));
                    case CsvLoadError.NoLoginOrEmailProvided:
                        return new BitmapImage(new Uri("/Images/NoLoginIcon.png", UriKind.Relative));
                    case CsvLoadError.EmptyPassword:
                        return new BitmapImage(new Uri("/Images/NoPasswordIcon.png", UriKind.Relative));
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// One-way converter; returns null.
        /// </summary>
        public object ConvertBack
        (
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            return null;
        }
    }
}
