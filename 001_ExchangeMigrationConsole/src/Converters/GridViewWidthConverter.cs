/*
 * Computes a GridView column width from two bound values, the total available width and the row
 * item, plus the column name passed as the parameter. Folder exclusion and failure items show only
 * the Reason column, sized to the total minus 80. For any other item, each column gets a third of
 * the total minus 15.
 */
using C2Common;
using C2ExchangeMigration.Common.Statistics;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace ExchangeMigration.Console.Converters
{
    public class GridViewWidthConverter : IMultiValueConverter
	{
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            Ensure.ParamNotNull(values, "values");
            Ensure.ParamNotNull(parameter, "parameter");

            // values[0] must be convertible to double, and values[1] is the item whose type
            // selects the layout.
            double totalWidth = System.Convert.ToDouble(values[0]);
            if (values[1] is FolderMigrationExclusion || values[1] is FolderMigrationFailure)
            {
                // For excluded or failed folders, every column other than Reason collapses to zero
                // width.
                if (parameter.ToString() != "Reason")
                {
                    return 0d;
                }
            }
            if ((values[1] is FolderMigrationExclusion || values[1] is FolderMigrationFailure) 
                && (parameter.ToString() == "Reason"))
            {
                // Example: with a total width of 600, Reason is 520 wide, while a normal row gives
                // each column 600 / 3 - 15 = 185.
                return (totalWidth) - 80;
            }

            
            // 3 is the number of columns. We remove 15 pixels from each
            // column to compensate for the column spacing.
            return totalWidth / 3 - 15;
        }

        public object[] ConvertBack(
           object value,
           Type[] targetTypes,
           object parameter,
           CultureInfo culture)
        {
            return null;
        }
    }
}
