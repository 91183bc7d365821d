/*
 * Holds a person's first name, last name, e-mail address and display name with a placeholder
 * pattern, and decides whether two such records describe the same person. Match compares first
 * names only when both patterns use a first-name placeholder, either directly or inside a complex
 * placeholder, does the same for last names, and requires both results. When either pattern holds
 * an exact e-mail or display-name placeholder, the name result is discarded, and only when both do
 * are those exact values compared instead. Every string comparison goes through TryToMatch, which
 * ignores case and treats a one-character value as an initial.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using C2ExchangeMigration.Common.Settings.Automatch;
using System.Text.RegularExpressions;
using C2ExchangeMigration.Common.Extensions;

namespace ExchangeMigration.Console.Automatch
{
    public class CompareRecord
    {
        public CompareRecord()
            : this(string.Empty, string.Empty)
        {
            // The chained constructor sets only the names, so the e-mail address and display name
            // are set to empty here.
            this.EmailAddress = string.Empty;
            this.DisplayName = string.Empty;
        }

        public CompareRecord(string strFirstName, string strLastName)
        {
            this.FirstName = strFirstName;
            this.LastName = strLastName;
        }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string EmailAddress { get; set; }

        public string DisplayName { get; set; }

        /// <summary>
        /// Match reads Pattern on both records, so both must have one set before Match is called.
        /// </summary>
        public PlaceholdersCollection Pattern { get; set; }

        public bool Match(CompareRecord other)
        {
            if (other == null)
            {
                return false;
            }

            // Starting at true means two records whose patterns use no name or exact placeholders
            // count as a match.
            bool bRet = true;

            if (CheckFirstNamePalceholders(other.Pattern) && CheckFirstNamePalceholders(this.Pattern))
            {
                bRet = TryToMatch(this.FirstName, other.FirstName);
            }

            if (CheckLastNamePalceholders(other.Pattern) && CheckLastNamePalceholders(this.Pattern))
            {
                // The &= keeps a first-name mismatch from being undone by a last-name match.
                bRet &= TryToMatch(this.LastName, other.LastName);
            }

            // An exact placeholder on only one side forces a mismatch, for example when one
            // pattern is exact e-mail and the other is first name plus last name.
            if (CheckExactComplexPlaceholder(other.Pattern) || CheckExactComplexPlaceholder(this.Pattern))
            {
                bRet = false;
            }

            if (CheckExactComplexPlaceholder(other.Pattern) && CheckExactComplexPlaceholder(this.Pattern))
            {
                // The dynamic cast picks the TakeExactValue overload from the runtime type of the
                // first exact e-mail or display name placeholder in each pattern.
                string str1 = this.TakeExactValue((dynamic)other.Pattern.First(x => x is PlaceholderExactEmail || x is PlaceholderExactDisplayName), other);
                string str2 = this.TakeExactValue((dynamic)this.Pattern.First(x => x is PlaceholderExactEmail || x is PlaceholderExactDisplayName), this);
                // TryToMatch is symmetric, so the order of str2 and str1 does not change the
                // result.
                bRet = TryToMatch(str2, str1);
            }

            return bRet;
        }

        public void RemoveDiacritics()
        {
            // Overwrites all four fields in place, so later comparisons see the converted text.
            this.DisplayName = this.DisplayName.ResolveDiacritics();
            this.FirstName = this.FirstName.ResolveDiacritics();
            this.LastName = this.LastName.ResolveDiacritics();
            this.EmailAddress = this.EmailAddress.ResolveDiacritics();
        }

        public bool Validate(string strFirstName, string strLastName)
        {
            // A check is skipped when either the argument or the stored name is empty, so
            // Validate("", "") always returns true.
            if (!string.IsNullOrEmpty(strFirstName) && !string.IsNullOrEmpty(this.FirstName) && !this.TryToMatch(strFirstName, this.FirstName))
            {
                return false;
            }

            if (!string.IsNullOrEmpty(strLastName) && !string.IsNullOrEmpty(this.LastName) && !this.TryToMatch(strLastName, this.LastName))
            {
                return false;
            }

            return true;
        }

        private bool TryToMatch(string source, string target)
        {
            // A single letter is taken as an initial: "J" against "john" compares "J" with "j" and
            // matches. An empty string never matches a non-empty one, because the Length > 0 tests
            // send it straight to Equals.
            if ((source.Length == 1 || target.Length == 1) && source.Length > 0 && target.Length > 0)
            {
                source = source.Substring(0, 1);
                target = target.Substring(0, 1);
            }

            return source.Equals(target, StringComparison.OrdinalIgnoreCase);
        }

        private bool CheckFirstNamePalceholders(PlaceholdersCollection collection)
        {
            // When a complex placeholder exists, only its Format is searched, and first-name
            // placeholders at the top level of the collection are ignored.
            PlaceholderComplex plachholderComplex = collection.FirstOrDefault(x => x is PlaceholderComplex) as PlaceholderComplex;
            if (plachholderComplex != null)
            {
                return plachholderComplex.Format.Any(x => x is PlaceholderFirstLetterFirstName || x is PlaceholderFirstName);
            }

            return collection.Any(x => x is PlaceholderFirstLetterFirstName || x is PlaceholderFirstName);
        }

        private bool CheckLastNamePalceholders(PlaceholdersCollection collection)
        {
            // Same rule as for first names: a complex placeholder's Format takes priority over the
            // top-level entries.
            PlaceholderComplex plachholderComplex = collection.FirstOrDefault(x => x is PlaceholderComplex) as PlaceholderComplex;
            if (plachholderComplex != null)
            {
                return plachholderComplex.Format.Any(x => x is PlaceholderFirstLetterLastName || x is PlaceholderLastName);
            }

            return collection.Any(x => x is PlaceholderFirstLetterLastName || x is PlaceholderLastName);
        }

        // Only work with Exact placeholders e.g. Exact Email or Exact DisplayName
        private bool CheckExactComplexPlaceholder(PlaceholdersCollection collection)
        {
            return (collection.Any(x => x is PlaceholderExactDisplayName) || collection.Any(x => x is PlaceholderExactEmail));
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder")]
        private string TakeExactValue(PlaceholderExactEmail placeholder, CompareRecord record)
        {
            string strRet = record.EmailAddress;
            // The exact e-mail value is the text before the first '@', or the whole address when
            // there is none.
            var index = record.EmailAddress.IndexOf('@');
            if (index > -1)
            {
                strRet = record.EmailAddress.Remove(index);
            }

            return strRet;
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder")]
        private string TakeExactValue(PlaceholderExactDisplayName placeholder, CompareRecord record)
        {
            // The display name is compared whole, with no trimming.
            return record.DisplayName;
        }
    }
}
