using C2ExchangeMigration.Common.Settings.Automatch;
using C2Common;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ExchangeMigration.Console.Automatch
{
    /// <summary>
    /// Klasa odpowiedzialnia za wyciągnięcie placeholderów z tekstu
    /// </summary>
    public class PlaceholdersExtractor
    {
        /// <summary>
        /// Lista dostępnych placeholderów
        /// </summary>
        PlaceholdersCollection m_placeholders;

        /// <summary>
        /// Inicjalizuje nową instancję obiektu <see cref="PlaceholdersExtractor"/>
        /// </summary>
        public PlaceholdersExtractor()
        {
            m_placeholders = new PlaceholdersCollection();
            m_placeholders.Add(new PlaceholderFirstName());
            m_placeholders.Add(new PlaceholderLastName());
            m_placeholders.Add(new PlaceholderAnyText());
            m_placeholders.Add(new PlaceholderFirstLetterFirstName());
            m_placeholders.Add(new PlaceholderFirstLetterLastName());
            m_placeholders.Add(new PlaceholderTargetDomain());
            m_placeholders.Add(new PlaceholderCreateExactDisplayName());
            m_placeholders.Add(new PlaceholderCreateExactEmail());
        }

        /// <summary>
        /// Generuje tekst wzorca na podstawie predefiniowanej kolekcji placeholderów
        /// </summary>
        public string GenerateTextFromPlaceholders(IEnumerable<IPlaceholder> placeholders)
        {
            Ensure.ParamNotNull(placeholders, nameof(placeholders));

            StringBuilder builder = new StringBuilder();
            foreach (IPlaceholder placeholder in placeholders)
            {
                builder.Append(placeholder.Name);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Wyciąga placeholdery z tekstu wzorca
        /// </summary>
        /// <param name="strPlaceholdersText">Tekst wzorca</param>
        /// <returns>Kolekcja placeholderów</returns>
        public IEnumerable<IPlaceholder> ExtractPlaceholdersFromText(string strPlaceholdersText)
        {
            StringBuilder placeholderBuilder = new StringBuilder();
            bool bIsPlaceholderOpened = false;

            // Iterator: nothing runs until enumeration, and a null text throws then rather than at
            // the call.
            foreach (char currentCharacter in strPlaceholdersText)
            {
                //otwarcie placeholdera
                if (currentCharacter == '{')
                {
                    // A second '{' before '}' flushes the pending "{..." as exact text and starts
                    // a new placeholder.
                    bIsPlaceholderOpened = true;

                    //jeżeli coś było zbudowane w placeholderze, zaraportuj, że to był jakiś zwykły tekst
                    string strPreviousText = placeholderBuilder.ToString();
                    placeholderBuilder.Clear();
                    if (string.IsNullOrEmpty(strPreviousText) == false)
                        yield return new PlaceholderExactText(strPreviousText);

                    //dodaj znak otwarcia do placeholdera
                    placeholderBuilder.Append(currentCharacter);
                    continue;
                }

                //zamknięcie placeholdera
                if (currentCharacter == '}')
                {
                    //dodaj na koniec znak zamknięcia placeholdera
                    placeholderBuilder.Append(currentCharacter);
                    
                    //jeżeli placeholder był otwarty, wygeneruj obiekt placeholdera
                    if (bIsPlaceholderOpened == true)
                    {
                        bIsPlaceholderOpened = false;

                        IPlaceholder placeholder = GeneratePlaceholderBasedOnString(placeholderBuilder.ToString());
                        placeholderBuilder.Clear();
                        yield return placeholder;
                    }

                    continue;
                }

                //zwykły tekstowy znak
                placeholderBuilder.Append(currentCharacter);
            }

            // Flushes trailing text, including an unclosed "{name", as exact text.
            if (placeholderBuilder.Length > 0)
                yield return new PlaceholderExactText(placeholderBuilder.ToString());
        }

        private IPlaceholder GeneratePlaceholderBasedOnString(string strPlaceholder)
        {
            // Returns the shared instance from the list, so every extraction yields the same
            // placeholder objects. Names include the braces, e.g. "{first name}", and compare
            // case-insensitively.
            IPlaceholder placeholder = m_placeholders.FirstOrDefault(p => p.Name.Equals(strPlaceholder, System.StringComparison.OrdinalIgnoreCase));
            if (placeholder != default(IPlaceholder))
                return placeholder;

            // An unknown "{...}" is kept literally, braces included, so it must appear verbatim in
            // the matched text.
            return new PlaceholderExactText(strPlaceholder);
        }
    }
}
