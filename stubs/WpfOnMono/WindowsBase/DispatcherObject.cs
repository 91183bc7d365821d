// Stand-in for WPF's System.Windows.Threading.DispatcherObject under Mono (see the csproj).
namespace System.Windows.Threading
{
    public abstract class DispatcherObject
    {
        protected DispatcherObject()
        {
            Dispatcher = new Dispatcher();
        }

        public Dispatcher Dispatcher { get; }
    }
}
