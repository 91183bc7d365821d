/*
 * Turns a mailbox search setting into one readable sentence built from localized resource strings.
 * Format formats the inclusion conditions first; only when they give text does it add the
 * exclusions after the localized except word, raise the first character to upper case and add a
 * closing period. InternalFormatFilters walks a fixed order of filter kinds and joins the
 * non-empty phrases with the localized and word. FormatFilters<T> builds the phrase for one kind,
 * in singular or plural wording, naming at most two items.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ExchangeMigration.Console.Properties;
using C2ExchangeMigration.Common.Settings.MailboxSearching;

namespace ExchangeMigration.Console.Common.Formatters
{
    internal class MailboxesSearchSettingsFormatter
    {
        /// <summary>
        /// Returns an empty string when the conditions give no text, so exclusions are never shown
        /// on their own. Example: one all-users condition plus one excluded group gives the
        /// all-users text, the except word, the group phrase and a period.
        /// </summary>
        public string Format(MailboxesSearchSettings settings)
        {
            var main = InternalFormatFilters(settings.Conditions);

            if (string.IsNullOrEmpty(main))
                return string.Empty;

            var builder = new StringBuilder(main);
            var except = InternalFormatFilters(settings.Exclusions);

            if (!string.IsNullOrEmpty(except))
                builder.Append($" {Resources.IDS_FILTER_EXCEPT} {except}");

            // Index 0 exists here because main was checked to be non-empty above.
            builder[0] = char.ToUpper(builder[0]);
            return builder.Append(".").ToString();
        }

        /// <summary>
        /// Phrases come in a fixed order. The three whole-scope kinds are added first, each once
        /// however many such filters appear. Then comes one phrase per itemized kind. An empty list
        /// joins to an empty string, which Format treats as nothing to show.
        /// </summary>
        private string InternalFormatFilters(List<MailboxSearchFilter> conditions)
        {
            List<string> parts = new List<string>();

            if (conditions.Any(element => element is MailboxSearchAllUsers))
                parts.Add(Resources.IDS_FILTER_ALL_USERS);

            if (conditions.Any(element => element is MailboxSearchAllUsersOffice365))
                parts.Add(Resources.IDS_JOB_USERS_ALL_USERS_O365);

            if (conditions.Any(element => element is MailboxSearchPublicFolders))
                parts.Add(Resources.IDS_PUBLIC_FOLDERS);

            string part = string.Empty;

            part = FormatFilters<MailboxSearchEmailAddress>(conditions,
                Resources.IDS_FILTER_USER_SINGULAR, Resources.IDS_FILTER_USER_PLURAL,
                filter => filter.AddressPattern);

            if (!string.IsNullOrEmpty(part))
                parts.Add(part);

            part = FormatFilters<MailboxSearchUser>(conditions,
                Resources.IDS_FILTER_ADUSER_SINGULAR, Resources.IDS_FILTER_ADUSER_PLURAL,
                filter => filter.DistinguishedName.ToCanonicalName());

            if (!string.IsNullOrEmpty(part))
                parts.Add(part);

            part = FormatFilters<MailboxSearchGroup>(conditions,
                Resources.IDS_FILTER_GROUP_SINGULAR, Resources.IDS_FILTER_GROUP_PLURAL,
                filter => filter.DistinguishedName.ToCanonicalName());

            if (!string.IsNullOrEmpty(part))
                parts.Add(part);

            part = FormatFilters<MailboxSearchOrganizationalUnit>(conditions,
                Resources.IDS_FILTER_OU_SINGULAR, Resources.IDS_FILTER_OU_PLURAL,
                filter => filter.DistinguishedName.ToCanonicalName());

            if (!string.IsNullOrEmpty(part))
                parts.Add(part);

            part = FormatFilters<MailboxSearchUserOffice365>(conditions,
                Resources.IDS_FILTER_O365USER_SINGULAR, Resources.IDS_FILTER_O365USER_PLURAL,
                filter => filter.Mailbox.EmailAddress);

            if (!string.IsNullOrEmpty(part))
                parts.Add(part);

            // Archive filters reuse the Office365 user labels, so a list holding both user and
            // archive filters yields two phrases with the same label.
            part = FormatFilters<MailboxSearchArchiveOffice365>(conditions,
                Resources.IDS_FILTER_O365USER_SINGULAR, Resources.IDS_FILTER_O365USER_PLURAL,
                filter => filter.Mailbox.EmailAddress);

            if (!string.IsNullOrEmpty(part))
                parts.Add(part);

            return string.Join($" {Resources.IDS_FILTER_AND} ", parts);
        }

        /// <summary>
        /// Example: five matching filters give the plural label, the first two names separated by a
        /// comma, and IDS_FILTER_MORE formatted with 3. One filter gives the singular label and its
        /// name, and none gives an empty string.
        /// </summary>
        string FormatFilters<T>(List<MailboxSearchFilter> conditions, string strSingularFilterName, string strPluralFilterName,
            System.Func<T, string> selector) where T : MailboxSearchFilter
        {
            T[] filters = conditions.OfType<T>().ToArray();
            if (filters.Length == 0)
                return string.Empty;

            if (filters.Length == 1)
                return $"{strSingularFilterName} {selector(filters[0])}";

            // Plural form
            var names = filters.Take(2).Select(element => selector(element)).ToArray();
            if (filters.Length == 2)
                return $"{strPluralFilterName} {names[0]}, {names[1]}";

            var strMore = string.Format(Resources.IDS_FILTER_MORE, filters.Length - 2);
            return $"{strPluralFilterName} {names[0]}, {names[1]} {strMore}";
        }
    }
}
