// Stand-in for FFImageLoading.Forms' ImageSourceConverter: a file name, web address or data URI
// to an ImageSource.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            // Xamarin.Forms' own string conversion: an absolute non-file URI (http, data:image)
            // becomes a UriImageSource, anything else a FileImageSource.
            return value == null ? null : (ImageSource)value;
        }
    }
}
