// Stand-in for FFImageLoading.Svg.Forms' SvgCachedImage: an image view that holds its SVG source
// (nothing is drawn here).
using Xamarin.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : Image
    {
    }
}
