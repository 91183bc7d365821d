// Stand-in for the maker's C2Wpf.Common.Mvvm.RelayCommand: a bindable command that runs a view model's method.
// ICommand is in System.dll on .NET Framework 4.x; WPF's CommandManager is reached only when a view subscribes to
// CanExecuteChanged, so view models run without WPF.
using System;
using System.Windows.Input;

namespace C2Wpf.Common.Mvvm
{
    /// <summary>
    /// Runs execute on every Execute; it is always available.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action m_execute;

        public RelayCommand(Action execute)
        {
            m_execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        /// <summary>
        /// Never raised: the command is always available.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            m_execute();
        }
    }

    /// <summary>
    /// Runs execute with the command parameter, when canExecute (if given) allows it for that parameter.
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> m_execute;
        private readonly Func<T, bool> m_canExecute;

        public RelayCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            m_execute = execute ?? throw new ArgumentNullException(nameof(execute));
            m_canExecute = canExecute;
        }

        /// <summary>
        /// With a canExecute, views re-query it whenever WPF suggests (CommandManager.RequerySuggested).
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { if (m_canExecute != null) CommandManager.RequerySuggested += value; }
            remove { if (m_canExecute != null) CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return m_canExecute == null || m_canExecute(Cast(parameter));
        }

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
                m_execute(Cast(parameter));
        }

        private static T Cast(object parameter)
        {
            return parameter == null ? default(T) : (T)parameter;
        }
    }
}
