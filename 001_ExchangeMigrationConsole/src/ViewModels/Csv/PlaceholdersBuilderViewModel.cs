using System;
using System.Collections.Generic;
using System.Linq;
using C2ExchangeMigration.Common.Settings.Automatch;
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.ViewModels;
using ExchangeMigration.Console.Automatch;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;

namespace ExchangeMigration.Console.ViewModels.Csv
{
    /// <summary>
    /// Edits a pattern as text with placeholders (e.g. "{FirstName}.{LastName}"), showing an example of what it
    /// gives. OK takes the pattern as PlaceholderComplex when it is valid; the view closes on ActionFinish.
    /// </summary>
    internal abstract class PlaceholdersBuilderViewModel : DialogViewModel
    {
        protected readonly IDialogServiceEx m_dialogService;

        private string m_strPlaceholderText = string.Empty;
        private string m_strDescription = string.Empty;

        protected PlaceholdersBuilderViewModel(IDialogServiceEx dialogService)
            : base(dialogService, dialogService?.MessageBoxService)
        {
            m_dialogService = dialogService;
            IsFirstNameAvailable = IsLastNameAvailable = IsAnyTextAvailable = IsDisplayNameAvailable = true;
            CommandButtonOk = new RelayCommand(OnCommandButtonOk);
            CommandLearnMore = new RelayCommand(OnCommandLearnMore);
            CommandInsertPlaceholder = new RelayCommand<PlaceholderModel>(SetPlaceholder);
        }

        public RelayCommand CommandButtonOk { get; private set; }

        public RelayCommand CommandLearnMore { get; private set; }

        public RelayCommand<PlaceholderModel> CommandInsertPlaceholder { get; private set; }

        /// <summary>
        /// Set by the view: closes it with true.
        /// </summary>
        public Action ActionFinish { get; set; }

        /// <summary>
        /// Set by the view: selects the given text in the pattern box.
        /// </summary>
        public Action<string> HighlightText { get; set; }

        /// <summary>
        /// Where in PlaceholderText an inserted placeholder goes.
        /// </summary>
        public int CaretPosition { get; set; }

        public bool IsFirstNameAvailable { get; set; }

        public bool IsLastNameAvailable { get; set; }

        public bool IsAnyTextAvailable { get; set; }

        public bool IsDisplayNameAvailable { get; set; }

        public string PlaceholderText
        {
            get { return m_strPlaceholderText; }
            set
            {
                SetProperty(ref m_strPlaceholderText, value ?? string.Empty);
                Description = GenerateDescription();
            }
        }

        /// <summary>
        /// An example of what the pattern gives.
        /// </summary>
        public string Description
        {
            get { return m_strDescription; }
            private set { SetProperty(ref m_strDescription, value); }
        }

        /// <summary>
        /// The placeholders the view's insert menu offers: those of the names that are available.
        /// </summary>
        public IEnumerable<PlaceholderModel> Placeholders
        {
            get
            {
                var placeholders = new List<PlaceholderModel>();
                if (IsFirstNameAvailable)
                {
                    placeholders.Add(new PredefinedPlaceholderModel(Resources.IDS_AUTOMATCH_FORMAT_PLACEHOLDER_FIRST_NAME, new PlaceholderFirstName().Name));
                    placeholders.Add(new PredefinedPlaceholderModel(Resources.IDS_AUTOMATCH_FORMAT_PLACEHOLDER_FIRST_NAME_LETTER, new PlaceholderFirstLetterFirstName().Name));
                }
                if (IsLastNameAvailable)
                {
                    placeholders.Add(new PredefinedPlaceholderModel(Resources.IDS_AUTOMATCH_FORMAT_PLACEHOLDER_LAST_NAME, new PlaceholderLastName().Name));
                    placeholders.Add(new PredefinedPlaceholderModel(Resources.IDS_AUTOMATCH_FORMAT_PLACEHOLDER_LAST_NAME_LETTER, new PlaceholderFirstLetterLastName().Name));
                }
                if (IsAnyTextAvailable)
                    placeholders.Add(new PredefinedPlaceholderModel(Resources.IDS_AUTOMATCH_FORMAT_PLACEHOLDER_ANY_TEXT, new PlaceholderAnyText().Name));
                return placeholders;
            }
        }

        /// <summary>
        /// The pattern taken on OK.
        /// </summary>
        public PlaceholderComplex PlaceholderComplex { get; private set; }

        public void SetPlaceholder(PlaceholderComplex placeholder)
        {
            PlaceholderText = new PlaceholdersExtractor().GenerateTextFromPlaceholders(placeholder.Format);
            CaretPosition = PlaceholderText.Length;
        }

        /// <summary>
        /// Inserts the placeholder's text at the caret and selects it.
        /// </summary>
        public void SetPlaceholder(PlaceholderModel placeholder)
        {
            int nPosition = Math.Max(0, Math.Min(CaretPosition, PlaceholderText.Length));
            PlaceholderText = PlaceholderText.Insert(nPosition, placeholder.PlaceholdersText);
            CaretPosition = nPosition + placeholder.PlaceholdersText.Length;
            HighlightText?.Invoke(placeholder.PlaceholdersText);
        }

        /// <summary>
        /// A pattern is valid when it is not empty and uses only the placeholders available for it.
        /// </summary>
        protected virtual bool Validate()
        {
            if (string.IsNullOrEmpty(PlaceholderText))
                return false;

            return GetPlaceholderComplex().Format.All(p =>
                (IsFirstNameAvailable || !(p is PlaceholderFirstName || p is PlaceholderFirstLetterFirstName)) &&
                (IsLastNameAvailable || !(p is PlaceholderLastName || p is PlaceholderFirstLetterLastName)) &&
                (IsAnyTextAvailable || !(p is PlaceholderAnyText)) &&
                (IsDisplayNameAvailable || !(p is PlaceholderCreateExactDisplayName)));
        }

        protected abstract string GenerateDescription();

        protected abstract PlaceholderComplex GetPlaceholderComplex();

        protected virtual void OnCommandLearnMore()
        {
        }

        protected virtual void OnCommandButtonOk()
        {
            if (!Validate())
            {
                MessageBoxService?.ShowError(Resources.IDS_AUTOMATCH_PLACEHOLDER_EDITOR_NOT_VALID);
                return;
            }

            PlaceholderComplex = GetPlaceholderComplex();
            ActionFinish?.Invoke();
        }
    }
}
