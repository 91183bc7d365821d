/*
 * Combo box entry that carries an Action, set once in the constructor, next to the display name
 * kept by its base.
 */
using System;

namespace ExchangeMigration.Console.Models
{
    public class ComboBoxItemCommandModel : ComboBoxItemModel
    {
        public Action Execute { get; private set; }

        public ComboBoxItemCommandModel(string strDisplayName, Action exectue) : base(strDisplayName)
        {
            Execute = exectue;
        }
    }
}
