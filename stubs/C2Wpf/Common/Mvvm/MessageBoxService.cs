// Stand-in for the maker's C2Wpf.Common.Mvvm.MessageBoxService: IMessageBoxService shown with WPF's MessageBox, owned
// by the active window and captioned with the main window's title.
using System;
using System.Linq;
using System.Windows;

namespace C2Wpf.Common.Mvvm
{
    public class MessageBoxService : IMessageBoxService
    {
        public void Show(Exception exception, string strMessage = null)
        {
            ShowBox(string.IsNullOrEmpty(strMessage) ? exception.Message : strMessage + "\n\n" + exception.Message, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public void ShowError(string strMessage)
        {
            ShowBox(strMessage, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public void ShowInfo(string strMessage)
        {
            ShowBox(strMessage, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public MessageBoxResult ShowWarning(string strMessage, MessageBoxButton buttons = MessageBoxButton.OK)
        {
            return ShowBox(strMessage, buttons, MessageBoxImage.Warning);
        }

        public MessageBoxResult ShowQuestion(string strMessage, MessageBoxButton buttons)
        {
            return ShowBox(strMessage, buttons, MessageBoxImage.Question);
        }

        private static MessageBoxResult ShowBox(string strMessage, MessageBoxButton buttons, MessageBoxImage icon)
        {
            var app = Application.Current;
            Window owner = app?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? app?.MainWindow;
            string strCaption = app?.MainWindow?.Title ?? string.Empty;
            return owner != null
                ? MessageBox.Show(owner, strMessage, strCaption, buttons, icon)
                : MessageBox.Show(strMessage, strCaption, buttons, icon);
        }
    }
}
