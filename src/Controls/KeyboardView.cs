using Xamarin.Forms;

namespace ApplicantApp.Controls
{
    /// <summary>
    /// A layout that the platform renderer lifts above the on-screen keyboard.
    /// </summary>
    public class KeyboardView : Grid
    {
    }
}
