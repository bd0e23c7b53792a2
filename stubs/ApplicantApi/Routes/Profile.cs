// Stand-in for the applicant API server: the profile tab's and the profile wizard's routes (dashboard, CV, basic info, military status, disability, preview).
using Microsoft.AspNetCore.Builder;

namespace ApplicantApi.Routes
{
    public static class Profile
    {
        public static void Map(WebApplication app, Store store)
        {
        }
    }
}
