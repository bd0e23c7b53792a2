namespace ApplicantApp.Services.ApiModels.Application
{
    /// <summary>
    /// The survey answer types by the names the survey page uses, with the values of SurveyType.
    /// </summary>
    public enum AnswerTypeEnum
    {
        OneOption = SurveyType.MultiSelect,
        ContentAnswer = SurveyType.Comment,
        Currency = SurveyType.Currency,
        WholeNumber = SurveyType.WholeNumber,
        OneOptionPicker = SurveyType.Select,
        YesNo = SurveyType.YesNoAnswer,
        OneScale = SurveyType.LikertScale
    }
}
