/*
 * Wraps three message endpoints for one application behind async calls: each builds a request
 * holding the application id, awaits the ApiManager call, then hands the response to Read, and a
 * null result from Read is what marks failure. HRFullName is the one bound property, and none of
 * the calls reads or changes it.
 */
using ApplicantApp.Services.ApiModels.Message;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ApplicantApp.ViewModels.Message
{
    /// <summary>
    /// One application's message thread: reads it, marks it read and sends new messages. Each
    /// call shows the server's error message and gives null or false on failure.
    /// </summary>
    public class ConversationPageViewModel : BaseViewModel
    {
        string _hrFullName;
        public string HRFullName
        {
            get => _hrFullName;

            set
            {
                // Ordinal comparison skips the change notification when the same text is set
                // again, null to null included.
                if (string.Equals(_hrFullName, value, StringComparison.Ordinal)) return;
                _hrFullName = value;
                OnPropertyChanged(nameof(HRFullName));
            }
        }

        public ConversationPageViewModel()
        {
        }

        public async Task<IEnumerable<MessageItemModel>> GetMessagesOfApplication(Guid applicationId)
        {
            var jsonResponse = await this.Read<GetMessagesOfApplicationResponseModel>(await ApiManager.GetMessagesOfApplication(new GetMessagesOfApplicationRequestModel
            {
                ApplicationId = applicationId
            }));

            // Null when Read gives null; otherwise the response's message list as it came back.
            return jsonResponse?.Messages;
        }

        public async Task<bool> SetMessagesReadStatus(Guid applicationId)
        {
            // Only success or failure matters here, so the response body is dropped after the null
            // check.
            return await this.Read<SetMessagesReadStatusResponseModel>(await ApiManager.SetMessagesReadStatus(new SetMessagesReadStatusRequestModel
            {
                ApplicationId = applicationId
            })) != null;
        }

        public async Task<bool> CreateMessage(Guid applicationId, string message)
        {
            return await this.Read<CreateMessageResponseModel>(await ApiManager.CreateMessage(new CreateMessageRequestModel
            {
                ApplicationId = applicationId,
                Message = message
            })) != null;
        }
    }
}
