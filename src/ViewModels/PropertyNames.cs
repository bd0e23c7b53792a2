namespace ApplicantApp.ViewModels
{
    /// <summary>
    /// Property names the view models raise PropertyChanged with.
    /// </summary>
    public static class PropertyNames
    {
        public const string StageStatusList = "StageStatusList";
        public const string CreateApplicationId = "CreateApplicationId";
    }
}
