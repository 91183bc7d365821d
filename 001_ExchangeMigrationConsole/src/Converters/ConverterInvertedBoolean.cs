/*
 * Negates a bool in both directions, so a binding round trip restores the original value.
 */
using System.Windows;
using System;

namespace ExchangeMigration.Console.Converters
{
    internal class ConverterInvertedBoolean : ValueConverter<bool, bool>
    {
        public override bool Convert(bool value)
        {
            return (!value);
        }

        public override bool ConvertBack(bool value)
        {
            return !value;
        }
    }
}
