// Stand-in for the FFImageLoading.Forms package, written from the app's callers in src/:
// CachedImage is a Xamarin.Forms Image (Source, Aspect) with the two settings the app gives it.
using FFImageLoading.Cache;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public bool DownsampleToViewSize { get; set; }
        public CacheType CacheType { get; set; }
    }
}

namespace FFImageLoading.Cache
{
    public enum CacheType
    {
        All
    }
}
