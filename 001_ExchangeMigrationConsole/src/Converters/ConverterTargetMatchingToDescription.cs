/*
 * Describes the migration action for a mailbox target match as a localized resource string. The
 * runtime type of the model decides the text. A none or inactive match means no action, and
 * archive, primary mailbox or public-folder targets give a migrate sentence. A new mailbox gives a
 * create text and a user target gives an enable-mailbox text.
 */
using System;
using System.Globalization;
using ExchangeMigration.Console.Models.MailboxMatching;
using ExchangeMigration.Console.Properties;
using C2Wpf.Common;

namespace ExchangeMigration.Console.Converters
{
    public class ConverterTargetMatchingToDescription : ValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return Resources.IDS_AUTOMATCH_REPORT_MIGRATION_ACTION_NONE;
            }

            var targetMatching = value as TargetMatchingModel;
            // Activity is checked before any of the type tests that follow, so an inactive archive
            // or mailbox match still reads as no action.
            if (targetMatching is TargetMatchingNoneModel || !targetMatching.IsActive)
            {
                return Resources.IDS_AUTOMATCH_REPORT_MIGRATION_ACTION_NONE;
            }

            if (targetMatching is TargetMatchingArchiveMailboxModel)
            {
                // The migrate format string receives the archive mailbox name as its argument.
                return string.Format(Resources.IDS_AUTOMATCH_REPORT_MIGRATION_ACTION_MIGRATE, Resources.IDS_ARCHIVE_MAILBOX);
            }

            // Public folder targets share the primary-mailbox wording rather than getting their
            // own.
            if (targetMatching is TargetMatchingMailboxModel || targetMatching is TargetMatchingPublicFoldersModel)
            {
                return string.Format(Resources.IDS_AUTOMATCH_REPORT_MIGRATION_ACTION_MIGRATE, Resources.IDS_PRIMARY_MAILBOX_IMPLICITE);
            }
            if (targetMatching is TargetMatchingNewMailboxModel)
            {
                return Resources.IDS_AUTOMATCH_REPORT_MIGRATION_ACTION_CREATE_USER_MAILBOX;
            }
            if (targetMatching is TargetMatchingUserModel)
            {
                return Resources.IDS_AUTOMATCH_REPORT_MIGRATION_ACTION_ENABLE_MAILBOX;
            }
            // An active model of any type not tested above yields null.
            return null;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
