// Stand-in for WPF's System.Windows.Input.Cursor under Mono (see the csproj).
namespace System.Windows.Input
{
    public sealed class Cursor
    {
    }
}
