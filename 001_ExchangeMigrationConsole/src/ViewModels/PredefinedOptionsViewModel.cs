/*
 * Offers three predefined automatch patterns for pairing source and target users and keeps the one
 * the user picks. The constructor builds the list, selects its first entry and wires the commands.
 * Radio buttons report an index as a string, which selects the pattern at that position, and the
 * OK command hands control back through the ActionFinish callback.
 */
using C2Common;
using C2Common.LogFile;
using C2Common.Patterns;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Automatch;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.ViewModels;
using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Model;
using ExchangeMigration.Console.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ExchangeMigration.Console.ViewModels
{
    internal class PredefinedOptionsViewModel : ViewModelBase
    {
        #region Commands

        public RelayCommand CommandOk { get; set; }
        public RelayCommand<string> CommandRadioButtonChecked { get; set; }

        #endregion

        #region Public properties

        /// <summary>
        /// Auto-property, so changing it raises no property change notification; the constructor
        /// sets it to the first predefined pattern.
        /// </summary>
        public AutomatchPattern SelectedAutomatchPattern { get; set; }
        /// <summary>
        /// Callback set by the owner; OK invokes it only when it is not null.
        /// </summary>
        public Action ActionFinish { get; set; }

        #endregion

        #region Private fields

        /// <summary>
        /// Order matters: position 0 is first and last name, 1 is exact display name and 2 is exact
        /// email, and these positions are the indexes OnCommandRadioButtonChecked accepts.
        /// </summary>
        internal readonly List<AutomatchPattern> m_listPredefinedPatterns = new List<AutomatchPattern>();

        #endregion

        #region constructors

        /// <summary>
        /// The list must be filled before index 0 is read; on the empty list the indexer would
        /// throw.
        /// </summary>
        public PredefinedOptionsViewModel()
        {
            // Init predefined patterns list
            SetupPredefinedPatterns();

            // Set selected default automatch pattern
            SelectedAutomatchPattern = m_listPredefinedPatterns[0];

            // Setup commands
            CommandOk = new RelayCommand(OnCommandOk);
            CommandRadioButtonChecked = new RelayCommand<string>(OnCommandRadioButtonChecked);
        }

        #endregion

        #region Private functions

        private void OnCommandOk()
        {
            try
            {
                ActionFinish?.Invoke();
            }
            catch (Exception exc)
            {
                // Exceptions from the callback are only logged; the user sees no message.
                CLogFile.Instance.LogException(exc);
            }
        }

        private void OnCommandRadioButtonChecked(string strIndex)
        {
            // Input that is not an integer, or an index outside the list, leaves the selection
            // unchanged, because ElementAtOrDefault returns null below zero or past the end.
            // Example: "2" selects the exact email pattern, while "3" or "x" does nothing.
            if (int.TryParse(strIndex, out int nIndex))
            {
                if (m_listPredefinedPatterns.ElementAtOrDefault(nIndex) != null)
                {
                    SelectedAutomatchPattern = m_listPredefinedPatterns[nIndex];
                }
            }
        }

        private void SetupPredefinedPatterns()
        {
            // Each pattern pairs a source sentence with a target sentence built from the same
            // placeholders, here first name followed by last name.
            AutomatchPattern automatchPatternFirstLastName = new AutomatchPattern();
            automatchPatternFirstLastName.SentenceSource.Add(new PlaceholderFirstName());
            automatchPatternFirstLastName.SentenceSource.Add(new PlaceholderLastName());
            automatchPatternFirstLastName.SentenceTarget.Add(new PlaceholderFirstName());
            automatchPatternFirstLastName.SentenceTarget.Add(new PlaceholderLastName());

            AutomatchPattern automatchPatternExactSourceDisplayNameMatchesTargetDisplayName = new AutomatchPattern();
            automatchPatternExactSourceDisplayNameMatchesTargetDisplayName.SentenceSource.Add(new PlaceholderExactDisplayName());
            automatchPatternExactSourceDisplayNameMatchesTargetDisplayName.SentenceTarget.Add(new PlaceholderExactDisplayName());

            AutomatchPattern automatchPatternExactSourceEmailMatchesTargetEmail = new AutomatchPattern();
            automatchPatternExactSourceEmailMatchesTargetEmail.SentenceSource.Add(new PlaceholderExactEmail());
            automatchPatternExactSourceEmailMatchesTargetEmail.SentenceTarget.Add(new PlaceholderExactEmail());

            // The order of adding fixes the indexes 0, 1 and 2 used for selection.
            m_listPredefinedPatterns.Add(automatchPatternFirstLastName);
            m_listPredefinedPatterns.Add(automatchPatternExactSourceDisplayNameMatchesTargetDisplayName);
            m_listPredefinedPatterns.Add(automatchPatternExactSourceEmailMatchesTargetEmail);
        }

        #endregion
    }
}
