/*
 * Builds strings such as email addresses, display names and UPNs for a source mailbox from a
 * PlaceholderComplex format. Generate walks the format's placeholders and hands each one to the
 * Exctract overload chosen at run time by its concrete type. The pieces are concatenated,
 * optionally with spaces removed and diacritics resolved. The target domain given at construction
 * is the only state and feeds the domain placeholder.
 */
namespace ExchangeMigration.Console.Automatch
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;
	using System.Text;
	using C2ExchangeMigration.Common.Extensions;
	using C2ExchangeMigration.Common.Settings;
	using C2ExchangeMigration.Common.Settings.Automatch;

	internal class PlaceholderResolver
	{
		private string m_strTargetDomain = string.Empty;

		public PlaceholderResolver(string strTargetDomain)
		{
			m_strTargetDomain = strTargetDomain;
		}

		public string Generate(MigrationSourceMailbox record, PlaceholderComplex format, bool bRemoveSpaces, bool bReplaceDiacritics)
		{
			// An empty result is the failure signal; callers treat it as unable to generate.
			if (record == null || format == null)
			{
				return string.Empty;
			}

			StringBuilder builder = new StringBuilder();

			foreach (IPlaceholder placeholder in format.Format)
			{
				// The dynamic cast picks the overload by the placeholder's runtime type; a
				// placeholder type with no matching overload fails with a RuntimeBinderException.
				string result = Exctract(record, (dynamic)placeholder);
				// One empty piece empties the whole result, so a mailbox with no first name cannot
				// use any format containing a first-name placeholder.
				if (string.IsNullOrEmpty(result))
				{
					return string.Empty;
				}

				// Spaces are removed per piece, including those inside exact-text placeholders,
				// before diacritics are resolved on the joined string.
				builder.Append(bRemoveSpaces ? result.Replace(" ", "") : result);
			}

			if (bReplaceDiacritics)
			{
				return builder.ToString().ResolveDiacritics();
			}

			return builder.ToString();
		}

		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder")]
		private string Exctract(MigrationSourceMailbox record, PlaceholderFirstName placeholder)
		{
			return record.FirstName;
		}

		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder")]
		private string Exctract(MigrationSourceMailbox record, PlaceholderLastName placeholder)
		{
			return record.LastName;
		}

		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder")]
		private string Exctract(MigrationSourceMailbox record, PlaceholderFirstLetterFirstName placeholder)
		{
			// An empty name gives an empty piece here, which makes Generate return an empty
			// string.
			if (string.IsNullOrEmpty(record.FirstName))
			{
				return string.Empty;
			}

			return record.FirstName.First().ToString();
		}

		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder")]
		private string Exctract(MigrationSourceMailbox record, PlaceholderFirstLetterLastName placeholder)
		{
			if (string.IsNullOrEmpty(record.LastName))
			{
				return string.Empty;
			}

			return record.LastName.First().ToString();
		}

		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "record")]
		private string Exctract(MigrationSourceMailbox record, PlaceholderExactText placeholder)
		{
			return placeholder.Text;
		}

		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "record")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder")]
		private string Exctract(MigrationSourceMailbox record, PlaceholderTargetDomain placeholder)
		{
			return m_strTargetDomain;
		}

		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder")]
		private string Exctract(MigrationSourceMailbox record, PlaceholderCreateExactEmail placeholder)
		{
			// Keeps the text before the first '@', so "abc@def" gives "abc"; an address without
			// '@' is returned whole.
			string result = record.EmailAddress;
			int index = record.EmailAddress.IndexOf('@');

			if (index > -1)
			{
				result = record.EmailAddress.Remove(index);
			}

			return result;
		}

		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder")]
		private string Exctract(MigrationSourceMailbox record, PlaceholderCreateExactDisplayName placeholder)
		{
			return record.DisplayName;
		}
	}
}
