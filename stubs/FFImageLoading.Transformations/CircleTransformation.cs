// Stand-in for FFImageLoading.Transformations' CircleTransformation: crops the picture to a
// circle with a border; here it only keeps its settings.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation
    {
        public double BorderSize { get; set; }

        public string BorderHexColor { get; set; }
    }
}
