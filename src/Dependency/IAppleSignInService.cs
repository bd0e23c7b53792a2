/*
 * Contract for Apple sign-in that reports availability, takes a callback URL and signs in
 * asynchronously.
 */
using System.Threading.Tasks;

namespace ApplicantApp.Dependency
{
    public interface IAppleSignInService
    {
        bool IsAvailable { get; }

        bool Callback(string url);

        Task<AppleAccount> SignInAsync();
    }
}
