/*
 * Marks a placeholder model as predefined and passes its description and placeholder text straight
 * to PlaceholderModel.
 */
namespace ExchangeMigration.Console.ViewModels.Csv
{
    internal class PredefinedPlaceholderModel : PlaceholderModel
    {
        public PredefinedPlaceholderModel(string strDescription, string strPlaceholdersText) : base(strDescription, strPlaceholdersText)
        {

        }
    }
}
