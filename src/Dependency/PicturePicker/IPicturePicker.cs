/*
 * Declares one asynchronous method that yields a PictureData image result.
 */
using System.Threading.Tasks;

namespace ApplicantApp.Dependency.PicturePicker
{
    public interface IPicturePicker
    {
        Task<PictureData> GetImageStreamAsync();
    }
}
