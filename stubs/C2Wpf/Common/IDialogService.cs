// Stand-in for the maker's C2Wpf.Common.IDialogService: how a view model opens another view model's dialog. Uses no
// WPF type.
using C2Wpf.Common.Mvvm;

namespace C2Wpf.Common
{
    public interface IDialogService
    {
        /// <summary>
        /// Shows the view of vm modally and returns its result: true, false, or null (closed, or no view for vm).
        /// </summary>
        bool? ShowDialog(ViewModelBase vm);
    }
}
