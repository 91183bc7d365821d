// Stand-in for WPF's System.Windows.MessageBox under Mono (see the csproj): the members the console calls. There is no
// window to show it in, so the text goes to the standard error stream and no button is pressed.
namespace System.Windows
{
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption)
        {
            return Show(messageBoxText, caption, MessageBoxButton.OK, MessageBoxImage.None);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            Console.Error.WriteLine(caption + ": " + messageBoxText);
            return MessageBoxResult.None;
        }
    }
}
