namespace ApplicantApp.Constants
{
    /// <summary>
    /// Categories are spaced by ten; order follows the numeric values shown.
    /// </summary>
    public enum ApplicationStageCategories
    {
        Start = 0,
        Application = 10,
        ToolProcess = 20,
        Interviews = 30,
        Offer = 40,
        Evaluation = 50,
        PreBoarding = 60,

        // Other names of the start stage (0) that callers use.
        NA = Start,
        Undefined = Start,
        General = Start
    }
}
