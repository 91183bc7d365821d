using C2Wpf.Common.Mvvm;

namespace ExchangeMigration.Console.ViewModels
{
    /// <summary>
    /// Viewmodels that displays item detailed info
    /// </summary>
    internal class ItemDetailViewModel : C2Wpf.Common.Mvvm.ViewModelBase
    {
        public ItemDetailViewModel(string strDescription)
        {
            // Shown as is; null is accepted.
            Description = strDescription;
        }
        public string Description { get; private set; }

    }
}
