// Stand-in for WPF's System.Windows.Media.ImageSource under Mono (see the csproj).
namespace System.Windows.Media
{
    public abstract class ImageSource
    {
    }
}
