// Stand-in for the FFImageLoading.Svg.Forms package, written from the app's callers in src/:
// SvgCachedImage is a CachedImage; its Source takes an ImageSource or a file name string.
using FFImageLoading.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : CachedImage
    {
    }
}
