/*
 * A TextBox that accepts only text input that parses as an int and blocks spaces. It selects all
 * its content on focus or mouse down, so typing replaces the current number.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ExchangeMigration.Console
{
    #region CtrlNumericTextBox

    /// <summary>
    /// CtrlNumericTextBox
    /// </summary>
    internal class CtrlNumericTextBox : TextBox
    {
        #region Event handlers

        /// <summary>
        /// OnGotFocus
        /// </summary>
        /// <param name="e"></param>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            // Selecting after the base handler makes the next keystroke overwrite the whole value.
            SelectAll();
        }

        /// <summary>
        /// OnMouseDown
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            SelectAll();
        }


        /// <summary>
        /// OnPreviewKeyDown
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e == null)
            {
				return;
            }
            
			// Space is blocked at key level; marking it handled keeps the TextBox from inserting
			// it.
			if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
            
			base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// OnPreviewTextInput
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            if (e == null)
            {
				return;
            }

            // Empty input is rejected outright.
            if (String.IsNullOrEmpty(e.Text))
            {
                e.Handled = true;
                return;
            }

            int iNumber;
            // Each input chunk, usually one typed character, must parse as an int: "7" passes,
            // while "a" or "-" fails and is dropped.
            if (!int.TryParse(e.Text, out iNumber))
            {
                e.Handled = true;
                return;
            }

            // Only accepted input reaches the base handler and the text.
            base.OnPreviewTextInput(e);
        }
        #endregion
    }
    #endregion
}
