using Xamarin.Forms;

namespace ApplicantApp.Controls
{
    /// <summary>
    /// An entry drawn without the platform's border; the platform renderer drops it.
    /// </summary>
    public class BorderlessEntry : Entry
    {
    }
}
