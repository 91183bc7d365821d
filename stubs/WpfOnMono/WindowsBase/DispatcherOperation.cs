// Stand-in for WPF's System.Windows.Threading.DispatcherOperation under Mono (see the csproj):
// what Dispatcher.BeginInvoke returns; the stand-in's operations have run already.
namespace System.Windows.Threading
{
    public sealed class DispatcherOperation
    {
        internal DispatcherOperation()
        {
        }
    }
}
