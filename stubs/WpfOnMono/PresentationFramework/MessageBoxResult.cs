// Stand-in for WPF's System.Windows.MessageBoxResult under Mono (see the csproj).
namespace System.Windows
{
    public enum MessageBoxResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Yes = 6,
        No = 7
    }
}
