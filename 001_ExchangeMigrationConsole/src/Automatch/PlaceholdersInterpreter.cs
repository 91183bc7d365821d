/*
 * Maps placeholders to regular-expression fragments that PatternsProcessor joins after a ^ anchor
 * and matches against a display name or e-mail address. Name placeholders emit the named groups F
 * and L that the caller reads back as first and last name, while free text emits an unnamed
 * wildcard and exact text is escaped. The public method picks a private overload at run time by
 * the placeholder's concrete type.
 */
using C2ExchangeMigration.Common.Settings.Automatch;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;

namespace ExchangeMigration.Console.Automatch
{
    /// <summary>
    /// Klasa interpretująca placeholdery na odpowiadający im tekst wyszukiwanego wzorca
    /// </summary>
    internal class PlaceholdersInterpreter
    {
        /// <summary>
        /// Interpretuje placeholder na text wyszukiwanego wzorca
        /// </summary>
        /// <param name="placeholder">Placeholder do interpretacji</param>
        /// <returns>Wzorzec</returns>        
        public string Interprate(IPlaceholder placeholder)
        {
            return Interprate(placeholder as dynamic);
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder", Justification = "Używany jako argument wywołania 'as dynamic'")]
        private string Interprate(PlaceholderFirstName placeholder)
        {
            // \w+ is greedy and covers only letters, digits and underscore, so "Anna-Maria" yields
            // F "Anna" and the hyphen must be matched by the next fragment.
            return "(?<F>\\w+)";
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder", Justification = "Używany jako argument wywołania 'as dynamic'")]
        private string Interprate(PlaceholderFirstLetterFirstName placeholder)
        {
            return "(?<F>\\w)";
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder", Justification = "Używany jako argument wywołania 'as dynamic'")]
        private string Interprate(PlaceholderLastName placeholder)
        {
            return "(?<L>\\w+)";
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder", Justification = "Używany jako argument wywołania 'as dynamic'")]
        private string Interprate(PlaceholderFirstLetterLastName placeholder)
        {
            return "(?<L>\\w)";
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder", Justification = "Używany jako argument wywołania 'as dynamic'")]
        private string Interprate(PlaceholderAnyText placeholder)
        {
            // Greedy but backtracking, it gives characters back until the following fragments
            // match; having no group, it fills no name.
            return ".+";            
        }

        private string Interprate(PlaceholderExactText placeholder)
        {
            // Escaping makes characters such as a dot or plus sign match literally instead of
            // acting as regex operators.
            return Regex.Escape(placeholder.Text);
        }
    }
}
