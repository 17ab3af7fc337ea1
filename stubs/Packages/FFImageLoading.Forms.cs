// Stand-in for the FFImageLoading.Forms package: a cached image is Forms' own Image.
namespace FFImageLoading.Forms
{
    public class CachedImage : Xamarin.Forms.Image
    {
        public bool DownsampleToViewSize { get; set; }
    }
}
