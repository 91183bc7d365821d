/*
 * Chooses the status icon for a mailbox-matching target model as a relative-URI bitmap and
 * supports only the forward direction.
 */
using System;
using System.Globalization;
using System.Windows.Media.Imaging;
using C2ExchangeMigration.Common.Settings;
using ExchangeMigration.Console.Models.MailboxMatching;

namespace ExchangeMigration.Console.Converters
{
    public class ConverterAutomatchResultToImage : C2Wpf.Common.ValueConverter
    {
        #region Methods

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
        	if (value == null) { return (null); }
            var model = value as TargetMatchingModel;
            // The UserStructure mode check runs before any type test, so a model in that mode gets
            // the matched icon whatever its subtype.
            if (model.Mode == MatchingMode.UserStructure)
			{
                return (new BitmapImage(new Uri("/Images/users_match_thin.png", UriKind.Relative)));
			}

            if (model is TargetMatchingNoneModel)
			{
                return (new BitmapImage(new Uri("/Images/users_not_matched_thin.png", UriKind.Relative)));
			}

            // Mailbox, new-mailbox and user matches all share the automatic-match icon, while a
            // none match gets the not-matched icon.
            if (model is TargetMatchingMailboxModel)
            {
                return (new BitmapImage(new Uri("/Images/users_automatic_thin.png", UriKind.Relative)));
			}

			if (model is TargetMatchingNewMailboxModel)
			{
                return (new BitmapImage(new Uri("/Images/users_automatic_thin.png", UriKind.Relative)));
			}

			if (model is TargetMatchingUserModel)
			{
                return (new BitmapImage(new Uri("/Images/users_automatic_thin.png", UriKind.Relative)));
			}

        	// Any other model subtype gets no image.
        	return (null);
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion back is not supported and always yields null.
            return (null);
        }

        #endregion
    }
}
