using Xamarin.Forms;

namespace ApplicantApp.Dependency.File
{
    /// <summary>
    /// Gives the platform's file picker.
    /// </summary>
    public static class FilePicker
    {
        public static IFilePicker Current => DependencyService.Get<IFilePicker>();
    }
}
