using System;
using C2ExchangeMigration.Common.Settings.Automatch;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Automatch;
using ExchangeMigration.Console.Services;

namespace ExchangeMigration.Console.ViewModels
{
    /// <summary>
    /// The view model of the dialog editing one custom automatch pattern: what is read from the source mailbox
    /// and what it must match on the target user, each as text with placeholders (e.g. "{FirstName}.{LastName}").
    /// </summary>
    internal class AutomatchPatternEditorViewModel : ViewModelBase
    {
        private readonly IDialogServiceEx m_dialogService;
        private string m_strSourceSentence = string.Empty;
        private string m_strTargetSentence = string.Empty;

        public AutomatchPatternEditorViewModel(IDialogServiceEx dialogService)
        {
            m_dialogService = dialogService;
            CommandOk = new RelayCommand(OnCommandOk);
            CommandOpenLearnMoreWebsite = new RelayCommand(OnCommandOpenLearnMoreWebsite);
        }

        public AutomatchPatternEditorViewModel(IDialogServiceEx dialogService, AutomatchPattern pattern)
            : this(dialogService)
        {
            var extractor = new PlaceholdersExtractor();
            m_strSourceSentence = extractor.GenerateTextFromPlaceholders(pattern.SentenceSource);
            m_strTargetSentence = extractor.GenerateTextFromPlaceholders(pattern.SentenceTarget);
        }

        public RelayCommand CommandOk { get; private set; }

        public RelayCommand CommandOpenLearnMoreWebsite { get; private set; }

        /// <summary>
        /// Set by the view: closes it with true.
        /// </summary>
        public Action ActionFinish { get; set; }

        public string SourceSentence
        {
            get { return m_strSourceSentence; }
            set { SetProperty(ref m_strSourceSentence, value ?? string.Empty); }
        }

        public string TargetSentence
        {
            get { return m_strTargetSentence; }
            set { SetProperty(ref m_strTargetSentence, value ?? string.Empty); }
        }

        /// <summary>
        /// The pattern as edited.
        /// </summary>
        public AutomatchPattern GetPattern()
        {
            var extractor = new PlaceholdersExtractor();
            var pattern = new AutomatchPattern();
            pattern.SentenceSource.AddRange(extractor.ExtractPlaceholdersFromText(SourceSentence));
            pattern.SentenceTarget.AddRange(extractor.ExtractPlaceholdersFromText(TargetSentence));
            return pattern;
        }

        /// <summary>
        /// Both sides must be given; otherwise a warning is shown and the dialog stays open.
        /// </summary>
        private void OnCommandOk()
        {
            if (string.IsNullOrWhiteSpace(SourceSentence) || string.IsNullOrWhiteSpace(TargetSentence))
            {
                m_dialogService.MessageBoxService.ShowWarning(Properties.Resources.IDS_AUTOMATCH_PATTERN_EDITOR_VALIDATE_INFO_PATTERN_NOT_DEFINED);
                return;
            }

            ActionFinish?.Invoke();
        }

        /// <summary>
        /// Opens the help on automatch patterns; a failure is logged and shown.
        /// </summary>
        private void OnCommandOpenLearnMoreWebsite()
        {
            try
            {
                C2Common.HyperlinkNavigator.Open(C2WinUI.CHelpConfigLoader<C2ExchangeMigration.Common.Configuration.HelpConfig>.Load().UrlHelpAutomatchPattern);
            }
            catch (Exception ex)
            {
                CLogFile.Instance.LogException(ex);
                m_dialogService.MessageBoxService.ShowError(Properties.Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }
    }
}
