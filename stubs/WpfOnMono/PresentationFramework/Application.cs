// Stand-in for WPF's System.Windows.Application under Mono (see the csproj): the one application
// of the AppDomain, whose dispatcher the logic below the views posts its UI changes to.
using System.Windows.Threading;

namespace System.Windows
{
    public class Application : DispatcherObject
    {
        public Application()
        {
            if (Current != null)
                throw new InvalidOperationException("Cannot create more than one System.Windows.Application instance in the same AppDomain.");
            Current = this;
        }

        public static Application Current { get; private set; }
    }
}
