using Xamarin.Forms;

namespace ApplicantApp.Controls
{
    /// <summary>
    /// A filled circle: a box whose corner radius is half its size.
    /// </summary>
    public class CircleView : BoxView
    {
    }
}
