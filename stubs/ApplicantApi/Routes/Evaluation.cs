// Stand-in for the applicant API server: the offer, evaluation-form and preboarding routes.
using Microsoft.AspNetCore.Builder;

namespace ApplicantApi.Routes
{
    public static class Evaluation
    {
        public static void Map(WebApplication app, Store store)
        {
        }
    }
}
