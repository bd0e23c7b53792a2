// Stand-in for the applicant API server: the Job routes (adverts, their search and details, cities and work areas for the filter).
using Microsoft.AspNetCore.Builder;

namespace ApplicantApi.Routes
{
    public static class Jobs
    {
        public static void Map(WebApplication app, Store store)
        {
        }
    }
}
