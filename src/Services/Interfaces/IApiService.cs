/*
 * Hands out a typed API client chosen by Fusillade request priority.
 */
using Fusillade;

namespace ApplicantApp.Services.Interfaces
{
    public interface IApiService<T>
    { 
        T GetApi(Priority priority);
    }
}
