// Stand-in for FFImageLoading.Svg.Forms' SvgImageSource: an image source naming an SVG file.
using System.Collections.Generic;
using Xamarin.Forms;

namespace FFImageLoading.Svg.Forms
{
    public static class SvgImageSource
    {
        /// <summary>
        /// The source of the SVG file; the size and colour replacements are for drawing, which
        /// does not happen here, so they are not kept.
        /// </summary>
        public static ImageSource FromFile(string file, int width = 0, int height = 0, bool ignoreSize = false, Dictionary<string, string> replaceStringMap = null)
        {
            return ImageSource.FromFile(file);
        }
    }
}
