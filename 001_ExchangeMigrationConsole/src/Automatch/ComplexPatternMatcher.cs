/*
 * Decides whether two compare records match. It builds a case-insensitive regular expression from
 * one record's complex placeholder pattern, filling each name placeholder from the other record's
 * names, and tests it against the first record's email address or display name. Match tries source
 * against target, then target against source, and uses each direction only when the other record's
 * pattern passes HasReliablePattern. InternalPatternFormat dispatches each placeholder through
 * dynamic to one of the InternalGeneratePatternFragment overloads, and the email and display-name
 * overloads recurse into their nested Format lists. CollectionContainsPlaceholder searches nested
 * complex placeholders too, so choosing a fragment sees placeholders at any depth.
 */
#define CODE_ANALYSIS

using C2ExchangeMigration.Common.Settings.Automatch;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace ExchangeMigration.Console.Automatch
{
    internal class ComplexPatternMatcher
    {
        /// <summary>
        /// Returns true when either direction matches. Exact email or exact display-name
        /// placeholders on either record end the check with false before any regex is built.
        /// </summary>
        internal bool Match(
            CompareRecord source,
            CompareRecord target)
        {
            if (source.Pattern.Any(p => (p is PlaceholderExactEmail) || (p is PlaceholderExactDisplayName)))
            {
                return false;
            }
            if (target.Pattern.Any(p => (p is PlaceholderExactEmail) || (p is PlaceholderExactDisplayName)))
            {
                return false;
            }
            // If this direction is skipped or fails, the reverse direction is still tried.
            if (source.Pattern.Any(p => (p is PlaceholderComplex)) && HasReliablePattern(target))
            {
                if (InternalMatch(source, target))
                {
                    return true;
                }
            }
            // The roles swap here: target's pattern is built from source's names and tested
            // against target's own value.
            if (target.Pattern.Any(p => (p is PlaceholderComplex)) && HasReliablePattern(source))
            {
                if (InternalMatch(target, source))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds the pattern from complex's placeholders using against's names, then tests it
        /// against complex's own email address or display name.
        /// </summary>
        private bool InternalMatch(
            CompareRecord complex,
            CompareRecord against)
        {
            string toMatch = string.Empty;
            // The built pattern always starts with "^", so it is empty only when a fragment failed,
            // and then nothing is matched.
            string pattern = InternalPatternFormat(complex, against);
            if (String.IsNullOrEmpty(pattern))
            {
                return false;
            }

            if (CollectionContainsPlaceholder<PlaceholderEmail>(complex.Pattern))
            {
                toMatch = complex.EmailAddress;
            }
            // When the pattern holds both an email and a display-name placeholder, the display
            // name wins because it is assigned last.
            if (CollectionContainsPlaceholder<PlaceholderDisplayName>(complex.Pattern))
            {
                toMatch = complex.DisplayName;
            }

            // A record with neither placeholder, or with an empty value, is not matched.
            if (String.IsNullOrEmpty(toMatch))
            {
                return false;
            }

            return Regex.IsMatch(toMatch, pattern, RegexOptions.IgnoreCase);
        }

        private string InternalPatternFormat(
            CompareRecord complex,
            CompareRecord against)
        {
            // Fragments are appended in pattern order, and null placeholders are skipped.
            StringBuilder regexBuilder = new StringBuilder("^");

            foreach (IPlaceholder placeholder in complex.Pattern)
            {
                if (placeholder != null)
                {
                    try
                    {
                        // The dynamic cast picks the overload from the runtime placeholder type. A
                        // type with no overload throws, and the catch then discards the whole
                        // pattern so that no match is made.
                        string patternFragment = InternalGeneratePatternFragment(placeholder as dynamic, against);
                        regexBuilder.Append(patternFragment);
                    }
                    catch
                    {
                        return string.Empty;
                    }
                }
            }

            return regexBuilder.ToString();
        }

        /// <summary>
        /// Any exception from a nested placeholder is not caught here. It reaches
        /// InternalPatternFormat, which then discards the whole pattern.
        /// </summary>
        private string InternalGeneratePatternFragment(
            PlaceholderEmail email,
            CompareRecord against)
        {
            StringBuilder regexBuilder = new StringBuilder();
            foreach (IPlaceholder placeholder in email.Format)
            {
                string patternFragment = InternalGeneratePatternFragment(placeholder as dynamic, against);
                regexBuilder.Append(patternFragment);
            }

            return regexBuilder.ToString();
        }

        /// <summary>
        /// Works like the email overload, but over the display name's nested format.
        /// </summary>
        private string InternalGeneratePatternFragment(
            PlaceholderDisplayName name,
            CompareRecord against)
        {
            StringBuilder regexBuilder = new StringBuilder();
            foreach (IPlaceholder placeholder in name.Format)
            {
                string patternFragment = InternalGeneratePatternFragment(placeholder as dynamic, against);
                regexBuilder.Append(patternFragment);
            }

            return regexBuilder.ToString();
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder", Justification = "Używany jako argument wywołania 'as dynamic'")]
        private string InternalGeneratePatternFragment(
            PlaceholderFirstName placeholder,
            CompareRecord against)
        {
            // The fragment depends on how against's own pattern uses the first name. Example: with
            // FirstName "Anna" and a first-letter placeholder in against's pattern, this returns
            // (A.*?). With a full first-name placeholder it returns Anna, and with neither it
            // returns (.*?). Unlike the last-name overload, a null name does not return early.
            var firstName = against.FirstName;
            if (firstName == null)
            {
                firstName = string.Empty;
            }

            // Checked before the full first name, so a record with both only has to agree on the
            // first letter. An empty first name makes Substring throw here, and the caller then
            // discards the whole pattern.
            if (CollectionContainsPlaceholder<PlaceholderFirstLetterFirstName>(against.Pattern))
            {
                return string.Format("({0}.*?)", Regex.Escape(firstName.Substring(0, 1)));
            }
            else if (CollectionContainsPlaceholder<PlaceholderFirstName>(against.Pattern))
            {
                // The name is escaped, so any regex metacharacters in it match only themselves.
                return Regex.Escape(firstName);
            }

            return "(.*?)";
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder", Justification = "Używany jako argument wywołania 'as dynamic'")]
        private string InternalGeneratePatternFragment(
            PlaceholderFirstLetterFirstName placeholder,
            CompareRecord against)
        {
            // An empty first name contributes no text, so the neighbouring fragments must then
            // match directly.
            var firstName = against.FirstName;
            if (String.IsNullOrEmpty(firstName))
            {
                return string.Empty;
            }

            // Only the first letter is used, escaped like the full name.
            return Regex.Escape(firstName.Substring(0, 1));
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder", Justification = "Używany jako argument wywołania 'as dynamic'")]
        private string InternalGeneratePatternFragment(
            PlaceholderLastName placeholder,
            CompareRecord against)
        {
            // A missing last name yields an empty fragment before against's pattern is checked, so
            // (.*?) is not used in that case.
            var lastName = against.LastName;
            if (String.IsNullOrEmpty(lastName))
            {
                return string.Empty;
            }

            if (CollectionContainsPlaceholder<PlaceholderFirstLetterLastName>(against.Pattern))
            {
                return string.Format("({0}.*?)", Regex.Escape(lastName.Substring(0, 1)));
            }
            else if (CollectionContainsPlaceholder<PlaceholderLastName>(against.Pattern))
            {
                // Escaped, like the full first name.
                return Regex.Escape(lastName);
            }

            return "(.*?)";
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder", Justification = "Używany jako argument wywołania 'as dynamic'")]
        private string InternalGeneratePatternFragment(
            PlaceholderFirstLetterLastName placeholder,
            CompareRecord against)
        {
            // Used when the complex pattern itself asks for only the first letter of the last
            // name. An empty name adds nothing.
            var lastName = against.LastName;
            if (String.IsNullOrEmpty(lastName))
            {
                return string.Empty;
            }

            return Regex.Escape(lastName.Substring(0, 1));
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder", Justification = "Używany jako argument wywołania 'as dynamic'")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "against", Justification = "Wymagane przez wywolanie as dynamic")]
        private string InternalGeneratePatternFragment(
            PlaceholderExactText placeholder,
            CompareRecord against)
        {
            // Literal text from the pattern is escaped, so characters such as '.' match only
            // themselves.
            return Regex.Escape(placeholder.Text);
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder", Justification = "Używany jako argument wywołania 'as dynamic'")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "against", Justification = "Wymagane przez wywolanie as dynamic")]
        private string InternalGeneratePatternFragment(
            PlaceholderAnyText placeholder,
            CompareRecord against)
        {
            // Matches any text, lazily. The against record is not consulted.
            return "(.*?)";
        }

        /// <summary>
        /// Checks the top level first, then recurses depth first into each complex placeholder's
        /// Format. It stops at the first hit.
        /// </summary>
        private bool CollectionContainsPlaceholder<T>(IEnumerable<IPlaceholder> placeholders)
        {
            // look up nested placeholders in case of complex placeholders
            if (placeholders.Any(p => (p is T)))
            {
                return true;
            }
            foreach (PlaceholderComplex complexPlaceholder in
                placeholders.OfType<PlaceholderComplex>())
            {
                bool bContains = CollectionContainsPlaceholder<T>(complexPlaceholder.Format);
                if (bContains)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A record is unreliable when the lowercased text of any of its complex placeholders'
        /// formats contains one of the listed sequences, in which two name parts, or a name and
        /// free text, sit directly side by side. Such a record is never used as the side that
        /// supplies names. A format text such as {firstname}.{lastname} contains none of these
        /// sequences and so passes.
        /// </summary>
        private bool HasReliablePattern(
            CompareRecord complex)
        {
            string[] unreliable = new string[]
            {
                "{firstname}{lastname}",
                "{firstname}{anytext}",
                "{lastname}{firstname}",
                "{lastname}{anytext}",
                "{anytext}{firstname}",
                "{anytext}{lastname}"
            };

            foreach (PlaceholderComplex complexPlaceholder in
                complex.Pattern.OfType<PlaceholderComplex>())
            {
                // The text is lowercased because the listed sequences are all lowercase.
                string format = complexPlaceholder.Format.ToString().ToLower();
                foreach (string pattern in unreliable)
                {
                    if (format.Contains(pattern))
                    {
                        return false;
                    }
                }
            }

            // A record with no complex placeholders counts as reliable.
            return true;
        }
    }
}
