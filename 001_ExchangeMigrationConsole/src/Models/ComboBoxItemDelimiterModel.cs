/*
 * Combo box entry that pairs a delimiter description, used as the display name, with the delimiter
 * character it stands for.
 */
using C2Common;

namespace ExchangeMigration.Console.Models
{
    class ComboBoxItemDelimiterModel : ComboBoxItemModel
    {
        public char DelimiterCharacter { get; private set; }

        public ComboBoxItemDelimiterModel(string strDelimiterDescription, char cDelimiter) : base(strDelimiterDescription)
        {
            DelimiterCharacter = cDelimiter;
        }
    }
}
