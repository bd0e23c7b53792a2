/*
 * Declares one asynchronous method that yields a video file as a string.
 */
using System.Threading.Tasks;

namespace ApplicantApp.Dependency
{
    public interface IVideoPicker
    {
        Task<string> GetVideoFileAsync();
    }
}
