/*
 * Base combo box entry that holds only a display name, which subclasses may overwrite after
 * construction.
 */
using C2Common;

namespace ExchangeMigration.Console.Models
{
    public class ComboBoxItemModel
    {
        public string DisplayName { get; set; }

        public ComboBoxItemModel(string strDisplayName)
        {
            DisplayName = strDisplayName;
        }
    }
}
