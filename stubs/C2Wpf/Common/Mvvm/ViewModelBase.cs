// Stand-in for the maker's C2Wpf.Common.Mvvm.ViewModelBase: base of the console's view models. Uses no WPF type, so
// view models run without WPF.
namespace C2Wpf.Common.Mvvm
{
    /// <summary>
    /// A view model: bindable state that a dialog service can show in a view.
    /// </summary>
    public abstract class ViewModelBase : BindableBase
    {
    }
}
