/*
 * Backs a survey page: it fetches the questions of one survey session, turns each into a Question
 * with optional five-point options, holds the user's answers and free-text comment, and posts them
 * back. GetSurveySessionQuestionList must succeed before SetSurveySessionQuestionAnswerList is
 * called, because the submit step builds its answers from the Questions list that the load step
 * fills. Both calls share one response check: show the server's first error message, or return
 * true only on Success.
 */
using ApplicantApp.Services.ApiModels.Survey;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace ApplicantApp.ViewModels.Message
{
    public class SurveyPageViewModel : BaseViewModel
    {
        public SurveyPageViewModel()
        {
        }

        /// <summary>
        /// Starts with a fixed default title; the setter compares ordinally and notifies only on
        /// change.
        /// </summary>
        string _surveyTitle = "Görüşme süresince nasıldık ?";
        public string SurveyTitle
        {
            get => _surveyTitle;

            set
            {
                if (string.Equals(_surveyTitle, value, StringComparison.Ordinal)) return;
                    _surveyTitle = value;
                OnPropertyChanged(nameof(SurveyTitle));
            }
        }


        List<Question> _questions;
        public List<Question> Questions
        {
            get => _questions;

            set
            {
                // object.Equals on a List compares references, so assigning any new list instance
                // raises PropertyChanged even when its contents match.
                if (object.Equals(Questions, value)) return;
                    _questions = value;
                OnPropertyChanged(nameof(Questions));
            }
        }


        string _commentAnswer;
        public string CommentAnswer
        {
            get => _commentAnswer;

            set
            {
                if (string.Equals(_commentAnswer, value, StringComparison.Ordinal)) return;
                    _commentAnswer = value;
                OnPropertyChanged(nameof(CommentAnswer));
            }
        }

        /// <summary>
        /// Returns true only when the response reports Success with no errors; Questions is left
        /// unchanged on every false path.
        /// </summary>
        public async Task<bool> GetSurveySessionQuestionList(Guid surveySessionId)
        {
            var httpResponseMessage = await ApiManager.GetSurveySessionQuestionList(new GetSurveySessionQuestionListRequestModel
            {
                SurveySessionId = surveySessionId
            });


            if (httpResponseMessage.IsSuccessStatusCode)
            {
                var resultContent = await httpResponseMessage.Content.ReadAsStringAsync();
                var response = resultContent;
                var jsonResponse = await Task.Run(() => JsonConvert.DeserializeObject<GetSurveySessionQuestionListResponseModel>(response));

                if (jsonResponse.BaseResponseModelStatus == Services.ApiModels.BaseResponseModelStatus.Error ||
                                !string.IsNullOrEmpty(jsonResponse.BaseErrorMessage))
                {
                    ShowErrorMessage(jsonResponse.BaseErrorMessage);
                }
                else if (jsonResponse.ModelStateErrors != null && jsonResponse.ModelStateErrors.Any())
                {
                    ShowErrorMessage(jsonResponse.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                }
                else if (jsonResponse.BaseResponseModelStatus == Services.ApiModels.BaseResponseModelStatus.Success)
                {
                    // PropertyChanged fires once here, while the list is still empty; List<T>
                    // raises no notification for the items added afterwards.
                    Questions = new List<Question>();

                    foreach (var item in jsonResponse.SurveySessionQuestionsList)
                    {
                        // Options are built only when ScaleOptions has exactly five labels, mapped
                        // in order to values 1 to 5: labels a, b, c, d, e give a=1 through e=5. A
                        // null list or any other count, such as four labels, leaves Options null.
                        Questions.Add(new Question
                        {
                            Id = item.QuestionId,
                            Text = item.QuestionName,
                            AnswerType = item.AnswerType,
                            Options = item.ScaleOptions?.Any() == true && item.ScaleOptions.Count == 5 ? new List<OptionItemModel>
                            {
                                new OptionItemModel { Text = item.ScaleOptions[0], Value = 1},
                                new OptionItemModel { Text = item.ScaleOptions[1], Value = 2},
                                new OptionItemModel { Text = item.ScaleOptions[2], Value = 3},
                                new OptionItemModel { Text = item.ScaleOptions[3], Value = 4},
                                new OptionItemModel { Text = item.ScaleOptions[4], Value = 5},
                            } : null,
                        });
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sends each question's Answer, AnswerType and Id, plus CommentAnswer, for the given
        /// session. Questions must already be loaded, since ConvertAll on a null list throws.
        /// Returns true only when the server reports Success.
        /// </summary>
        public async Task<bool> SetSurveySessionQuestionAnswerList(Guid surveySessionId)
        {
            var request = new SetSurveySessionQuestionAnswerListRequestModel();
            request.SurveySessionId = surveySessionId;
            request.Comment = CommentAnswer;
            request.Answers = Questions.ConvertAll(z => new AnswerModel
            {
                AnswerScale = z.Answer,
                AnswerType = z.AnswerType,
                QuestionID = z.Id,

            });

            var jsonRequest = JsonConvert.SerializeObject(request);

            var httpResponseMessage = await ApiManager.SetSurveySessionQuestionAnswerList(request);
           
            if (httpResponseMessage.IsSuccessStatusCode)
            {
                var resultContent = await httpResponseMessage.Content.ReadAsStringAsync();
                var response = resultContent;
                var jsonResponse = await Task.Run(() => JsonConvert.DeserializeObject<SetSurveySessionQuestionAnswerListResponseModel>(response));

                // Same order as the load call: a base error wins over model-state errors, and only
                // the first model-state message is shown.
                if (jsonResponse.BaseResponseModelStatus == Services.ApiModels.BaseResponseModelStatus.Error ||
                         !string.IsNullOrEmpty(jsonResponse.BaseErrorMessage))
                {
                    ShowErrorMessage(jsonResponse.BaseErrorMessage);
                }
                else if (jsonResponse.ModelStateErrors != null && jsonResponse.ModelStateErrors.Any())
                {
                    ShowErrorMessage(jsonResponse.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                }
                else if (jsonResponse.BaseResponseModelStatus == Services.ApiModels.BaseResponseModelStatus.Success)
                {
                    return true;
                }
            }

            // A failed HTTP status, a shown error, or a status that is neither Error nor Success
            // all end here as false.
            return false;
        }
    }

    /// <summary>
    /// One selectable scale answer: Text is the server's label and Value its 1-based position among
    /// the five options.
    /// </summary>
    public class OptionItemModel
    {
        public int Value { get; set; }
        public string Text { get; set; }
    }
}
