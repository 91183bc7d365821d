/*
 * Builds email placeholders the same way as the display-name builder: the parsed text becomes a
 * PlaceholderEmail, or a PlaceholderExactEmail when it holds a single PlaceholderAnyText item.
 * Validate adds an address check on top of the base rules, and GenerateDescription renders the
 * same example as preview text.
 */
using System;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Console.Automatch;
using C2Common.Patterns;
using C2Common.LogFile;
using EVVEREL.Ews.Client.Abstractions;
using C2ExchangeMigration.Common.Settings.Automatch;
using ExchangeMigration.Console.Properties;

namespace ExchangeMigration.Console.ViewModels.Csv
{
    internal class PlaceholdersBuilderSmtpViewModel : PlaceholdersBuilderViewModel
    {
        public PlaceholdersBuilderSmtpViewModel(IDialogServiceEx dialogService) : base(dialogService)
        {
        }

        public PlaceholdersBuilderSmtpViewModel(IDialogServiceEx dialogService, PlaceholderEmail placeholder) : this(dialogService)
        {
            SetPlaceholder(placeholder);
        }

        protected override bool Validate()
        {
            // Base rules run first, and when they fail no example is generated.
            if (!base.Validate())
            {
                return false;
            }

            AutomatchPatternSentenceGenerator generator = new AutomatchPatternSentenceGenerator();
            // Nothing here catches exceptions, so a throw from parsing or generation leaves
            // Validate.
            var email = generator.GenerateExample(GetPlaceholderComplex(), true);
            // Only examples containing '@' are checked: 'a.b' passes without the check, while
            // 'a@b' passes only if EmailValidator.IsValidEmailAddress accepts it.
            return !email.Contains("@") || EmailValidator.IsValidEmailAddress(email);
        }
        protected override string GenerateDescription()
        {
            try
            {
                AutomatchPatternSentenceGenerator generator = new AutomatchPatternSentenceGenerator();
                return generator.GenerateExample(GetPlaceholderComplex(), true);
            }
            catch (Exception ex)
            {
                CLogFile.Instance.LogException(ex);
                // Errors are logged and replaced by the generic not-valid resource string.
                return Resources.IDS_AUTOMATCH_PLACEHOLDER_EDITOR_NOT_VALID;
            }
        }

        protected override PlaceholderComplex GetPlaceholderComplex()
        {
            var complexPlaceholder = new PlaceholderEmail(new PlaceholdersExtractor().ExtractPlaceholdersFromText(PlaceholderText));
            if (complexPlaceholder.Format.Count == 1 && complexPlaceholder.Format[0] is PlaceholderAnyText)
            {
                return new PlaceholderExactEmail();
            }

            return complexPlaceholder;
        }
    }
}
