/*
 * Restores saved parsing settings for a CSV of already-matched users and checks the column choices
 * before import. Saved settings are applied only when they were recorded for the same file the
 * base loader holds, and they set the delimiter, qualifier, header flag and column mapping.
 * Validation needs a source identity, either a login email column or both name columns, plus a
 * column to match against by email. The learn-more command opens the automatch help address from
 * the help configuration.
 */
using C2Common.LogFile;
using C2Common.Patterns;
using C2ExchangeMigration.Common;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;
using System;
using C2Wpf.Common.Mvvm;
using C2ExchangeMigration.Common.Settings;
using ExchangeMigration.Console.Common;
using C2Common;
using C2ExchangeMigration.Common.Settings.Automatch;
using ExchangeMigration.Console.Models;
using System.Linq;
using C2ExchangeMigration.Common.Configuration;
using C2WinUI;

namespace ExchangeMigration.Console.ViewModels.Csv
{
    class CsvAlreadyMatchedUsersViewModel : CsvUsersLoaderViewModel
    {
        public CsvAlreadyMatchedUsersViewModel(string strCsvFilePath,
            IDialogServiceEx dialogService,
            CsvFileParsingSettings settings,
            MigrationType migrationType) : base(strCsvFilePath, dialogService, migrationType)
        {
            ApplySettings(settings);
        }

        void ApplySettings(CsvFileParsingSettings settings)
        {
            // A null settings object or one recorded for another file path (compared ignoring
            // case) leaves the loader's current choices unchanged.
            if (settings==null || !settings.CsvFilePath.Equals(m_strCsvFileName, System.StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // check if delimiter exists list in ComboBox
            var delimiter = ComboBoxViewModelDelimiter.Items.OfType<ComboBoxItemDelimiterModel>().FirstOrDefault(d => d.DelimiterCharacter == settings.DelimiterCharacter);

            if (delimiter == null)
            {
                // add new item, labelled as the "Other" dialog labels it (the command's own label
                // would select the command); adding also selects it

                delimiter = new ComboBoxItemDelimiterModel(String.Format(Resources.IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_DELIMITER_OTHER_USER_SELECTED, settings.DelimiterCharacter), settings.DelimiterCharacter);
                ComboBoxViewModelDelimiter.AddItem(delimiter);
            }
            else
            {
                // A delimiter already listed is just selected; only an unlisted one needs a new
                // item.
                ComboBoxViewModelDelimiter.SelectedItem = delimiter;
            }

            QualifierModel qualifier = AllQualifiersCollection.FirstOrDefault(q => q.QualifierCharacter == settings.QualifierCharacter);

            // An unknown qualifier character is skipped, so the current qualifier stays selected.
            if (qualifier != null)
            {
                SelectedQualifier = qualifier;
            }

            AreHeadersAvailable = settings.FileHasHeaders;

            foreach (var settingsPair in settings.CsvColumnsDicionary)
            {
                // Each saved key maps to the column whose index equals the saved value; if no such
                // column exists now, the key is set to null.
                m_columnModels[settingsPair.Key] = ColumnsList.FirstOrDefault(c => c.ColumnIndex == settingsPair.Value);
            }

            // Raised once after all the assignments above.
            OnAnyPropertyChanged();
        }

        protected override void OnCommandLearnMore()
        {
            try
            {
                // Errors from loading the help configuration or opening the address are swallowed,
                // so the command fails without a message.
                HyperlinkNavigator.Open(CHelpConfigLoader<HelpConfig>.Load().UrlHelpAutomatchPattern);                
            }
            catch (Exception)
            {
                // ignore...
            }
        }

        protected override bool Validate()
        {
            bool bLoginEmailIsSelected = this.SelectedLoginEmailColumn != null;
            // Both name columns are needed: with only a first name and no login email, neither
            // flag is true and the general warning is shown.
            bool bNameIsSelected = SelectedFirstNameColumn != null && SelectedLastNameColumn != null;

            // validate source user
            if (bLoginEmailIsSelected || bNameIsSelected)     
            {
                // something is selected => validate matching
                if (SelectedMatchWithEmailColumn == null)
                {
                    // A source identity without a match column gets its own warning and validation
                    // fails.
                    m_dialogService.MessageBoxService.ShowWarning(Resources.IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_EMAIL_VALIDATE);
                    return false;
                }

                return true;
            }

            // nothing is selected => error
            m_dialogService.MessageBoxService.ShowWarning(Resources.IDS_AUTOMATCH_IMPORT_FROM_FILE_VALIDATE_WARNING);
            return false;
        }
    }
}
