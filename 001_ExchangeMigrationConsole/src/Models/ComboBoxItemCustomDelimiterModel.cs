/*
 * Delimiter combo box entry for a user-supplied character; it adds nothing to the delimiter entry
 * it derives from.
 */
using C2Common;

namespace ExchangeMigration.Console.Models
{
    class ComboBoxItemCustomDelimiterModel : ComboBoxItemDelimiterModel
    {
        public ComboBoxItemCustomDelimiterModel(string strDelimiterDescription, char cDelimiter) : base(strDelimiterDescription, cDelimiter)
        {
        }
    }
}
