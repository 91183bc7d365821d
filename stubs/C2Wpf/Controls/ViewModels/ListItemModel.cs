// Stand-in for the maker's C2Wpf.Controls.ViewModels.ListItemModel: one entry of a bound list.
// Uses no WPF type, so it runs without WPF.
using C2Wpf.Common.Mvvm;

namespace C2Wpf.Controls.ViewModels
{
    /// <summary>
    /// A list entry showing Text.
    /// </summary>
    public class ListItemModel : BindableBase
    {
        /// <summary>
        /// The text shown in the list.
        /// </summary>
        public string Text { get; }

        public ListItemModel(string strText)
        {
            Text = strText;
        }
    }
}
