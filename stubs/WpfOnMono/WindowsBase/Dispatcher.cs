// Stand-in for WPF's System.Windows.Threading.Dispatcher under Mono (see the csproj). Mono has no
// message loop to post to: a queued delegate runs at once on the caller's thread.
namespace System.Windows.Threading
{
    public sealed class Dispatcher
    {
        internal Dispatcher()
        {
        }

        public DispatcherOperation BeginInvoke(Delegate method, params object[] args)
        {
            method.DynamicInvoke(args);
            return new DispatcherOperation();
        }
    }
}
