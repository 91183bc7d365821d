// Stand-in for the maker's C2Wpf.Common.Mvvm.ViewModelBase: base of the console's view models. Only IsDesignMode
// touches WPF (the designer's flag), so view models run without WPF.
namespace C2Wpf.Common.Mvvm
{
    /// <summary>
    /// A view model: bindable state that a dialog service can show in a view.
    /// </summary>
    public abstract class ViewModelBase : BindableBase
    {
        /// <summary>
        /// True when a XAML designer, not the running program, creates the view models.
        /// </summary>
        public static bool IsDesignMode => System.ComponentModel.DesignerProperties.GetIsInDesignMode(new System.Windows.DependencyObject());
    }
}
