// Stand-in for the maker's C2Wpf.Common.Mvvm.IMessageBoxService: the message boxes a view model shows. Its buttons
// and answers are WPF's (PresentationFramework).
using System;
using System.Windows;

namespace C2Wpf.Common.Mvvm
{
    public interface IMessageBoxService
    {
        /// <summary>
        /// Shows an error: strMessage (if any), then the exception's message.
        /// </summary>
        void Show(Exception exception, string strMessage = null);

        void ShowError(string strMessage);

        void ShowInfo(string strMessage);

        /// <summary>
        /// Warns with strMessage and the given buttons and returns the one pressed.
        /// </summary>
        MessageBoxResult ShowWarning(string strMessage, MessageBoxButton buttons = MessageBoxButton.OK);

        /// <summary>
        /// Asks strMessage with the given buttons and returns the one pressed.
        /// </summary>
        MessageBoxResult ShowQuestion(string strMessage, MessageBoxButton buttons);
    }
}
