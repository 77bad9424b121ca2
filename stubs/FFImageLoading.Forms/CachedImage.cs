// Stand-in for FFImageLoading.Forms (not served by NuGet here): an Image with the members SeldaLio sets.
// Nothing is downloaded, cached or drawn here.
namespace FFImageLoading.Forms
{
    public class CachedImage : Xamarin.Forms.Image
    {
    }
}
