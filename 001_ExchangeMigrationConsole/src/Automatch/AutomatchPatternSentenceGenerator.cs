/*
 * Turns an automatch pattern into a readable English sentence and builds sample values for complex
 * placeholders. Generate joins the source and target placeholder collections with fixed text, and
 * GenerateSentence walks each collection, asking PlaceholderDescription for every piece. That
 * dispatcher sends email placeholders to an overload that knows which side it is describing. It
 * routes every other placeholder through a dynamic call, so the overload matching the runtime type
 * is chosen, and any failure there yields an empty piece. GenerateExample works on its own,
 * mapping each part of a complex placeholder's Format to a fixed sample word.
 */
using System;
using C2ExchangeMigration.Common.Settings.Automatch;
using C2Port = C2ExchangeMigration.Common.Settings.Automatch;
using System.Text;
using System.Diagnostics.CodeAnalysis;

namespace ExchangeMigration.Console.Automatch
{
    internal class AutomatchPatternSentenceGenerator
    {
        public String Generate(AutomatchPattern pattern)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Match source ");
            sb.Append(GenerateSentence(pattern.SentenceSource, true));
            sb.Append(" WITH target ");
            sb.Append(GenerateSentence(pattern.SentenceTarget, false));

            return sb.ToString();
        }

        private String GenerateSentence(PlaceholdersCollection placeholders, bool bIsSourcePart)
        {
            StringBuilder sb = new StringBuilder();

            // The flag records that a non-complex placeholder has already been written, so the
            // separator goes only before the second and later ones. For example, [FirstName,
            // LastName] gives "First Name and Last Name". Complex placeholders are appended with
            // no separator and do not set the flag.
            bool bAndAppended = false;

            foreach (IPlaceholder placeholder in placeholders)
            {
                if (!(placeholder is PlaceholderComplex))
                {
                    if (bAndAppended)
                    {
                        sb.Append(" and ");
                    }
                    else
                    {
                        bAndAppended = true;
                    }
                }

                sb.Append(PlaceholderDescription(placeholder, bIsSourcePart));
            }

            return sb.ToString();
        }

        private String PlaceholderDescription(C2Port.IPlaceholder placeholder, bool bIsSourcePart)
        {
            try
            {
                // Email is handled before the dynamic call because its wording depends on
                // bIsSourcePart, which the one-argument overloads do not receive.
                PlaceholderEmail email = placeholder as PlaceholderEmail;
                if (email != null)
                {
                    return PlaceholderDescription(email, bIsSourcePart);
                }

                // Casting to dynamic moves overload resolution to run time, using the
                // placeholder's actual type to pick one of the one-argument overloads below. A
                // type with no matching overload throws a runtime binder exception, which the
                // empty catch absorbs.
                return PlaceholderDescription((dynamic)placeholder);
            }
            catch
            {

            }

            // Reached only after a swallowed exception. The sentence then gets no text for this
            // placeholder, although GenerateSentence may already have added its " and ".
            return string.Empty;
        }

        /// <summary>
        /// The source side is described as "Email/Login" and the target side as "Email". Both show
        /// the placeholder's Format.
        /// </summary>
        private String PlaceholderDescription(PlaceholderEmail placeholder, bool bIsSourcePart)
        {
            if (bIsSourcePart)
            {
                return String.Format("Email/Login (in format: {0})", placeholder.Format.ToString());
            }
            else
            {
                return String.Format("Email (in format: {0})", placeholder.Format.ToString());
            }
        }

        /// <summary>
        /// The parameter is not read in the body. It exists only so the dynamic call can select
        /// this overload by type, which is why the unused-parameter warning is suppressed here and
        /// on the similar overloads below.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder", Justification = "Używany jako argument wywołania 'as dynamic'")]
        private String PlaceholderDescription(PlaceholderFirstName placeholder)
        {
            return "First Name";
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder", Justification = "Używany jako argument wywołania 'as dynamic'")]
        private String PlaceholderDescription(PlaceholderFirstLetterFirstName placeholder)
        {
            return "Initial of First Name";
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder", Justification = "Używany jako argument wywołania 'as dynamic'")]
        private String PlaceholderDescription(PlaceholderLastName placeholder)
        {
            return "Last Name";
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder", Justification = "Używany jako argument wywołania 'as dynamic'")]
        private String PlaceholderDescription(PlaceholderFirstLetterLastName placeholder)
        {
            return "Initial of Last Name";
        }

        private String PlaceholderDescription(PlaceholderExactText placeholder)
        {
            // Exact text is echoed unchanged, so it appears in the sentence exactly as configured.
            return placeholder.Text;
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder", Justification = "Używany jako argument wywołania 'as dynamic'")]
        private String PlaceholderDescription(PlaceholderAnyText placeholder)
        {
            return "AnyText";
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "placeholder", Justification = "Używany jako argument wywołania 'as dynamic'")]
        private string PlaceholderDescription(PlaceholderTargetDomain placeholder)
        {
            return "Target domain";
        }


        private string PlaceholderDescription(PlaceholderDisplayName placeholder)
        {
            // The Format is read through the PlaceholderComplex view of the placeholder.
            return String.Format("Display Name (in format: {0})", (placeholder as PlaceholderComplex).Format.ToString());
        }

        /// <summary>
        /// Returns an empty string for null. Exact email and exact display name return fixed
        /// samples at once. Any other collection concatenates one sample per part with no
        /// separators. For example, [FirstName, ExactText ".", LastName] gives "John.Doe". isEmail
        /// switches AnyText from "Something" to "anydomain".
        /// </summary>
        public String GenerateExample(PlaceholderComplex collection, bool isEmail = false)
        {
            StringBuilder sb = new StringBuilder();

            if (collection == null)
                return String.Empty;

            // These two types are answered before the loop because their sample does not come from
            // the parts in Format.
            if (collection is PlaceholderExactEmail)
            {
                return "rambo4@anydomain";
            }

            if (collection is PlaceholderExactDisplayName)
            {
                return "Rocky III";
            }


            for (int i = 0; i < collection.Format.Count; i++)
            {
                // Entries that are not IPlaceholder become null, and they fall through every
                // branch like unlisted types, adding nothing.
                IPlaceholder placeholder = collection.Format[i] as IPlaceholder;

                if (placeholder is PlaceholderFirstName)
                {
                    sb.Append("John");
                }
                else if (placeholder is PlaceholderFirstLetterFirstName)
                {
                    sb.Append("J");
                }
                else if (placeholder is PlaceholderFirstLetterLastName)
                {
                    sb.Append("D");
                }
                else if (placeholder is PlaceholderLastName)
                {
                    sb.Append("Doe");
                }
                else if (placeholder is PlaceholderAnyText)
                {
                    if (isEmail)
                    {
                        sb.Append("anydomain");
                    }
                    else
                    {
                        sb.Append("Something");
                    }
                   
                }
                else if (placeholder is PlaceholderExactText)
                {
                    sb.Append((placeholder as PlaceholderExactText).Text);
                }
                else if(placeholder is PlaceholderCreateExactEmail)
                {
                    sb.Append("rambo4");
                }
                else if(placeholder is PlaceholderCreateExactDisplayName)
                {
                    sb.Append("Rocky III");
                }
                else if (placeholder is PlaceholderTargetDomain)
                {
                    sb.Append("anydomain");
                }

            }

            // Trim strips whitespace at either end, for example whitespace carried in by
            // exact-text parts.
            return sb.ToString().Trim();
        }
    }
}
