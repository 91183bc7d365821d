// Stand-in for WPF's System.Windows.Input.Mouse under Mono (see the csproj).
namespace System.Windows.Input
{
    public static class Mouse
    {
        /// <summary>
        /// The cursor shown over the whole application instead of the elements' own; null for none.
        /// </summary>
        public static Cursor OverrideCursor { get; set; }
    }
}
