/*
 * Turns an AutomatchPattern into a readable sentence for display by handing it to
 * AutomatchPatternSentenceGenerator. Null or any value that is not a pattern yields an empty
 * string.
 */
using C2ExchangeMigration.Common.Settings.Automatch;
using ExchangeMigration.Console.Automatch;
using System;
using System.Globalization;
using C2Wpf.Common;

namespace ExchangeMigration.Console.Converters
{
    public class ConverterAutomatchPatternToSentence : ValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var automatchPattern = value as AutomatchPattern;
            if (automatchPattern == null)
            {
                return string.Empty;
            }

            // A new generator is created for each conversion, so the converter itself keeps no
            // generator between calls.
            var automatchPatternSentenceGenerator = new AutomatchPatternSentenceGenerator();

            return automatchPatternSentenceGenerator.Generate(automatchPattern);
        }

        /// <summary>
        /// One-way converter: a sentence cannot be turned back into a pattern.
        /// </summary>
        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
