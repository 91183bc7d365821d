// Stand-in for WPF's System.Windows.Media.Imaging.BitmapImage under Mono (see the csproj).
// It keeps where the image comes from; nothing is decoded, as nothing is drawn.
namespace System.Windows.Media.Imaging
{
    public sealed class BitmapImage : ImageSource
    {
        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource ?? throw new ArgumentNullException(nameof(uriSource));
        }

        public Uri UriSource { get; }
    }
}
