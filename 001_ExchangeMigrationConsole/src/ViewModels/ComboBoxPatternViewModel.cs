using System.Collections.Generic;
using ExchangeMigration.Console.Models;
using C2Wpf.Common.Mvvm;

namespace ExchangeMigration.Console.ViewModels
{
    /// <summary>
    /// Represents view model for the combo box list that executes a selected command item at once.
    /// </summary>
    public class ComboBoxPatternViewModel : ComboBoxViewModel
    {
        #region ComboBoxViewModel Related

        /// <summary>
        /// Runs the command synchronously and does not restore the previous selection, unlike the
        /// base class. The command item therefore stays selected and SelectedItemChanged is never
        /// raised.
        /// </summary>
        public override ComboBoxItemModel SelectedItem
        {
            get => m_selectedItem;
            set
            {
                SetProperty(ref m_selectedItem, value);

                if (value is ComboBoxItemCommandModel commandModel)
                {
                    // Execute is invoked without a null check, so every command item must set it.
                    commandModel.Execute.Invoke();
                }
            }
        }

        #endregion

        #region Public Methods & Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public ComboBoxPatternViewModel(IEnumerable<ComboBoxItemModel> items) : base(items)
        {
        }

        #endregion
    }
}
