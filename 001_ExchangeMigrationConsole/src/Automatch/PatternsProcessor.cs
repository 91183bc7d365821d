/*
 * Turns a parsed pattern into a CompareRecord by walking its placeholders in order and letting
 * each one copy or derive name, display name or e-mail values from a ComparisonData. Each
 * placeholder is routed to a Resolve overload chosen at run time by its concrete type, and the
 * first one that fails makes the whole pattern fail. Display-name and e-mail placeholders go
 * further: PlaceholdersInterpreter builds their nested formats into a regular expression, whose
 * named groups F and L fill the first and last name.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using C2ExchangeMigration.Common.Settings.Automatch;
using C2Common;
using System.Text.RegularExpressions;
using System.Text;

namespace ExchangeMigration.Console.Automatch
{
    /// <summary>
    /// Klasa interpretująca przetworzone placeholdery na poszczególne pola w strukturze udostępniającej wyinterpretowane dane
    /// </summary>
    internal class PatternsProcessor
    {
        /// <summary>
        /// Interpretuje przetworzony wzorzec na obiekt CompareRecord
        /// </summary>
        /// <param name="data">Dane które mają być interpretowane</param>
        /// <param name="placeholders">Placeholdery z wzorca wykorzystane do interpretacji</param>
        /// <returns>Null jeżeli wzorzec nie powiódł się, CompareRecord w przypadku sukcesu</returns>
        public CompareRecord ResolvePatterns(ComparisonData data, PlaceholdersCollection placeholders)
        {
            Ensure.ParamNotNull(data, nameof(data));
            Ensure.ParamNotNull(placeholders, nameof(placeholders));            

            CompareRecord compareRecord = new CompareRecord();
            foreach (IPlaceholder placeholder in placeholders)
            {
                // Casting to dynamic makes overload resolution happen at run time on the
                // placeholder's concrete type, so each new placeholder type needs its own Resolve
                // overload here. All placeholders write into one shared record, so a later one can
                // overwrite a field set by an earlier one.
                if (Resolve(data, compareRecord, placeholder as dynamic) == false)
                    return null;
            }

            // The pattern is stored only on success; a failed pattern yields null, never a partly
            // filled record.
            compareRecord.Pattern = placeholders;
            return compareRecord;
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder", Justification = "Używany jako argument wywołania 'as dynamic'")]
        private bool Resolve(ComparisonData desc, CompareRecord record, PlaceholderFirstName placeholder)
        {
            if (string.IsNullOrEmpty(desc.FirstName))
                return false;

            record.FirstName = desc.FirstName;
            return true;
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder", Justification = "Używany jako argument wywołania 'as dynamic'")]
        private bool Resolve(ComparisonData desc, CompareRecord record, PlaceholderLastName placeholder)
        {
            if (string.IsNullOrEmpty(desc.LastName))
                return false;

            record.LastName = desc.LastName;
            return true;
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder", Justification = "Używany jako argument wywołania 'as dynamic'")]
        private bool Resolve(ComparisonData desc, CompareRecord record, PlaceholderFirstLetterLastName placeholder)
        {
            if (string.IsNullOrEmpty(desc.LastName))
                return false;

            string lastName = desc.LastName;
            // Keeps only the first UTF-16 character, so "Kowalski" becomes "K"; the empty check
            // above guarantees that index 0 exists.
            record.LastName = lastName[0].ToString();
            return true;
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder", Justification = "Używany jako argument wywołania 'as dynamic'")]
        private bool Resolve(ComparisonData desc, CompareRecord record, PlaceholderFirstLetterFirstName placeholder)
        {
            if (string.IsNullOrEmpty(desc.FirstName))
                return false;

            string firstName = desc.FirstName;
            record.FirstName = firstName[0].ToString();
            return true;
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "record", Justification = "Wymagane przez wywolanie as dynamic")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "desc", Justification = "Wymagane przez wywolanie as dynamic")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder", Justification = "Używany jako argument wywołania 'as dynamic'")]
        private bool Resolve(ComparisonData desc, CompareRecord record, PlaceholderAnyText placeholder)
        {
            // Free text needs no data and cannot fail, so it leaves the record unchanged.
            return true;
        }

        private bool Resolve(ComparisonData desc, CompareRecord record, PlaceholderDisplayName placeholder)
        {
            if (string.IsNullOrEmpty(desc.DisplayName))
                return false;

            record.DisplayName = desc.DisplayName;
            // The full display name is stored first, then the nested format is matched against it
            // and may overwrite FirstName and LastName.
            return Interprete(desc.DisplayName, record, placeholder.Format);
        }        

        private bool Resolve(ComparisonData desc, CompareRecord record, PlaceholderComplex placeholder)
        {
            foreach (IPlaceholder subPlaceholder in placeholder.Format)
            {
                // Sub-placeholders are dispatched the same way as top-level ones, so complex
                // placeholders can nest, and the first failure skips the rest.
                if (Resolve(desc, record, subPlaceholder as dynamic) == false)
                    return false;
            }

            return true;
        }

        private bool Resolve(ComparisonData desc, CompareRecord record, PlaceholderEmail placeholder)
        {
            if (string.IsNullOrEmpty(desc.EmailAddress))
                return false;

            record.EmailAddress = desc.EmailAddress;
            return Interprete(desc.EmailAddress, record, placeholder.Format);
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder")]
        private bool Resolve(ComparisonData desc, CompareRecord record, PlaceholderExactEmail placeholder)
        {
            if (string.IsNullOrEmpty(desc.EmailAddress))
                return false;

            record.EmailAddress = desc.EmailAddress;
            return true;
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder")]
        private bool Resolve(ComparisonData desc, CompareRecord record, PlaceholderExactDisplayName placeholder)
        {
            if (string.IsNullOrEmpty(desc.DisplayName))
                return false;

            record.DisplayName = desc.DisplayName;
            return true;
        }
        
        private bool Interprete(string text, CompareRecord record, PlaceholdersCollection collection)
        {
            PlaceholdersInterpreter interpreter = new PlaceholdersInterpreter();
            StringBuilder patternBuilder = new StringBuilder();
            // The pattern is anchored only at the start, so trailing text is allowed: a format of
            // first name, literal dot and last name becomes ^(?<F>\w+)\.(?<L>\w+) and matches
            // "jan.kowalski-x" with F "jan" and L "kowalski".
            patternBuilder.Append("^");
            foreach (IPlaceholder placeholder in collection)
            {
                patternBuilder.Append(interpreter.Interprate(placeholder));
            }
            // Matching ignores case, so literal fragments match whatever the letter case of the
            // input.
            Regex pattern = new Regex(patternBuilder.ToString(), RegexOptions.IgnoreCase);
            Match resultMatch = pattern.Match(text);
            if (resultMatch.Success == false)
                return false;

            // A group absent from the format yields an empty Value, so a format without F or L
            // clears that name even if an earlier placeholder set it.
            record.FirstName = resultMatch.Groups["F"].Value;
            record.LastName = resultMatch.Groups["L"].Value;
            return true;
        }
    }
}
