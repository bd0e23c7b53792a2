using Xamarin.Forms;

namespace ApplicantApp.Controls
{
    /// <summary>
    /// An editor drawn without the platform's border; the platform renderer drops it.
    /// </summary>
    public class BorderlessEditor : Editor
    {
    }
}
