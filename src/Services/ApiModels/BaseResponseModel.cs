/*
 * Shared result envelope inherited by each response model here, holding status values and error
 * details.
 */
using ApplicantApp.Constants;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels
{
    public class BaseResponseModel
    {
        public BaseResponseModelStatus BaseResponseModelStatus { get; set; }
        public BaseResponseModelStatus BaseOutModelStatus { get; set; }
        public string BaseErrorMessage { get; set; }
        /// <summary>
        /// Null on a new instance; each key maps to its own list of messages.
        /// </summary>
        public Dictionary<string, List<string>> ModelStateErrors { get; set; }
    }
}
