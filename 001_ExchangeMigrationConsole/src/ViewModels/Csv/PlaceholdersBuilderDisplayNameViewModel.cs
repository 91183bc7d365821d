/*
 * Turns the editor's PlaceholderText into a display-name placeholder and renders a preview
 * sentence for it. Each GenerateDescription call parses the current text again through
 * GetPlaceholderComplex, so nothing is cached between calls.
 */
using C2ExchangeMigration.Common.Settings.Automatch;
using C2Common.Patterns;
using C2Common.LogFile;
using ExchangeMigration.Console.Automatch;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Console.Properties;

namespace ExchangeMigration.Console.ViewModels.Csv
{
    internal class PlaceholdersBuilderDisplayNameViewModel : PlaceholdersBuilderViewModel
    {
        public PlaceholdersBuilderDisplayNameViewModel(IDialogServiceEx dialogService) : base(dialogService)
        {
        }

        /// <summary>
        /// Runs the dialog-service constructor first, then loads the given placeholder through
        /// SetPlaceholder.
        /// </summary>
        public PlaceholdersBuilderDisplayNameViewModel(IDialogServiceEx dialogService, PlaceholderDisplayName placeholder) : this(dialogService)
        {
            SetPlaceholder(placeholder);
        }

        protected override PlaceholderComplex GetPlaceholderComplex()
        {
            var complexPlaceholder = new PlaceholderDisplayName(new PlaceholdersExtractor().ExtractPlaceholdersFromText(PlaceholderText));
            // Count is checked before indexing, so an empty parse stays a PlaceholderDisplayName;
            // only a lone PlaceholderAnyText item becomes PlaceholderExactDisplayName.
            if (complexPlaceholder.Format.Count == 1 && complexPlaceholder.Format[0] is PlaceholderAnyText)
            {
                return new PlaceholderExactDisplayName();
            }

            return complexPlaceholder;
        }

        protected override string GenerateDescription()
        {
            try
            {
                var generator = new AutomatchPatternSentenceGenerator();
                return generator.GenerateExample(GetPlaceholderComplex(), false);
            }
            catch (System.Exception ex)
            {
                // Any failure while parsing or generating is logged and shown as the localized
                // not-valid text instead of being thrown.
                CLogFile.Instance.LogException(ex);
                return Resources.IDS_AUTOMATCH_PLACEHOLDER_EDITOR_DISPLAY_NAME_NOT_VALID;
            }
        }
    }
}
