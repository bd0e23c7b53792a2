// Stand-in for the applicant API server: the experience, education, language, expertise and certificate routes and their catalogues.
using Microsoft.AspNetCore.Builder;

namespace ApplicantApi.Routes
{
    public static class Competence
    {
        public static void Map(WebApplication app, Store store)
        {
        }
    }
}
