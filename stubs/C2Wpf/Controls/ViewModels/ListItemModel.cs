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
        /// The text shown; a derived entry may work it out in its constructor.
        /// </summary>
        protected string m_strText;

        public ListItemModel()
        {
        }

        public ListItemModel(string strText)
        {
            m_strText = strText;
        }

        /// <summary>
        /// The text shown in the list.
        /// </summary>
        public string Text => m_strText;
    }

    /// <summary>
    /// A list entry standing for Value.
    /// </summary>
    public class ListItemModel<T> : ListItemModel
    {
        public ListItemModel(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }
}
