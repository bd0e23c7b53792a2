// Stand-in for FFImageLoading.Forms' CachedImage: an image view that holds its source and its
// transformations (nothing is downloaded, cached or drawn here).
using System.Collections.Generic;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Work
{
    /// <summary>
    /// A change applied to the picture before it is shown, such as a circle crop.
    /// </summary>
    public interface ITransformation
    {
    }
}

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public List<ITransformation> Transformations { get; set; } = new List<ITransformation>();
    }
}
