/*
 * Picks an icon for each CsvMailboxLoadError raised while loading mailboxes from CSV, as a
 * BitmapImage built from a relative URI. Missing source values use error icons, and missing target
 * values use the matching warning icons. Values of other types, enum members not listed here, and
 * any exception while building the image all produce null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using ExchangeMigration.Console.Csv;

namespace ExchangeMigration.Console.Converters
{
    internal class ConverterCsvMailboxErrorToIcon : IValueConverter
    {
        #region IValueConverter

        public object Convert(object value,
            Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The type test keeps null and non-enum values away from the unboxing cast below.
                if (value is CsvMailboxLoadError)
                {
                    switch ((CsvMailboxLoadError)value)
                    {
                        case CsvMailboxLoadError.NoSourceEmailProvided:
                            return new BitmapImage(new Uri("/Images/NoLoginIcon.png", UriKind.Relative));
                        case CsvMailboxLoadError.NoSourceIdProvided:
                            return new BitmapImage(new Uri("/Images/WrongIdErrorIcon.png", UriKind.Relative));
                        case CsvMailboxLoadError.NoTargetEmailProvided:
                            return new BitmapImage(new Uri("/Images/NoLoginWarningIcon.png", UriKind.Relative));
                        case CsvMailboxLoadError.NoTargetIdProvided:
                            return new BitmapImage(new Uri("/Images/WrongIdWarningIcon.png", UriKind.Relative));
                    }
                }

                return null;
            }
            catch (Exception)
            {
                // Exceptions from the Uri or BitmapImage constructors are swallowed, and the
                // binding receives null instead.
                return null;
            }
        }

        
        /// <summary>
        /// One-way converter; converting an icon back to an error is not supported.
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
        #endregion
    }
}
