/*
 * Converts a bool to a WPF Visibility and back: true means Visible, or false does when Inverted is
 * set, and the other value becomes Collapsed or Hidden as Collapsing selects.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace ExchangeMigration.Console.Converters
{
    [ValueConversion(typeof(bool), typeof(Visibility))]
    internal class BooleanToVisibilityConverter : ValueConverter<bool, Visibility>
    {
        #region Constructors

        /// <summary>
        /// The defaults are not inverted and collapsing, so false removes the element without
        /// keeping its layout space.
        /// </summary>
        public BooleanToVisibilityConverter()
        {
            Inverted = false;
            Collapsing = true;
        }

        #endregion
        #region Methods

        public override Visibility Convert(bool value)
        {
            var visibility = Collapsing ? Visibility.Collapsed : Visibility.Hidden;

            if (Inverted)
                return (value == false ? Visibility.Visible : visibility);
            else
                return (value == true ? Visibility.Visible : visibility);
        }

        public override bool ConvertBack(Visibility value)
        {
            // Hidden and Collapsed both count as not visible here, so either converts back to
            // false, or to true when inverted.
            return Inverted == false ? value == Visibility.Visible : value != Visibility.Visible;
        }

        #endregion
        #region Properties

        public bool Inverted { get; set; }

        public bool Collapsing { get; set; }

        #endregion
    }
}
