using ApplicantApp.Services.ApiModels.Message;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ApplicantApp.ViewModels.Master
{
    /// <summary>
    /// Loads the applicant's message threads, one per application.
    /// </summary>
    public class MessagesTabViewViewModel : BaseViewModel
    {
        public MessagesTabViewViewModel()
        {
        }

        /// <summary>
        /// The threads, or null after showing the server's error message.
        /// </summary>
        public async Task<IEnumerable<ApplicationMessageItemModel>> GetAllApplicantMessages()
        {
            var jsonResponse = await this.Read<GetAllApplicantMessagesResponseModel>(await ApiManager.GetAllApplicantMessages());

            return jsonResponse?.ApplicationMessages;
        }
    }
}
