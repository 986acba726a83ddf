// Stand-in for FFImageLoading.Forms (not served by NuGet here): the app's XAML only sets
// Image properties on CachedImage, so a plain Xamarin.Forms Image does the same work.
namespace FFImageLoading.Forms
{
    public class CachedImage : Xamarin.Forms.Image
    {
    }
}
