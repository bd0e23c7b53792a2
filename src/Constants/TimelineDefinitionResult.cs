namespace ApplicantApp.Constants
{
    /// <summary>
    /// The stage definition's result codes, as ints to compare with
    /// TimelineDefinitionItemModel.TimelineDefinitionResult (the values of TimelineDefinitionResults).
    /// </summary>
    public static class TimelineDefinitionResult
    {
        public const int ONGOING = (int)TimelineDefinitionResults.Success;
        public const int FAILED = (int)TimelineDefinitionResults.Fail;
        public const int PENDING = (int)TimelineDefinitionResults.Information;
    }
}
