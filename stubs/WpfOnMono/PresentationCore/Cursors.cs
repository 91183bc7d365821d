// Stand-in for WPF's System.Windows.Input.Cursors under Mono (see the csproj).
namespace System.Windows.Input
{
    public static class Cursors
    {
        public static Cursor Wait { get; } = new Cursor();
    }
}
