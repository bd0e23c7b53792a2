// Stand-in for the applicant API server: the settings routes (notification status, password change, account closure).
using Microsoft.AspNetCore.Builder;

namespace ApplicantApi.Routes
{
    public static class Settings
    {
        public static void Map(WebApplication app, Store store)
        {
        }
    }
}
