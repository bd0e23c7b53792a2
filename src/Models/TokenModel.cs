/*
 * Pairs an access token string with the date and time it expires.
 */
using System;

namespace ApplicantApp.Models
{
    public class TokenModel
    {
        public string AccessToken { get; set; }

        public DateTime ExpireDate { get; set; }
    }
}
