// Stand-in for the applicant API server: the applications tab's and the application page's routes (applied jobs, timelines, stages, interviews, references).
using Microsoft.AspNetCore.Builder;

namespace ApplicantApi.Routes
{
    public static class Applications
    {
        public static void Map(WebApplication app, Store store)
        {
        }
    }
}
