// Stand-in for the applicant API server: the Message and Survey routes (conversations, messages, message surveys).
using Microsoft.AspNetCore.Builder;

namespace ApplicantApi.Routes
{
    public static class Messages
    {
        public static void Map(WebApplication app, Store store)
        {
        }
    }
}
